/*
 * Wraps Unity's console logging with a fixed asterisk prefix and optional rich-text colour and
 * bold tags, and times code spans. Each method is Conditional on DEBUG, so calls to it, including
 * evaluation of their arguments, are dropped when the calling code is compiled without that
 * symbol. TimeCheckStart and TimeCheckStop share the static start time and must be called in that
 * order.
 */
using System.Diagnostics;

namespace Qualalin.Util
{
    public static class Debug
    {
        /// <summary>
        /// Start timestamp set by TimeCheckStart; it stays 0 until then, so a Stop without a Start
        /// measures from application startup.
        /// </summary>
        private static float foretime;
        
        /// <summary>
        /// The getter is not conditional, so where timing calls are compiled out it keeps its last
        /// value, or 0 if never set.
        /// </summary>
        public static float TimeCheckTime { get; private set; }

        [Conditional("DEBUG")]
        public static void Log2(string szColor, bool bBold, object message)
        {
            // For example, "red" with bBold gives <color=red><b> here and </b></color> below.
            string szHeader = "<color=" + szColor + ">" + (bBold ? "<b>" : "");
            string footer = (bBold ? "</b>" : "") + "</color>";
            UnityEngine.Debug.Log(szHeader + "**************************************" + message + footer);
        }

        [Conditional("DEBUG")]
        public static void Log(object message)
        {
            UnityEngine.Debug.Log("**************************************" + message);
        }

        [Conditional("DEBUG")]
        public static void LogWarning(object message)
        {
            UnityEngine.Debug.LogWarning("**************************************" + message);
        }

        [Conditional("DEBUG")]
        public static void LogError(object message)
        {
            UnityEngine.Debug.LogError("**************************************" + message);
        }

        [Conditional("DEBUG")]
        public static void LogFormat(string format, params object[] args)
        {
            UnityEngine.Debug.LogFormat("**************************************" + format, args);
        }

        [Conditional("DEBUG")]
        public static void Assert(bool condition)
        {
        }

        [Conditional("DEBUG")]
        public static void Assert(bool condition, object message)
        {
        }

        [Conditional("DEBUG")]
        public static void Assert(bool condition, UnityEngine.Object context)
        {
        }

        [Conditional("DEBUG")]
        public static void Assert(bool condition, string message)
        {
        }

        [Conditional("DEBUG")]
        public static void Assert(bool condition, object message, UnityEngine.Object context)
        {
        }

        [Conditional("DEBUG")]
        public static void Assert(bool condition, string message, UnityEngine.Object context)
        {
        }

        [Conditional("DEBUG")]
        public static void TimeCheckStart()
        {
            foretime = UnityEngine.Time.realtimeSinceStartup;
        }
		
        [Conditional("DEBUG")]
        public static void TimeCheckStop(string szTitle, string szColor = "lime", char szHeader = '*')
        {
            // Elapsed real seconds since TimeCheckStart, e.g. start 10.0 and stop 10.25 store
            // 0.25.
            TimeCheckTime = (UnityEngine.Time.realtimeSinceStartup - foretime) * 1.0f;
            // The logged figure reads the clock again, so it can differ slightly from
            // TimeCheckTime.
            UnityEngine.Debug.Log("<color=" + szColor + "><b>" + new string(szHeader, 38) + " " + szTitle + ":"+(UnityEngine.Time.realtimeSinceStartup - foretime) * 1.0F + "</b></color>");
        }
		
    }
    
    
}
