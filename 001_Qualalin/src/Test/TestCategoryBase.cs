/*
 * Base for one row of a test menu. It keeps an item cursor over a list whose length and names come
 * from the UsrDef enum table named by enumKey, and it draws that cursor as zero-padded text. It
 * also saves the index into a shared record so the row reopens on the same item. The manager calls
 * Init once, then Pre and CoRun each time the row is entered. CoRun polls controller input each
 * frame until a handler clears inputRun; OK sets itemSelecting so the subclass hook CoSelectRun
 * runs, and the loop repeats while reselectFlag is set.
 */
using UnityEngine;
using UnityEngine.UI;
using NaughtyAttributes;

namespace Qualalin.Test
{
	public class TestCategoryBase : MonoBehaviour
	{
		#region Inspector
        #region SerializeField
        [SerializeField] protected string			enumKey										;
		[SerializeField] protected bool				reselectFlag								;
		[SerializeField] protected string			categoryName								;
		[SerializeField][ReadOnly] protected int	categoryIndex								;
		[SerializeField] protected Text				categoryText								;
		[SerializeField] protected Text				itemText									;
		[SerializeField] protected Canvas			canvas										;
		[SerializeField] protected int				itemIndex									;
		[SerializeField] protected int				itemMax										;
		[SerializeField] protected bool				inputRun									;
		[SerializeField] protected bool				itemSelecting								;
        [SerializeField] protected bool             autoFlag                                    ;
        [SerializeField] protected bool             isScreenShot                                ;
        [SerializeField] protected bool             screenShotSaving                            ;

        /// <summary>
        /// Step for up/down moves; left/right moves by ITEM_INDEX_LR_ADD. Both wrap around instead
        /// of clamping.
        /// </summary>
        protected int ITEM_INDEX_UD_ADD = 10;
		protected int ITEM_INDEX_LR_ADD = 1;
		#endregion

        #region Property
        public bool ReselectFlag	{ get{ return reselectFlag; } }
		public bool IsScreenShot
        {
			get {
				return isScreenShot;
			}
			set {
				isScreenShot = value;
			}
        }
		#endregion
		#endregion

		/// <summary>
		/// Resets per-session state. itemMax becomes -1 when enumKey is empty, and the direction
		/// handlers treat that as having no items. The canvas is taken from the root object of this
		/// row's hierarchy.
		/// </summary>
		public virtual void Init()
		{
			itemIndex = 0;
			itemMax = GetItemMax();
			itemSelecting = false;
			categoryText.text = categoryName;
			itemText.text = "";
			canvas = transform.root.gameObject.GetComponent<Canvas>();
			autoFlag = false;
			isScreenShot = false;
			screenShotSaving = false;
		}
		/// <summary>
		/// Shows the last valid index rather than the count: with itemMax 25 and itemIndex 3 the
		/// text is 0003/0024 followed by the item name. When drawn as selected, the index is also
		/// written to this category's slot in the shared record.
		/// </summary>
		public virtual void DrawItem(bool bSelected)
		{
			int ei = itemIndex;
			int max = itemMax;
			if (bSelected && 0 <= max)
			{
				max--;
				itemText.text = ei.ToString("D4")
					+ "/" + max.ToString("D4") + " " + GetItemName(ei);
                SingletonMonoBehaviour<Game.QualalinGame>.Instance.rdev.tst.itemIndexs[categoryIndex] = itemIndex;
            }
			else
			{
				itemText.text = "";
			}
		}
		/// <summary>
		/// Must run before CoRun. It sets categoryIndex, which DrawItem uses as the record slot,
		/// and it restores the index last saved in that slot.
		/// </summary>
		public virtual void Pre(int iCategoryIndex)
		{
			categoryIndex = iCategoryIndex;

			if (itemMax < 0)
				inputRun = false;

			itemIndex = SingletonMonoBehaviour<Game.QualalinGame>.Instance.rdev.tst.itemIndexs[iCategoryIndex];

			DrawItem(true);
		}
		/// <summary>
		/// Each pass polls input once per frame until a handler ends the pass. Cancel ends it with
		/// itemSelecting false, so the loop is left. OK ends it with itemSelecting true, so
		/// CoSelectRun runs and, if reselectFlag is set, polling resumes.
		/// </summary>
		public virtual System.Collections.IEnumerator CoRun()
		{
			do{
				inputRun = true;
				while(inputRun)
				{
					Input();
					yield return null;
				}
				if(!itemSelecting)
				{
					break;
				}
				yield return CoSelectRun();
			}while(reselectFlag);
		}
		protected virtual System.Collections.IEnumerator CoSelectRun()
		{
			yield return null;
		}

		/// <summary>
		/// Returns an empty name when no enum key is set. Otherwise it indexes the enum list, so
		/// iItem has to lie in 0..itemMax-1.
		/// </summary>
		protected virtual string GetItemName(int iItem)
		{
			if(enumKey == "")
			{
				return "";
			}
			return Game.UsrDef.GetEnums(enumKey)[iItem].Key;
		}
		protected virtual int GetItemMax()
		{
			if(enumKey == "")
			{
				return -1;
			}
			return Game.UsrDef.GetEnums(enumKey).Count;
		}

		/// <summary>
		/// Turns controller input and touch acceptance on or off together.
		/// </summary>
		protected virtual void SetOperation(bool bActive)
		{
			Lib.Joycon.enabled = bActive;
			SingletonMonoBehaviour<Util.TouchRejecter>.Instance.Touch(bActive);
		}

