/*
 * Dictionary cursor icon whose click calls the manager's help button handler with Dictionary.
 */
using UnityEngine;
using Qualalin.Util;
using Qualalin.Game;

namespace Qualalin.Adv2
{
	public class Adv2UiCursorIconDict : Adv2UiCursorIconBase
	{
		[SerializeField] private Adv2Mgr mgr;
		public void OnClickedDict()
		{
			mgr.ButtonHelp.OnClickedHelp("Dictionary");
		}
	}
}
