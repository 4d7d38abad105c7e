/*
 * Drives story progression through Process. Each test seeds the rig's note and its own data rows
 * and assets, then switches Process to Proceed. It pumps Unity frames until the expected mode,
 * card, background, movie screen or message appears, then checks the note fields, flags and save
 * file the step leaves. The constructor rebuilds StoryRig and xUnit makes a new instance per test,
 * so no rig state carries from one test to the next. The last test calls ProceedMgr.CheckNoEnd
 * directly.
 */
using System.Linq;
using Qualalin.Game;
using Qualalin.Tests.Adv2;
using UnityEngine;
using Xunit;
using Chaprun = Qualalin.Game.PrjAssign.Chaprun;

namespace Qualalin.Tests.Adv2Visual
{
    /// <summary>ProceedMgr as Process runs it: the step in gbal.note and the test's own game-data rows choose talk,
    /// adventure, chapter card, theme card, ending movie, epilogue or the clear.</summary>
    public class StoryTests : HostTest
    {
        readonly StoryRig r;
        ScenarioWorld W { get { return r.W; } }

        public StoryTests() { r = StoryRig.Build(); }

        void Proceed() { W.Process.Transit(Process.Mode.Proceed); }
        /// <summary>
        /// Waits up to frames frames (900 by default) until a message window exists and shows
        /// exactly text. It returns false on timeout, and every caller asserts on that result.
        /// </summary>
        bool Shows(string text, int frames = 900) { return UnityHost.RunUntil(() => W.Window != null && W.Window.MessWindow != null && W.MessText == text, frames); }

        [Fact]
        public void AdventureStepShowsTheChapterCardThenPlaysTheEventScript()
        {
            r.Scripts("SC_E01");
            W.Rows("SF", "SF_EVTBL_SC_E01_KON");
            r.Event("SC_E01", Chaprun.CHAP_01_01, PrjAssign.idCHR.KON);
            r.Note.chaprun = Chaprun.CHAP_01_01;
            r.Note.chapter = PrjAssign.Chapter.CHAP_01;
            // The chapter card comes from this bundle, and the two word tables give it its text.
            // With three words each, the card is expected to read word 1 of each table in its
            // first-language form, joined by a newline.
            VisualRig.Bundles(("data/advchapintro.unity3d", new Object[] { VisualRig.ChapIntroPrefab() }));
            VisualRig.Languages(W, 3, "chapter", "chapTitle");
            W.Rows("VID", "VID_ELSE");
            Proceed();
            Qualalin.Util.BundleAnimaChapIntro intro = null;
            Assert.True(UnityHost.RunUntil(() => (intro = Object.FindObjectOfType<Qualalin.Util.BundleAnimaChapIntro>()) != null, 300), W.Log.ToString());
            Assert.Equal("chapter1\nchapTitle1", intro.GetComponentInChildren<UnityEngine.UI.Text>().text);
            // The test fires the card's animation events itself: start, then voice, then finish.
            // The voice is expected to be playing after the second event, and the event script
            // shows only after the third.
            intro.EventAnimStart();
            intro.EventVoicePlay();
            Assert.Equal("NAK_0001_0012", W.Playing(Qualalin.Lib.AdxcsPlayer.SourceType.VOI));
            intro.EventAnimFinish();
            Assert.True(Shows("SC_E01"), W.MessText + W.Log);
            // Unity's overloaded == makes a destroyed component compare equal to null, so this
            // checks that the card was destroyed.
            Assert.True(intro == null);
            Assert.Equal(Process.Mode.Adv2, Process.thisMode);
            // Chaprun ends one past the event's CHAP_01_01 step, and the chapter's main character
            // and the event character both become the KON given to the event.
            Assert.Equal(Chaprun.CHAP_01_02, r.Note.chaprun);
            Assert.Equal(PrjAssign.Month.YAYO, r.Note.month);
            Assert.True(r.Note.chaptt_flg);
            Assert.True(W.Game.penv.sysflag.Get(0));
            Assert.Equal(PrjAssign.idCHR.KON, W.Game.gbal.param.maincid[(int)PrjAssign.Chapter.CHAP_01]);
            Assert.Equal(PrjAssign.idCHR.KON, r.Note.eventcid);
        }

