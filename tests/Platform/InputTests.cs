/*
 * Feeds keys, buttons, axes and mouse clicks through the host input fakes, advances frames and
 * reads the results from Joycon's pad 0 the way game code does. The first test pins the trigger,
 * repeat, held and previous-frame timings of a held key. The second maps each key or pad input to
 * every button mask it must raise, and to no other bit. The third shows input is read only while
 * Joycon is enabled and the input name matches the valid name, and that an open exit confirm keeps
 * input from the caller beneath it.
 */
using System.Collections.Generic;
using Qualalin.Game;
using Qualalin.Lib;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Qualalin.Tests.TitleScreens.ScreenWorld;
using static Qualalin.Tests.Platform.PlatformRig;

namespace Qualalin.Tests.Platform
{
    /// <summary>Joycon as QualalinLib polls it each frame, its mask sets, the name gate and the exit dialog block.</summary>
    public class InputTests : HostTest
    {
        /// <summary>
        /// Makes name the valid input name and enables Joycon; without both, reads return nothing,
        /// as the third test shows.
        /// </summary>
        static void Open(string name) { Joycon.ValidName = name; Joycon.enabled = true; }
        /// <summary>
        /// Trigger state of pad 0 for mask, true on the frame a mapped input goes down.
        /// </summary>
        static bool Trg(uint mask) { return Joycon.Button.GetTrigger(0, mask); }

        [Fact]
        public void AHeldKeyGivesItsTriggerOnceItsDirectWhileHeldAndRepeatsItsSequence()
        {
            StartWorld();
            Open("Test");
            var trg = new List<int>(); var seq = new List<int>(); var drc = new List<int>();
            // Return stays down through all 14 frames and is released only after the loop.
            Input.HostSetKey(KeyCode.Return, true);
            for (int f = 1; f <= 14; f++)
            {
                UnityHost.Frame();
                if (Trg(Joycon.JC_OK)) trg.Add(f);
                if (Joycon.Button.GetSequence(0, Joycon.JC_OK)) seq.Add(f);
                if (Joycon.Button.GetDirect(0, Joycon.JC_OK)) drc.Add(f);
            }
            // Trigger fires only on the first frame of the hold.
            Assert.Equal(new[] { 1 }, trg);
            // Sequence fires on the press, again after an 8-frame delay, then every 2 frames:
            // frames 1, 9, 11 and 13.
            Assert.Equal(new[] { 1, 9, 11, 13 }, seq);
            // Direct reports the key as down on every one of the 14 frames.
            Assert.Equal(14, drc.Count);
            Input.HostSetKey(KeyCode.Return, false);
            UnityHost.Frame();
            Assert.False(Joycon.Button.GetDirect(0, Joycon.JC_OK));
            // On the frame after release, OldDirect still reports the previous frame's down state.
            Assert.True(Joycon.Button.GetOldDirect(0, Joycon.JC_OK));
        }

