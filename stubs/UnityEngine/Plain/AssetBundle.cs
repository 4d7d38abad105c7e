// Stand-in for Unity's AssetBundle, AssetBundleManifest and their requests (plain: only bundles the host registered load; other files fail as in Unity).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        internal sealed class Entry { public byte[] data; public string name; public Object[] assets; }
        internal static readonly List<Entry> registered = new List<Entry>();
        Object[] assets;

        /// <summary>
        /// Always false here. In Unity it is true for a bundle built from scenes.
        /// </summary>
        public bool isStreamedSceneAssetBundle { get { return false; } }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            var bundle = Open(File.ReadAllBytes(path));
            if (bundle == null) Debug.LogError("Unable to read header from archive file: " + path);
            return bundle;
        }
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            var bundle = binary == null ? null : Open(binary);
            if (bundle == null) Debug.LogError("Failed to decompress data for the AssetBundle 'Memory'.");
            return bundle;
        }
        /// <summary>
        /// Completes before it returns, so the request is already done. In Unity it finishes over
        /// later frames.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            var req = new AssetBundleCreateRequest { assetBundle = LoadFromMemory(binary) };
            req.SetDone();
            return req;
        }
        /// <summary>
        /// Opens only bytes identical to a registered file, and takes that entry's lowercased name
        /// and assets. Unity reads the archive format itself, so here any other bytes give null.
        /// </summary>
        static AssetBundle Open(byte[] data)
        {
            Entry e;
            lock (registered) e = registered.FirstOrDefault(r => r.data.AsSpan().SequenceEqual(data));
            return e == null ? null : new AssetBundle { name = e.name, assets = e.assets };
        }

        static bool Matches(Object o, string name)
        {
            return string.Equals(o.name, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(o.name, Path.GetFileNameWithoutExtension(name), StringComparison.OrdinalIgnoreCase);
        }
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public Object LoadAsset(string name, Type type) { return assets.FirstOrDefault(a => type.IsInstanceOfType(a) && Matches(a, name)); }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            var req = new AssetBundleRequest { asset = LoadAsset(name, typeof(T)) };
            req.SetDone();
            return req;
        }
        public string[] GetAllAssetNames() { return assets.Select(a => a.name.ToLowerInvariant()).ToArray(); }
        public string[] GetAllScenePaths() { return new string[0]; }
        /// <summary>
        /// Only marks the bundle destroyed and ignores the argument. With true, Unity also destroys
        /// the assets already loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public sealed class AssetBundleManifest : Object
    {
        internal Dictionary<string, string[]> deps = new Dictionary<string, string[]>();
        public string[] GetAllAssetBundles() { return deps.Keys.ToArray(); }
        public string[] GetDirectDependencies(string assetBundleName) { return deps.TryGetValue(assetBundleName, out var d) ? (string[])d.Clone() : new string[0]; }
    }

    public static partial class UnityHost
    {
        // A file whose bytes equal fileBytes then loads (from a path or memory) as this named bundle with these assets.
        public static void RegisterAssetBundle(string bundleName, byte[] fileBytes, params Object[] assets)
        {
            lock (AssetBundle.registered)
                AssetBundle.registered.Add(new AssetBundle.Entry { data = (byte[])fileBytes.Clone(), name = bundleName.ToLowerInvariant(), assets = assets });
        }
        // The manifest asset a bundle carries: each bundle name with its direct dependencies.
        public static AssetBundleManifest NewAssetBundleManifest(IDictionary<string, string[]> directDependencies)
        {
            var m = new AssetBundleManifest { name = "AssetBundleManifest" };
            foreach (var p in directDependencies) m.deps[p.Key] = p.Value;
            return m;
        }
    }
}
