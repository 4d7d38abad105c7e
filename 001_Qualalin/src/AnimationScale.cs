/*
 * Pulses local scale between 1 and 1 + amp along a sine wave on flagged axes, while unflagged axes
 * stay at 1. Clear restores unit scale and resets the phase.
 */
using UnityEngine;

namespace Qualalin
{
	public class AnimationScale : AnimationBase
	{
		[SerializeField]
		private float		amp;
		private Vector3		temp;
		private float		ang;

		void OnEnable()
		{
			ang = 0.0f;
		}

		public override void Run()
		{
			ang += (speed) * Time.deltaTime;
			// With amp 0.5, sin -1 gives 1 and sin 1 gives 1.5.
			float scaleSin = amp * (Mathf.Sin(ang) + 1.0f) * 0.5f + 1;
			temp.x = (axis & Axis.X) != 0 ? scaleSin : 1.0f;
			temp.y = (axis & Axis.Y) != 0 ? scaleSin : 1.0f;
			temp.z = (axis & Axis.Z) != 0 ? scaleSin : 1.0f;
			transform.localScale = temp;
		}

		/// <summary>
		/// 効果停止
		/// </summary>
		public override void Stop()
		{
			base.Stop();
		}

		/// <summary>
		/// クリア処理
		/// </summary>
		public override void Clear()
		{
			temp = Vector3.one;
			transform.localScale = temp;
			ang = 0.0f;
		}
	}
}