		/// <summary>
		/// Disables input first, then runs the 0.5-second black-in fade.
		/// </summary>
		public virtual System.Collections.IEnumerator CoFin(bool bSndPlay = false)
		{
			SetOperation(false);
			yield return SingletonMonoBehaviour<Util.Fade>.Instance.CoBlackIn(0.5f);
		}
		/// <summary>
		/// Same as CoFin but with the black-out fade; subclasses run it before leaving the menu.
		/// </summary>
		protected virtual System.Collections.IEnumerator CoFot()
		{
			SetOperation(false);
			yield return SingletonMonoBehaviour<Util.Fade>.Instance.CoBlackOut(0.5f);
		}

		public virtual bool GetInputPossible()
		{
			return true;
		}
		/// <summary>
		/// Only the first pressed button in this order is handled per frame. Direction and face
		/// buttons use GetSequence, while View and Plus use GetTrigger.
		/// </summary>
		public virtual void Input()
		{
			if(!GetInputPossible())
			{
				return;
			}

			if(Lib.Joycon.Button.GetSequence(0, (uint)Lib.Joycon.JoyconLib.Button.UP))
			{
				InputKeyUp();
			}
			else if(Lib.Joycon.Button.GetSequence(0, (uint)Lib.Joycon.JoyconLib.Button.DOWN))
			{
				InputKeyDown();
			}
			else if(Lib.Joycon.Button.GetSequence(0, (uint)Lib.Joycon.JoyconLib.Button.LEFT))
			{
				InputKeyLeft();
			}
			else if(Lib.Joycon.Button.GetSequence(0, (uint)Lib.Joycon.JoyconLib.Button.RIGHT))
			{
				InputKeyRight();
			}
			else if(Lib.Joycon.Button.GetSequence(0, (uint)Lib.Joycon.JoyconLib.Button.A))
			{
				InputOk();
			}
			else if(Lib.Joycon.Button.GetSequence(0, (uint)Lib.Joycon.JoyconLib.Button.B))
			{
				InputCancel();
			}
			else if(Lib.Joycon.Button.GetSequence(0, (uint)Lib.Joycon.JoyconLib.Button.X))
			{
				InputPadUp();
			}
			else if(Lib.Joycon.Button.GetSequence(0, (uint)Lib.Joycon.JoyconLib.Button.Y))
			{
				InputPadLeft();
			}
			else if (Lib.Joycon.Button.GetTrigger(0, (uint)Lib.Joycon.JoyconLib.Button.VIEW))
            {
				InputSelect();
            }
			else if(Lib.Joycon.Button.GetTrigger(0, (uint)Lib.Joycon.JoyconLib.Button.PLUS))
			{
				InputStart();
			}
		}
		/// <summary>
		/// The first OK only marks the current item as chosen. Each further OK while itemSelecting
		/// is true advances one item, wrapping to 0 at itemMax, before CoSelectRun runs again.
		/// Either way it ends the current input pass and cancels auto mode.
		/// </summary>
		public virtual void InputOk()
		{
			if(itemSelecting)
			{
				itemIndex++;
				if(itemMax <= itemIndex)
				{
					itemIndex = 0;
				}
				DrawItem(true);
			}
			inputRun = false;
			itemSelecting = true;
			autoFlag = false;
		}
		/// <summary>
		/// Ends the pass with itemSelecting false, so CoRun exits instead of running CoSelectRun.
		/// </summary>
		public virtual void InputCancel()
		{
			inputRun = false;
			itemSelecting = false;
			autoFlag = false;
			DrawItem(false);
		}
		/// <summary>
		/// Moving clears itemSelecting, so the next OK picks this item instead of advancing.
		/// Overflow resets to 0 rather than wrapping by modulo: with itemMax 25, index 20 goes to
		/// 0, not 5.
		/// </summary>
		public virtual void InputKeyUp()
		{
			itemSelecting = false;
			if(0 <= itemMax)
			{
				itemIndex += ITEM_INDEX_UD_ADD;
				if(itemIndex >= itemMax)
				{
					itemIndex = 0;
				}
				DrawItem(true);
			}
		}
		/// <summary>
		/// Underflow jumps to the last item: with itemMax 25, index 5 goes to 24.
		/// </summary>
		public virtual void InputKeyDown()
		{
			itemSelecting = false;
			if(0 <= itemMax)
			{
				itemIndex -= ITEM_INDEX_UD_ADD;
				if(itemIndex < 0)
				{
					itemIndex = itemMax - 1;
				}
				DrawItem(true);
			}
		}
		/// <summary>
		/// Single-step move; at index 0 it wraps to itemMax-1.
		/// </summary>
		public virtual void InputKeyLeft()
		{
			itemSelecting = false;
			if(0 <= itemMax)
			{
				itemIndex -= ITEM_INDEX_LR_ADD;
				if(itemIndex < 0)
				{
					itemIndex = itemMax - 1;
				}
				DrawItem(true);
			}
		}
		/// <summary>
		/// Single-step move; at the last item it wraps to 0.
		/// </summary>
		public virtual void InputKeyRight()
		{
			itemSelecting = false;
			if(0 <= itemMax)
			{
				itemIndex += ITEM_INDEX_LR_ADD;
				if(itemMax <= itemIndex)
				{
					itemIndex = 0;
				}
				DrawItem(true);
			}
		}
		/// <summary>
		/// X, Y and View do nothing here; subclasses give them meaning.
		/// </summary>
		public virtual void InputPadUp()
		{
		}
        public virtual void InputPadLeft()
        {
        }

        public virtual void InputSelect()
        {
        }

        /// <summary>
        /// Plus returns to the first item and clears any chosen state.
        /// </summary>
        public virtual void InputStart()
        {
			itemSelecting = false;
			itemIndex = 0;
			DrawItem(true);
		}
	}
}
