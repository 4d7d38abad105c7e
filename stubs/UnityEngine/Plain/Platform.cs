// Stand-in for Unity's Screen, Resolution, LayerMask, SystemInfo, Profiler, Resources, TextAsset, Gizmos and ThreadPriority (plain values from the .NET runtime).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum ThreadPriority { BelowNormal = 1, Normal = 2 }

    public class UnityException : Exception { public UnityException(string message) : base(message) { } }

    public struct Resolution
    {
        public int width, height;
        public override string ToString() { return width + " x " + height; }
    }

    public static class Screen
    {
        static int w = 1920, h = 1080;
        static bool full = true;
        static Screen() { UnityHost.ResetParts += () => { w = 1920; h = 1080; full = true; }; }

        public static int width { get { return w; } }
        public static int height { get { return h; } }
        public static bool fullScreen { get { return full; } set { full = value; } }
        public static Resolution currentResolution { get { return new Resolution { width = w, height = h }; } }
        /// <summary>
        /// Applies the new size and mode at once. Unity applies them at the end of the frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { w = width; h = height; full = fullscreen; }
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };

        /// <summary>
        /// An unknown name is given the next layer from 8 onwards (first 8, then 9) up to 31, then
        /// -1. Unity gives -1 for any layer name the project does not define.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            lock (layers)
            {
                if (layers.TryGetValue(layerName, out int layer)) return layer;
                int next = 8 + layers.Count - 5;
                return next > 31 ? -1 : layers[layerName] = next;
            }
        }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
    }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets()
        {
            GC.Collect();
            var op = new AsyncOperation();
            op.SetDone();
            return op;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        public string text { get { return Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static long usedHeapSizeLong { get { return GC.GetTotalMemory(false); } }
        public static long GetMonoUsedSizeLong() { return GC.GetTotalMemory(false); }
        public static long GetMonoHeapSizeLong() { return Math.Max(GC.GetGCMemoryInfo().HeapSizeBytes, GC.GetTotalMemory(false)); }
        public static long GetTotalAllocatedMemoryLong() { return Environment.WorkingSet; }
    }
}
