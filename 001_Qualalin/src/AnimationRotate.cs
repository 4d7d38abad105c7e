/*
 * Spins the object at speed degrees per second about each flagged axis, from an angle that keeps
 * growing and is reset on enable.
 */
using UnityEngine;

namespace Qualalin
{
	public class AnimationRotate : AnimationBase
	{
		private Vector3 temp;

		private float ang;

		void OnEnable()
		{
			ang = 0.0f;
		}

		public override void Run()
		{
			ang += (speed) * Time.deltaTime;
			temp.x = (axis & Axis.X) != 0 ? ang : 0;
			temp.y = (axis & Axis.Y) != 0 ? ang : 0;
			temp.z = (axis & Axis.Z) != 0 ? ang : 0;

			transform.localRotation = Quaternion.Euler(temp.x, temp.y, temp.z);
		}
	}
}
