/*
 * Test helpers that build game objects the way the game's scenes and prefabs wire them, and write
 * the packed asset files the game reads from StreamingAssets. Scene registers a build callback
 * under a fresh name and loads it additively, so objects made inside the callback are all wired
 * before they wake. Managers, Main and Dialogs each wrap one such scene and return the object a
 * test then drives. TestMenuTests.Build calls SoundCpk and BgCpk before Managers, so the archives
 * exist when the managers start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Game;
using Qualalin.Lib;
using Qualalin.Util;
using Qualalin.Start;

namespace Qualalin.Tests.DebugUi
{
    /// <summary>Builds objects as the game's scenes and prefabs wire them.</summary>
    static class Rig
    {
        /// <summary>
        /// Thin forwards to Scenes, so tests in this folder can build everything through one class.
        /// </summary>
        public static T Make<T>(string name, params Type[] more) where T : Component { return Scenes.Make<T>(name, more); }
        public static T Child<T>(Component parent, string name, params Type[] more) where T : Component { return Scenes.Child<T>(parent, name, more); }
        public static GameObject Node(string name, GameObject parent, params Type[] types) { return Scenes.Node(name, parent, types); }
        public static void Set(object target, string field, object value) { Scenes.Set(target, field, value); }

        /// <summary>
        /// Only ever incremented, so every registered scene name is distinct: the third call
        /// registers DebugUiScene3.
        /// </summary>
        static int scenes;
        /// <summary>Builds objects as a loaded scene does: they wake once all are wired.</summary>
        public static void Scene(Action build)
        {
            string name = "DebugUiScene" + (++scenes);
            UnityHost.RegisterScene(name, build);
            // Additive mode keeps the scenes already loaded, so managers from an earlier Scene
            // call stay alive beside the new objects.
            UnityHost.LoadNow(name, UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }

        /// <summary>StreamingAssets/PC/sound.cpk: a snd cue sheet with these cues (1 s each).</summary>
        public static void SoundCpk(params string[] cues)
        {
            string dir = Path.Combine(Application.streamingAssetsPath, "PC");
            // CreateDirectory does nothing when the folder exists, and ZipFile.Open in Create mode
            // needs the folder to be there.
            Directory.CreateDirectory(dir);
            using (var zip = ZipFile.Open(Path.Combine(dir, "sound.cpk"), ZipArchiveMode.Create))
            {
                using (var w = new StreamWriter(zip.CreateEntry("snd.acb").Open()))
                    for (int i = 0; i < cues.Length; i++) w.WriteLine(i + "\t" + cues[i] + "\t\t1000");
                // The cue sheet is paired with an snd.awb entry that holds a single character.
                using (var w = new StreamWriter(zip.CreateEntry("snd.awb").Open())) w.Write("-");
            }
        }

        /// <summary>StreamingAssets/1920x1080/texbg.cpk: 2x2 RGBA32 textures with their 80-byte info trailer.</summary>
        public static void BgCpk(params string[] names)
        {
            string dir = Path.Combine(Application.streamingAssetsPath, "1920x1080");
            Directory.CreateDirectory(dir);
            // Sixteen bytes of pixels (2 x 2 pixels x 4 bytes for RGBA32), left at zero, followed
            // by the 80-byte trailer.
            var data = new byte[16 + 80];
            // The trailer starts at offset 16: width 2 at 16, height 2 at 20, the pixel byte count
            // 16 at 24 and the texture format at 28; the rest of it stays zero.
            BitConverter.GetBytes(2).CopyTo(data, 16); BitConverter.GetBytes(2).CopyTo(data, 20);
            BitConverter.GetBytes(16).CopyTo(data, 24); BitConverter.GetBytes((int)TextureFormat.RGBA32).CopyTo(data, 28);
            // Every name gets an identical 96-byte entry.
            using (var zip = ZipFile.Open(Path.Combine(dir, "texbg.cpk"), ZipArchiveMode.Create))
                foreach (var name in names)
                    using (var s = zip.CreateEntry(name).Open()) s.Write(data, 0, data.Length);
        }

        /// <summary>The manager scene's objects; returns once the game reports Started.</summary>
        public static QualalinGame Managers()
        {
            QualalinGame game = null;
            Scene(() =>
            {
                game = Make<QualalinGame>("QualalinGame");
                Scenes.SaveSizes(game);
                game.switchNativeCall = game.gameObject.AddComponent<Qualalin.Switch.SwitchNativeCall>();
                Scenes.Library();
                Scenes.Overlays();
            });
            // Cleared after the scene is built; a test that needs an input name, as the ButtonHelp
            // test does with "Help", sets it after calling Managers.
            Joycon.ValidName = "";
            // Runs the host until game.Started turns true, bounded by 300.
            UnityHost.RunUntil(() => game.Started, 300);
            return game;
        }

        /// <summary>The main scene's camera, camera effects and Process, with the managers it keeps for SetActive.</summary>
        public static Process Main(params string[] setActive)
        {
            Process process = null;
            Scene(() =>
            {
                new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
                Make<CameraPlaySystem>("CameraPlaySystem");
                process = Make<Process>("Process");
                // setActiveMgrList gets one manager per name in setActive, in the given order, so
                // Main("TitleMgr", "Adv2Mgr") yields two inactive managers; the other two lists
                // stay empty.
                process.setActiveMgrList = new List<ManagerBase>();
                foreach (var name in setActive)
                {
                    var mgr = Make<ManagerBase>(name);
                    // Each manager gets an empty cameraCanvasList while the scene is being wired,
                    // before anything wakes.
                    Set(mgr, "cameraCanvasList", new List<Canvas>());
                    mgr.gameObject.SetActive(false);   // as its prefab leaves it, until Process activates it
                    process.setActiveMgrList.Add(mgr);
                }
                process.instantiateMgrList = new List<ManagerBase>();
                process.topCameraCanvasList = new List<Canvas>();
            });
            return process;
        }

        /// <summary>CmnDialog with its dialog prefab: three buttons, an animator whose clips end at once.</summary>
        public static CmnDialog Dialogs() { return Dialogs<DialogBase>(); }
        /// <summary>
        /// Builds the dialog set for a chosen DialogBase subtype in its own scene; the
        /// parameterless Dialogs uses DialogBase itself.
        /// </summary>
        public static CmnDialog Dialogs<T>() where T : DialogBase
        {
            CmnDialog dialog = null;
            Scene(() =>
            {
                dialog = Scenes.Dialogs<T>();
            });
            return dialog;
        }
    }
}
