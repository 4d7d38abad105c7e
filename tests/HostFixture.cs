using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Qualalin.Tests
{
    /// <summary>Each test starts on a fresh engine stand-in with its own data folders.</summary>
    public abstract class HostTest : IDisposable
    {
        protected readonly string Root;

        protected HostTest()
        {
            UnityHost.Reset();
            ResetGameStatics();
            Debug.output = null;
            // A GUID per test keeps its folders apart from every other test's.
            Root = Path.Combine(Path.GetTempPath(), "qualalin-tests", Guid.NewGuid().ToString("N"));
            Application.persistentDataPath = Path.Combine(Root, "Persistent");
            Application.streamingAssetsPath = Path.Combine(Root, "StreamingAssets");
            Directory.CreateDirectory(Application.persistentDataPath);
            Directory.CreateDirectory(Application.streamingAssetsPath);
        }

        /// <summary>The game's own statics that a fresh start of the program would have at their first values.</summary>
        static void ResetGameStatics()
        {
            var flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
            var joycon = typeof(Qualalin.Lib.Joycon);
            // Joycon's private statics go back to empty names, disabled input and zero status
            // bits.
            joycon.GetField("validName", flags).SetValue(null, "");
            joycon.GetField("inputName", flags).SetValue(null, "");
            joycon.GetField("_enabled", flags).SetValue(null, false);
            foreach (var f in new[] { "stat_trg", "stat_seq", "stat_drc", "stat_old" }) joycon.GetField(f, flags).SetValue(null, 0u);
            Qualalin.Game.Process.thisMode = Qualalin.Game.Process.lastMode = Qualalin.Game.Process.Mode.Max;
            // Clears the instance field of each type whose base chain holds
            // SingletonMonoBehaviour<T> or InstanceMonoBehaviour<T> closed over that same type, so
            // no instance survives from an earlier test.
            foreach (var t in typeof(Qualalin.Game.QualalinGame).Assembly.GetTypes())
                for (var b = t.BaseType; b != null; b = b.BaseType)
                    if (b.IsGenericType && b.GetGenericArguments()[0] == t
                        && (b.GetGenericTypeDefinition() == typeof(SingletonMonoBehaviour<>) || b.GetGenericTypeDefinition() == typeof(InstanceMonoBehaviour<>)))
                        b.GetField("instance", flags).SetValue(null, null);
        }

        public void Dispose()
        {
            UnityHost.Reset();
            // Only IOException is swallowed: a file still in use leaves the folder behind instead
            // of failing the test.
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}
