/*
 * Forwards play and stop requests to the serialized TypefaceAnimator.
 */
using UnityEngine;
using UnityEngine.UI;

using Qualalin.Util;

namespace Qualalin.Adv2
{
	public class Adv2UiCursorFaceAnim : MonoBehaviour
	{
		[SerializeField] private	TypefaceAnimator animator;
		public void PlayAnim(){animator.Play();}
		public void StopAnim(){animator.Stop();}
	}

}
