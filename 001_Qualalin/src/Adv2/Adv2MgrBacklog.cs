/*
 * Empty project subclasses of the backlog data and backlog UI bases.
 */
using UnityEngine;
using Qualalin.Util;

namespace Qualalin.Adv2
{
	public class Adv2Backlog : Adv2BacklogBase
	{
	}

	public class Adv2UiBacklog : Adv2UiBacklogBase
	{
	}
}
