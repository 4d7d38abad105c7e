/*
 * Drives the common dialog through its static API and simulated key presses. It checks the button
 * callbacks, closing by name, which canvas a dialog lands on, the message table in each language,
 * and the exit confirm raised by Application.Quit. Dialogs are opened from a coroutine on the
 * dialog singleton. That coroutine reports the new dialog's name through a callback into the
 * shared static name, and the three button callbacks append tags to the shared calls list. Tests
 * clear calls before opening dialogs, so an asserted callback order covers only that test.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Qualalin.Game;
using Qualalin.Lib;
using Qualalin.Util;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Qualalin.Tests.TitleScreens.ScreenWorld;
using static Qualalin.Tests.Platform.PlatformRig;

namespace Qualalin.Tests.Platform
{
    /// <summary>Common dialogs, their buttons and callbacks, the message tables, and the exit confirm.</summary>
    public class DialogTests : HostTest
    {
        /// <summary>
        /// Name of the most recently opened dialog, written by the first callback passed to
        /// CmnDialog.CoShown; Close and IsBusy take it to target that dialog.
        /// </summary>
        static string name;
        /// <summary>
        /// Tags appended by the yes, no and close callbacks, in the order they ran.
        /// </summary>
        static readonly List<string> calls = new List<string>();

        /// <summary>Shows a Yes/No dialog from a caller's coroutine, as the screens do.</summary>
        static DialogBase YesNo(PrjDialog.Msg msg = PrjDialog.Msg.CmnConfirm)
        {
            // The coroutine runs on the dialog singleton rather than in the test, matching how
            // screens open dialogs; WaitDialog then hands back the DialogBase being shown.
            CmnDialog.Instance.StartCoroutine(Show(msg));
            return WaitDialog();
        }
        static IEnumerator Show(PrjDialog.Msg msg)
        {
            yield return CmnDialog.CoShown(n => name = n, msg, CmnDialog.ButtonType.YesNo, () => calls.Add("yes"), () => calls.Add("no"), () => calls.Add("close"));
        }
        /// <summary>
        /// Condition for Until: the last-named dialog is no longer busy and no dialog remains.
        /// </summary>
        static bool Closed() { return Until(() => !CmnDialog.IsBusy(name) && CmnDialog.Instance.GetCount() == 0, 120); }

        [Fact]
        public void ADialogsButtonsCallTheirCallbacksAndCancelCallsTheCloseCallback()
        {
            StartWorld();
            Joycon.ValidName = "Title";
            calls.Clear();

            var d = YesNo();
            Assert.True(CmnDialog.IsBusy(name));
            Assert.Equal(PrjDialog.Message(PrjDialog.Msg.CmnConfirm), DialogText(d));
            // Buttons are laid out Yes then No, and the cursor starts on index 1, the No button.
            Assert.Equal(new[] { "はい", "いいえ" }, d.GetComponentsInChildren<DialogBtnItem>().Select(b => b.btnText.text));
            Assert.Equal(1, d.itemId);
            // While the dialog is open it takes over the valid input name, which goes back to
            // Title once it closes.
            Assert.Equal("DialogBase", Joycon.ValidName);
            Press(KeyCode.LeftArrow);
            Assert.Equal(0, d.itemId);
            Press(KeyCode.Return);
            Assert.True(Closed());
            Assert.Equal("Title", Joycon.ValidName);

            // A fresh dialog starts on No again, so Return alone runs the no callback.
            YesNo();
            Press(KeyCode.Return);
            Assert.True(Closed());
            d = YesNo();
            // From index 1, RightArrow lands on 0, so the cursor wraps rather than stopping at the
            // last button.
            Press(KeyCode.RightArrow);
            Assert.Equal(0, d.itemId);
            // Escape runs the close callback rather than yes or no, completing the expected order
            // yes, no, close.
            Press(KeyCode.Escape);
            Assert.True(Closed());
            Assert.Equal(new[] { "yes", "no", "close" }, calls);
        }

        [Fact]
        public void CloseClearAllTheCanvasesAndTheMessageLanguages()
        {
            StartWorld();
            calls.Clear();
            var canvases = CmnDialog.Instance.canvasObjs;

            // Close by name runs the given callback; an unknown name does nothing; no name closes the newest.
            YesNo();
            string first = name;
            YesNo();
            Assert.Equal(2, CmnDialog.Instance.GetCount());
            Assert.True(CmnDialog.IsExist());
            CmnDialog.Close("nobody");
            bool closedFirst = false;
            CmnDialog.Close(first, () => closedFirst = true);
            Assert.True(Until(() => !CmnDialog.IsBusy(first), 120));
            Assert.True(closedFirst && CmnDialog.IsBusy(name));
            CmnDialog.Close();
            Assert.True(Closed());
            // Closing by name or with no name does not run any button callback, so calls stays
            // empty.
            Assert.Empty(calls);
            Assert.False(CmnDialog.IsExist());

            // ClearAll drops every dialog at once.
            YesNo(); YesNo();
            CmnDialog.ClearAll();
            // ClearAll has taken effect after one frame, when neither canvas holds a child.
            UnityHost.Frame();
            Assert.Equal(0, CmnDialog.Instance.GetCount());
            Assert.Equal(0, canvases[0].transform.childCount + canvases[1].transform.childCount);

            // During a fade, and for the overlay form, the dialog goes on the overlay canvas.
            Fade.Instance.BlackOn();
            YesNo();
            // With the screen blacked out, the dialog is parented to the first canvas instead of
            // the second, and IsExist does not count it.
            Assert.Equal((1, 0), (canvases[0].transform.childCount, canvases[1].transform.childCount));
            Assert.False(CmnDialog.IsExist());
            CmnDialog.ClearAll();
            Fade.Instance.BlackOff();
            // The overlay form, even with null callbacks, also lands on the first canvas.
            CmnDialog.Instance.StartCoroutine(CmnDialog.CoShownOverlay(n => name = n, PrjDialog.Msg.CmnDefault, CmnDialog.ButtonType.OkCancel, null, null, null));
            UnityHost.Frame();
            Assert.Equal(1, canvases[0].transform.childCount);
            CmnDialog.ClearAll();

            // The message table follows the language mode in the shared options; the test leaves
            // it in Jp mode.
            var options = QGame.penv.options;
            options.LanguageMode = Language.Mode.En;
            Assert.Equal("Quit Game?", PrjDialog.Message(PrjDialog.Msg.ApplicationQuit));
            options.LanguageMode = Language.Mode.Tw;
            Assert.Equal("要退出遊戲嗎？", PrjDialog.Message(PrjDialog.Msg.ApplicationQuit));
            options.LanguageMode = Language.Mode.Jp;
            Assert.Equal("ゲームを終了しますか？", PrjDialog.Message(PrjDialog.Msg.ApplicationQuit));
            // A message id outside the table yields an empty string rather than throwing.
            Assert.Equal("", PrjDialog.Message((PrjDialog.Msg)999));
        }

        [Fact]
        public void AQuitRequestOpensTheConfirmWhereNoGoesOnAndYesQuits()
        {
            StartWorld();
            Joycon.ValidName = "Title";
            Joycon.enabled = true;

            // Quitting does not happen at once; the request opens the exit confirm instead.
            Application.Quit();
            Assert.False(UnityHost.QuitRequested);
            Assert.True(ExitConfirmManager.Instance.opened);
            // Answer(false) is compared with the quit message; afterwards the confirm is shut, no
            // quit is requested and the input name is restored.
            Assert.Equal(PrjDialog.Message(PrjDialog.Msg.ApplicationQuit), Answer(false));
            Assert.False(ExitConfirmManager.Instance.opened);
            Assert.False(UnityHost.QuitRequested);
            Assert.Equal("Title", Joycon.ValidName);

            // Another dialog under the confirm takes no input while the confirm is up.
            calls.Clear();
            var under = YesNo();
            Application.Quit();
            DialogBase confirm = null;
            // Waits until the confirm sits on the first canvas, input is enabled and its private
            // is_anim_open flag has cleared, so key presses reach it.
            Assert.True(Until(() => (confirm = CmnDialog.Instance.canvasObjs[0].GetComponentInChildren<DialogBase>()) != null
                && Joycon.enabled && !Get<bool>(confirm, "is_anim_open"), 120));
            UnityHost.RunFrames(2);
            Press(KeyCode.LeftArrow);
            // Only the confirm moves its cursor; the dialog beneath keeps index 1.
            Assert.Equal((1, 0), (under.itemId, confirm.itemId));
            Press(KeyCode.Return);
            // Return on the confirm's Yes requests the quit, and the dialog beneath never fires a
            // callback.
            Assert.True(Until(() => UnityHost.QuitRequested, 120));
            Assert.Empty(calls);
        }
    }
}
