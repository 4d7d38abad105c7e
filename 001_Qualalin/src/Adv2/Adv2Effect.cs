/*
 * Empty project effect subclass and the effect types, with NONE at -1 and RAIN at 0.
 */
using UnityEngine;

using Qualalin.Util;
using Qualalin.Game;

namespace Qualalin.Adv2
{
	public class Adv2Effect : Adv2EffectBase
	{
	}

	public class Adv2EffectEnum
	{
		public enum EffectType
		{
			NONE = -1,
			RAIN,
			KIRI,
			FUCHI,
			CINEMA,
			PETAL,
			SNOW,
			FIRE,
		}

	}
}
