// Stand-in for CRIWARE's common part (CriWare, CriWareErrorHandler): plain, no native library behind it.
using UnityEngine;

public static class CriWare
{
    public static string streamingAssetsPath { get { return Application.streamingAssetsPath; } }

    internal static string FullPath(string path)
    {
        return System.IO.Path.IsPathRooted(path) ? path : System.IO.Path.Combine(streamingAssetsPath, path);
    }
}

// The real component forwards the native library's error messages to the log; this stand-in has none.
public class CriWareErrorHandler : MonoBehaviour { }
