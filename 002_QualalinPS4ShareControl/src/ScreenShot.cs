/*
 * Binds the native screenshot controls, which are initialized with an image path and then enabled
 * or disabled, with each nonzero result reported through Unity's log. Nothing is thrown or
 * returned, so callers cannot tell from these methods whether a call succeeded.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Qualalin.PS4.ShareControl
{
    public class ScreenShot
    {
        /// <summary>
        /// The path is marshalled as a null-terminated ANSI (LPStr) string under the cdecl calling
        /// convention.
        /// </summary>
        [DllImport("ShareControl_PS4", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi, EntryPoint = "InitializeScreenShotLibrary")]
        private static extern Int32 InitializeScreenShotLibrary([MarshalAs(UnmanagedType.LPStr)]string imgPath);

        [DllImport("ShareControl_PS4", EntryPoint = "EnableScreenShot")]
        private static extern Int32 EnableScreenShot();

        [DllImport("ShareControl_PS4", EntryPoint = "DisableScreenShot")]
        private static extern Int32 DisableScreenShot();

        public static void Initialize(string imgPath)
        {
            // A failed initialization is only logged. Enable and Disable can still be called
            // afterwards, because nothing here guards them.
            int result = InitializeScreenShotLibrary(imgPath);
            if (result != 0)
            {
                Debug.LogFormat("Initialize returns {0:X8}", result);
            }
            
        }
        
        public static void Disable()
        {
            int result = DisableScreenShot();
            if (result != 0)
            {
                Debug.LogFormat("DisableScreenShot returns {0:X8}", result);
            }
        }

        public static void Enable()
        {
            int result = EnableScreenShot();
            if (result != 0)
            {
                Debug.LogFormat("EnableScreenShot returns {0:X8}", result);
            }
        }
    }
}
