/*
 * Exercises the option screen and the Options data behind it. BuildScreen puts the manager, its
 * categories, items and value nodes into an Option scene and registers the manager with Process;
 * Play opens it the way the main menu does and feeds keys or checks every third frame once the
 * screen is ready. The tests cover volumes reaching the ADX players, bounds on values, comparing,
 * copying and the byte form of Options, the screen mode, the voice switch, the category reset
 * dialog, and leaving the screen saving savedata0.enc only when something changed.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Qualalin.Game;
using Qualalin.Lib;
using Qualalin.Option;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Qualalin.Tests.SaveData
{
    public class OptionsTests : HostTest
    {
        /// <summary>
        /// The system save file, written at startup and again when the screen is left with changes.
        /// </summary>
        static string File0 => Path.Combine(Application.persistentDataPath, "savedata0.enc");
        /// <summary>
        /// Reads the volume set on the library's player for one source type.
        /// </summary>
        static float Player(AdxcsPlayer.SourceType t) => QualalinLib.Instance.adxcs.atomSource[(int)t].volume;

        /// <summary>The option screen as its bundle holds it: Sound (BGM and voice gauges), System (skip, auto save, language,
        /// screen mode) and VoiOut (character 5's voice switch), with the Main scene's camera and process around it.</summary>
        static OptionMgr BuildScreen()
        {
            OptionMgr mgr = null;
            UnityHost.RegisterScene("Option", () =>
            {
                new GameObject("Main Camera", typeof(Camera));
                var process = Rig.Make<Process>("Process");
                process.enabled = false;
                mgr = Rig.Make<OptionMgr>("OptionMgr");
                mgr.gameObject.SetActive(false);
                Rig.Set(mgr, "joyconName", "OptionMgr");
                Rig.Set(mgr, "cameraCanvasList", new List<Canvas>());
                var cats = new List<OptionCategoryBase>();
                var on = new List<GameObject>();
                var off = new List<GameObject>();
                // Each item tuple gives its type, value kind, number of values and character id,
                // -1 for none.
                void Cat(OptionMgrBase.Category c, params (OptionItemBase.ItemType type, OptionItemBase.ItemValueType kind, int values, int cid)[] items)
                {
                    var cat = Rig.Child<OptionCategoryBase>(mgr, c.ToString());
                    Rig.Set(cat, "_category", c); Rig.Set(cat, "mgr", mgr);
                    var list = new List<OptionItemBase>();
                    foreach (var it in items)
                    {
                        // The component class follows the value kind: Memori gives a gauge, Select
                        // a selector, anything else a voice switch.
                        var type = it.kind == OptionItemBase.ItemValueType.Memori ? typeof(OptionItemMemori) : it.kind == OptionItemBase.ItemValueType.Select ? typeof(OptionItemSelect) : typeof(OptionItemVoiOut);
                        var item = (OptionItemBase)Rig.Node(it.type.ToString(), cat.gameObject, type).GetComponent(type);
                        Rig.Set(item, "categoryBase", cat); Rig.Set(item, "_cid", it.cid);
                        Rig.Set(item, "_itemType", it.type); Rig.Set(item, "_itemValueType", it.kind);
                        Rig.Set(item, "titleTxt", Rig.Child<Text>(item, "Title"));
                        Rig.Set(item, "textColor", new List<Color> { Color.gray, Color.white });
                        var values = new List<OptionItemValue>();
                        for (int v = 0; v < it.values; v++)
                        {
                            var value = Rig.Child<OptionItemValue>(item, "Value" + v);
                            // Gauge values run 1 to 10, read as tenths of a volume; selector
                            // values start at 0.
                            Rig.Set(value, "value", it.kind == OptionItemBase.ItemValueType.Memori ? v + 1 : v);
                            values.Add(value);
                        }
                        Rig.Set(item, "itemValue", values);
                        list.Add(item);
                    }
                    Rig.Set(cat, "items", list);
                    cats.Add(cat);
                    // Each category adds an on and off tab image at the same index as the
                    // category.
                    on.Add(Rig.Child<Image>(mgr, c + "On").gameObject);
                    off.Add(Rig.Child<Image>(mgr, c + "Off").gameObject);
                }
                Cat(OptionMgrBase.Category.Sound, (OptionItemBase.ItemType.BgmVol, OptionItemBase.ItemValueType.Memori, 10, -1),
                    (OptionItemBase.ItemType.VoiVol, OptionItemBase.ItemValueType.Memori, 10, -1));
                Cat(OptionMgrBase.Category.System, (OptionItemBase.ItemType.SkipMode, OptionItemBase.ItemValueType.Select, 2, -1),
                    (OptionItemBase.ItemType.AutoSave, OptionItemBase.ItemValueType.Select, 4, -1),
                    (OptionItemBase.ItemType.Language, OptionItemBase.ItemValueType.Select, 3, -1),
                    (OptionItemBase.ItemType.ScreenMode, OptionItemBase.ItemValueType.Select, 2, -1));
                Cat(OptionMgrBase.Category.VoiOut, (OptionItemBase.ItemType.ChrVoiOut, OptionItemBase.ItemValueType.VoiOut, 1, 5));
                Rig.Set(mgr, "categorys", cats); Rig.Set(mgr, "tabOnObj", on); Rig.Set(mgr, "tabOffObj", off);
                // OpenOptions fetches the manager from this list through GetSetActiveMgr.
                process.setActiveMgrList = new List<ManagerBase> { mgr };
            });
            UnityHost.LoadNow("Option", UnityEngine.SceneManagement.LoadSceneMode.Additive);
            return mgr;
        }

        /// <summary>How the main menu opens the options: the kept manager, activated and run to its end.</summary>
        static IEnumerator OpenOptions()
        {
            var mgr = Process.Instance.GetSetActiveMgr(Process.Mode.Option);
            mgr.gameObject.SetActive(true);
            // TransitFlag is false while CoStart runs and true once it ends, before the manager is
            // hidden again.
            mgr.TransitFlag = false;
            yield return mgr.CoStart();
            mgr.TransitFlag = true;
            mgr.gameObject.SetActive(false);
        }

        /// <summary>Runs the screen, playing the steps one by one (every third frame) once it takes input or a dialog waits.</summary>
        static void Play(OptionMgr mgr, params object[] steps)
        {
            var queue = new Queue<object>(steps);
            int n = 0;
            Rig.Run(OpenOptions(), () =>
            {
                // The screen counts as ready once it takes input (updateFlag) or any dialog is
                // waiting.
                bool ready = (bool)Rig.Get(mgr, "updateFlag") || Rig.Dialogs().Count > 0;
                // n counts only ready frames with steps left, and only every third one plays a
                // step, so each press is seen on its own.
                if (!ready || queue.Count == 0 || ++n % 3 != 0) return;
                var step = queue.Dequeue();
                // A key is pressed on the host; any other step is an Action run in place.
                if (step is KeyCode k) Input.HostPressKey(k); else ((System.Action)step)();
            });
            // Every step must have played before the screen closed.
            Assert.Empty(queue);
        }

        [Fact]
        public void OptionScreenStepsTheBgmGaugeAndSavesOnBack()
        {
            var game = Rig.Boot();
            Rig.Run(game.saveMain.CoStartup());
            var mgr = BuildScreen();
            var before = File.ReadAllBytes(File0);

            // Right moves the BGM gauge from 0.5 to 0.6; Escape leaves and saves.
            Play(mgr, KeyCode.RightArrow, KeyCode.Escape);
            var o = game.penv.options;
            // The BGM gauge sets the BGM, Ese and Mov volumes together.
            Assert.Equal((0.6f, 0.6f, 0.6f), (o.BgmVolume, o.EseVolume, o.MovVolume));
            // The player gets BGM_BASE_VOLUME times the option's 0.6.
            Assert.Equal(QualalinGame.BGM_BASE_VOLUME * 0.6f, Player(AdxcsPlayer.SourceType.BGM), 4);
            Assert.NotEqual(before, File.ReadAllBytes(File0));

            // Resetting and reloading system data brings 0.6 back from the written file.
            o.SetDefaultVolume();
            Rig.Run(game.saveMain.CoLoadSystemData());
            Assert.Equal(0.6f, o.BgmVolume);
        }

        [Fact]
        public void DefaultsBoundsCompareAndVolumesReachingThePlayers()
        {
            var game = Rig.Boot();
            var o = game.penv.options;
            Assert.Equal((0.5f, 0.5f, 1f, Options.OP_SKIP_MODE.VIEWED, Options.OP_AUTO_SAVE_MODE.BOTH, Language.Mode.Jp),
                (o.BgmVolume, o.EseVolume, o.VoiVolume, o.MsgSkipMode, o.AutoSaveMode, o.LanguageMode));
            Assert.True(o.ChrVolume.Length >= Options.OP_CHR_MAX && o.ChrOutput[Options.OP_CHR_MAX - 1]);
            Assert.Equal((uint)Joycon.JC.PAD_L, o.KeyConfig[0]);
            // the player gets base x option; VOI carries the system voice along
            Assert.Equal(0.7f * 0.5f, Player(AdxcsPlayer.SourceType.BGM), 4);
            o.VoiVolume = 0.4f;
            // The system voice player follows VOI, so SVO also reads 0.4.
            Assert.Equal(0.4f, Player(AdxcsPlayer.SourceType.VOI), 4);
            Assert.Equal(0.4f, Player(AdxcsPlayer.SourceType.SVO), 4);
            // above the maximum keeps the old value
            o.BgmVolume = 1.5f;
            // An out-of-range message speed is refused the same way and stays at the default
            // speed.
            o.MsgSpeed = 2f;
            Assert.Equal((0.5f, Options.OP_MSG_DEFAULT_SPEED), (o.BgmVolume, o.MsgSpeed));

            // a temporary copy compares equal, reaches no player, and notices each kind of change
            var copy = new Options(true);
            copy.SetDefaultVolume(); copy.SetDefaultMessage(); copy.SetDefaultSystem(); copy.SetDefaultVoice(); copy.SetDefaultControls();
            copy.CopyValue(o);
            Assert.True(copy.Compare(o));
            copy.BgmVolume = 0f;
            // The BGM player still reads 0.35 after the copy's BGM was set to 0.
            Assert.Equal(0.7f * 0.5f, Player(AdxcsPlayer.SourceType.BGM), 4);
            Assert.False(copy.Compare(o));
            // Each change touches a different group of fields, and CopyValue before each makes it
            // the only difference.
            foreach (System.Action<Options> change in new System.Action<Options>[] {
                c => c.ChrOutput[40] = false, c => c.ChrVolume[3] = 0.2f, c => c.KeyConfig[6] = 0,
                c => c.AutoSaveMode = Options.OP_AUTO_SAVE_MODE.NONE, c => c.LanguageMode = Language.Mode.En, c => c.MsgAutoPlaySpeed = 0.9f })
            {
                copy.CopyValue(o);
                change(copy);
                Assert.False(copy.Compare(o));
            }
            // the written block is as long as Length says, and reads back into a copy
            copy.CopyValue(o);
            copy.LanguageMode = Language.Mode.Tw;
            copy.ChrOutput[7] = false;
            var bytes = copy.WriteByte(out _);
            Assert.Equal(copy.Length(), bytes.Length);
            var back = new Options(true);
            // The read-back copy starts with only voice and control defaults, so comparing equal
            // shows the block carries the Tw language and the ChrOutput[7] change.
            back.SetDefaultVoice(); back.SetDefaultControls();
            back.ReadByte(bytes);
            Assert.True(back.Compare(copy));
        }
        [Fact]
        public void ScreenModesVoiceSwitchCategoryResetAndNoSaveWhenUnchanged()
        {
            var game = Rig.Boot();
            Rig.Run(game.saveMain.CoStartup());
            var mgr = BuildScreen();
            var o = game.penv.options;
            UnityEngine.Screen.fullScreen = true;
            // Tab clicks a category tab as the pointer would; Check wraps assertions to run at
            // their turn in the queue.
            System.Action Tab(int i) => () => mgr.OnClickTag(i);
            System.Action Check(System.Action a) => a;
            Play(mgr,
                KeyCode.DownArrow, KeyCode.LeftArrow,                   // voice gauge 10 -> 9
                Tab(1), KeyCode.RightArrow,                             // skip mode VIEWED -> FORCE
                KeyCode.DownArrow, KeyCode.LeftArrow,                   // auto save BOTH wraps to NONE
                KeyCode.DownArrow, KeyCode.RightArrow,                  // language Jp -> En
                KeyCode.DownArrow, KeyCode.RightArrow,                  // full screen wraps to window
                Check(() =>
                {
                    // The voice gauge at 9 gives 0.9 at the system voice player.
                    Assert.Equal(0.9f, Player(AdxcsPlayer.SourceType.SVO), 4);
                    Assert.Equal((Options.OP_SKIP_MODE.FORCE, Options.OP_AUTO_SAVE_MODE.NONE, Language.Mode.En, false),
                        (o.MsgSkipMode, o.AutoSaveMode, o.LanguageMode, UnityEngine.Screen.fullScreen));
                }),
                KeyCode.Home, KeyCode.LeftArrow, KeyCode.Return,        // reset the System tab: Yes
                Check(() => Assert.Equal((Options.OP_SKIP_MODE.FORCE, Options.OP_AUTO_SAVE_MODE.BOTH, Language.Mode.Jp, true),
                        (o.MsgSkipMode, o.AutoSaveMode, o.LanguageMode, UnityEngine.Screen.fullScreen))),
                Tab(2), KeyCode.Return,                                 // character 5's voice off
                KeyCode.Escape);
            // After the System reset skip mode kept FORCE while auto save, language and screen
            // mode returned to defaults; the voice volume, on the Sound tab, stayed 9 x 0.1, and
            // only character 5's switch went off.
            Assert.Equal((9 * 0.1f, false, true), (o.VoiVolume, o.ChrOutput[5], o.ChrOutput[4]));
            // With no character id, screen mode reads 1, the window entry, after the last Return.
            Assert.Equal(1, OptionMgrBase.GetOptionValue(OptionItemBase.ItemType.ScreenMode, -1));

            // nothing changed: back saves nothing
            var saved = File.ReadAllBytes(File0);
            Play(mgr, KeyCode.Escape);
            // The file is unchanged byte for byte.
            Assert.Equal(saved, File.ReadAllBytes(File0));
        }
    }
}
