/*
 * Unity component that each frame writes a frame-rate figure and memory readings in megabytes into
 * an assigned UI Text. The frame rate refreshes every half second, the memory figures every frame,
 * and the peak managed size only grows.
 */
using System;
using UnityEngine;
using UnityEngine.Profiling;

namespace Qualalin.Util
{
    public class MemoryCheck : MonoBehaviour
    {
        /// <summary>
        /// Must be assigned before the first Update, which writes to it unguarded.
        /// </summary>
        public UnityEngine.UI.Text memoryText;

        const int SIZE_KB = 1024;
        const int SIZE_MB = SIZE_KB * 1024;

        float drawFps;

        int frameCount;
        float prevTime;

        long usedMemSize;
        long maxUsedMemSize;
		
        void Awake()
        {
            frameCount = 0;
            prevTime = 0;
            drawFps = 1.0f / Time.deltaTime;
        }

        void Update ()
        {
            string memoryTxt = "";

            float time = Time.realtimeSinceStartup - prevTime;
            ++frameCount;

            // prevTime starts at 0, so the first refresh comes half a second after startup.
            if (time >= 0.5f)
            {
                // Uses only this frame's delta, not an average: a 0.016 s frame shows 62.5 FPS.
                drawFps = 1.0f / Time.deltaTime;
                frameCount = 0;
                prevTime = Time.realtimeSinceStartup;
            }

            // false means no collection is forced before measuring.
            usedMemSize = GC.GetTotalMemory(false);
            if (usedMemSize > maxUsedMemSize)
            {
                maxUsedMemSize = usedMemSize;
            }
            
            memoryTxt += drawFps.ToString("0.0") + " FPS\n";

            // For example, 52428800 bytes / 1048576 shows 50.00 MB.
            memoryTxt += "Used Mem : " + ((float)usedMemSize / SIZE_MB).ToString("0.00") + " MB" + "\n";
            memoryTxt += "Max Used Mem : " + ((float)maxUsedMemSize / SIZE_MB).ToString("0.00") + " MB" + "\n";
            memoryTxt += "Used Prog Heap : " + ((float)Profiler.usedHeapSizeLong / SIZE_MB).ToString("0.00") + " MB" + "\n";
            memoryTxt += "Mono Used : " + ((float)Profiler.GetMonoUsedSizeLong() / SIZE_MB).ToString("0.00") + " MB" + "\n";
            memoryTxt += "Mono Heap : " + ((float)Profiler.GetMonoHeapSizeLong() / SIZE_MB).ToString("0.00") + " MB" + "\n";
            memoryTxt += "Total Alloc Mem : " + ((float)Profiler.GetTotalAllocatedMemoryLong() / SIZE_MB).ToString("0.00") + " MB" + "\n";
            // systemMemorySize is already in megabytes, so it is not divided.
            memoryTxt += "System Memory : " + SystemInfo.systemMemorySize + " MB";

            memoryText.text = memoryTxt;
        }
    }
}
