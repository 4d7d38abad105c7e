using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Text;
using Qualalin.Game;
using Qualalin.Lib;
using UnityEngine;
using static Qualalin.Tests.TitleScreens.ScreenWorld;

namespace Qualalin.Tests.Platform
{
    /// <summary>Small helpers over ScreenWorld: running a routine as a caller would, waiting for a dialog, writing CPKs.</summary>
    public static class PlatformRig
    {
        /// <summary>ScreenWorld's boot.</summary>
        public static void StartWorld()
        {
            TitleScreens.ScreenWorld.Boot();
        }

        /// <summary>Runs a routine as a coroutine of the library object until it ends.</summary>
        public static bool Run(IEnumerator routine, int maxFrames = 600)
        {
            bool done = false;
            QualalinLib.Instance.StartCoroutine(Wrap(routine, () => done = true));
            return UnityHost.RunUntil(() => done, maxFrames);
        }
        static IEnumerator Wrap(IEnumerator routine, System.Action end) { yield return routine; end(); }

        /// <summary>Waits until the newest dialog has opened and takes input, as a player would see it.</summary>
        public static DialogBase WaitDialog(int maxFrames = 600)
        {
            DialogBase d = null;
            if (!Until(() => (d = Dialog) != null && Joycon.enabled && !Get<bool>(d, "is_anim_open"), maxFrames)) return null;
            UnityHost.RunFrames(2);
            return d;
        }

        /// <summary>A CPK as the CRI stand-in reads it: a zip file of these entries.</summary>
        public static void Cpk(string relativePath, params (string name, byte[] data)[] entries)
        {
            string path = Path.Combine(Application.streamingAssetsPath, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            if (File.Exists(path)) File.Delete(path);
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
                foreach (var (name, data) in entries)
                    using (var s = zip.CreateEntry(name).Open()) s.Write(data, 0, data.Length);
        }
        public static byte[] Utf8(string text) { return Encoding.UTF8.GetBytes(text); }
    }
}
