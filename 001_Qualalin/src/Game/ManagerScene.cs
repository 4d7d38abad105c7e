/*
 * Waits until the game reports that it has started, then loads the Splash scene, which replaces
 * the loaded scenes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Qualalin.Game
{
    public class ManagerScene : MonoBehaviour
    {
        IEnumerator Start()
        {
            while (!QualalinGame.Instance.Started)
            {
                yield return null;
            }

            SceneManager.LoadScene("Splash");
        }
    }
}
