/*
 * Initializes the native share-play library and then passes it a prohibition mode. SetMode can
 * also be called on its own later to change the mode without initializing again.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Qualalin.PS4.ShareControl
{
    public class SharePlay
    {
        /// <summary>
        /// The members take the default values 0, 1 and 2, and that integer is what the native
        /// setter receives.
        /// </summary>
        public enum ProhibitionMode
        {
            Off,
            ControlOnly,
            ControlAndScreen
        }

        [DllImport("ShareControl_PS4", CallingConvention=CallingConvention.Cdecl, CharSet=CharSet.Ansi, EntryPoint = "InitializeSharePlayLibrary")]
        private static extern Int32 InitializeSharePlayLibrary();

        [DllImport("ShareControl_PS4", EntryPoint = "SetSharePlayProhibitionMode")]
        private static extern Int32 SetSharePlayProhibitionMode(int mode);

        public static void Initialize(ProhibitionMode mode)
        {
            int result = 0;

            result = InitializeSharePlayLibrary();
            if (result != 0)
            {
                Debug.LogFormat("Initialize returns {0:X8}", result);
                // Returning here skips SetMode, so after a failed initialization no mode is sent
                // at all.
                return;
            }
                
            SetMode(mode);
        }

        public static void SetMode(ProhibitionMode mode)
        {
            int result = 0;

            result = SetSharePlayProhibitionMode((int)mode);
            if (result != 0)
            {
                Debug.LogFormat("SetMode returns {0:X8}", result);
            }
        }
    }
}
