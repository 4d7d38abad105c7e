using UnityEngine;

using Qualalin.Game;
using Qualalin.Util;

namespace Qualalin.Adv2
{
	/// <summary>
	/// Project hook; place caption behaviour is inherited.
	/// </summary>
	public class Adv2UiXPlace : Adv2UiXPlaceBase
	{}
}
