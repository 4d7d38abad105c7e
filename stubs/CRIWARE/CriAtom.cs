// Stand-in for CRIWARE's CRI Atom cue sheets (CriAtom, CriAtomEx, CriAtomExAcb, CriAtomCueSheet): plain, reads cue lists, sounds nothing.
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class CriAtomEx
{
    public struct CueInfo
    {
        public int id;
        public string name;
        public string userData;
        internal long length;
    }

    internal static byte[] acf;

    static CriAtomEx() { UnityHost.ResetParts += UnregisterAcf; }

    public static void RegisterAcf(CriFsBinder binder, string acfPath)
    {
        acf = CriAtom.ReadFile(binder, acfPath);
        if (acf == null) Debug.LogError("[CRIWARE] ACF not found: " + acfPath);
    }

    public static void UnregisterAcf() { acf = null; }
}

// In this stand-in an ACB is UTF-8 text, one cue per line: id<TAB>name<TAB>userData[<TAB>lengthMs].
// lengthMs defaults to 1000; -1 makes the cue loop until stopped. Blank lines are skipped.
public class CriAtomExAcb
{
    readonly CriAtomEx.CueInfo[] cues;
    internal bool released;

    internal CriAtomExAcb(byte[] data)
    {
        var list = new List<CriAtomEx.CueInfo>();
        foreach (var raw in Encoding.UTF8.GetString(data).Split('\n'))
        {
            var line = raw.TrimEnd('\r');
            if (line.Trim().Length == 0) continue;
            var f = line.Split('\t');
            list.Add(new CriAtomEx.CueInfo
            {
                id = int.Parse(f[0].Trim()),
                name = f.Length > 1 ? f[1] : "",
                userData = f.Length > 2 ? f[2] : "",
                length = f.Length > 3 && f[3].Trim().Length > 0 ? long.Parse(f[3].Trim()) : 1000,
            });
        }
        cues = list.ToArray();
    }

    public CriAtomEx.CueInfo[] GetCueInfoList() { return (CriAtomEx.CueInfo[])cues.Clone(); }

    internal bool TryGetCue(string name, out CriAtomEx.CueInfo info)
    {
        foreach (var c in cues) if (c.name == name) { info = c; return true; }
        info = default(CriAtomEx.CueInfo);
        return false;
    }
}

public class CriAtomCueSheet
{
    public string name;
    public string acbFile;
    public CriAtomExAcb acb;
}

public class CriAtom : MonoBehaviour
{
    static readonly Dictionary<string, CriAtomCueSheet> sheets = new Dictionary<string, CriAtomCueSheet>();

    internal static byte[] ReadFile(CriFsBinder binder, string path)
    {
        if (binder != null) return binder.Read(path);
        var full = CriWare.FullPath(path);
        return File.Exists(full) ? File.ReadAllBytes(full) : null;
    }

    // The AWB holds only waveforms, which this silent stand-in never reads.
    public static CriAtomCueSheet AddCueSheet(string name, string acbFile, string awbFile, CriFsBinder binder = null)
    {
        RemoveCueSheet(name);
        var data = ReadFile(binder, acbFile);
        if (data == null) Debug.LogError("[CRIWARE] ACB not found: " + acbFile);
        var sheet = new CriAtomCueSheet { name = name, acbFile = acbFile, acb = data == null ? null : new CriAtomExAcb(data) };
        sheets[name] = sheet;
        return sheet;
    }

    public static CriAtomCueSheet GetCueSheet(string name)
    {
        return sheets.TryGetValue(name, out var s) ? s : null;
    }

    // Releasing an ACB stops every cue still playing from it.
    public static void RemoveCueSheet(string name)
    {
        if (!sheets.Remove(name, out var s) || s.acb == null) return;
        s.acb.released = true;
        CriAtomExPlayback.StopAll(s.acb);
    }

    static CriAtom() { UnityHost.ResetParts += () => { foreach (var n in new List<string>(sheets.Keys)) RemoveCueSheet(n); }; }

    /// <summary>
    /// Does nothing here; the real call applies the named DSP bus setting from the registered ACF.
    /// </summary>
    public static void AttachDspBusSetting(string settingName) { }

    /// <summary>
    /// Does nothing here; the real call switches bus level analysis on or off.
    /// </summary>
    public static void SetBusAnalyzer(bool sw) { }
}
