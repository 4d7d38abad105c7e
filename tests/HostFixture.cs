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
            Debug.output = null;
            Root = Path.Combine(Path.GetTempPath(), "qualalin-tests", Guid.NewGuid().ToString("N"));
            Application.persistentDataPath = Path.Combine(Root, "Persistent");
            Application.streamingAssetsPath = Path.Combine(Root, "StreamingAssets");
            Directory.CreateDirectory(Application.persistentDataPath);
            Directory.CreateDirectory(Application.streamingAssetsPath);
        }

        public void Dispose()
        {
            UnityHost.Reset();
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}
