/*
 * Oscillates local position between -range and +range on flagged axes, with the phase taken from
 * Time.time, so stopping and playing again jumps to the wave's current point.
 */
using UnityEngine;

namespace Qualalin
{
	/// <summary>
	/// サインカーブで一定の位置を移動。
	/// </summary>
	public class AnimationSinWave : AnimationBase
	{
		[SerializeField]
		private float range = 0;
		private Vector3 temp;

		void OnEnable()
		{
		}

		public override void Run()
		{
			float wave = Mathf.Sin(Time.time * speed) * range;
			temp.x = (axis & Axis.X) != 0 ? wave : 0;
			temp.y = (axis & Axis.Y) != 0 ? wave : 0;
			temp.z = (axis & Axis.Z) != 0 ? wave : 0; ;
			transform.localPosition = temp;
		}
	}
}
