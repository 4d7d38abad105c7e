/*
 * Builds the debug menu from hand-made prefabs and lets it lay out its first page of save-data
 * groups. The test then opens the playtime group, steps an IntBox and closes windows with Escape.
 * Menu gives every control prefab the same three children, Control, Value and CaptionText, in that
 * order. The test's child-index reads depend on that order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Game;
using Qualalin.Game.DebugMenu;
using Qualalin.Lib;
using Xunit;

namespace Qualalin.Tests.DebugUi
{
    public class DebugMenuTests : HostTest
    {
        /// <summary>
        /// prefabObjects receives the prefabs in this order.
        /// </summary>
        static readonly string[] Prefabs = { "Window", "IntBox", "FloatBox", "CheckBox", "TextBox", "Label", "DropDown", "GroupPanel", "ClassMenu", "ListMenu", "MethodMenu", "BackButton", "ExitButton", "ByteBox" };

        // The debug menu prefab: a scroll view holding the windows, and one prefab per control.
        static DebugMenuRun Menu()
        {
            var prefabs = new List<GameObject>();
            foreach (var name in Prefabs)
            {
                GameObject p;
                if (name == "Window")
                {
                    p = UnityHost.NewPrefab(name, typeof(RectTransform), typeof(DebugMenuWindowSelect));
                    var w = p.GetComponent<DebugMenuWindowSelect>();
                    w.scrollContent = Rig.Node("Content", Rig.Node("Viewport", p, typeof(RectTransform)), typeof(RectTransform));
                    w.cursorObject = Rig.Node("Cursor", p, typeof(RectTransform));
                }
                else
                {
                    p = UnityHost.NewPrefab(name, typeof(RectTransform), typeof(DebugMenuItemSelect));
                    Rig.Node("Control", p, name == "CheckBox" ? typeof(Toggle) : name == "DropDown" ? typeof(Dropdown) : typeof(RectTransform));
                    Rig.Node("Value", p, typeof(Text));
                    Rig.Node("CaptionText", p, typeof(Text));
                }
                prefabs.Add(p);
            }
            var root = new GameObject("DebugMenu");
            var run = root.AddComponent<DebugMenuRun>();
            run.prefabObjects = prefabs;
            // The root's children are Title then ScrollView, so the window container is reached as
            // GetChild(1).GetChild(0).GetChild(0): ScrollView, Viewport, Content.
            Rig.Node("Title", root);
            Rig.Node("Content", Rig.Node("Viewport", Rig.Node("ScrollView", root)));
            return run;
        }

        /// <summary>
        /// First throws if the row has no text child named CaptionText.
        /// </summary>
        static string Caption(Transform row) { return row.GetComponentsInChildren<Text>().First(t => t.name == "CaptionText").text; }
        /// <summary>
        /// Runs two frames after the key press so the menu reacts before the caller asserts.
        /// </summary>
        static void Press(KeyCode key) { Input.HostPressKey(key); UnityHost.RunFrames(2); }

        [Fact]
        public void PagesListTheSaveDataAndAnIntBoxWritesBack()
        {
            var game = Rig.Managers();
            DebugMenuRun run = null;
            Rig.Scene(() => run = Menu());
            var windows = run.transform.GetChild(1).GetChild(0).GetChild(0);
            // The first window must appear within 10 frames.
            Assert.True(UnityHost.RunUntil(() => windows.childCount == 1, 10));
            var rows = windows.GetChild(0).GetComponent<DebugMenuWindowSelect>().scrollContent.transform;
            var captions = Enumerable.Range(0, rows.childCount).Select(i => Caption(rows.GetChild(i))).ToList();
            Assert.Contains("options", captions);   // penv
            Assert.Contains("adv2", captions);      // gbal
            Assert.Contains("playtime", captions);  // gbal.note
            Assert.Equal("ExitButton(Clone)", rows.GetChild(rows.childCount - 1).name);

            // The input name is set before DebugMenuInit and checked again after Escape leaves the
            // menu.
            Joycon.ValidName = "Game";
            run.DebugMenuInit();
            // trust[0] is set to 150 here and is expected to read 99 by the end of the test.
            game.gbal.note.trust[0] = 150;
            // The rows' buttons: the group opens its own window, the box's arrows step the value.
            rows.GetChild(captions.IndexOf("playtime")).GetComponent<DebugMenuItemSelect>().OnClickList();
            Assert.Equal(2, windows.childCount);
            var box = windows.GetChild(1).GetComponent<DebugMenuWindowSelect>().scrollContent.transform.GetChild(0);
            Assert.Equal("IntBox(Clone)", box.name);
            Assert.Equal("playtime", Caption(box));
            // Steps of 10 then 1 are expected to leave playtime at 11, and the Value child at
            // index 1 shows the same number.
            box.GetComponent<DebugMenuItemSelect>().OnClickInt(10);
            box.GetComponent<DebugMenuItemSelect>().OnClickInt(1);
            Assert.Equal(11, game.gbal.note.playtime);
            Assert.Equal("11", box.GetChild(1).GetComponent<Text>().text);
            Assert.Equal(99, game.gbal.note.trust[0]);

            // Cancel closes the top window, then leaves the menu and gives the game its input name back.
            Press(KeyCode.Escape);
            Assert.Equal(1, windows.childCount);
            Press(KeyCode.Escape);
            Assert.Equal("Game", Joycon.ValidName);
        }
    }
}
