/*
 * Boots the manager scene as a returning player and follows it to the Main scene, where Process
 * must be running in Init mode. SteamStandIn is reset first, and the store refusal dialog is
 * answered with Return before Process can start. The test ends by checking that the refusal did
 * not request a quit.
 */
using Qualalin.Game;
using Qualalin.Start;
using Steamworks;
using UnityEngine;
using Xunit;

namespace Qualalin.Tests
{
    public class BootTests : HostTest
    {
        [Fact]
        public void MainSceneStartsProcessAndTransitsToTheFirstMode()
        {
            // A returning player: the language is saved, so the splash goes on to Main once the store's refusal is answered.
            PlayerPrefs.SetInt("LanguageSelect", 1);
            PlayerPrefs.Save();
            SteamStandIn.Reset();
            // Mode.Max is the starting mode, so the wait at the third check can see when Process
            // transits.
            Process.thisMode = Process.Mode.Max;
            Scenes.Register();

            UnityHost.LoadNow("ManagerScene");
            Assert.True(UnityHost.RunUntil(() => Object.FindObjectOfType<DialogBase>() != null && Lib.Joycon.enabled, 600), "the store's refusal is shown");
            Input.HostPressKey(KeyCode.Return);
            Assert.True(UnityHost.RunUntil(() => Process.Instance != null && Process.Instance.Started, 3000), "Process starts in Main");
            Assert.True(UnityHost.RunUntil(() => Process.Instance.NowMode != Process.Mode.Max, 300), "Process transits");

            Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal(Process.Mode.Init, Process.Instance.NowMode);
            Assert.Equal(Process.Mode.Init, Process.thisMode);
            Assert.NotNull(GameObject.Find("InitMgr"));
            // No quit request shows the game went on after the refusal was answered.
            Assert.False(UnityHost.QuitRequested);
        }
    }
}
