/*
 * Shows one page of save slots as a fixed set of row items, tracks which row is selected, and
 * parents a cursor marker and a "new" marker under rows. Init reads the slot number recorded at
 * the last save to pick the starting row. DrawListUpdate binds each row to an entry of the shared
 * note array: regular pages read consecutive slots, while the quick and auto pages read a wrapping
 * ring. Selection moves through DataSelect and DataSelectAdd, and PageChange keeps or resets the
 * row when crossing into or out of the quick and auto pages. PageChange relies on PrevPage having
 * been set first.
 */
using System.Collections.Generic;
using UnityEngine;

using Qualalin.Game;

namespace Qualalin.MemCard
{
	public class MemCardDataBase : MonoBehaviour
	{
		//----------------------------------------------------------
		//インスペクター

		[SerializeField]
		protected Transform cursorTns;

		[SerializeField]
		protected Transform newTns;

		[SerializeField]
		protected List<MemCardDataItemBase> dataItem;

		/// <summary>
		/// Number of rows per visual line. A value of 1 means a single column; any larger value
		/// makes up/down step by this width and enables left/right (see GetInputLR and
		/// GetInputAddUD).
		/// </summary>
		[SerializeField]
		protected int ITEM_LIST_WIDTH = 1;

		//----------------------------------------------------------
		//ゲッター

		[SerializeField]
		protected int selectPos;                //0〜ITEM_LIST数-1 の数字が入ります。

		public int SelectPos
		{
			get {return this.selectPos;}
		}

		/// <summary>
		/// Row remembered from a regular save page on the first entry to the quick or auto page,
		/// and restored by PageChange on the way back.
		/// </summary>
		[SerializeField]
		protected int selectPosPage;

		[SerializeField]
		protected MemCardMgrBase.Page prevPage;

		public MemCardMgrBase.Page PrevPage
		{
			get {return this.prevPage;}
			set {this.prevPage = value;}
		}

		//----------------------------------------------------------
		//変数

		[SerializeField]
		protected bool isFirstVisitQuickAutoPage;
		/// <summary>
		/// These first-visit and first-leave flags are cleared by Init and latched by PageChange,
		/// so the row reset and restore around the quick and auto pages happen once per Init unless
		/// isEveryResetQuickAutoSelectPos is set.
		/// </summary>
		[SerializeField]
		protected bool isFirstVisitQuickPage;
		[SerializeField]
		protected bool isFirstVisitAutoPage;
		[SerializeField]
		protected bool isFirstLeaveQuickAutoPage;
		/// <summary>
		/// When set, the quick/auto first-visit flag is never latched, so every entry from a
		/// regular page resets the row to 0 and every return restores the saved row.
		/// </summary>
		[SerializeField]
		protected bool isEveryResetQuickAutoSelectPos;

		//----------------------------------------------------------
		//列挙

		public enum SelectState
		{
			/// <summary>
			/// Values double as indices into each item's font colour and background sprite lists: 0
			/// is unselected, 1 is selected.
			/// </summary>
			NoSelect = 0,
			Select,
			Max,
		}

		//----------------------------------------------------------
		//継承 リソース


		public virtual void Init(MemCardMgrBase.Page ePage)
		{
			// saveSelList holds the slot number written at save time, which is page * row count +
			// row, so the remainder gives the row. For example, 6 rows and slot 14 give row 2. A
			// negative value means no slot is recorded.
			if(0 <= QualalinGame.Instance.ndat.playenv.saveSelList)
			{
				this.selectPos = QualalinGame.Instance.ndat.playenv.saveSelList % this.dataItem.Count;
			}
			else
			{
				this.selectPos = 0;
			}
			this.DrawListUpdate(ePage, this.selectPos);
			this.CursorMove(this.selectPos);
			this.CursorActive(true);

			// Each Init restarts the first-visit/first-leave cycle used by PageChange.
			this.isFirstVisitQuickAutoPage = false;
			this.isFirstVisitQuickPage = false;
			this.isFirstVisitAutoPage = false;
			this.isFirstLeaveQuickAutoPage = false;
		}

		public virtual bool DrawUpdate(MemCardMgrBase.Page ePage, MemCardMgrBase.Mode eMode)
		{
			// Only regular save pages in save mode redraw here; quick and auto pages and load mode
			// return false without touching any item.
			if(ePage == MemCardMgrBase.Page.Auto || ePage == MemCardMgrBase.Page.SaveMax)
			{
				return false;
			}
			if(eMode == MemCardMgrBase.Mode.Load)
			{
				return false;
			}
			// Refreshes just the selected row from the note at its slot number, for example after
			// that slot was rewritten.
			int slotNo = this.dataItem[this.selectPos].SlotNo;
			this.dataItem[this.selectPos].DrawData(QualalinGame.Instance.ndat.note[slotNo]);
			this.dataItem[this.selectPos].SetNoData(QualalinGame.Instance.ndat.note[slotNo]);
			return true;
        }

