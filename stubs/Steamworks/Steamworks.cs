// Stand-in for Steamworks.NET's SteamAPI, SteamClient, SteamUserStats, SteamFriends, SteamApps (plain, in memory; Init fails and the language is empty unless a test sets SteamStandIn.InitSucceeds and GameLanguage).
using System.Collections.Generic;
using System.Text;

namespace Steamworks
{
    public delegate void SteamAPIWarningMessageHook_t(int nSeverity, StringBuilder pchDebugText);

    public static class SteamStandIn
    {
        public static bool InitSucceeds;
        /// <summary>The client's language; empty unless a test sets it.</summary>
        public static string GameLanguage = "";
        internal static bool Initialized;
        internal static readonly Dictionary<string, bool> Achievements = new Dictionary<string, bool>();

        public static void Reset()
        {
            InitSucceeds = false;
            GameLanguage = "";
            Initialized = false;
            Achievements.Clear();
        }
    }

    public static class SteamAPI
    {
        public static bool Init() { return SteamStandIn.Initialized = SteamStandIn.InitSucceeds; }
        /// <summary>
        /// Does nothing; real Steam dispatches pending callbacks here.
        /// </summary>
        public static void RunCallbacks() { }
        public static void Shutdown() { SteamStandIn.Initialized = false; }
    }

    public static class SteamClient
    {
        public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction) { }
    }

    public static class SteamUserStats
    {
        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = false;
            if (!SteamStandIn.Initialized || string.IsNullOrEmpty(pchName)) return false;
            // Unlike Steam, which rejects names not defined for the app, any non-empty name is
            // accepted and an unknown one reads as not achieved.
            SteamStandIn.Achievements.TryGetValue(pchName, out pbAchieved);
            return true;
        }

        public static bool SetAchievement(string pchName) { return Put(pchName, true); }
        public static bool ClearAchievement(string pchName) { return Put(pchName, false); }
        public static bool StoreStats() { return SteamStandIn.Initialized; }

        static bool Put(string name, bool value)
        {
            if (!SteamStandIn.Initialized || string.IsNullOrEmpty(name)) return false;
            SteamStandIn.Achievements[name] = value;
            return true;
        }
    }

    public static class SteamFriends
    {
        public static void ActivateGameOverlay(string pchDialog) { }
    }

    public static class SteamApps
    {
        public static string GetCurrentGameLanguage() { return SteamStandIn.GameLanguage; }
    }
}
