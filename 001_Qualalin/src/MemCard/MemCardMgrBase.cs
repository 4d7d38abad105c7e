/*
 * Runs the save/load screen as a chain of coroutine modes. ModeFin fades in, loads save data
 * behind a check dialog and opens the page last saved to. It then enters ModeRun, which polls
 * input once per frame until the user backs out or a load succeeds. ModeFot fades out before
 * ModeExt picks the next process mode. Input handlers never save or load directly; they set
 * dialogMsg and saveLoadUpdate, or the warning flags, and the run loop hands control to
 * CoSaveLoadUpdate or CoWarningDialog. The page tabs and slot list stay in step through
 * pageTab.selectPage and the data component's selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Qualalin.Common;
using Qualalin.Game;
using Qualalin.Lib;
using static Qualalin.Lib.Joycon;
using Qualalin.Util;

namespace Qualalin.MemCard
{
	public class MemCardMgrBase : ManagerBase
	{
		//----------------------------------------------------------
		//インスペクター

		[SerializeField]
		[Header("BaseMgr")]
		protected Mode mode;

		[SerializeField]
		protected MemCardData data;

		[SerializeField]
		public MemCardPageTabBase pageTab;

		[SerializeField]
		protected PrjDialog.Msg dialogMsg;

		//----------------------------------------------------------
		//変数

		[SerializeField]
		protected bool inputUpdate;

		/// <summary>
		/// Set together with dialogMsg by GetSaveStart or GetLoadStart; the run loop then runs
		/// CoSaveLoadUpdate, which clears both.
		/// </summary>
		[SerializeField]
		protected bool saveLoadUpdate;

		[SerializeField]
		protected bool saveWarnDialog;

		[SerializeField]
		protected PrjDialog.Msg saveWarnDialogMsg;

		/// <summary>
		/// Set only after a successful load. It ends the run loop, stops sound at fade-out and
		/// sends ModeExt to the quick mode.
		/// </summary>
		[SerializeField]
		protected bool loadFadeOut;

		[SerializeField]
		protected int		PLAY_TIME_MAX				= 99;		//プレイ時間の最大 - X:59=99:59 -

		/// <summary>
		/// Cached from the data list in ModeIni: the up/down step (1 or the row width) and whether
		/// left/right moves within a row.
		/// </summary>
		[SerializeField]
		protected int selectAddUpDown;

		[SerializeField]
		protected bool selectInputLeftRight;

		//----------------------------------------------------------
		//継承 リソース


        public override IEnumerator CoStart()
        {
            // Touch input stays blocked through setup; ModeRun lifts the block.
            TouchRejecter.Instance.Touch(false);

            this.saveLoadUpdate = false;
            this.dialogMsg = PrjDialog.Msg.Null;
            this.saveWarnDialog = false;
            this.saveWarnDialogMsg = PrjDialog.Msg.Null;

            return base.CoStart();
        }

		//----------------------------------------------------------
		//継承 モード

		protected override IEnumerator ModeIni()
		{
			this.runmode = "ini";

			this.saveLoadUpdate = false;
			this.saveWarnDialog = false;
			this.saveWarnDialogMsg = PrjDialog.Msg.Null;
			this.loadFadeOut = false;
			// Step sizes depend on the list layout and are read once here.
			this.selectAddUpDown = this.data.GetInputAddUD();
			this.selectInputLeftRight = this.data.GetInputLR();

			this.pageTab.Init(Page.Save00);
			// pageTab starts on Save00, and all rows are blanked until CoFirstLoad has loaded the
			// notes.
			this.data.DrawAllNoData();

			yield return base.ModeIni();
		}

		protected override IEnumerator ModeFin()
		{
			Page page = Page.Save00;

			this.runmode = "fin";

			// BGM plays only when a name is set and that name is defined in the BGM enum.
			if(this.bgmName != ""
			&& UsrDef.EnumIsDefine("BGM", this.bgmName) == true)
			{
				SoundUtil.Bgm.Play(this.bgmName);
			}
			yield return Fade.Instance.CoBlackIn(0.5f);

			yield return this.CoFirstLoad();
			// saveDspList is the page last saved to; a negative value keeps Save00.
			if(0 <= QualalinGame.Instance.ndat.playenv.saveDspList)
			{
				page = (Page)QualalinGame.Instance.ndat.playenv.saveDspList;
			}
			// The tab moves from the Save00 set in ModeIni to the chosen page, then the list draws
			// that page and picks its starting row.
			this.pageTab.DrawUpdate(page);
			this.data.Init(page);

			// CoFirstLoad lifted the block, so input is blocked again until ModeRun starts taking
			// input.
			TouchRejecter.Instance.Touch(false);

			yield return this.ModeRun();
		}

		protected override IEnumerator ModeRun()
		{
			this.runmode = "run";

			if(this.buttonHelp != null)
			{
				this.buttonHelp.ClearClicked();
			}
			//----------------------------------------------------------
			//ブロック解除
			TouchRejecter.Instance.Touch(true);

			this.inputUpdate = true;

			// Each pass handles at most one input, then runs any pending save/load or warning
			// dialog to completion before the next frame.
			while(this.inputUpdate == true)
			{
				this.InputUpdate();

				if(this.saveLoadUpdate == true)
				{
					yield return this.CoSaveLoadUpdate();
					// A successful load leaves the screen straight away.
					if(true == this.loadFadeOut)
					{
						this.inputUpdate = false;
					}
				}
				else if(this.saveWarnDialog == true)
				{
					yield return this.CoWarningDialog();
				}
				yield return null;
            }

			//----------------------------------------------------------
			//部屋退出

			TouchRejecter.Instance.Touch(false);

			yield return this.ModeFot();
		}

		protected override IEnumerator ModeFot()
		{
			this.runmode = "fot";

			// Only a completed load stops music and sound effects; backing out keeps them playing.
			if(this.loadFadeOut == true)
			{
				SoundUtil.Bgm.Stop();
				SoundUtil.Ese.Stop();
			}
			yield return Fade.Instance.CoBlackOut(0.5f);

			this.ModeExt();
		}

		protected override void ModeExt()
		{
			// After a load, the game moves to the quick mode with TransitFlag set; otherwise it
			// goes to Process.lastMode.
			if(this.loadFadeOut == true)
			{
				nextMode = Process.Mode.Quick;
				this.TransitFlag = true;
			}
			else
			{
				nextMode = Process.lastMode;
			}
			base.ModeExt();
		}

		//----------------------------------------------------------
		//サブ処理

		protected virtual IEnumerator CoFirstLoad()
		{
			string dialog_name = "";
			// The dialog name arrives through the callback and is needed both to close the dialog
			// and to wait until it is no longer busy.
			yield return CmnDialog.CoShown((string x) => {dialog_name = x;}, PrjDialog.Msg.DataCheck);
			yield return QualalinGame.Instance.saveMain.CoFirstLoad();
			CmnDialog.Close(dialog_name);
			while(CmnDialog.IsBusy(dialog_name) == true)
			{
				yield return null;
			}
			//----------------------------------------------------------
			//ブロック解除 よそに居た
			TouchRejecter.Instance.Touch(true);
		}

		protected virtual void SaveLoadStart(bool bStat = true)
		{
			this.saveLoadUpdate = bStat;
		}

		protected virtual IEnumerator CoSaveLoadUpdate()
		{
			bool updateflg = false;
			// The body runs once, because the flag is cleared at its end.
			while(this.saveLoadUpdate == true)
			{
				if(this.dialogMsg != PrjDialog.Msg.Null)
				{
					string dialogName = "";
					// Yes sets updateflg, and the other two callbacks clear it. With no message
					// queued, updateflg stays false and nothing is saved or loaded.
					yield return CmnDialog.CoShown
					((string x) => {dialogName = x;},
						dialogMsg,
						CmnDialog.ButtonType.YesNo,
						() => {updateflg = true;},
						() => {updateflg = false;},
						() => {updateflg = false;});
					if(dialogName != "")
					{
						while(CmnDialog.IsBusy(dialogName) == true)
						{
							yield return null;
						}
					}
					//----------------------------------------------------------
					//ブロック解除
					TouchRejecter.Instance.Touch(true);
				}
				if(updateflg == true)
				{
					if(this.mode == Mode.Save)
					{
						// Slot and page are recorded before writing, so the list's new marker and
						// the next opening of this screen point at this slot.
						int slotNo = this.data.GetSlotNo();
						Page page = this.pageTab.selectPage;
						QualalinGame.Instance.ndat.playenv.flgSaved = true;
						QualalinGame.Instance.ndat.playenv.saveSelList = slotNo;
						QualalinGame.Instance.ndat.playenv.saveDspList = (int)page;
						yield return QualalinGame.Instance.saveMain.CoSaveGlobalData(slotNo);
						if(QualalinGame.Instance.saveMain.SuccessedSaveGLobalData() == true)
						{
							QualalinLib.Instance.adxcs.SSE.Play("SSE_000");
						}
						else
						{
							QualalinGame.Instance.ndat.note[slotNo].InitData();		//ユーザー情報を更新 : ブロック範囲外
							QualalinLib.Instance.adxcs.SSE.Play("SSE_003");
						}
						// The list is redrawn from the notes whether or not the write succeeded.
						this.data.DrawListUpdate(page, this.data.SelectPos);
					}
					else if(this.mode == Mode.Load)
					{
						yield return QualalinGame.Instance.saveMain.CoLoadGlobalData(this.data.GetSlotNo());
						if(QualalinGame.Instance.saveMain.SuccessedLoadGLobalData() == true)
						{
							this.loadFadeOut = true;
							QualalinLib.Instance.adxcs.SSE.Play("SSE_000");
						}
						else
						{
							QualalinLib.Instance.adxcs.SSE.Play("SSE_003");
							// After a failed load, the list is redrawn and the screen stays open.
							this.data.DrawListUpdate(this.pageTab.selectPage, this.data.SelectPos);
						}
					}
				}
				// Both are cleared even when the dialog was declined, so a later input can queue a
				// new request.
				this.saveLoadUpdate = false;
				this.dialogMsg = PrjDialog.Msg.Null;
			}
		}

		protected virtual IEnumerator CoWarningDialog()
		{
			string dialogName = "";
			yield return CmnDialog.CoShown
			((string x) => {dialogName = x;},
				saveWarnDialogMsg,
				CmnDialog.ButtonType.Ok,
				() => {},
				() => {});
			if(dialogName != "")
			{
				while(CmnDialog.IsBusy(dialogName) == true)
				{
					yield return null;
				}
			}
			//ブロック解除
			TouchRejecter.Instance.Touch(true);

			// Clearing the flag returns the run loop to normal input.
			this.saveWarnDialog = false;
		}

		protected virtual bool GetSaveStart(Page ePage)
		{
			switch(ePage)
			{
			// The ten regular pages queue a confirm dialog, chosen by whether the selected row
			// holds data, and return true.
			case Page.Save00:
			case Page.Save01:
			case Page.Save02:
			case Page.Save03:
			case Page.Save04:
			case Page.Save05:
			case Page.Save06:
			case Page.Save07:
			case Page.Save08:
			case Page.Save09:
				if(this.data.GetSelectOnData() == false)
				{
					this.dialogMsg = PrjDialog.Msg.SaveConfirm;
				}
				else
				{
					this.dialogMsg = PrjDialog.Msg.SaveOverWrite;
				}
				this.SaveLoadStart();
				return true;
			// SaveMax shares the value 10 with Quick, so this case covers the quick page. Saving
			// there or on the auto page only raises a warning and returns false.
			case Page.SaveMax:
				this.saveWarnDialog = true;
				this.saveWarnDialogMsg = PrjDialog.Msg.SaveWarningQuick;
				break;
			case Page.Auto:
				this.saveWarnDialog = true;
				this.saveWarnDialogMsg = PrjDialog.Msg.SaveWarningAuto;
				break;
			default:
				break;
			}
			return false;
		}

		protected virtual bool GetLoadStart(Page ePage)
		{
			// Loading is allowed from any page, but only from a filled row.
			if(this.data.GetSelectOnData() == true)
			{
				this.dialogMsg = PrjDialog.Msg.LoadConfirm;
				this.SaveLoadStart();
				return true;
			}
			return false;
		}

		//----------------------------------------------------------

		protected virtual bool DataSelectChange(int iPos)
		{
			// The sound plays only when the selection actually moved.
			if(this.data.DataSelect(iPos, this.mode) == true)
			{
				SoundUtil.Sse.Play("SSE_004");
				return true;
			}
			return false;
		}

		protected virtual void DataSelectChangeAdd(int iAdd)
		{
			if(this.data.DataSelectAdd(iAdd, this.mode) == true)
			{
				SoundUtil.Sse.Play("SSE_004");
			}
		}

		protected virtual void DataPageChange(Page ePage)
		{
			// PrevPage must take the old page before pageTab.DrawUpdate replaces selectPage, since
			// PageChange decides row resets from it.
			this.data.PrevPage = this.pageTab.selectPage;
			this.data.PageChange(ePage);
			this.pageTab.DrawUpdate(ePage);
			SoundUtil.Sse.Play("SSE_005");
		}

		protected virtual void DataPageChangeAdd(int iAdd)
		{
			// Wraps across all 12 pages: left from Save00 goes to Auto (11), and right from Auto
			// goes to Save00.
			int num = (int)this.pageTab.selectPage;
			num += iAdd;
			if(num < 0)
			{
				num = (int)Page.Max - 1;
			}
            else if((int)Page.Max <= num)
			{
				num = 0;
			}
			this.DataPageChange((Page)num);
		}

		protected virtual void DataSelect(Page ePage)
		{
			// One sound plays when a dialog request was queued, and another when the request was
			// refused.
			if(this.mode == Mode.Save)
			{
				if(this.GetSaveStart(ePage) == true)
				{
					QualalinLib.Instance.adxcs.SSE.Play("SSE_000");
				}
				else
				{
					QualalinLib.Instance.adxcs.SSE.Play("SSE_003");
				}
			}
			else
			{
				if(this.GetLoadStart(ePage) == true)
				{
					QualalinLib.Instance.adxcs.SSE.Play("SSE_000");
				}
				else
				{
					QualalinLib.Instance.adxcs.SSE.Play("SSE_003");
				}
			}
		}

		protected virtual string GetDataPlayTime(int iTime)
		{
			// Same format as the list items, but here the cap applies at exactly 99 hours too:
			// 356400 seconds is 99 hours and shows 99:59.
			int arg1 = iTime / 60 / 60;     //時
			int arg2 = 0;                    //分
			int argnum = 1;
			if(PLAY_TIME_MAX <= arg1)
			{
				arg1 = PLAY_TIME_MAX;
				arg2 = 59;
			}
			else
			{
				arg2 = ((iTime / 60) % 60);
			}
			for(int i = PLAY_TIME_MAX; 10 <= i;i /= 10)
			{
				argnum++;
			}
			return arg1.ToString ("D"+argnum) + ":" + arg2.ToString ("D2");
		}

		//----------------------------------------------------------

		protected virtual bool InputUpdate()
		{
			bool hit = false;

			ButtonHelp.Type click =
				this.buttonHelp == null ? ButtonHelp.Type.None : this.buttonHelp.GetHelpTypeAndRightClicked();

			// The else-if chain handles one input per call in this order: confirm, cancel, up,
			// down, left, right, L, R.
			if(Button.GetTrigger(0, (uint)Qualalin.Lib.Joycon.Button.Code.ButtonDown)
			|| click == ButtonHelp.Type.Apply)
			{
				//	ApplyClick
				this.DataSelect(this.pageTab.selectPage);
				hit = true;
			}
			else if(Button.GetTrigger(0, (uint)Qualalin.Lib.Joycon.Button.Code.ButtonR)
			     || click == ButtonHelp.Type.Back)
			{
				//	Cansel
				this.inputUpdate = false;
				// Clearing inputUpdate ends the run loop after this frame, which leads to fade-out
				// and ModeExt.
				SoundUtil.Sse.Play("SSE_002");
				hit = true;
			}
			else if(Button.GetDirect(0, (uint)Qualalin.Lib.Joycon.Button.Code.DpadUp))
			{
				// A held direction counts as handled on every frame and blocks lower inputs, but
				// the selection only moves on frames where GetSequence reports.
				if(Button.GetSequence(0, (uint)Qualalin.Lib.Joycon.Button.Code.DpadUp))
				{
					this.DataSelectChangeAdd(-this.selectAddUpDown);
				}
				hit = true;
			}
			else if(Button.GetDirect(0, (uint)Qualalin.Lib.Joycon.Button.Code.DpadDown))
			{
				if(Button.GetSequence(0, (uint)Qualalin.Lib.Joycon.Button.Code.DpadDown))
				{
					this.DataSelectChangeAdd(this.selectAddUpDown);
				}
				hit = true;
			}
			else if(this.selectInputLeftRight == true
			     && Button.GetDirect(0, (uint)Qualalin.Lib.Joycon.Button.Code.DpadLeft))
			{
				// Left/right only act on multi-column lists; otherwise these branches are skipped.
				if(Button.GetSequence(0, (uint)Qualalin.Lib.Joycon.Button.Code.DpadLeft))
				{
					this.DataSelectChangeAdd(-1);
				}
				hit = true;
			}
			else if(this.selectInputLeftRight == true
			     && Button.GetDirect(0, (uint)Qualalin.Lib.Joycon.Button.Code.DpadRight))
			{
				if(Button.GetSequence(0, (uint)Qualalin.Lib.Joycon.Button.Code.DpadRight))
				{
					this.DataSelectChangeAdd(1);
				}
				hit = true;
			}
			else if(Button.GetDirect(0, (uint)Qualalin.Lib.Joycon.Button.Code.L))
			{
				if(Button.GetSequence(0, (uint)Qualalin.Lib.Joycon.Button.Code.L))
				{
					this.OnClickPageArrowL();
				}
				hit = true;
			}
			else if(Button.GetDirect(0, (uint)Qualalin.Lib.Joycon.Button.Code.R))
			{
				// R pages right, paired with L for left.
				if(Button.GetSequence(0, (uint)Qualalin.Lib.Joycon.Button.Code.R))
				{
					this.OnClickPageArrowR();
				}
				hit = true;
			}
			return hit;
		}

		//----------------------------------------------------------
		//ボタン

		public virtual void OnClickData(int iPos)
		{
			// Clicking a different row just selects it; clicking the row that is already selected
			// starts the save or load.
			if(this.DataSelectChange(iPos) == false)
			{
				this.DataSelect(this.pageTab.selectPage);
			}
		}

		public virtual void OnClickPageTag(int iPage)
		{
			// iPage is cast straight to Page, so tab indices must follow the enum order.
			DataPageChange((Page)iPage);
		}

		public virtual void OnClickPageArrowL()
		{
			this.DataPageChangeAdd(-1);
		}

		public virtual void OnClickPageArrowR()
		{
			this.DataPageChangeAdd(1);
		}

		//----------------------------------------------------------
		//列挙

		public enum Mode                        		//セーブ状態 | SAVE/LOAD
		{
			Save = 0,
			Load,
		}

		public enum Page
		{
			/// <summary>
			/// Save00 to Save09 are the regular pages, and their slot numbers are page * row count
			/// + row.
			/// </summary>
			Save00 = 0,
			Save01,
			Save02,
			Save03,
			Save04,
			Save05,
			Save06,
			Save07,
			Save08,
			Save09,
			/// <summary>
			/// SaveMax and Quick share the value 10, so both names mean the quick page. Max is the
			/// page count, 12.
			/// </summary>
			SaveMax = 10,
			Quick = 10,
			Auto,
			Max,
		}

		public enum SelectState
		{
			/// <summary>
			/// Unlike MemCardDataBase.SelectState, Select is 0 here.
			/// </summary>
			Select = 0,
			NoSelect,
			Max,
		}
	}
}
