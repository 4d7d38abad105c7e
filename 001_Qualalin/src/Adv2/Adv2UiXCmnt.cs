using UnityEngine;

using Qualalin.Game;
using Qualalin.Util;

namespace Qualalin.Adv2
{
	/// <summary>
	/// Project hook; comment caption behaviour is inherited.
	/// </summary>
	public class Adv2UiXCmnt : Adv2UiXCmntBase
	{}

}
