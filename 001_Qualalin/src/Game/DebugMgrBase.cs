/*
 * Debug menu manager that highlights the entry for the last chosen mode and sets it as the next
 * mode.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Qualalin.Game
{
	public class DebugMgrBase : ManagerBase
	{
		[HeaderAttribute( "BaseMgr" )]
		[SerializeField]
		DebugMenuBase	dbgMenuBase;
		[SerializeField]
		Transform contentTransform;
		[SerializeField]
		List<DebugMenuBase>	menuLst;
		[SerializeField]
		int	menuCnt;
		bool clickFlag;

		protected override void Awake()
		{
			base.Awake();
			clickFlag = false;
		}

		void MoveCursor()
		{
			for (int i = 0; i < menuCnt; i++)
			{
				// Compares the list index with the integer value of lastMode, so menuLst must be
				// in the same order as the Process.Mode values.
				menuLst[i].Select( (int)QualalinGame.Instance.rdev.lastMode == i ? true : false );
			}
		}

		void GoToNext()
		{
			nextMode = QualalinGame.Instance.rdev.lastMode;
			// Moves to the mode last stored in rdev.lastMode, which DebugMenuBase.OnClickedMenu
			// sets when an entry is clicked.
			clickFlag = true;
			MoveCursor();
		}
	}
}
