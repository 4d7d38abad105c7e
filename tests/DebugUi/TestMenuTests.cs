/*
 * Drives the debug test menu end to end with the arrow, Return and Escape keys, against a menu
 * built in code. Build writes the sound and background archives, starts the managers and fills the
 * game data tables. It then builds the main scene with the Title and Adv2 managers and the dialog
 * set. Last, it wires TestMgr with its cursor, touch-reject image, virtual pad and five
 * categories. Choose waits until the menu is selecting, moves down to a category and enters it.
 * Each test then checks what that category did, from playing a cue to a mode change in Process.
 */
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Game;
using Qualalin.Lib;
using Qualalin.Test;
using Xunit;
using Enums = Qualalin.Game.UsrDef.Enums;

namespace Qualalin.Tests.DebugUi
{
    public class TestMenuTests : HostTest
    {
        QualalinGame game;
        Process process;
        TestMgr mgr;
        Text cursor;
        Image reject;

        // The test menu as its scene holds it: categories under the menu's canvas, the virtual pad beside them.
        void Build(params string[] sndCues)
        {
            // The cue names passed in become the sound archive's cue sheet; BG_001 is the one
            // background texture.
            Rig.SoundCpk(sndCues);
            Rig.BgCpk("BG_001");
            game = Rig.Managers();
            var data = Rig.Child<QualalinGameData>(game, "QualalinGameData");
            // The enumKey values set below, BGM, BG and SC, match these three tables by name.
            data.bgm = new List<Enums> { new Enums("BGM_001", 0), new Enums("BGM_002", 1) };
            data.bg = new List<Enums> { new Enums("BG_001", 0) };
            data.sc = new List<Enums> { new Enums("SC_NON", -1), new Enums("SC_A", 0), new Enums("SC_B", 1), new Enums("SC_001", 2) };
            game.gamedata = data;
            game.lucy = Rig.Child<Lucy>(game, "Lucy", typeof(RectTransform));
            // TitleMgr and Adv2Mgr are the managers the tests later find through GetSetActiveMgr
            // for the Title and Adv2 modes.
            process = Rig.Main("TitleMgr", "Adv2Mgr");
            Rig.Dialogs();
            Rig.Scene(() =>
            {
                mgr = Rig.Make<TestMgr>("TestMgr", typeof(Canvas));
                Rig.Set(mgr, "cameraCanvasList", new List<Canvas>());
                Rig.Set(mgr, "joyconName", "TestMgr");
                Rig.Set(mgr, "cursorText", cursor = Rig.Child<Text>(mgr, "Cursor"));
                Rig.Set(mgr, "touchRejectImg", reject = Rig.Child<Image>(mgr, "TouchReject"));
                var pad = Rig.Child<TestVirtualController>(mgr, "VirtualController");
                Rig.Set(pad, "mgr", mgr);
                Rig.Set(pad, "leftBtnTexts", Texts(pad, 4)); Rig.Set(pad, "rightBtnTexts", Texts(pad, 4)); Rig.Set(pad, "centerBtnTexts", Texts(pad, 2));
                Rig.Set(pad, "screenShotToggle", Rig.Child<Toggle>(pad, "ScreenShot"));
                Rig.Set(mgr, "virtualController", pad);
                // The categories are added in this order, so their indexes are 0 Bgm, 1 Bg, 2
                // Achievement, 3 Title and 4 Adv, the numbers Choose takes.
                var sound = Category<TestCategorySound>("Bgm", "BGM", true);
                Rig.Set(sound, "sourceType", AdxcsPlayer.SourceType.BGM);
                Rig.Set(sound, "loopWaitTime", 10f);
                Rig.Set(sound, "timeText", Rig.Child<Text>(sound, "Time"));
                var lucy = Category<TestCategoryLucy>("Bg", "BG", true);
                Rig.Set(lucy, "lucyType", Lucy.Type.BACK);
                Category<TestCategoryAchievement>("Achievement", "", true);
                Rig.Set(Category<TestCategoryTransit>("Title", "", false), "transitMode", Process.Mode.Title);
                Category<TestCategoryAdv>("Adv", "SC", false);
            });
        }
        List<Text> Texts(Component parent, int n)
        {
            var list = new List<Text>();
            for (int i = 0; i < n; i++) list.Add(Rig.Child<Text>(parent, "Text" + i));
            return list;
        }
        T Category<T>(string name, string enumKey, bool reselect) where T : TestCategoryBase
        {
            var c = Rig.Child<T>(mgr, name);
            Rig.Set(c, "enumKey", enumKey);
            Rig.Set(c, "categoryName", name);
            Rig.Set(c, "reselectFlag", reselect);
            Rig.Set(c, "categoryText", Rig.Child<Text>(c, "Category"));
            Rig.Set(c, "itemText", Rig.Child<Text>(c, "Item"));
            // testCategory is private to TestMgrBase, so it is read by reflection. On the first
            // call it is null and a new list is made; later calls append to that list and store it
            // back.
            var list = (List<TestCategoryBase>)typeof(TestMgrBase).GetField("testCategory", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(mgr)
                ?? new List<TestCategoryBase>();
            list.Add(c);
            Rig.Set(mgr, "testCategory", list);
            return c;
        }

        static void Press(KeyCode key) { Input.HostPressKey(key); UnityHost.RunFrames(2); }
        /// <summary>
        /// The menu is selecting when the touch-reject image is hidden and the cursor shows the
        /// full-width ＞; entering a category turns the cursor into ●.
        /// </summary>
        bool Selecting() { return !reject.gameObject.activeSelf && cursor.text == "＞"; }
        void Choose(int category)
        {
            Assert.True(UnityHost.RunUntil(Selecting, 200));
            while (mgr.CategoryIndex < category) Press(KeyCode.DownArrow);
            Assert.Equal(category, mgr.CategoryIndex);
            Press(KeyCode.Return);
            Assert.Equal("●", cursor.text);
        }

        [Fact]
        public void CategoriesPlayASoundShowALookClearAchievementsAndTransit()
        {
            SteamStandIn.InitSucceeds = true;
            try
            {
                Build("BGM_001", "BGM_002");
                var steam = Rig.Make<SteamManagerQualalin>("SteamManagerQualalin");
                steam.StartCoroutine(steam.Init());
                // SF_RESERVE_01 is set first, so the Achievement category's clear can be seen
                // afterwards.
                steam.SetAchievement(PrjAssign.Achievement.SF_RESERVE_01);

                Choose(0);
                // Right moves from BGM_001 to BGM_002 before Return plays it.
                Press(KeyCode.RightArrow);
                Press(KeyCode.Return);
                var bgm = QualalinLib.Instance.adxcs.HN[(int)AdxcsPlayer.SourceType.BGM];
                Assert.Equal("BGM_002", bgm.CueNameReauest);
                Assert.True(bgm.IsPlaying());
                Press(KeyCode.Escape);

                Choose(1);
                Press(KeyCode.Return);
                // The background category loads BG_001 into Lucy's BACK layer; the wait ends once
                // fading stops.
                Assert.True(UnityHost.RunUntil(() => !game.lucy.IsFading && game.lucy.GetFileName(Lucy.Type.BACK) == "BG_001", 100));
                Press(KeyCode.Escape);

                Choose(2);
                Assert.True(UnityHost.RunUntil(() => CmnDialog.Instance.GetCount() == 1 && Joycon.enabled, 20));
                UnityHost.RunFrames(3);
                // The dialog opens on Cancel; left moves to OK.
                Press(KeyCode.LeftArrow);
                Press(KeyCode.Return);
                Assert.True(UnityHost.RunUntil(Selecting, 100));
                // GetAchievement succeeds and reports the achievement as cleared.
                Assert.True(SteamUserStats.GetAchievement("SF_RESERVE_01", out bool achieved));
                Assert.False(achieved);

                Choose(3);
                // The Title category moves Process into Title mode and activates the TitleMgr made
                // by Main.
                Assert.True(UnityHost.RunUntil(() => Process.thisMode == Process.Mode.Title, 200));
                Assert.True(process.GetSetActiveMgr(Process.Mode.Title).gameObject.activeSelf);
            }
            finally { SteamStandIn.Reset(); }
        }

        [Fact]
        public void ScenarioItemSetsTheScriptAndTransitsToAdv2()
        {
            Build();
            Choose(4);
            // The second Text under the Adv category holds the item line, which shows SC_001.
            Assert.Equal("0000/0000 SC_001", mgr.TestCategory[4].GetComponentsInChildren<Text>()[1].text);
            Press(KeyCode.Return);
            Assert.True(UnityHost.RunUntil(() => Process.thisMode == Process.Mode.Adv2, 200));
            // Return sets Adv2's script name to SC_001 while Process moves to Adv2.
            Assert.Equal("SC_001", game.gbal.adv2.scriptInf.scriptName);
            Assert.True(process.GetSetActiveMgr(Process.Mode.Adv2).gameObject.activeSelf);
        }
    }
}
