/*
 * Boots the ManagerScene with SteamStandIn's init result and game language set first, then follows
 * the splash's store gate into the language screen and on to the Main scene, reading the language
 * from the options the running game holds. Tests that change SteamStandIn reset it in finally, and
 * the first test resets it before loading so its init is refused. The achievement test runs
 * SteamManagerQualalin.Init through the library's coroutine, then sets and clears achievements
 * directly, through a scenario's system flag command and through the album's completion count,
 * reading each back from SteamUserStats.
 */
using System.Collections.Generic;
using Qualalin.Adv;
using Qualalin.Adv2;
using Qualalin.Game;
using Qualalin.Lib;
using Qualalin.Omake;
using Qualalin.Start;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Qualalin.Tests.TitleScreens.ScreenWorld;
using static Qualalin.Tests.Platform.PlatformRig;

namespace Qualalin.Tests.Platform
{
    /// <summary>The store gate in the splash, achievements, and the language choice.</summary>
    public class StoreLanguageTests : HostTest
    {
        /// <summary>
        /// Looked up on each access through QualalinGame.Instance, so it reads the options of
        /// whichever game the current boot made.
        /// </summary>
        static Options Opt { get { return QualalinGame.Instance.penv.options; } }
        /// <summary>
        /// The call's own success result is dropped, so a name that was never stored reads as the
        /// out value, which the tests expect to be false.
        /// </summary>
        static bool Achieved(string api) { SteamUserStats.GetAchievement(api, out bool a); return a; }

        [Fact]
        public void RefusedStoreShowsItsErrorWhoseOkAsksToQuitAndNoLetsTheLanguageChoiceGoOn()
        {
            // Reset first, so the store init is refused and the splash takes its error path.
            SteamStandIn.Reset();
            Scenes.Register();
            UnityHost.LoadNow("ManagerScene");

            // The error is the first dialog to open and take input after the scene loads.
            var error = WaitDialog();
            Assert.NotNull(error);
            Assert.Equal(PrjDialog.Message(PrjDialog.Msg.SteamError), DialogText(error));
            Assert.False(SteamManagerQualalin.Initialized);

            // OK asks to quit: the exit confirm holds the request.
            Press(KeyCode.Return);
            // Waits for a second, different dialog, so the still-open error is not taken for the
            // confirm.
            Assert.True(Until(() => ExitConfirmManager.Instance.opened && Dialog != null && Dialog != error, 120));
            string confirm = DialogText(Dialog);
            Assert.Equal(PrjDialog.Message(PrjDialog.Msg.ApplicationQuit), confirm);
            // The confirm only holds the quit request; nothing has quit while it waits for an
            // answer.
            Assert.False(UnityHost.QuitRequested);

            // The language choice comes up under the confirm and takes no input until it is answered.
            Assert.True(Until(() => QualalinGame.Instance.oldJoyconValidName == "LanguageSelect", 120));
            // While the confirm is open, the key reaches no cursor, and the mode stays at En.
            Press(KeyCode.DownArrow);
            Assert.Equal(Language.Mode.En, Opt.LanguageMode);
            // Answer(false) picks No and gives back the text of the dialog it answered, which must
            // be the quit confirm.
            Assert.Equal(confirm, Answer(false));
            Assert.False(ExitConfirmManager.Instance.opened);
            // With the confirm closed, the same key now moves the cursor from En to Tw.
            Press(KeyCode.DownArrow);
            Assert.Equal(Language.Mode.Tw, Opt.LanguageMode);
            // Answering No closed the confirm without ever requesting a quit.
            Assert.False(UnityHost.QuitRequested);
        }

        [Fact]
        public void FirstLaunchStartsOnTheStoreLanguageTheCursorWrapsAndConfirmGoesToMain()
        {
            // The store reports Japanese, and with no saved choice the first launch starts with Jp
            // selected.
            SteamStandIn.InitSucceeds = true;
            SteamStandIn.GameLanguage = "japanese";
            try
            {
                Scenes.Register();
                UnityHost.LoadNow("ManagerScene");
                // The screen owning input with no dialog open shows the store gate passed without
                // an error.
                Assert.True(Until(() => Joycon.ValidName == "LanguageSelect" && Joycon.enabled, 600));
                Assert.True(SteamManagerQualalin.Initialized);
                Assert.Null(Dialog);
                Assert.Equal(Language.Mode.Jp, Opt.LanguageMode);

                // Up from the top entry Jp wraps to the bottom entry Tw, and Down from Tw wraps
                // back to Jp.
                Press(KeyCode.UpArrow);
                Assert.Equal(Language.Mode.Tw, Opt.LanguageMode);
                Press(KeyCode.DownArrow);
                Assert.Equal(Language.Mode.Jp, Opt.LanguageMode);
                Press(KeyCode.UpArrow);
                Assert.Equal(Language.Mode.Tw, Opt.LanguageMode);
                // The screen's own title is relabelled as the cursor moves, before anything is
                // confirmed.
                Assert.Equal("語言", Object.FindObjectOfType<LanguageSelectMgr>().transform.Find("Title").GetComponent<UnityEngine.UI.Text>().text);

                // Confirming stores the choice under "LanguageSelect" as 2 for Tw and moves on to
                // Main.
                Press(KeyCode.Return);
                Assert.True(Until(() => SceneManager.GetActiveScene().name == "Main", 120));
                Assert.Equal(Language.Mode.Tw, Opt.LanguageMode);
                Assert.Equal(2, PlayerPrefs.GetInt("LanguageSelect", -1));
            }
            finally { SteamStandIn.Reset(); }
        }

