/*
 * Drives native video recording through init, per-frame tick, start and stop calls, and reports
 * any nonzero status as a hex code. The class keeps no state and enforces no order between these
 * calls.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Qualalin.PS4.ShareControl
{
    public class VideoRecording
    {
        [DllImport("ShareControl_PS4", EntryPoint = "StartVideoRecording")]
        private static extern Int32 StartVideoRecording();


        [DllImport("ShareControl_PS4", EntryPoint = "StopVideoRecording")]
        private static extern Int32 StopVideoRecording();

        [DllImport("ShareControl_PS4", EntryPoint = "InitializeVideoRecording")]
        private static extern Int32 InitializeVideoRecording();


        [DllImport("ShareControl_PS4", EntryPoint = "Update")]
        private static extern Int32 Update();
        
        [DllImport("ShareControl_PS4", EntryPoint = "OhMyGoodness")]
        private static extern Int32 OhMyGoodness();

        public static void Init()
        {
            int result = InitializeVideoRecording();
            if (result != 0)
            {
                Debug.LogFormat("Init() returns {0:X8}", result);
            }
        }

        /// <summary>
        /// A public Update() here would clash with the private extern that has the same empty
        /// signature, so the wrapper uses a different name.
        /// </summary>
        public static void Tick()
        { 
            int result = Update();
            if (result != 0)
            {
                Debug.LogFormat("Update() returns {0:X8}", result);
            }
        }

        public static void Start()
        {
            int result = StartVideoRecording();

            if (result != 0)
            {
                // Start and Stop write their warnings with Console.WriteLine instead of Unity's
                // Debug log. The code is still formatted the same way.
                Console.WriteLine("!warn: StartVideoRecording returns {0:X8}", result);
            }

        }

        public static void Stop()
        {
            int result = StopVideoRecording();

            if (result != 0)
            {
                Console.WriteLine("!warn: VideoRecordingStop returns {0:X8}", result);
            }
        }

        public static void Wah()
        {
            // Logs the native result every time, in decimal, whether or not it is zero.
            Debug.LogFormat("OhMyGoodness returns: {0}", OhMyGoodness());
        }
    
    }
}
