/*
 * Empty project subclass of the text window base.
 */
using UnityEngine;
using Qualalin.Util;

namespace Qualalin.Adv2
{
	public class Adv2UiTextWindow : Adv2UiTextWindowBase
	{}

}