        [Fact]
        public void SavedLanguageIsAppliedWithoutTheScreen()
        {
            // A saved 2 makes the boot skip the language screen and go straight to Main with Tw
            // applied.
            PlayerPrefs.SetInt("LanguageSelect", 2);
            SteamStandIn.InitSucceeds = true;
            try
            {
                Scenes.Register();
                UnityHost.LoadNow("ManagerScene");
                Assert.True(Until(() => SceneManager.GetActiveScene().name == "Main", 600));
                Assert.Equal(Language.Mode.Tw, Opt.LanguageMode);
            }
            finally { SteamStandIn.Reset(); }
        }

        [Fact]
        public void WithTheStoreSetAchievementsAreSetClearedAllClearedAndReachedByFlagsAndTheAlbum()
        {
            SteamStandIn.InitSucceeds = true;
            try
            {
                // The world is booted without the splash, so Init is run by hand below.
                StartWorld();
                var steam = Make<SteamManagerQualalin>("SteamManagerQualalin", null);
                Assert.True(Run(steam.Init()));
                Assert.True(SteamManagerQualalin.Initialized);
                // A successful init opens no dialog.
                Assert.Equal(0, CmnDialog.Instance.GetCount());

                steam.SetAchievement("SF_RESERVE_03");
                // A name the store does not know leaves no achievement behind.
                steam.SetAchievement("NOT_AN_ACHIEVEMENT");
                // The enum overload and the string overload reach the same achievements.
                steam.SetAchievement(PrjAssign.Achievement.SF_RESERVE_21);
                Assert.True(Achieved("SF_RESERVE_03") && Achieved("SF_RESERVE_21"));
                Assert.False(Achieved("NOT_AN_ACHIEVEMENT"));
                steam.ClearAchievement(PrjAssign.Achievement.SF_RESERVE_03);
                Assert.False(Achieved("SF_RESERVE_03"));
                Assert.True(Achieved("SF_RESERVE_21"));

                // A scenario's system flag set (FSS) records the achievement of the same name.
                QGame.gamedata.sf.AddRange(new[] { new UsrDef.Enums("SF_A", 0), new UsrDef.Enums("SF_RESERVE_05", 1) });
                // The sf table maps SF_RESERVE_05 to index 1, and the command takes that name from
                // the message argument, so it sets sysflag bit 1.
                var fss = new Adv2CmdFSS();
                var msg = new AdvScript.Data.Message();
                msg.argument.Add("SF_RESERVE_05");
                Set(fss, "msg", msg);
                fss.Run();
                Assert.True(QGame.penv.sysflag.Get(1));
                Assert.True(Achieved("SF_RESERVE_05"));

                // The album one short of complete (the last picture of page 12 shows only then) completes it.
                QGame.gamedata.bg.AddRange(new[] { new UsrDef.Enums("BG_001", 0), new UsrDef.Enums("BG_002", 1) });
                QGame.penv.graphbg.Set(0);
                var data = (OmakeData)Fill(new GameObject("OmakeData").AddComponent<OmakeData>());
                for (int p = 0; p <= 12; p++)
                {
                    var page = new OmakeData.OmakeDataPage();
                    page.items.Add(new OmakeData.OmakeDataItem { datas = new List<string> { "BG_001" } });
                    if (p == 12) page.items.Add(new OmakeData.OmakeDataItem { datas = new List<string> { "BG_002" } });
                    data.pages.Add(page);
                }
                var albumGo = new GameObject("OmkAlbMgr");
                // Kept inactive so AddComponent runs none of the manager's Awake; the test sets
                // its data and calls the count itself.
                albumGo.SetActive(false);
                var album = albumGo.AddComponent<OmkAlbMgr>();
                Set(album, "data", data);
                // The private count runs by reflection; reaching 100 percent also sets the album
                // achievement.
                typeof(OmkAlbMgr).GetMethod("SetHaveItemList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(album, null);
                Assert.Equal(100f, Get<float>(album, "totalPer"));
                Assert.True(Achieved("SF_RESERVE_11"));

                // Clears everything set so far, including the achievements reached by the flag and
                // album paths.
                steam.AllClearAchievement();
                Assert.False(Achieved("SF_RESERVE_05") || Achieved("SF_RESERVE_11") || Achieved("SF_RESERVE_21"));
            }
            finally { SteamStandIn.Reset(); }
        }
    }
}
