/*
 * Startup sequence: waits for the game singleton to start, awaits another manager's Init, runs
 * language selection until it finishes, then loads the Main scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Qualalin.Game
{
	public class SplashScene : MonoBehaviour
	{
		public LanguageSelectMgr languageSelectMgr;

		IEnumerator Start()
		{
			while(!QualalinGame.Instance.Started) { yield return null; }

			yield return SingletonMonoBehaviour<SteamManagerQualalin>.Instance.Init();

			yield return languageSelectMgr.Init();
			while(languageSelectMgr.selecting) yield return null;


			SceneManager.LoadScene("Main");
		}
	}

}