        [Fact]
        public void TalkStepGoesToTalkOrOnWhenNoOneCanTalk()
        {
            r.Scripts("SC_E01");
            r.Talk(Chaprun.CHAP_01_01, 0, 3);
            r.Event("SC_E01", Chaprun.CHAP_01_03);
            r.Note.chaprun = Chaprun.CHAP_01_00;
            Proceed();
            // With talk rows on CHAP_01_01, Proceed from CHAP_01_00 advances one step and enters
            // Talk. The rows are expected to yield two talkers, the second being OKI.
            Assert.True(UnityHost.RunUntil(() => Process.thisMode == Process.Mode.Talk, 300), W.Log.ToString());
            Assert.Equal(Chaprun.CHAP_01_01, r.Note.chaprun);
            Assert.Equal(2, W.Game.gbal.param.talkinfo.cid_max);
            Assert.Equal(PrjAssign.idCHR.OKI, W.Game.gbal.param.talkinfo.cids[1].cid);

            // No talk rows exist for CHAP_01_02. With chaptt_flg set, the step goes on to the
            // event registered at CHAP_01_03, leaving chaprun at CHAP_01_04 and the talk list
            // empty.
            r.Note.chaprun = Chaprun.CHAP_01_02;
            r.Note.chaptt_flg = true;
            Proceed();
            Assert.True(Shows("SC_E01"), W.Log.ToString());
            Assert.Equal(Chaprun.CHAP_01_04, r.Note.chaprun);
            Assert.Equal(0, W.Game.gbal.param.talkinfo.cid_max);
        }

        [Fact]
        public void ThemeStepShowsTheChapterBackgroundThenMovesOn()
        {
            r.Scripts("SC_E01");
            W.Rows("BG", "BG_001", "BG_092_A0");
            r.Event("SC_E01", Chaprun.CHAP_01_08);
            r.Note.chaprun = Chaprun.CHAP_01_07;
            r.Note.chaptt_flg = true;
            Proceed();
            Assert.True(UnityHost.RunUntil(() => W.Game.lucy.GetFileName(Lucy.Type.BACK) == "BG_092_A0", 300), W.Log.ToString());
            // Timed from the first frame the theme background is seen until it clears; the allowed
            // window is 2.17 to 3 seconds.
            float shown = Time.time;
            Assert.True(UnityHost.RunUntil(() => W.Game.lucy.GetFileName(Lucy.Type.BACK) == "", 300));
            Assert.InRange(Time.time - shown, 1.67f + 0.5f, 3f);
            Assert.True(Shows("SC_E01"), W.Log.ToString());
            Assert.Equal(Chaprun.CHAP_01_09, r.Note.chaprun);
        }

        [Fact]
        public void EndBranchPlaysTheEndingMovieThenTheEpilogueEvent()
        {
            W.Rows("SC", Enumerable.Range(0, 95).Select(i => "SC_F" + i).ToArray());
            r.Scripts("SC_EP02");
            W.Rows("CC", "CC_ADV_XFRT");
            r.Event("SC_EP02", Chaprun.CHAP_EPILOG);
            string movie = System.IO.Path.Combine(Application.streamingAssetsPath, "PC", "ed.usm");
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(movie));
            System.IO.File.WriteAllBytes(movie, new byte[16]);
            // The screen starts inactive and becomes the movie player's default screen. Its
            // turning active is how the test sees the movie start, and its turning inactive again
            // is how it sees the movie end.
            var screen = ScenarioWorld.Node("MovieScreen", W.Lib.mwsfd.gameObject, typeof(CriManaMovieController));
            screen.SetActive(false);
            ScenarioWorld.Set(W.Lib.mwsfd, "defaultScreenObj", screen);
            // ccter slot 0 holds DO before the step and is expected to be back at 0 once the movie
            // starts.
            W.Game.gbal.ccter.Set(0, (int)Qualalin.Adv2.Adv2Enum.AdvRet.DO);
            r.Note.chaprun = Chaprun.CHAP_05_03;

