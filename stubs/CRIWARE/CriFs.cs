// Stand-in for CRIWARE's CRI File System (CriFsBinder, CriFsUtility, bind/load requests): a CPK is read as a ZIP archive.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;

public class CriFsBinder
{
    internal sealed class Cpk
    {
        public uint id; public int priority; public CriFsBinder binder; public ZipArchive zip;
        public readonly Dictionary<string, ZipArchiveEntry> entries = new Dictionary<string, ZipArchiveEntry>(System.StringComparer.OrdinalIgnoreCase);
    }

    static readonly Dictionary<uint, Cpk> bound = new Dictionary<uint, Cpk>();
    static uint lastId;
    readonly List<Cpk> cpks = new List<Cpk>();

    static string Norm(string path) { return path.Replace('\\', '/').TrimStart('/'); }

    internal uint Bind(Stream stream)
    {
        var cpk = new Cpk { id = ++lastId, binder = this, zip = new ZipArchive(stream, ZipArchiveMode.Read) };
        foreach (var e in cpk.zip.Entries)
            if (!e.FullName.EndsWith("/")) cpk.entries[Norm(e.FullName)] = e;
        cpks.Add(cpk);
        bound[cpk.id] = cpk;
        return cpk.id;
    }

    public static void SetPriority(uint bindId, int priority)
    {
        if (bound.TryGetValue(bindId, out var cpk)) cpk.priority = priority;
    }

    public static void Unbind(uint bindId)
    {
        if (!bound.Remove(bindId, out var cpk)) return;
        cpk.binder.cpks.Remove(cpk);
        cpk.zip.Dispose();
    }

    // Highest priority first; among equal priorities the latest bound CPK wins.
    ZipArchiveEntry Find(string path)
    {
        path = Norm(path);
        Cpk best = null; ZipArchiveEntry found = null;
        foreach (var cpk in cpks)
            if (cpk.entries.TryGetValue(path, out var e) && (best == null || cpk.priority >= best.priority)) { best = cpk; found = e; }
        return found;
    }

    static CriFsBinder() { UnityHost.ResetParts += () => { foreach (var id in new List<uint>(bound.Keys)) Unbind(id); }; }

    public long GetFileSize(string path) { var e = Find(path); return e == null ? -1 : e.Length; }

    internal byte[] Read(string path)
    {
        var e = Find(path);
        if (e == null) return null;
        using (var s = e.Open()) { var ms = new MemoryStream(); s.CopyTo(ms); return ms.ToArray(); }
    }
}

public abstract class CriFsRequest
{
    public bool isDone { get; protected set; }
    public string error { get; protected set; }

    public Coroutine WaitForDone(MonoBehaviour mb) { return mb.StartCoroutine(CheckDone()); }

    IEnumerator CheckDone() { while (!isDone) yield return null; }
}

public class CriFsBindRequest : CriFsRequest
{
    public uint bindId { get; private set; }

    /// <summary>
    /// The bind finishes inside this constructor, so isDone is already true when BindCpk returns;
    /// the real bind completes over later frames.
    /// </summary>
    internal CriFsBindRequest(CriFsBinder target, CriFsBinder src, string path)
    {
        try
        {
            Stream s;
            if (src != null)
            {
                var data = src.Read(path);
                s = data == null ? null : new MemoryStream(data);
            }
            else
            {
                var full = CriWare.FullPath(path);
                s = File.Exists(full) ? File.OpenRead(full) : null;
            }
            if (s == null) error = "CPK not found: " + path;
            else
            {
                try { bindId = target.Bind(s); }
                catch { s.Dispose(); throw; }
            }
        }
        catch (System.Exception ex) { error = "Failed to bind CPK " + path + ": " + ex.Message; }
        isDone = true;
    }
}

public class CriFsLoadFileRequest : CriFsRequest
{
    public byte[] bytes { get; private set; }

    /// <summary>
    /// Reads the whole file before returning, unlike the real request, which loads in the
    /// background.
    /// </summary>
    internal CriFsLoadFileRequest(CriFsBinder binder, string path)
    {
        try { bytes = binder != null ? binder.Read(path) : (File.Exists(CriWare.FullPath(path)) ? File.ReadAllBytes(CriWare.FullPath(path)) : null); }
        catch (System.Exception ex) { error = "Failed to load " + path + ": " + ex.Message; }
        if (bytes == null && error == null) error = "File not found: " + path;
        isDone = true;
    }

    public void Dispose() { bytes = null; }
}

public static class CriFsUtility
{
    public static CriFsBindRequest BindCpk(CriFsBinder targetBinder, CriFsBinder srcBinder, string srcPath)
    {
        return new CriFsBindRequest(targetBinder, srcBinder, srcPath);
    }

    // readUnitSize is the read chunk size of the real library; it does not limit the file size.
    public static CriFsLoadFileRequest LoadFile(CriFsBinder binder, string path, int readUnitSize)
    {
        return new CriFsLoadFileRequest(binder, path);
    }
}
