/*
 * Checks four debug overlays, each on its own. The memory readout's text lines are checked first.
 * The log dialog must match its frame to the log's size before input returns. The log window keeps
 * a bounded list of messages of the enabled types, with a button that toggles its view. Last, the
 * debug canvas is checked together with a menu entry button. Each test wires the component's
 * private fields through Rig helpers before running frames.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Game;
using Qualalin.Lib;
using Qualalin.Util;
using Xunit;

namespace Qualalin.Tests.DebugUi
{
    public class DebugOverlayTests : HostTest
    {
        [Fact]
        public void MemoryCheckShowsTheFrameRateAndMemory()
        {
            var check = Rig.Make<MemoryCheck>("MemoryCheck");
            check.memoryText = Rig.Child<Text>(check, "Text");
            UnityHost.RunFrames(40);
            string[] lines = check.memoryText.text.Split('\n');
            Assert.Equal("60.0 FPS", lines[0]);
            Assert.Matches(@"^Used Mem : \d+\.\d\d MB$", lines[1]);
            Assert.StartsWith("System Memory : ", lines[7]);
        }

        [Fact]
        public void LogDialogOpensOnlyOnceItsSizeHasSettled()
        {
            var log = new StringWriter();
            // Log output goes to this writer so the size message written when the dialog opens can
            // be checked.
            UnityEngine.Debug.output = log;
            Rig.Managers();
            var dialogs = Rig.Dialogs<iLogDialog>();
            var prefab = dialogs.dialogObj;
            var src = Rig.Node("Log", prefab, typeof(RectTransform)).GetComponent<RectTransform>();
            var dst = Rig.Node("Frame", prefab, typeof(RectTransform)).GetComponent<RectTransform>();
            src.sizeDelta = new Vector2(300, 100);
            Rig.Set(prefab.GetComponent<iLogDialog>(), "srcRectTransform", src);
            Rig.Set(prefab.GetComponent<iLogDialog>(), "dstRectTransform", dst);

            // StartCoroutine runs CoShown synchronously up to its first yield, so the shown copy
            // already exists and its frame already matches the log's 300x100.
            dialogs.StartCoroutine(CmnDialog.CoShown(name => { }, "log", CmnDialog.ButtonType.Close, null, null));
            var shown = dialogs.canvasObjs[(int)CmnDialog.CanvasType.Camera].transform.GetChild(0);
            src = shown.Find("Log").GetComponent<RectTransform>();
            dst = shown.Find("Frame").GetComponent<RectTransform>();
            Assert.Equal(new Vector2(300, 100), dst.sizeDelta);
            UnityHost.RunFrames(2);
            // Growing the log after opening is expected to reach the frame within two frames while
            // input stays off; input comes back within four more frames.
            src.sizeDelta = new Vector2(300, 180);
            UnityHost.RunFrames(2);
            Assert.Equal(new Vector2(300, 180), dst.sizeDelta);
            Assert.False(Joycon.enabled);
            Assert.True(UnityHost.RunUntil(() => Joycon.enabled, 4));
            Assert.Contains("Log:x=300, y=180", log.ToString());
        }

        [Fact]
        public void LogWindowKeepsTheNewestLinesOfTheTypesSwitchedOnAndItsButtonHidesTheView()
        {
            // Resets Debug.output, which the dialog test above replaces with a writer.
            UnityEngine.Debug.output = null;
            Text text = null;
            Button button = null;
            GameObject view = null;
            Rig.Scene(() =>
            {
                var window = Rig.Make<LogMessage>("LogMessage");
                view = Rig.Child<ScrollRect>(window, "ScrollView").gameObject;
                text = Rig.Child<Text>(view.GetComponent<ScrollRect>(), "Text");
                button = Rig.Child<Button>(window, "DispButton");
                Rig.Child<Text>(button, "Text");
                Rig.Set(window, "textUI", text);
                Rig.Set(window, "scrollViewObj", view);
                Rig.Set(window, "scrollRect", view.GetComponent<ScrollRect>());
                Rig.Set(window, "dispCtrlBtn", button);
                // With MaxLog at 2 and warnings off, only the error and the last line of the four
                // messages are expected, with the error first.
                Rig.Set(window, "MaxLog", 2);
                Rig.Set(window, "logTypeWarning", false);
            });
            UnityEngine.Debug.Log("first line");
            UnityEngine.Debug.LogWarning("a warning");
            UnityEngine.Debug.LogError("an error");
            UnityEngine.Debug.Log("last line");
            Assert.DoesNotContain("first line", text.text);
            Assert.DoesNotContain("a warning", text.text);
            Assert.StartsWith("an error", text.text);
            Assert.Contains("last line", text.text);

            // The click hides the scroll view and changes the button's label; a second click shows
            // the view again.
            button.onClick.Invoke();
            Assert.False(view.activeSelf);
            Assert.Equal("表示", button.GetComponentInChildren<Text>().text);
            button.onClick.Invoke();
            Assert.True(view.activeSelf);
        }

        [Fact]
        public void OverlayStartsHiddenAndAMenuEntryRecordsItsMode()
        {
            var game = Rig.Managers();
            DebugCanvas canvas = null;
            GameObject logObj = null;
            DebugMenuBase entry = null;
            Rig.Scene(() =>
            {
                canvas = Rig.Make<DebugCanvas>("DebugCanvas");
                logObj = Rig.Node("LogMessage", canvas.gameObject);
                Rig.Set(canvas, "logMessageObj", logObj);
                entry = Rig.Make<DebugMenuBase>("Entry", typeof(RectTransform));
                var button = Rig.Child<Button>(entry, "Button");
                Rig.Set(entry, "button", button);
                Rig.Set(entry, "text", Rig.Child<Text>(entry, "Text"));
                Rig.Set(entry, "image", Rig.Child<Image>(entry, "Image"));
                button.onClick.AddListener(entry.OnClickedMenu);
            });
            // The log window is expected to be inactive at start, and Tab with these input names
            // is expected to leave InputName as Other.
            Assert.False(logObj.activeSelf);
            Joycon.ValidName = "Game";
            Joycon.InputName = "Other";
            Input.HostPressKey(KeyCode.Tab);
            UnityHost.RunFrames(1);
            Assert.Equal("Other", Joycon.InputName);

            bool clicked = false;
            // The callback records whether rdev.lastMode is already Option at the moment the entry
            // is clicked.
            entry.Set(Process.Mode.Option, true, () => clicked = game.rdev.lastMode == Process.Mode.Option);
            Assert.Equal("Option", entry.GetComponentInChildren<Text>().text);
            // The entry is expected to show the mode's name and an opaque black image.
            Assert.Equal(new Color(0, 0, 0, 1f), entry.GetComponentInChildren<Image>().color);
            entry.GetComponentInChildren<Button>().onClick.Invoke();
            Assert.True(clicked);
        }
    }
}
