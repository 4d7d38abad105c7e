/*
 * Runs as the singleton component that starts the library: InitAwake initialises SaveLoad, then
 * Start sets up Joycon, mounts SaveLoad and AddCont and marks started, and each Update polls
 * SaveLoad and Joycon before counting the frame. Unity runs Awake before Start, so
 * SaveLoad.Initialize comes before SaveLoad.Mount.
 */
using System;
using System.Diagnostics;
using UnityEngine;


namespace Qualalin.Lib
{
    public class QualalinLib : SingletonMonoBehaviour<QualalinLib>
    {

        public const int ScreenWidth = 1920;   // Using PS Pro resolutions
        public const int ScreenHeight = 1080;

        public long frameCount = 0;

        public int portMax = 1;

        public bool criEnable = true;

        public Adxcs adxcs = null;            // C# world CRI-middleware
        public Mwsfd mwsfd = null;        // Manage World system File data
        public Crifs crifs = null;            // CRI file system

        public NpMain npMain = null;          // PS4 World NpToolkit


        public enum ScreenSize
        {
            _960x544,
            _1280x720,
            _1536x864,
            _1600x900,
            _1920x1080,
        }

        /// <summary>
        /// Builds the member name from the size constants and parses it: 1920 and 1080 give
        /// "_1920x1080", which is ScreenSize._1920x1080. Enum.Parse throws if the built name
        /// matches no member.
        /// </summary>
        public ScreenSize screenSize
        {
            get
            {
                string szScrnSizeName = "_" + ScreenWidth + "x" + ScreenHeight;
                ScreenSize screenSize = (ScreenSize)Enum.Parse(typeof(ScreenSize), szScrnSizeName);
                return screenSize;
            }
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are removed from builds where
        /// DEBUG is undefined.
        /// </summary>
        [Conditional("DEBUG")]
        public static void DebugLog(string szLog, string szCol = "#ff8080")
        {
        }

        protected override void InitAwake()
        {
            {   // PSVITAでの初期の頃の挙動を把握するためのプログラムです、問題ないので無視して下さい
                // Allocates 1024 arrays of one megabyte each, about one gigabyte in all, then
                // drops the only reference so they all become garbage.
                object[] aAlloc = new object[1024];
                for (int i = 0; i < aAlloc.Length; ++i) { aAlloc[i] = new byte[1024 * 1024]; }
                aAlloc = null;
            }

            SaveLoad.Initialize();

            this.started = false;
        }

        private void Start()
        {
            Joycon.InitializeCallByStart();
            SaveLoad.Mount();
            InstanceMonoBehaviour<AddCont>.Instance.Mount();
            this.started = true;
        }

        private void Update()
        {
            SaveLoad.Polling();
            Joycon.Polling();    // Vitaのフォーカスを気にして動かないよう途中で移動（20/03/11）
            // Increments through the singleton Instance rather than this, so a duplicate
            // QualalinLib still counts on the single instance.
            ++SingletonMonoBehaviour<QualalinLib>.Instance.frameCount;

        }
        [Conditional("UNITY_EDITOR")]
        private void OnApplicationPause(bool pause)
        {
        }
    }
}
