/*
 * Frame-by-frame fades that interpolate a value between 0 and 1 over a duration and pass each step
 * to a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Qualalin.Util
{
	public static class StaticLib
	{

		/// <summary>
		/// Lerp clamps its input, so the last callback receives exactly 1. For example, a duration
		/// of 0.25 with 0.1 s frames gives 0.4, 0.8 and then 1.0.
		/// </summary>
		public static IEnumerator CoAlphaIn(float duration, Action<float> callback)
		{
			float fdeg = 0.0f;
			float ftime = 0;
			do
			{
				ftime += Time.deltaTime;
				fdeg = Mathf.Lerp(0, 1, ftime / duration);
				callback(fdeg);
				yield return null;
			} while (fdeg < 1.0f);
		}

		public static IEnumerator CoAlphaOut(float duration, Action<float> callback)
		{
			float fdeg = 0.0f;
			float ftime = 0;
			do
			{
				ftime += Time.deltaTime;
				fdeg = Mathf.Lerp(1, 0, ftime / duration);
				callback(fdeg);
				yield return null;
			} while (fdeg > 0);
		}
	}
}
