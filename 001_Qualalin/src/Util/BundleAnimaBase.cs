/*
 * Tracks the playback of one bundled animation. PlayStart stores the sound and voice callbacks,
 * marks the animation as playing and activates the object. EventAnimStart and EventVoicePlay run
 * those callbacks, and EventAnimFinish clears IsPlaying.
 */
using UnityEngine;

namespace Qualalin.Util
{
	public class BundleAnimaBase : MonoBehaviour
	{
		[SerializeField] private Animator animator;
		[SerializeField] protected bool isPlaying = false;

		public bool IsPlaying => isPlaying;

		public virtual void DestorySelf()
		{
			gameObject.SafeDestroySelf();
		}

		protected System.Action seplay_callback;
		protected System.Action voplay_callback;
		public virtual void PlayStart(System.Action seCallback, System.Action voCallback = null)
		{
			isPlaying = true;
			seplay_callback = seCallback;
			voplay_callback = voCallback;
			gameObject.SetActive(true);
		}

		public virtual void EventAnimStart()
		{
			seplay_callback.Call();
		}

		public virtual void EventAnimFinish()
		{
			isPlaying = false;
		}

		public virtual void EventVoicePlay()
		{
			voplay_callback.Call();
		}
	}
}
