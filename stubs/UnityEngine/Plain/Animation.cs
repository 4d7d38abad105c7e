// Stand-in for Unity's Animator, AnimatorStateInfo, AnimationCurve and ParticleSystem (plain: values are kept; a clip takes no time and sends its end event, no particles are played).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly HashSet<string> triggers = new HashSet<string>();
        /// <summary>The clips' end events, as "Trigger:Message": a trigger plays its clip, which takes no time, and the message is sent at its end.</summary>
        public List<string> clipEndEvents = new List<string>();

        public void SetTrigger(string name) { triggers.Add(name); }
        /// <summary>
        /// Each trigger set so far is used up and its end message is sent in the next LateUpdate,
        /// with no clip time. In Unity, a trigger drives the controller's states and clips play for
        /// their length.
        /// </summary>
        void LateUpdate()
        {
            foreach (var e in clipEndEvents.ToArray())
            {
                int i = e.IndexOf(':');
                if (triggers.Remove(e.Substring(0, i))) SendMessage(e.Substring(i + 1));
            }
        }
        /// <summary>
        /// Does nothing here. In Unity it ends the Animator's playback mode.
        /// </summary>
        public void StopPlayback() { }
        /// <summary>
        /// Always gives a default state info with length 0, whatever the layer. Unity reports the
        /// state playing on that layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
    }

    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
    }

    public class AnimationCurve
    {
        readonly List<Vector2> keys = new List<Vector2>();

        public int AddKey(float time, float value)
        {
            int i = 0;
            while (i < keys.Count && keys[i].x < time) i++;
            if (i < keys.Count && keys[i].x == time) return -1;
            keys.Insert(i, new Vector2(time, value));
            return i;
        }

        /// <summary>
        /// Interpolates in straight lines between neighbouring keys and holds the end values beyond
        /// them. Unity follows each key's tangents, so values between keys can differ.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys.Count == 0) return 0f;
            if (time <= keys[0].x) return keys[0].y;
            for (int i = 1; i < keys.Count; i++)
                if (time <= keys[i].x)
                    return Mathf.Lerp(keys[i - 1].y, keys[i].y, (time - keys[i - 1].x) / (keys[i].x - keys[i - 1].x));
            return keys[keys.Count - 1].y;
        }
    }

    public sealed class ParticleSystem : Component
    {
        bool prewarmValue;
        float simSpeed = 1f;
        MinMaxCurve rate = 10f;
        readonly List<Burst> bursts = new List<Burst>();
        public bool isPlaying { get; private set; }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        /// <summary>
        /// Only marks this system as playing, and with withChildren also the systems under it.
        /// Unlike Unity, nothing is emitted.
        /// </summary>
        public void Play(bool withChildren = true)
        {
            isPlaying = true;
            if (withChildren)
                foreach (var ps in GetComponentsInChildren<ParticleSystem>(true)) ps.isPlaying = true;
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct Burst
        {
            public MinMaxCurve count;
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public bool prewarm { get { return ps.prewarmValue; } set { ps.prewarmValue = value; } }
            public float simulationSpeed { get { return ps.simSpeed; } set { ps.simSpeed = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxCurve rateOverTime { get { return ps.rate; } set { ps.rate = value; } }
            public Burst GetBurst(int index) { return index < ps.bursts.Count ? ps.bursts[index] : default; }
            public void SetBurst(int index, Burst burst)
            {
                while (ps.bursts.Count <= index) ps.bursts.Add(default);
                ps.bursts[index] = burst;
            }
        }
    }
}