		//----------------------------------------------------------
		//継承 処理

		public virtual void DrawListUpdate(MemCardMgrBase.Page ePage, int iSct)
		{
			int slot = 0;
			int slotno = 0;
			int maxslot = this.dataItem.Count;
			SelectState ss = SelectState.NoSelect;

			// Quick and auto pages hold a ring of row-count entries starting at (int)ePage *
			// maxslot. The stored index is drawn in row 0, and each following row steps one entry
			// back, wrapping to the end. With 5 rows and index 2, the rows read offsets 2, 1, 0,
			// 4, 3.
			if(ePage == MemCardMgrBase.Page.Auto || ePage == MemCardMgrBase.Page.SaveMax)
			{
				int page = (ePage == MemCardMgrBase.Page.Auto ? QualalinGame.Instance.ndat.playenv.autoSaveIndex : QualalinGame.Instance.ndat.playenv.quickSaveIndex);
				if(page < 0)
				{
					// A negative stored index starts the ring at offset 0.
					page = 0;
				}
				for(int i = 0; i < maxslot; i++)
				{
					slotno = (int)ePage * maxslot;
					if(iSct == i)
					{
						ss = SelectState.Select;
					}
					else
					{
						ss = SelectState.NoSelect;
					}

					// Ring rows are numbered by row position (01, 02, ...), not by slot.
					slot = i;
					this.dataItem[i].Init(slotno + page, slot, QualalinGame.Instance.ndat.note[slotno + page], ss);
					if(--page < 0)
					{
						page = maxslot-1;
					}
				}
			}
			else
			{
				for(int i = 0; i < maxslot; i++)
				{
					// Regular pages map rows to consecutive slots; for example, page 2 with 5 rows
					// covers slots 10 to 14, and the displayed number comes from the slot itself.
					slotno = (int)ePage * maxslot + i;
					if(iSct == i)
					{
						ss = SelectState.Select;
					}
					else
					{
						ss = SelectState.NoSelect;
					}

					slot = slotno;
		            this.dataItem[i].Init(slotno, slot, QualalinGame.Instance.ndat.note[slotno], ss);
				}
			}
			// The new marker is recomputed after every redraw because it depends on the page
			// shown.
			this.NewDraw(ePage);
		}

		public virtual void DrawAllNoData()
		{
			// Blanks every row, numbering them from 01 with no selection, and hides both markers.
			int max = this.dataItem.Count;
			SelectState ss = SelectState.NoSelect;
			for(int i = 0; i < max; i++)
			{
				this.dataItem[i].DrawNoData(i, ss);
			}
			this.CursorActive(false);
			this.NewActive(false);
		}

		protected virtual void CursorActive(bool bActive)
		{
			if(this.cursorTns == null)
			{
				return;
			}
			this.cursorTns.gameObject.SetActive(bActive);
		}

		protected virtual void CursorMove(int iPos)
		{
			if(this.cursorTns == null)
			{
				return;
			}
			// Parenting with worldPositionStays false makes the cursor take the row's local
			// layout, and moving it to last sibling draws it above the row's own children. A
			// negative position leaves the cursor where it is.
			if(0 <= iPos)
			{
				this.cursorTns.SetParent(this.dataItem[iPos].transform, false);
				this.cursorTns.SetAsLastSibling();
			}
		}

		public virtual void NewActive(bool bActive)
		{
			this.newTns.gameObject.SetActive(bActive);
		}

		public virtual void NewDraw(MemCardMgrBase.Page ePage)
		{
			int max = this.dataItem.Count;
			// The recorded slot splits into a row (remainder) and a page (quotient). The marker
			// shows only on that page and only once flgSaved is set. A negative saveSelList floors
			// to a negative page and never matches; for example, -1 with 6 rows gives page -1.
			int iSct = Mathf.FloorToInt((float)QualalinGame.Instance.ndat.playenv.saveSelList % (float)max);
			if(Mathf.FloorToInt((float)QualalinGame.Instance.ndat.playenv.saveSelList / (float)max) == (int)ePage
			&& QualalinGame.Instance.ndat.playenv.flgSaved == true)
			{
				this.newTns.SetParent(this.dataItem[iSct].transform, false);
				this.newTns.SetAsLastSibling();
				this.NewActive(true);
			}
			else
			{
				this.NewActive(false);
			}
		}

		//----------------------------------------------------------

