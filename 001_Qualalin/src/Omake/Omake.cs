/*
 * Holds a four-value content enum and two tab constants taken from the trigger button codes.
 */
using UnityEngine;

namespace Qualalin.Omake
{
	public class Omake : MonoBehaviour
	{
		public enum OmakeType
		{
			Alb = 0,
			Snd,
			Eve,
			Chr,
		}

		public const uint TAB_LTRG = (uint)Lib.Joycon.JoyconLib.Button.LTRG;		// LTRG
		public const uint TAB_RTRG = (uint)Lib.Joycon.JoyconLib.Button.RTRG;		// RTRG
	}
}
