/*
 * Wraps three native entry points that set up, enable and disable live streaming, and turns each
 * nonzero status into a Unity log line rather than an exception. No managed state is kept, so
 * nothing here makes Initialize run before Enable or Disable.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Qualalin.PS4.ShareControl
{
    public class LiveStreaming
    {
        [DllImport("ShareControl_PS4", EntryPoint = "InitializeLiveStreamingLibrary")]
        private static extern Int32 InitializeLiveStreamingLibrary();

        [DllImport("ShareControl_PS4", EntryPoint = "DisableStreaming")]
        private static extern Int32 DisableStreaming();
        
        [DllImport("ShareControl_PS4", EntryPoint = "EnableStreaming")]
        private static extern Int32 EnableStreaming();
        
        public static void Initialize()
        {
            // Zero counts as success. Any other value is printed as eight hex digits, so -1 shows
            // as FFFFFFFF, and the method returns normally either way.
            int result = InitializeLiveStreamingLibrary();
            if (result != 0)
            {
                Debug.LogFormat("Initialize returns {0:X8}", result);
            }
        }

        public static void Disable()
        {
            int result = DisableStreaming();
            if (result != 0)
            {
                Debug.LogFormat("DisableStreaming returns {0:X8}", result);
            }
        }

        public static void Enable()
        {
            int result = EnableStreaming();
            if (result != 0)
            {
                Debug.LogFormat("EnableStreaming returns {0:X8}", result);
            }
        }
    }
}
