/*
 * Checks the window control's user32 calls and the Switch native calls on the host. The window
 * test watches the log while WindowControl wakes, then puts a style word on the window found by
 * title and checks what ChangeDefaultStyle and ChangeStyle(true) leave in it. The Switch test
 * writes BMP files built by Bmp to the overlay path, checks which get copied into the native image
 * buffer, and ends with the software keyboard handing back its initial string.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Qualalin.Switch;
using Qualalin.Util;
using UnityEngine;
using Xunit;
using static Qualalin.Tests.TitleScreens.ScreenWorld;
using static Qualalin.Tests.Platform.PlatformRig;

namespace Qualalin.Tests.Platform
{
    /// <summary>The window calls through user32 and the Switch calls, on their stand-ins.</summary>
    public class WindowAndSwitchTests : HostTest
    {
        [Fact]
        public void TheWindowWakesWithoutErrorsAndItsTitleBarIsHiddenOnRequest()
        {
            var errors = new System.Collections.Generic.List<string>();
            // Only errors and exceptions count; warnings logged while the window wakes are
            // allowed.
            Application.logMessageReceived += (m, s, t) => { if (t == LogType.Exception || t == LogType.Error) errors.Add(m); };
            new GameObject("WindowControl", typeof(WindowControl));
            Assert.Empty(errors);

            // The window is found by the product name as its title.
            IntPtr window = WindowControl.FindWindow(null, Application.productName);
            Assert.NotEqual(IntPtr.Zero, window);
            WindowControl.SetWindowLong(window, WindowControl.GWL_STYLE, 0x14CF0000);
            // The default style is the one the window already had, so the word set just before is
            // left unchanged.
            WindowControl.ChangeDefaultStyle();
            Assert.Equal(0x14CF0000, WindowControl.GetWindowLong(window, WindowControl.GWL_STYLE));
            WindowControl.ChangeStyle(true);
            // Only the caption bits are cleared; every other bit of the word stays.
            Assert.Equal(0x14CF0000 & ~WindowControl.WS_CAPTION, WindowControl.GetWindowLong(window, WindowControl.GWL_STYLE));
        }

        /// <summary>A 32-bit BMP of width x height (negative height: stored top-down).</summary>
        static byte[] Bmp(int width, int height, short bits = 32)
        {
            // Four bytes per pixel whatever the bit count; Abs keeps a top-down size positive, so
            // 32 x -32 gives 4096.
            int pixels = Math.Abs(width * height) * 4;
            // 54 bytes of headers: the 14-byte file header plus the 40-byte info header.
            var b = new byte[54 + pixels];
            b[0] = (byte)'B'; b[1] = (byte)'M';
            // Fields at their BMP offsets: pixel data offset at 10, width at 18, height at 22, bit
            // count at 28, image size at 34.
            BitConverter.GetBytes(54).CopyTo(b, 10);
            BitConverter.GetBytes(width).CopyTo(b, 18);
            BitConverter.GetBytes(height).CopyTo(b, 22);
            BitConverter.GetBytes(bits).CopyTo(b, 28);
            BitConverter.GetBytes(pixels).CopyTo(b, 34);
            // Each pixel byte is the low byte of its offset, so any shift or row flip in the copy
            // shows up.
            for (int i = 54; i < b.Length; i++) b[i] = (byte)i;
            return b;
        }

        [Fact]
        public void TheCopyrightOverlayIsReadAtStartFromATopDownBmpOnly()
        {
            string path = Path.Combine(Application.streamingAssetsPath, "Switch", "sshot_overlay.bmp");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var bmp = Bmp(32, -32);
            File.WriteAllBytes(path, bmp);
            StartWorld();

            var buffer = new byte[32 * 32 * 4];
            // The native buffer is read back through its pointer for exactly the 4096 pixel bytes.
            Marshal.Copy((IntPtr)Get<nint>(QGame.switchNativeCall, "imgbufptr"), buffer, 0, buffer.Length);
            // The pixels arrive exactly as stored, with no header and no rows reordered.
            Assert.Equal(bmp[54..], buffer);

            // Bottom-up, 24-bit, or a pixel size that is no multiple of 4096: not read.
            foreach (var wrong in new[] { Bmp(32, 32), Bmp(32, -32, 24), Bmp(30, -30) })
            {
                File.WriteAllBytes(path, wrong);
                // A fresh component for each wrong file, so the pointer left by the read at start
                // cannot carry over.
                var call = new GameObject("Switch").AddComponent<SwitchNativeCall>();
                call.InitializeCopyright();
                Assert.Equal((nint)0, Get<nint>(call, "imgbufptr"));
            }

            var keyboard = new GameObject("Keyboard").AddComponent<SoftwareKeyBoard>();
            keyboard.InitStr = "名前";
            // With no input given, ShowKeyboard succeeds and the result is InitStr unchanged.
            Assert.True(keyboard.ShowKeyboard());
            Assert.Equal("名前", keyboard.ResultStr);
        }
    }
}