            Proceed();
            Assert.True(UnityHost.RunUntil(() => screen.activeSelf, 300), W.Log.ToString());
            Assert.Equal(Chaprun.CHAP_ROLL, r.Note.chaprun);
            Assert.True(W.Game.penv.streams.Get(3));
            Assert.Equal(0, W.Game.gbal.ccter.Get(0));
            Assert.True(Shows("SC_EP02"), W.Log.ToString());
            Assert.False(screen.activeSelf);
            Assert.Equal(Chaprun.CHAP_EPILOG, r.Note.chaprun);
            Assert.Equal(PrjAssign.Chapter.CHAP_ED, r.Note.chapter);
            Assert.Equal(PrjAssign.Year.MEI6, r.Note.year);
            Assert.Equal(PrjAssign.Month.YAYO, r.Note.month);
        }

        [Fact]
        public void AfterTheEpilogueTheClearFlagIsSavedAndTheGameReturnsToInit()
        {
            W.Rows("SF", "SF_EVTBL_X", "SF_1CLEAR");
            r.Note.chaprun = Chaprun.CHAP_EPILOG;
            Proceed();
            // From CHAP_EPILOG the step is expected to reach Init within 600 frames. At that point
            // chaprun is CHAP_EXIT, system flag 1 is set, flag 0 is cleared, and the slot-0 save
            // file exists under persistentDataPath.
            Assert.True(UnityHost.RunUntil(() => Process.thisMode == Process.Mode.Init, 600), W.Log.ToString());
            Assert.Equal(Chaprun.CHAP_EXIT, r.Note.chaprun);
            Assert.True(W.Game.penv.sysflag.Get(1));
            Assert.False(W.Game.penv.sysflag.Get(0));
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "savedata0.enc")));
        }

        [Fact]
        public void StepThirteenThreeJumpsToSevenAndAnUnknownStepReturnsToInit()
        {
            r.Scripts("SC_E01");
            r.Event("SC_E01", Chaprun.CHAP_13_07);
            r.Note.chaprun = Chaprun.CHAP_13_03;
            r.Note.chaptt_flg = true;
            Proceed();
            Assert.True(Shows("SC_E01"), W.Log.ToString());
            Assert.Equal(Chaprun.CHAP_13_08, r.Note.chaprun);

            // 999 matches no Chaprun case, so the step falls back to Init and leaves chaprun as it
            // was.
            r.Note.chaprun = (Chaprun)999;
            Proceed();
            Assert.True(UnityHost.RunUntil(() => Process.thisMode == Process.Mode.Init, 300), W.Log.ToString());
            Assert.Equal((Chaprun)999, r.Note.chaprun);
        }

        [Fact]
        public void NoEndMarksEveryRouteButTheLovedOne()
        {
            W.Rows("GF", Enumerable.Range(1, 10).Select(i => "GF_LOVE_" + i.ToString("D2")).ToArray());
            W.Rows("SC", "S_CT01_0");
            W.Game.gbal.gflag.Set(2);
            ProceedMgr.CheckNoEnd();
            // (1 << 11) - 1 - (1 << 3) is 2047 - 8 = 2039: bits 0 to 10 are set and only bit 3 is
            // clear while gflag 2 is set.
            Assert.Equal((1 << 11) - 1 - (1 << 3), r.Note.version);

            r.Note.version = 0;
            W.Game.gbal.gflag.Clr(2);
            r.Note.chaprun = Chaprun.CHAP_02_10;
            ProceedMgr.CheckNoEnd();
            // With gflag 2 cleared and chaprun at CHAP_02_10, only bit 4 (value 16) is expected.
            Assert.Equal(1 << 4, r.Note.version);
        }
}
}
