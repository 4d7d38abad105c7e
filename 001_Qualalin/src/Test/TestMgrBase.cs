/*
 * Manager for the test menu that alternates between picking a category row and running it. ModeIni
 * initialises the rows and the cursor. ModeRun then loops: select mode polls Up/Down/A, run mode
 * calls the row's Pre and CoRun, and the loop repeats only while the finished row has ReselectFlag
 * set. The cursor Text is reparented onto the current row, and the on-screen controller reads Mode
 * and CategoryIndex to route its buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Qualalin.Util;
using NaughtyAttributes;
using static Qualalin.Test.TestVirtualController;

namespace Qualalin.Test
{

	public class TestMgrBase : Game.ManagerBase
	{
		#region Inspector
		#region SerializeField
		[SerializeField, Header("BaseMgr")] protected Text cursorText;
		[SerializeField] protected List<TestCategoryBase> testCategory;
		/// <summary>
		/// Cursor marks for select and run modes, applied by SetCursorText.
		/// </summary>
		[SerializeField] protected string		CURSOR_SELECT = "＞";
		[SerializeField] protected string		CURSOR_ENTER = "●";
		[SerializeField] protected Image		touchRejectImg                                  ;
		[SerializeField] protected TestVirtualController virtualController;
		[SerializeField][ReadOnly] protected int		categoryIndex                           ;
		[SerializeField][ReadOnly] protected Mode	mode                                        ;
		#endregion

		#region Property
		public List<TestCategoryBase>	TestCategory	{ get{ return testCategory; } }
		public int				CategoryIndex	{ get{ return categoryIndex; } }
		public Mode				Mode			{ get{ return mode; } }
		#endregion
		#endregion

		/// <summary>
		/// Clears and reinitialises the Lucy cache on disable, provided the game singleton still
		/// exists.
		/// </summary>
		private void OnDisable()
		{
			if (SingletonMonoBehaviour<Game.QualalinGame>.Instance != null)
            {
				SingletonMonoBehaviour<Game.QualalinGame>.Instance.lucy.CacheClear();
				SingletonMonoBehaviour<Game.QualalinGame>.Instance.lucy.Initialize(true);
			}
		}

		protected override System.Collections.IEnumerator ModeIni()
		{
			SingletonMonoBehaviour<Game.QualalinGame>.Instance.lucy.Initialize(false);
			CategoryInit();
			CursorInit();
			// Returns the base iterator instead of yielding, so the setup above runs as soon as
			// ModeIni is called.
			return base.ModeIni();
		}
		protected override System.Collections.IEnumerator ModeRun()
		{
			runmode = "run";
			while(true){
				// REV0014 動画再生中のタッチ処理
				touchRejectImg.gameObject.SetActive(false);

				// Select mode lasts until A, or a second tap on the current row, sets mode to Run.
				mode = Mode.Select;
				yield return CoCategorySelect();
				// REV0014 動画再生中のタッチ処理
				touchRejectImg.gameObject.SetActive(true);

				yield return CoCategoryRun();
				// Leaving the loop ends the manager through ModeFot.
				if(!testCategory[categoryIndex].ReselectFlag){
					break;
				}
				// Input and touch are turned back on because rows disable both before their fades.
				Lib.Joycon.enabled = true;
				SingletonMonoBehaviour<TouchRejecter>.Instance.Touch(true);
				Lib.Joycon.ValidName = this.joyconName;
			}
			yield return ModeFot();
		}

		protected virtual void CategoryInit()
		{
			// Every row is initialised, inactive ones included.
			int categoryMax = testCategory.Count;
			for(int ei = 0; ei < categoryMax; ei++)
			{
				testCategory[ei].Init();
			}
			categoryIndex = 0;
		}
		protected virtual System.Collections.IEnumerator CoCategorySelect()
		{
			SetCursorText(Mode.Select);
			while(mode == Mode.Select)
			{
				CategorySelectInput();
				yield return null;
			}
		}
		protected virtual System.Collections.IEnumerator CoCategoryRun()
		{
			SetCursorText(Mode.Run);
			// Pre has to come before CoRun so the row has its index and its saved item.
			testCategory[categoryIndex].Pre(categoryIndex);
			yield return testCategory[categoryIndex].CoRun();
			yield return null;
		}
        protected virtual void CategoryRunInput()
        {
            testCategory[categoryIndex].Input();
        }
        /// <summary>
        /// Only one of Up, Down, A, X and Y is handled per frame; X and Y turn the platform
        /// screenshot capture off and on.
        /// </summary>
        protected virtual void CategorySelectInput()
		{
			if(Lib.Joycon.Button.GetSequence(0, (uint)Lib.Joycon.JoyconLib.Button.UP))
			{
				CategorySelectInputUp();
			}
			else if(Lib.Joycon.Button.GetSequence(0, (uint)Lib.Joycon.JoyconLib.Button.DOWN))
			{
				CategorySelectInputDown();
			}
			else if(Lib.Joycon.Button.GetTrigger(0, (uint)Lib.Joycon.JoyconLib.Button.A))
			{
				CategorySelectInputOk();
			}
			else if (Lib.Joycon.Button.GetTrigger(0, (uint)Lib.Joycon.JoyconLib.Button.X))
            {
				SingletonMonoBehaviour<Game.QualalinGame>.Instance.switchNativeCall.DisableScreenShot();
			}
			else if (Lib.Joycon.Button.GetTrigger(0, (uint)Lib.Joycon.JoyconLib.Button.Y))
			{
				SingletonMonoBehaviour<Game.QualalinGame>.Instance.switchNativeCall.EnableScreenShot();
			}
		}
		public virtual void CategorySelectInputOk()
		{
			mode = Mode.Run;
		}
		/// <summary>
		/// Steps back and skips rows whose GameObject is inactive, wrapping from 0 to the last row:
		/// with 5 rows, index 0 goes to 4.
		/// </summary>
		public virtual void CategorySelectInputUp()
		{
			do{
				if(--categoryIndex < 0)
				{
					categoryIndex = testCategory.Count - 1;
				}
			}while(!testCategory[categoryIndex].gameObject.activeSelf);
			SetCursorMove(categoryIndex);
		}
		/// <summary>
		/// Steps forward past inactive rows, wrapping from the last row to 0.
		/// </summary>
		public virtual void CategorySelectInputDown()
		{
			do{
				if(++categoryIndex >= testCategory.Count)
				{
					categoryIndex = 0;
				}
			}while(!testCategory[categoryIndex].gameObject.activeSelf);
			SetCursorMove(categoryIndex);
		}

		protected virtual void CursorInit()
		{
			SetCursorText(mode);
			SetCursorMove(categoryIndex);
		}
		/// <summary>
		/// Run and any other value show the enter mark. The virtual controller relabels its keys
		/// for the same mode.
		/// </summary>
		protected virtual void SetCursorText(Mode eMode)
		{
			switch(eMode)
			{
				case Mode.Select:
					cursorText.text = CURSOR_SELECT;
					break;
				case Mode.Run:
				default:
					cursorText.text = CURSOR_ENTER;
					break;
			}
            virtualController.SetKeyText(eMode);
        }
		protected virtual void SetCursorMove(int iCategory)
		{
			// SetAsLastSibling draws the cursor above the row's other children.
			cursorText.transform.SetParent(testCategory[iCategory].transform, false);
			cursorText.transform.SetAsLastSibling();
		}


		/// <summary>
		/// Rows are matched by GameObject name, and the last match wins. Tapping another row moves
		/// the cursor, and tapping the current row enters it as A does.
		/// </summary>
		public void OnClickCategory(TestCategoryBase cCategoryBase)
		{
			if (mode == Mode.Select)
			{
				var selectIndex = -1;
				var tmpIndex = 0;
				foreach (var cb in testCategory)
				{
					if (cCategoryBase.gameObject.name == cb.gameObject.name)
					{
						selectIndex = tmpIndex;
					}
					tmpIndex++;
				}
				if (selectIndex < 0)
				{
					return;
				}
				if (categoryIndex != selectIndex)
				{
					categoryIndex = selectIndex;
					SetCursorMove(categoryIndex);
				}
				else
				{
					CategorySelectInputOk();
				}
			}
		}
	}
}