		public virtual bool DataSelect(int iPos, MemCardMgrBase.Mode eMode)
		{
			// Returns false when the row is already selected; the manager's OnClickData treats
			// that as a confirm on that row.
			if(this.selectPos != iPos)
			{
				this.dataItem[this.selectPos].DrawSelect(SelectState.NoSelect);
				this.dataItem[iPos].DrawSelect(SelectState.Select);
				this.CursorMove(iPos);
				this.selectPos = iPos;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Wraps only once in either direction, so iAdd must stay within one row count; for
		/// example, 6 rows, position 1 and an add of -2 give 5.
		/// </summary>
		public virtual bool DataSelectAdd(int iAdd, MemCardMgrBase.Mode eMode)
		{
			int num = this.selectPos;
			num += iAdd;
			if(num < 0)
			{
				num += this.dataItem.Count;
			}
			else if(this.dataItem.Count <= num)
			{
				num -= this.dataItem.Count;
			}
			return this.DataSelect(num, eMode);
		}

        public virtual void PageChange(MemCardMgrBase.Page ePage)
        {
            // When the page is unchanged, only the final redraw runs.
            if(ePage != this.PrevPage)
            {
                bool drawupdate = false;
                if(ePage == MemCardMgrBase.Page.SaveMax || ePage == MemCardMgrBase.Page.Auto)
                {
                    // On the first entry to quick or auto since Init, this remembers the
                    // regular-page row (only when coming from a regular page, not from the other
                    // ring page) and resets to row 0.
                    if(this.isFirstVisitQuickAutoPage == false)
                    {
                        if((int)this.PrevPage < (int)MemCardMgrBase.Page.SaveMax)
                        {
                            this.selectPosPage = this.selectPos;
                        }
                        drawupdate = true;
                        if(this.isEveryResetQuickAutoSelectPos == false)
                        {
                            this.isFirstVisitQuickAutoPage = true;
                        }
                    }
                    else if(this.PrevPage == MemCardMgrBase.Page.SaveMax)
                    {
                        // Moving between the quick and auto pages resets the row again only on the
                        // first arrival at the other ring page, and only before a return to a
                        // regular page has happened.
                        if(this.isFirstLeaveQuickAutoPage == false && this.isFirstVisitAutoPage == false)
                        {
                            drawupdate = true;
                        }
                    }
                    else if(this.PrevPage == MemCardMgrBase.Page.Auto)
                    {
                        if(this.isFirstLeaveQuickAutoPage == false && this.isFirstVisitQuickPage == false)
                        {
                            drawupdate = true;
                        }
                    }
                    if(ePage == MemCardMgrBase.Page.SaveMax)
                    {
                        this.isFirstVisitQuickPage = true;
                    }
                    if(ePage == MemCardMgrBase.Page.Auto)
                    {
                        this.isFirstVisitAutoPage = true;
                    }

                    // Row 0 of a ring page shows the stored index entry, so a reset points the
                    // cursor there.
                    if(drawupdate == true)
                    {
                        this.selectPos = 0;
			            this.CursorMove(this.selectPos);
                    }
                }
                else if(this.PrevPage == MemCardMgrBase.Page.SaveMax || this.PrevPage == MemCardMgrBase.Page.Auto)
                {
					// Returning to a regular page restores the remembered row once, or every time
					// when isEveryResetQuickAutoSelectPos is set.
					if(this.isEveryResetQuickAutoSelectPos == true || (this.isFirstVisitQuickAutoPage == true && this.isFirstLeaveQuickAutoPage == false))
					{
						this.selectPos = this.selectPosPage;
	                    this.CursorMove(this.selectPos);
						this.isFirstLeaveQuickAutoPage = true;
					}
                }
            }
            // The redraw always runs, so the rows show the notes for ePage with the current
            // selection.
            this.DrawListUpdate(ePage, this.selectPos);
		}

		/// <summary>
		/// For regular pages this is the absolute note index; for quick and auto it is the page
		/// base plus the ring offset.
		/// </summary>
		public virtual int GetSlotNo()
		{
			return this.dataItem[this.selectPos].SlotNo;
		}

		public virtual bool GetSelectOnData()
		{
			return this.dataItem[this.selectPos].OnData;
		}

		public virtual bool GetInputLR()
		{
			// Width 1 is a single column, so left/right has nothing to move between; the manager
			// caches this in ModeIni.
			if(this.ITEM_LIST_WIDTH <= 1)
			{
				return false;
			}
			return true;
		}

		public virtual int GetInputAddUD()
		{
			if(this.ITEM_LIST_WIDTH <= 1)
			{
				return 1;
			}
			return this.ITEM_LIST_WIDTH;
		}
	}
}