        [Fact]
        public void EachKeyReachesTheMaskSetsItsCallersReadAndPadAndMouseMapTheSame()
        {
            StartWorld();
            Open("Test");
            // Each key lists every mask its callers test; many are alternative names from
            // different button sets, so one key must satisfy all of them at once.
            var keys = new (KeyCode key, uint[] masks)[]
            {
                (KeyCode.Return, new[] { Joycon.JC_OK, Joycon.DsButton.Y, (uint)Joycon.Pow.X, (uint)Joycon.JoyconKey.D.East, (uint)Joycon.JoyconLib.Button.A, (uint)Joycon.Button.Code.ButtonDown, Joycon.BUTTON.A, Joycon.Flag.A }),
                (KeyCode.Z, new[] { Joycon.JC_OK }),
                (KeyCode.KeypadEnter, new[] { Joycon.JC_OK }),
                (KeyCode.Escape, new[] { Joycon.JC_CANCEL, (uint)Joycon.Pow.B, (uint)Joycon.JoyconKey.D.South, (uint)Joycon.JoyconLib.Button.B, (uint)Joycon.Button.Code.ButtonR, Joycon.BUTTON.B, Joycon.Flag.B, Joycon.JC_MAINMENU_OPEN }),
                (KeyCode.X, new[] { Joycon.JC_CANCEL, Joycon.JC_MAINMENU_OPEN }),
                (KeyCode.UpArrow, new[] { Joycon.JC_KEY_U, Joycon.DsButton.Up, (uint)Joycon.Pow.UP, (uint)Joycon.JoyconKey.D.U, (uint)Joycon.JoyconLib.Button.UP, (uint)Joycon.Button.Code.DpadUp, Joycon.BUTTON.UP, Joycon.Flag.HAT_U }),
                (KeyCode.DownArrow, new[] { Joycon.JC_KEY_D, Joycon.DsButton.Down, (uint)Joycon.Pow.DOWN, (uint)Joycon.JoyconKey.D.D, (uint)Joycon.JoyconLib.Button.DOWN, (uint)Joycon.Button.Code.DpadDown, Joycon.BUTTON.DOWN, Joycon.Flag.HAT_D }),
                (KeyCode.LeftArrow, new[] { Joycon.JC_KEY_L, (uint)Joycon.Pow.LEFT, (uint)Joycon.JoyconKey.D.L, (uint)Joycon.JoyconLib.Button.LEFT, (uint)Joycon.Button.Code.DpadLeft, Joycon.BUTTON.LEFT }),
                (KeyCode.RightArrow, new[] { Joycon.JC_KEY_R, (uint)Joycon.Pow.RIGHT, (uint)Joycon.JoyconKey.D.R, (uint)Joycon.JoyconLib.Button.RIGHT, (uint)Joycon.Button.Code.DpadRight, Joycon.BUTTON.RIGHT }),
                (KeyCode.PageUp, new[] { Joycon.JC_LTRG, (uint)Joycon.JoyconKey.D.ZL, (uint)Joycon.JoyconLib.Button.LTRG, (uint)Joycon.Button.Code.L, Joycon.Flag.Up }),
                (KeyCode.PageDown, new[] { Joycon.JC_RTRG, (uint)JoconHandle.ButtonBitNo.R, (uint)Joycon.JoyconKey.D.ZR, (uint)Joycon.JoyconLib.Button.RTRG, (uint)Joycon.Button.Code.R, Joycon.BUTTON.T_R, Joycon.Flag.Down }),
                (KeyCode.Home, new[] { Joycon.JC_PAD_U, (uint)Joycon.JoyconKey.D.North, (uint)Joycon.JoyconLib.Button.X }),
                (KeyCode.End, new[] { Joycon.JC_PAD_L, (uint)Joycon.JoyconLib.Button.Y }),
                (KeyCode.Tab, new[] { Joycon.JC_SELECT, (uint)Joycon.JoyconLib.Button.VIEW, (uint)Joycon.Pow.HOME }),
                (KeyCode.Space, new[] { Joycon.JC_START, (uint)Joycon.JoyconLib.Button.PLUS, Joycon.JC_ADV_WINDOW_OFF, Joycon.JC_ADV_LOG_VOICE, Joycon.Flag.L }),
                (KeyCode.LeftShift, new[] { (uint)Joycon.JC.LTRG2 }),
                (KeyCode.RightControl, new[] { (uint)Joycon.JC.RTRG2 }),
                (KeyCode.A, new[] { Joycon.JC_LSTICK_L, Joycon.JC_KEY_L }),
                (KeyCode.S, new[] { Joycon.JC_LSTICK_D, Joycon.JC_KEY_D }),
            };
            foreach (var (key, masks) in keys)
            {
                Input.HostPressKey(key);
                UnityHost.Frame();
                // The failure message names the key and the missing mask in hex.
                foreach (var m in masks) Assert.True(Trg(m), key + " -> " + m.ToString("X"));
                uint all = 0; foreach (var m in masks) all |= m;
                // The complement of all listed masks must not trigger, so the key raises no bit
                // beyond the listed ones.
                Assert.False(Trg(~all), key + " reaches another button");
                // An extra frame separates each key from the next, so each trigger is read on its
                // own.
                UnityHost.Frame();
            }

            // The pad: named buttons and axes (the stick's vertical axis is positive downwards, the pad's upwards).
            var pad = new (System.Action set, uint mask)[]
            {
                (() => Input.HostPressButton("Fire1"), Joycon.JC_OK),
                (() => Input.HostPressButton("Jump"), Joycon.JC_PAD_L | Joycon.JC_ADV_LOG_VOICE),
                (() => Input.HostSetAxis("dpad1_vertical", 1), Joycon.JC_KEY_U),
                (() => Input.HostSetAxis("dpad1_horizontal", -1), Joycon.JC_KEY_L),
                (() => Input.HostSetAxis("leftstick1vertical", 1), Joycon.JC_KEY_D | Joycon.JC_LSTICK_D),
                (() => Input.HostSetAxis("rightstick1horizontal", 1), Joycon.JC_RSTICK_R),
                (() => Input.HostSetAxis("R2", -1), (uint)Joycon.JC.LTRG2),
                (() => Input.HostSetAxis("R2", 1), (uint)Joycon.JC.RTRG2),
            };
            foreach (var (set, mask) in pad)
            {
                set();
                UnityHost.Frame();
                // Each pad input must trigger and be held on its mask and raise nothing outside
                // it.
                Assert.True(Trg(mask) && Joycon.Button.GetDirect(0, mask) && !Trg(~mask), mask.ToString("X"));
                // Clearing the axes and stepping a frame releases the input before the next entry.
                Input.ResetInputAxes();
                UnityHost.Frame();
            }

            Input.HostPressKey(KeyCode.Mouse0);
            UnityHost.Frame();
            // Mouse0 reads as a left click only and Mouse1 as a right click only, each after one
            // frame.
            Assert.True(Joycon.Mouse.IsLeftClick() && !Joycon.Mouse.IsRightClick());
            Input.HostPressKey(KeyCode.Mouse1);
            UnityHost.Frame();
            Assert.True(Joycon.Mouse.IsRightClick() && !Joycon.Mouse.IsLeftClick());
            Input.mouseScrollDelta = new Vector2(0, -2);
            // The scroll delta is read straight from Input without stepping a frame, and comes
            // back unchanged.
            Assert.Equal(-2, Joycon.Mouse.GetScrollDeltaY());
        }

