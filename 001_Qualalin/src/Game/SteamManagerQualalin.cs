/*
 * Owns the Steam API for the game. Init starts Steam; if that fails, it shows an error dialog
 * whose OK button quits the app. Update pumps Steam callbacks and OnDestroy shuts Steam down, and
 * both do nothing unless Init succeeded. The remaining methods set, clear and reset achievements
 * through SteamUserStats, and open the Steam overlay.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

using Steamworks;

namespace Qualalin.Game
{
    public class SteamManagerQualalin : SingletonMonoBehaviour<SteamManagerQualalin>
    {
        /// <summary>
        /// Set after any Init call, whether Steam started or not.
        /// </summary>
        protected static bool s_EverInitialized = false;

        protected bool m_bInitialized = false;
        /// <summary>
        /// Reads the singleton instance's flag, so it depends on that instance existing.
        /// </summary>
        public static bool Initialized
        {
            get
            {
                return SingletonMonoBehaviour<SteamManagerQualalin>.Instance.m_bInitialized;
            }
        }

        protected SteamAPIWarningMessageHook_t m_SteamAPIWarningMessageHook;

        /// <summary>
        /// Has the signature Steam expects for warning messages, so Init can register it.
        /// </summary>
        protected static void SteamAPIDebugTextHook(int nSeverity, System.Text.StringBuilder pchDebugText)
        {
        }

        protected virtual void OnDestroy()
        {
            if (!m_bInitialized)
            {
                return;
            }

            SteamAPI.Shutdown();
        }

        protected virtual void Update()
        {
            if (!m_bInitialized)
            {
                return;
            }

            SteamAPI.RunCallbacks();
        }

        /// <summary>
        /// If Steam fails to start, the coroutine waits until the error dialog is no longer busy.
        /// The warning hook is installed only on success, and only once.
        /// </summary>
        public IEnumerator Init()
        {
            // アプリケーション起動時に一度だけ実行
            m_bInitialized = SteamAPI.Init();

            if (!m_bInitialized)
            {
                string dialog_name = "";
                yield return CmnDialog.CoShown((string x) => { dialog_name = x; }
                                        , PrjDialog.Msg.SteamError, CmnDialog.ButtonType.Ok, () =>
                                        {
                                            Application.Quit();
                                        });

                // 終了処理をしている間待つ
                while (CmnDialog.IsBusy(dialog_name))
                {
                    yield return null;
                }
            }
            else if (m_SteamAPIWarningMessageHook == null)
            {
                // Set up our callback to receive warning messages from Steam.
                // You must launch with "-debug_steamapi" in order to receive warning messages.
                m_SteamAPIWarningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
                SteamClient.SetWarningMessageHook(m_SteamAPIWarningMessageHook);
            }

            s_EverInitialized = true;
        }

        private void LoadManagerScene()
        {
            const string sceneName = "ManagerScene";

            Application.backgroundLoadingPriority = ThreadPriority.BelowNormal;
            // The scene is loaded additively only when it is not already present, so repeated
            // calls do not load duplicates.
            if (!SceneManager.GetSceneByName(sceneName).IsValid())
            {
                SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
            }
        }


        /// <summary>
        /// The name must exactly match a PrjAssign.Achievement member. Names that do not parse are
        /// ignored.
        /// </summary>
        public void SetAchievement(string api)
        {
            PrjAssign.Achievement ach = PrjAssign.Achievement.MAX;
            if (System.Enum.TryParse(api, out ach))
            {
                SetAchievement(ach);
            }
        }

        public void SetAchievement(PrjAssign.Achievement achievement)
        {
            // The enum member's name is used as the Steam achievement API name.
            string api = achievement.ToString();
            bool Achieved;

            // If Steam does not recognise the name, GetAchievement returns false and nothing
            // happens. Stats are stored only when an achievement actually changes from locked to
            // unlocked.
            if (SteamUserStats.GetAchievement(api, out Achieved))
            {
                if (!Achieved)
                {
                    SteamUserStats.SetAchievement(api);
                    SteamUserStats.StoreStats();
                }
            }
        }

        public void ClearAchievement(PrjAssign.Achievement achievement)
        {
            string api = achievement.ToString();
            bool Achieved;

            if (SteamUserStats.GetAchievement(api, out Achieved))
            {
                if (Achieved)
                {
                    SteamUserStats.ClearAchievement(api);
                }
            }
        }

        public void AllClearAchievement()
        {
            // Goes through every enum value from SF_RESERVE_01 up to, but not including, MAX. This
            // assumes the achievement values are consecutive.
            for (PrjAssign.Achievement ach = PrjAssign.Achievement.SF_RESERVE_01; ach < PrjAssign.Achievement.MAX; ach++)
            {
                ClearAchievement(ach);
            }
        }

        public void OpenSteamOverRay()
        {
            //Steamオーバーレイを開く
            SteamFriends.ActivateGameOverlay("players");
        }
    }
}
