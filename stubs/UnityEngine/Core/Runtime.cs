// Stand-in for Unity's Time, Application, Debug/ILogger, PlayerPrefs and SceneManagement (plain, on UnityHost's loop).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Unity reads a real clock for this value, but this stub returns the simulated unscaled
        /// time, so it only moves when frames are stepped.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }
        internal static void Reset() { time = deltaTime = unscaledTime = 0; timeScale = 1f; frameCount = 0; }
        internal static void Advance(float step)
        {
            frameCount++;
            unscaledTime += step;
            deltaTime = step * timeScale; time += deltaTime;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Func<bool> wantsToQuit;
        public static event Action quitting;
        public static int targetFrameRate = -1;
        public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;
        /// <summary>
        /// This is a fixed string, where Unity takes the product name from the project's player
        /// settings.
        /// </summary>
        public static string productName = "Qualalin";
        public static string persistentDataPath;
        public static string streamingAssetsPath;
        public static string dataPath;

        internal static void Reset()
        {
            logMessageReceived = null; logMessageReceivedThreaded = null; wantsToQuit = null; quitting = null;
            targetFrameRate = -1;
            var root = Environment.GetEnvironmentVariable("UNITY_STANDIN_DATA") ?? Path.Combine(AppContext.BaseDirectory, "Data");
            dataPath = root;
            streamingAssetsPath = Environment.GetEnvironmentVariable("UNITY_STANDIN_STREAMING_ASSETS") ?? Path.Combine(root, "StreamingAssets");
            persistentDataPath = Environment.GetEnvironmentVariable("UNITY_STANDIN_PERSISTENT") ?? Path.Combine(root, "Persistent");
        }
        public static void Quit() { Quit(0); }
        /// <summary>
        /// Unity ends the player on Quit. Here the exit code is ignored, and the call only sets the
        /// host's quit flag, which stops RunFrames and RunUntil. That happens after every
        /// wantsToQuit handler has returned true and quitting has run.
        /// </summary>
        public static void Quit(int exitCode)
        {
            if (wantsToQuit != null)
                foreach (Func<bool> f in wantsToQuit.GetInvocationList()) if (!f()) return;
            quitting?.Invoke();
            UnityHost.QuitRequested = true;
        }
        internal static void Log(string condition, string stack, LogType type)
        {
            logMessageReceived?.Invoke(condition, stack, type);
            logMessageReceivedThreaded?.Invoke(condition, stack, type);
        }
    }

    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);
        void LogException(Exception exception, Object context);
    }
    public interface ILogger : ILogHandler
    {
        bool logEnabled { get; set; }
        void Log(LogType logType, object message);
    }
    public class Logger : ILogger
    {
        public Logger(ILogHandler handler) { logHandler = handler; }
        public bool logEnabled { get; set; } = true;
        public LogType filterLogType { get; set; } = LogType.Log;
        public ILogHandler logHandler { get; set; }
        bool Allowed(LogType t) { return logEnabled && (t == LogType.Exception || t <= filterLogType); }
        public void Log(LogType logType, object message) { if (Allowed(logType)) logHandler.LogFormat(logType, null, "{0}", message); }
        public void LogFormat(LogType logType, Object context, string format, params object[] args) { if (Allowed(logType)) logHandler.LogFormat(logType, context, format, args); }
        public void LogException(Exception exception, Object context) { if (logEnabled) logHandler.LogException(exception, context); }
    }

    public static class Debug
    {
        sealed class Handler : ILogHandler
        {
            public void LogFormat(LogType t, Object context, string format, params object[] args)
            {
                string msg = args == null || args.Length == 0 ? format : string.Format(format, args);
                Write(t, msg, Environment.StackTrace);
            }
            public void LogException(Exception e, Object context) { Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? ""); }
        }
        /// <summary>Where log lines go besides logMessageReceived (the host sets it; null: nowhere).</summary>
        public static TextWriter output = Console.Out;
        public static ILogger unityLogger { get; } = new Logger(new Handler());
        static void Write(LogType t, string msg, string stack)
        {
            output?.WriteLine((t == LogType.Log ? "" : "[" + t + "] ") + msg);
            Application.Log(msg, stack, t);
        }
        public static void Log(object message) { unityLogger.Log(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { unityLogger.LogFormat(LogType.Log, null, format, args); }
        public static void LogWarning(object message) { unityLogger.Log(LogType.Warning, message); }
        public static void LogError(object message) { unityLogger.Log(LogType.Error, message); }
        public static void LogException(Exception exception) { unityLogger.LogException(exception, null); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        internal static void Reset() { values = null; }
        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
                return values;
            }
        }
        static void Set(string key, object v) { Values[key] = JsonSerializer.SerializeToElement(v); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue; }
        /// <summary>
        /// Unity also writes preferences to disk when the application quits. This stub writes only
        /// when Save is called, to a JSON file under persistentDataPath, and it offers only the int
        /// getter and setter.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal UnityHost.SceneInfo info;
        internal Scene(UnityHost.SceneInfo info) { this.info = info; }
        public string name { get { return info?.name; } }
        public int handle { get { return info?.handle ?? 0; } }
        public bool IsValid() { return info != null; }
        public override bool Equals(object o) { return o is Scene s && s.info == info; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene, Scene> activeSceneChanged;
        internal static void ResetEvents() { sceneLoaded = null; activeSceneChanged = null; }
        internal static void RaiseLoaded(Scene s, LoadSceneMode mode)
        {
            sceneLoaded?.Invoke(s, mode);
            if (mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(default, s);
        }
        public static Scene GetActiveScene() { return UnityHost.activeScene; }
        public static Scene GetSceneByName(string name) { return UnityHost.loadedScenes.FirstOrDefault(s => s.name == name); }
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { UnityHost.QueueSceneLoad(sceneName, mode, false); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { return UnityHost.QueueSceneLoad(sceneName, mode, true); }
    }
}
