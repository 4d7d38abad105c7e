/*
 * Test row that hides the menu, runs one mode manager in place with TransitFlag off, and then
 * restores the menu.
 */
using UnityEngine;

namespace Qualalin.Test
{
	public class TestCategorySetActive : TestCategoryBase
	{
		#region SerializeField
		[SerializeField] private Game.Process.Mode		transitMode                             ;
		#endregion

		public override System.Collections.IEnumerator CoRun()
		{
			yield return CoFot();
			canvas.enabled = false;
			Game.ManagerBase mgr = SingletonMonoBehaviour<Game.Process>.Instance.GetSetActiveMgr(transitMode);
			if (mgr != null)
			{
				mgr.gameObject.SetActive(true);
				mgr.TransitFlag = false;
				yield return mgr.CoStart();
				mgr.TransitFlag = true;
				mgr.gameObject.SetActive(false);
			}
			canvas.enabled = true;
			yield return CoFin();
			// Setting reselectFlag makes the manager return to category select after this row.
			reselectFlag = true;
		}
	}
}