        [Fact]
        public void TheNameGateTheEnabledSwitchAndTheExitDialogBlockInput()
        {
            StartWorld();
            // Presses key and steps one frame, then reports whether an OK trigger, a left click or
            // a left-stick move was seen; a further frame lets the next call start clean.
            bool Reads(KeyCode key)
            {
                Input.HostPressKey(key);
                UnityHost.Frame();
                bool read = Trg(Joycon.JC_OK) || Joycon.Mouse.IsLeftClick() || Joycon.Stick.GetAxis((int)Joycon.CTRL.LLEFT) != 0;
                UnityHost.Frame();
                return read;
            }

            // Before any valid name is set, nothing is read.
            Assert.False(Reads(KeyCode.Return));
            Open("Title");
            // Return, Mouse0 and A cover the button, mouse and stick paths, since A moves the left
            // stick left.
            Assert.True(Reads(KeyCode.Return) && Reads(KeyCode.Mouse0) && Reads(KeyCode.A));
            Joycon.InputName = "Option";
            // An input name that differs from the valid name blocks all three paths.
            Assert.False(Reads(KeyCode.Return) || Reads(KeyCode.Mouse0) || Reads(KeyCode.A));
            Joycon.InputName = "Title";
            Joycon.enabled = false;
            // Disabling Joycon blocks input even when the names match.
            Assert.False(Reads(KeyCode.Return));
            Joycon.enabled = true;
            Assert.True(Reads(KeyCode.Return));

            // A key clears the UI selection, except on an input field.
            var selected = new GameObject("Button");
            EventSystem.current.SetSelectedGameObject(selected);
            Reads(KeyCode.Return);
            // A read key clears the selection of a plain object.
            Assert.Null(EventSystem.current.currentSelectedGameObject);
            var field = new GameObject("InputFieldName");
            EventSystem.current.SetSelectedGameObject(field);
            Reads(KeyCode.Return);
            // The object named InputFieldName keeps its selection.
            Assert.Same(field, EventSystem.current.currentSelectedGameObject);

            // While the exit confirm is open only its dialog reads input: the caller below sees nothing,
            // the dialog's cancel closes it and the caller reads again.
            ExitConfirmManager.Instance.pushButton();
            // Waits until the confirm dialog exists, input is enabled and its opening animation
            // flag is off, so the presses below reach it.
            Assert.True(Until(() => Dialog != null && Joycon.enabled && !Get<bool>(Dialog, "is_anim_open"), 120));
            UnityHost.RunFrames(2);
            Assert.False(Reads(KeyCode.Mouse0));
            Input.HostPressKey(KeyCode.Escape);
            Assert.True(Until(() => !ExitConfirmManager.Instance.opened && CmnDialog.Instance.GetCount() == 0, 120));
            Assert.Equal("Title", Joycon.ValidName);
            Assert.True(Reads(KeyCode.Return));
            // Cancel closes the confirm without requesting a quit.
            Assert.False(UnityHost.QuitRequested);
        }
    }
}
