/*
 * Holds the state of a looping scroll: elapsed time, direction, and running and end flags. It can
 * be reset to its starting values, which also logs a warning, or filled from another instance.
 */
namespace Qualalin.Game {
    public class LucyInfoData
    {
        [System.Serializable]
        public class LoopScroll {
            public float time;
            public Lucy.ScrollDir      dir;
            public bool        running;
            public bool        endflag;
            public LoopScroll() {
                time    = 0.0f;
                dir     = Lucy.ScrollDir.None;
                running = false;
                endflag = false;
            }
            public void Clear() {
                time    = 0.0f;
                dir     = Lucy.ScrollDir.None;
                running = false;
                endflag = false;
                UnityEngine.Debug.LogWarning("LoopScroll.Clear() is called.");
            }
            /// <summary>
            /// Copies the four values rather than keeping the reference, so later changes to either
            /// object stay separate; a null argument throws.
            /// </summary>
            public void Copy(LoopScroll loopScroll) {
                time    = loopScroll.time;
                dir     = loopScroll.dir;
                running = loopScroll.running;
                endflag = loopScroll.endflag;
            }
        }
    }
}
