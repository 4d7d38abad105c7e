// Stand-in for CRIWARE's CRI Atom players (CriAtomExPlayer, CriAtomExPlayback, CriAtomSource, analyzer, voice pool): plain, keeps status, time and volume, sounds nothing.
using System.Collections.Generic;
using UnityEngine;

public struct CriAtomExPlayback
{
    public enum Status { Playing = 1, Removed }

    internal sealed class State
    {
        public CriAtomExAcb acb; public long length; public float start, pausedAt, pausedTotal, volume; public bool paused;
        public float Elapsed { get { return (paused ? pausedAt : Time.unscaledTime) - start - pausedTotal; } }
        public bool Ended { get { return length >= 0 && Elapsed * 1000f >= length; } }
    }

    /// <summary>
    /// Fixed at 48000 Hz, where the real GetNumPlayedSamples reports the sampling rate of the cue's
    /// waveform.
    /// </summary>
    const int SamplingRate = 48000;
    static readonly Dictionary<uint, State> states = new Dictionary<uint, State>();
    static uint lastId;

    public uint id { get; private set; }

    internal static CriAtomExPlayback Create(State s)
    {
        s.start = Time.unscaledTime;
        states[++lastId] = s;
        return new CriAtomExPlayback { id = lastId };
    }

    internal static State Live(uint id)
    {
        if (!states.TryGetValue(id, out var s)) return null;
        if (s.Ended) { states.Remove(id); return null; }
        return s;
    }

    internal static void StopAll(CriAtomExAcb acb)
    {
        foreach (var kv in new List<KeyValuePair<uint, State>>(states)) if (kv.Value.acb == acb) states.Remove(kv.Key);
    }

    public Status GetStatus() { return Live(id) != null ? Status.Playing : Status.Removed; }

    static CriAtomExPlayback() { UnityHost.ResetParts += states.Clear; }

    internal static void Remove(uint id) { states.Remove(id); }

    /// <summary>
    /// ignoresReleaseTime is ignored and the playback ends at once; in the real library false lets
    /// the release envelope play out first.
    /// </summary>
    public void Stop(bool ignoresReleaseTime = false) { states.Remove(id); }

    public void Pause(bool sw)
    {
        var s = Live(id);
        if (s == null || s.paused == sw) return;
        if (sw) s.pausedAt = Time.unscaledTime; else s.pausedTotal += Time.unscaledTime - s.pausedAt;
        s.paused = sw;
    }

    public bool IsPaused() { var s = Live(id); return s != null && s.paused; }

    public long GetTime() { var s = Live(id); return s == null ? -1 : (long)(s.Elapsed * 1000f); }

    public bool GetNumPlayedSamples(out long numSamples, out int samplingRate)
    {
        var s = Live(id);
        numSamples = s == null ? -1 : (long)(s.Elapsed * SamplingRate);
        samplingRate = s == null ? -1 : SamplingRate;
        return s != null;
    }
}

public class CriAtomExPlayer
{
    public enum Status { Stop = 0, Prep, Playing, PlayEnd, Error }

    CriAtomExAcb acb;
    string cueName;
    bool started, error;
    readonly List<uint> playbacks = new List<uint>();
    internal float volume = 1f;
    internal readonly Dictionary<string, float> aisac = new Dictionary<string, float>();

    public void SetCue(CriAtomExAcb acb, string name) { this.acb = acb; cueName = name; }

    public CriAtomExPlayback Start()
    {
        started = true;
        CriAtomEx.CueInfo cue;
        if (acb == null || acb.released || !acb.TryGetCue(cueName, out cue)) { error = true; return default(CriAtomExPlayback); }
        error = false;
        var pb = CriAtomExPlayback.Create(new CriAtomExPlayback.State { acb = acb, length = cue.length, volume = volume });
        playbacks.Add(pb.id);
        return pb;
    }

    internal void StopAll()
    {
        foreach (var id in playbacks) CriAtomExPlayback.Remove(id);
        playbacks.Clear();
    }

    /// <summary>
    /// Never reports Prep: a cue that starts is Playing at once, where the real player prepares
    /// first.
    /// </summary>
    public Status GetStatus()
    {
        playbacks.RemoveAll(id => CriAtomExPlayback.Live(id) == null);
        if (error) return Status.Error;
        if (playbacks.Count > 0) return Status.Playing;
        return started ? Status.PlayEnd : Status.Stop;
    }

    internal float Level()
    {
        float level = 0f;
        foreach (var id in playbacks) { var s = CriAtomExPlayback.Live(id); if (s != null && !s.paused && s.volume > level) level = s.volume; }
        return level;
    }

    public void Update(CriAtomExPlayback playback)
    {
        var s = CriAtomExPlayback.Live(playback.id);
        if (s != null) s.volume = volume;
    }

    internal void UpdateAll() { foreach (var id in playbacks) { var s = CriAtomExPlayback.Live(id); if (s != null) s.volume = volume; } }

    public void SetVolume(float volume) { this.volume = volume; }
    /// <summary>
    /// The category, release, voice pool, time stretch and 3D pan setters here do nothing, unlike
    /// the real player; only the AISAC value is stored.
    /// </summary>
    public void SetCategory(string name) { }
    public void UnsetCategory() { }
    public void SetEnvelopeReleaseTime(float time) { }
    public void SetVoicePoolIdentifier(uint identifier) { }
    public void SetAisacControl(string controlName, float value) { aisac[controlName] = value; }
    public void SetDspTimeStretchRatio(float ratio) { }
    public void SetPan3dAngle(float angle) { }
    public void SetPan3dInteriorDistance(float distance) { }
    public void SetPan3dVolume(float volume) { }
}

public class CriAtomSource : MonoBehaviour
{
    CriAtomExPlayer _player;
    float _volume = 1f;

    public CriAtomExPlayer player { get { return _player ?? (_player = new CriAtomExPlayer()); } }
    public string cueSheet { get; set; }
    public bool use3dPositioning { get; set; }

    public float volume
    {
        get { return _volume; }
        set { _volume = value; player.SetVolume(value); player.UpdateAll(); }
    }

    public void AttachToAnalyzer(CriAtomExOutputAnalyzer analyzer) { analyzer.source = this; }

    void OnDestroy() { if (_player != null) _player.StopAll(); }
}

// Levels are those of a unit-amplitude signal scaled by the playing cue's volume.
public class CriAtomExOutputAnalyzer
{
    public struct Config { public bool enableLevelmeter; }

    readonly Config config;
    internal CriAtomSource source;

    public CriAtomExOutputAnalyzer(Config config) { this.config = config; }

    /// <summary>
    /// channel is ignored, so every channel reads the same level; the real analyzer measures each
    /// channel separately.
    /// </summary>
    public float GetRms(int channel)
    {
        return config.enableLevelmeter && source != null ? source.player.Level() : 0f;
    }
}

public class CriAtomExStandardVoicePool
{
    public uint identifier { get; private set; }

    public CriAtomExStandardVoicePool(int numVoices, int maxChannels, int maxSamplingRate, bool streamingFlag, uint identifier = 0)
    {
        this.identifier = identifier;
    }

    public void AttachDspTimeStretch() { }
}
