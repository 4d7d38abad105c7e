using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Qualalin.Game;
using Qualalin.Lib;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace Qualalin.Start
{
    /// <summary>
    /// Does the host's part: registers the scenes, loads ManagerScene and runs the frame loop at the game's frame
    /// rate until the game quits (or --frames N). Each line on standard input names a KeyCode pressed for one
    /// frame, or is "close" (the window's close button); the game's log and the texts the screen shows are printed.
    /// </summary>
    static class Program
    {
        const int DefaultFrameRate = 30;

        static int Main(string[] args)
        {
            int frames = -1;
            for (int i = 0; i < args.Length; i++)
            {
                // A negative N means no cap and 0 runs no frames; a value that is not a number
                // falls through to the usage error.
                if (args[i] == "--frames" && i + 1 < args.Length && int.TryParse(args[++i], out frames)) continue;
                // Resolved against the current directory right now.
                if (args[i] == "--data" && i + 1 < args.Length) { Environment.SetEnvironmentVariable("UNITY_STANDIN_DATA", Path.GetFullPath(args[++i])); continue; }
                Console.Error.WriteLine("usage: Start [--frames N] [--data DIR]\n  --data DIR  StreamingAssets and Persistent under DIR (default: Data/ beside the program; or UNITY_STANDIN_DATA)\n  stdin       one KeyCode name a line (Return, Escape, UpArrow, ...), pressed for a frame; \"close\" closes the window");
                return 2;
            }

            UnityHost.Reset();
            Debug.output = Console.Out;
            // Only exceptions have their stack printed.
            Application.logMessageReceived += (message, stack, type) => { if (type == LogType.Exception) Console.WriteLine(stack); };
            Console.WriteLine("[start] StreamingAssets: " + Application.streamingAssetsPath);
            Console.WriteLine("[start] persistent data: " + Application.persistentDataPath);
            // CreateDirectory does nothing if the folder already exists.
            Directory.CreateDirectory(Application.persistentDataPath);
            Scenes.Register();

            var keys = new ConcurrentQueue<string>();
            // A background thread, so a ReadLine still blocked on stdin does not keep the process
            // alive at exit; blank lines are dropped.
            new Thread(() => { string line; while ((line = Console.In.ReadLine()) != null) if (line.Trim().Length > 0) keys.Enqueue(line.Trim()); }) { IsBackground = true }.Start();

            SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("[scene] " + scene.name + " loaded");
            // Each step is printed once, on the first frame it holds, then removed; steps are
            // checked independently, not in order.
            var steps = new List<(string name, Func<bool> done)>
            {
                ("QualalinLib started", () => QualalinLib.Instance != null && QualalinLib.Instance.Started),
                ("QualalinGame started", () => QualalinGame.Instance != null && QualalinGame.Instance.Started),
                ("Process started", () => Process.Instance != null && Process.Instance.Started),
            };
            // Starting from Max prints the first mode, unless the game itself starts in Max.
            var mode = Process.Mode.Max;
            UnityHost.LoadNow("ManagerScene");
            var shown = new Dictionary<string, string>();
            var clock = Stopwatch.StartNew();
            double due = 0;
            // -2 lets frame 0 take a key: 0 - (-2) = 2 > 1.
            int frame = 0, lastPress = -2;
            while (!UnityHost.QuitRequested && (frames < 0 || frame < frames))
            {
                // One key a frame, with a released frame between presses, so each press is a key-down.
                if (frame - lastPress > 1 && keys.TryDequeue(out var name))
                {
                    if (name == "close") { Console.WriteLine("[start] window close"); Application.Quit(); }
                    else if (Enum.TryParse(name, true, out KeyCode key) && key != KeyCode.None) { Input.HostPressKey(key); lastPress = frame; Console.WriteLine("[key] " + key); }
                    else Console.WriteLine("[start] not a KeyCode: " + name);
                }
                // Read every frame because the game can change targetFrameRate; 0 or less falls
                // back to 30.
                int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : DefaultFrameRate;
                UnityHost.FrameStep = 1f / rate;
                UnityHost.Frame();
                frame++;
                // Iterates a copy so steps can be removed inside the loop.
                foreach (var step in steps.ToArray()) if (step.done()) { Console.WriteLine("[boot] " + step.name); steps.Remove(step); }
                if (Process.Instance != null && Process.Instance.NowMode != mode) Console.WriteLine("[mode] " + (mode = Process.Instance.NowMode));
                ShowTexts(shown);
                // Deadlines build up from the start (at 30 fps: 33.3, 66.7, 100 ms...), so after a
                // late frame the following frames skip sleeping until the loop is back on
                // schedule.
                due += 1000.0 / rate;
                int wait = (int)(due - clock.Elapsed.TotalMilliseconds);
                if (wait > 0) Thread.Sleep(wait);
            }
            Console.WriteLine(UnityHost.QuitRequested ? "[start] the game quit after " + frame + " frames" : "[start] stopped at the frame cap (" + frame + ")");
            return 0;
        }

        /// <summary>Prints each text that appears or changes on screen (an active, enabled Text), and each that goes.</summary>
        static void ShowTexts(Dictionary<string, string> shown)
        {
            var now = new Dictionary<string, string>();
            // An empty text counts as not shown, so clearing a text prints it as gone.
            foreach (var t in Object.FindObjectsOfType<Text>())
                if (t.text.Length > 0) now[PathOf(t.transform)] = t.text;
            foreach (var p in now)
                if (!shown.TryGetValue(p.Key, out var old) || old != p.Value) Console.WriteLine("[text] " + p.Key + ": " + p.Value.Replace("\n", "\n    "));
            foreach (var p in shown)
                if (!now.ContainsKey(p.Key)) Console.WriteLine("[text] " + p.Key + ": (gone)");
            // Refilled in place because the caller keeps this dictionary between frames.
            shown.Clear();
            foreach (var p in now) shown[p.Key] = p.Value;
        }

        /// <summary>
        /// Path from the root, such as "Canvas/Panel/Label".
        /// </summary>
        static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }
    }
}
