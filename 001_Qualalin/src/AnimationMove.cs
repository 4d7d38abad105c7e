/*
 * Moves the local position between PosMin and PosMax along a sine wave on each flagged axis, and
 * pins unflagged axes to zero.
 */
using UnityEngine;

namespace Qualalin
{
	// 現在位置から指定した値の範囲で動かす

	public class AnimationMove : AnimationBase
	{
		[SerializeField]
		protected float	PosMax;
		[SerializeField]
		protected float	PosMin;
		protected Vector3 temp;
		protected float ang;

		void Awake()
		{
		}

		//起動時に呼ばれる
		internal void OnEnable()
		{
			ang = 0.0f;
		}

		public override void Run()
		{
			ang += (speed) * Time.deltaTime;
			// The sine is shifted into 0..1 and then scaled into PosMin..PosMax: for example min
			// 1, max 3 and sin 0 give 0.5, which becomes 2.
			float value = (Mathf.Sin(ang) + 1.0f) * 0.5f;
			value *= ( PosMax - PosMin );
			value += PosMin;
			temp.x = (axis & Axis.X) != 0 ? value : 0;
			temp.y = (axis & Axis.Y) != 0 ? value : 0;
			temp.z = (axis & Axis.Z) != 0 ? value : 0;
			transform.localPosition = temp;
		}

		//---メソッド----------------------------------------------------------------

		public override void Play()
		{
			base.Play();
		}

		public override void Stop()
		{
			base.Stop();
			// Resetting the phase makes the next Play restart from the midpoint; the position
			// stays where it stopped.
			OnEnable();
		}

	}
}
