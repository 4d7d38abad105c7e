/*
 * Drives a closing animation. OnClickClose clears IsEnd and fires the Close trigger.
 * AnimationStart and AnimationEnd pass false and true to TouchRejecter. Deactivate makes the true
 * call, sets IsEnd and destroys the object.
 */
using UnityEngine;

namespace Qualalin.Util
{
	[RequireComponent(typeof(Animator))]
	public class AnimatorUtil : MonoBehaviour
	{
		private Animator anim;
		private bool isEnd = false;

		public Animator Anim => anim ?? (anim = GetComponent<Animator>());

		public bool IsEnd => isEnd;

		public void OnClickClose()
		{
			isEnd = false;
			Anim.SetTrigger("Close");
		}

		public void Deactivate()
		{
			AnimationEnd();
			isEnd = true;
			gameObject.SafeDestroySelf();
		}

		public void AnimationStart()
		{
			TouchRejecter.Instance.Touch(false);
		}

		public void AnimationEnd()
		{
			TouchRejecter.Instance.Touch(true);
		}
	}//class AnimatorUtil
}
