/*
 * Runs the talk-partner selection screen as a mode. ModeIni fills ten slots from the global talk
 * info, caches their bust images, and loads and fades in the background. ModeRun then polls
 * controller and help buttons once per frame to move a cursor over a 2×5 grid, open the menu or a
 * quick load or save, or confirm a partner. After a confirmation, ModeFot fades out and clears the
 * image cache, and ModeExt records the chosen character and hands a script to Adv2. runningStat is
 * shared between the loop and the callbacks of the coroutines it starts, which set it back to
 * Busy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NaughtyAttributes;
using Qualalin.Game;
using Qualalin.Common;
using Qualalin.Lib;
using Qualalin.Util;
using static Qualalin.Game.Process;

namespace Qualalin.Renka
{
	public class TalkMgr : ManagerBase
	{
		[SerializeField]
		private bool isTalkDebug = false;

		[SerializeField]
		private List<TalkSelectChara> selectCharas;

		[SerializeField]
		private Cera cera;
		[SerializeField]
		private Place place;

		/// <summary>
		/// Slot index 0–9, used for talkinfo.cids and selectCharas, and as the index into loadInfos
		/// when a portrait is drawn.
		/// </summary>
		[SerializeField]
		private int cursorIndex;

		[SerializeField]
		private string cursorChrName;

		/// <summary>
		/// Drives the ModeRun loop; menu, quick load and quick save callbacks write it back to Busy
		/// when they finish.
		/// </summary>
		[SerializeField]
		private RunningStat runningStat;

		[SerializeField]
		private string plcbg;

		[SerializeField]
		private TalkLucyDraw lucyDraw;

		/// <summary>
		/// Rebuilt by Init with one entry per slot whose sprite index is in range. A skipped slot
		/// adds nothing, so the entries after it sit at a lower index than their slot.
		/// </summary>
		[SerializeField]
		private List<TalkLoadInfo> loadInfos;


		//10個
		private const int INFO_ROW_MAX = 2;
		/// <summary>
		/// The grid is 2 rows of 5, so vertical moves in ModeRun step by 5 and horizontal moves by
		/// 1 over INFO_DATA_MAX slots.
		/// </summary>
		private const int INFO_COL_MAX = 5;
		private const int INFO_DATA_MAX = 10;


		#region // BustSprt Settings
		#region // Bust Definitions
		/// <summary>
		/// Indexed by a slot's spr value. It holds 54 names (18+9+3+2+4+18), the same limit that
		/// CheckInfo applies to spr. bustSprtIdxs maps the same index to an entry in
		/// gamedata.bu_look.
		/// </summary>
		[SerializeField]
		private readonly string[] bustSprtDefs = {
			"BU_KON_DEF_00NML", //[CHR_A2_KON] "こんごう" 制服
			"BU_HIJ_DEF_00NML", //[CHR_A2_HIJ] "ひえい" 制服
			"BU_OKI_DEF_00NML", //[CHR_A2_OKI] "おきなみ" 制服
			"BU_KEI_DEF_00NML", //[CHR_A2_KEI] "けいろん" 制服
			"BU_NAG_DEF_00NML", //[CHR_A2_NAG] "なとり" 制服
			"BU_SAI_DEF_00NML", //[CHR_A2_SAI] "ゆげた" 制服
			"BU_HAR_DEF_00NML", //[CHR_A2_HAR] "はるかぜ" 制服
			"BU_TOD_DEF_00NML", //[CHR_A2_TOD] "とどろき" 制服
			"BU_YAM_DEF_00NML", //[CHR_A2_YAM] "やまと" 制服
			"BU_RYO_DEF_00NML", //[CHR_A2_RYO] "リョウ" 私服（服変わってませんでした）
			"BU_SER_DEF_00NML", //[CHR_A2_SER] "セルシ" 私服
			"BU_INO_DEF_00NML", //[CHR_A2_INO] "いのり" 私服
			"BU_SHI_DEF_00NML", //[CHR_A2_SHI] "しれん" 私服
			"BU_TAK_DEF_00NML", //[CHR_A2_TAK] "たかお" 私服
			"BU_OIS_DEF_00NML", //[CHR_A2_OIS] "おいしいきょく" 私服
			"BU_ITO_DEF_00NML", //[CHR_A2_ITO] "いつば" 私服
			"BU_TAI_DEF_00NML", //[CHR_A2_TAI] "たいげい" 私服
			"BU_HAT_DEF_00NML", //[CHR_A2_HAT] "はるわかぶし" 私服

			"BU_KON_BAT_00NML", //[CHR_A2_KON] "こんごう" 制服(戦闘)
			"BU_HIJ_BAT_00NML", //[CHR_A2_HIJ] "ひえい" 制服(戦闘)
			"BU_OKI_BAT_00NML", //[CHR_A2_OKI] "おきなみ" 制服(戦闘)
			"BU_KEI_BAT_00NML", //[CHR_A2_KEI] "けいろん" 制服(戦闘)
			"BU_NAG_BAT_00NML", //[CHR_A2_NAG] "なとり" 制服(戦闘)
			"BU_SAI_BAT_00NML", //[CHR_A2_SAI] "ゆげた" 制服(戦闘)
			"BU_HAR_BAT_00NML", //[CHR_A2_HAR] "はるかぜ" 制服(戦闘)
			"BU_TOD_BAT_00NML", //[CHR_A2_TOD] "とどろき" 制服(戦闘)
			"BU_YAM_BAT_00NML", //[CHR_A2_YAM] "やまと" 制服(戦闘)

			"BU_RYO_DEF_00NML", //[CHR_A2_RYO] "リョウ" 制服反省
			"BU_SER_BAT_00NML", //[CHR_A2_SER] "セルシ" 制服柔和
			"BU_INO_BAT_00NML", //[CHR_A2_INO] "いのり" 制服柔和

			"BU_SHI_BAT_00NML", //[CHR_A2_SHI] "しれん" 制服戦闘
			"BU_TAK_BAT_00NML", //[CHR_A2_TAK] "たかお" 制服戦闘

			"BU_OIS_DEF_00NML", //[CHR_A2_OIS] "おいしいきょく" ペンギン(素)
			"BU_ITO_DEF_00NML", //[CHR_A2_ITO] "いつば" ペンギン(素)
			"BU_TAI_DEF_00NML", //[CHR_A2_TAI] "たいげい" ペンギン(素)
			"BU_HAT_DEF_00NML", //[CHR_A2_HAT] "はるわかぶし" ペンギン(素)


			"BU_KON_DEF_00NML", //[CHR_A2_KON] "こんごう" 制服(レムナント)
			"BU_HIJ_GUN_00NML", //[CHR_A2_HIJ] "ひえい" 制服(レムナント)
			"BU_OKI_WHT_00NML", //[CHR_A2_OKI] "おきなみ" 制服(レムナント)
			"BU_KEI_DEF_00NML", //[CHR_A2_KEI] "けいろん" 制服(レムナント)
			"BU_NAG_DEF_00NML", //[CHR_A2_NAG] "なとり" 制服(レムナント)
			"BU_SAI_DEF_00NML", //[CHR_A2_SAI] "ゆげた" 制服(レムナント)
			"BU_HAR_DEF_00NML", //[CHR_A2_HAR] "はるかぜ" 制服(レムナント)
			"BU_TOD_DEF_00NML", //[CHR_A2_TOD] "とどろき" 制服(レムナント)
			"BU_YAM_DEF_00NML", //[CHR_A2_YAM] "やまと" 制服(レムナント)
			"BU_RYO_DEF_00NML", //[CHR_A2_RYO] "リョウ" 私服(レムナント)
			"BU_SER_DEF_00NML", //[CHR_A2_SER] "セルシ" 私服(レムナント)
			"BU_INO_DEF_00NML", //[CHR_A2_INO] "いのり" 私服(レムナント)
			"BU_SHI_DEF_00NML", //[CHR_A2_SHI] "しれん" 私服(レムナント)
			"BU_TAK_DEF_00NML", //[CHR_A2_TAK] "たかお" 私服(レムナント)
			"BU_OIS_DEF_00NML", //[CHR_A2_OIS] "おいしいきょく" 私服(レムナント)
			"BU_ITO_DEF_00NML", //[CHR_A2_ITO] "いつば" 私服(レムナント)
			"BU_TAI_DEF_00NML", //[CHR_A2_TAI] "たいげい" 私服(レムナント)
			"BU_HAT_DEF_00NML", //[CHR_A2_HAT] "はるわかぶし" 私服(レムナント)
		};
		#endregion // BustSprt Settings

		// Bust Indexs
		[SerializeField, Header("Bust Sprt Settings"), ReadOnly]
		private int[] bustSprtIdxs;
		#endregion // BustSprt Settings

		/// <summary>
		/// Busy accepts input; Load draws the cursor slot's portrait and then becomes Busy; Menu,
		/// QLoad and QSave idle until a callback resets to Busy; Goto ends the loop.
		/// </summary>
		protected enum RunningStat
		{
			None,
			Busy,
			Load,
			Menu,
			QLoad,
			QSave,
			Goto,
		};

		void OnDisable()
		{
		}

		protected void Init()
		{
			// With no talk candidates, the slots are not given sprites, and neither the place text
			// nor loadInfos is rebuilt.
			if (QualalinGame.Instance.gbal.param.talkinfo.cid_max <= 0)
			{
				return;
			}

			SetCeraAndPlace();

			loadInfos = new List<TalkLoadInfo>();

			// Walks all ten slots whatever cid_max is, so talkinfo.cids and selectCharas each need
			// at least ten entries.
			for (int i = 0; i < INFO_DATA_MAX; i++)
			{
				int _sprtType = QualalinGame.Instance.gbal.param.talkinfo.cids[i].spr;

				// SetSprite hides the portrait and shows the plain button for an index outside its
				// sprite list.
				selectCharas[i].SetSprite(_sprtType);
				// Only spr values from 0 to bustSprtDefs.Length−1 produce a load entry; the file
				// name comes from bu_look at the mapped index.
				if (-1 < _sprtType && _sprtType < bustSprtDefs.Length)
				{
					loadInfos.Add(new TalkLoadInfo(bustSprtIdxs[_sprtType], bustSprtDefs[_sprtType],
						QualalinGame.Instance.gamedata.bu_look[bustSprtIdxs[_sprtType]].filename));
				}
			}
		}

		private IEnumerator CoInit()
		{
			// Init must run first, because the caching loop below reads the loadInfos it builds.
			this.Init();

			//会話する選択で始める
			cursorIndex = 0;
			this.selectCharas[cursorIndex].SetCursor();

			cursorChrName = GetChrName(cursorIndex);

			QualalinGame.Instance.lucy.Initialize(false);

			int _cnt = loadInfos.Count;
			for (int i = 0; i < _cnt; i++)
			{
				// Each bust file is cached one after another before the background loads.
				yield return QualalinGame.Instance.lucy.CoCacheLoad(loadInfos[i].fnm);
			}

			// 背景
			yield return QualalinGame.Instance.lucy.CoLoad(Lucy.Type.BACK, QualalinGame.Instance.gbal.param.talkinfo.bgno);

			// A fade of 0.001 seconds shows the loaded images almost at once.
			yield return QualalinGame.Instance.lucy.CoFade(0.001f);
		}


		protected override IEnumerator ModeIni()
		{
			// The screen content is prepared before the base mode setup runs.
			yield return CoInit();

			yield return base.ModeIni();
		}

		protected override IEnumerator ModeRun()
		{
			this.runmode = "run";
			this.runningStat = RunningStat.Busy;

			// Starting in Load makes the first pass draw the portrait for slot 0, where CoInit
			// placed the cursor.
			this.runningStat = RunningStat.Load;

			bool exitflag = false;

			while (exitflag == false)
			{
				switch (runningStat)
				{
					// While a menu or quick load or save coroutine is running, the loop only waits
					// a frame and drops stray help-button clicks.
					case RunningStat.Menu:
					case RunningStat.QLoad:
					case RunningStat.QSave:
						yield return null;
						buttonHelp?.ClearClicked();
						continue;
					case RunningStat.Load:
						// With no load entry at the cursor index, the draw is cleared by passing
						// -1 and empty strings.
						if (cursorIndex < loadInfos.Count)
						{
							this.lucyDraw.SetTexture(loadInfos[cursorIndex].idx, loadInfos[cursorIndex].def, loadInfos[cursorIndex].fnm, cursorChrName, GetChrIdx(cursorIndex));
						}
						else
						{
							this.lucyDraw.SetTexture(-1, "", "", "", -1);
						}
						yield return null;
						// break leaves only the switch, so input handling below runs in this same
						// iteration.
						this.runningStat = RunningStat.Busy;
						buttonHelp?.ClearClicked();
						break;

					// continue re-tests the while condition, which now ends the loop and falls
					// through to ModeFot.
					case RunningStat.Goto:
						exitflag = true;
						buttonHelp?.ClearClicked();
						continue;
					case RunningStat.Busy:
						// Input is ignored while a common dialog is open, so keys do not act on
						// the screen beneath it.
						if (CmnDialog.IsExist())
						{
							yield return null;
							continue;
						}
						break;
				}

				ButtonHelp.Type _helpType = (buttonHelp == null) ? ButtonHelp.Type.None : buttonHelp.GetHelpTypeAndRightClicked();

				// These tests form one else-if chain, so at most one action runs per frame, in
				// this order of priority.
				if (Joycon.Button.GetTrigger(0, 1u) || _helpType == ButtonHelp.Type.Apply)
				{
					//会話するが選ばれたところ
					yield return CoCheckCharaButton();

				}
				else if (Joycon.Button.GetTrigger(0, 1073741824u) || _helpType == ButtonHelp.Type.Rsv0 || _helpType == ButtonHelp.Type.Back)
				{
					//戻る
					runningStat = RunningStat.Menu;
					SoundUtil.Sse.Play("SSE_006");
					MainMenu.Instance.uiType = MainMenu.UiType.Talk;
					// The callback returns the loop to Busy, sets Joycon.ValidName back to
					// joyconName and enables Joycon.
					StartCoroutine(MainMenu.Instance.CoMenuStart(
						() =>
						{
							this.runningStat = RunningStat.Busy;
							Joycon.ValidName = joyconName;
							Joycon.enabled = true;
						}
					));
				}
				else if (Joycon.Button.GetTrigger(0, 128u) || _helpType == ButtonHelp.Type.Rsv2)
				{
					// The quick load and quick save callbacks also call Touch(true), matching the
					// Touch(false) used before the confirm dialog.
					runningStat = RunningStat.QLoad;
					SoundUtil.Sse.Play("SSE_000");
					StartCoroutine(MainMenu.Instance.CoQuickLoad(
						() =>
						{
							this.runningStat = RunningStat.Busy;
							Joycon.ValidName = joyconName;
							SingletonMonoBehaviour<TouchRejecter>.Instance.Touch(true);
						}
					));
				}
				else if (Joycon.Button.GetTrigger(0, 64u) || _helpType == ButtonHelp.Type.Rsv1)
				{
					runningStat = RunningStat.QSave;
					SoundUtil.Sse.Play("SSE_006");
					StartCoroutine(MainMenu.Instance.CoQuickSave(
						() =>
						{
							this.runningStat = RunningStat.Busy;
							Joycon.ValidName = joyconName;
							SingletonMonoBehaviour<TouchRejecter>.Instance.Touch(true);
						}
					));
				}
				else if (Joycon.Button.GetDirect(0, 8192u))
				{
					// A held direction moves the cursor only on the frames where GetSequence also
					// reports that button.
					if (Joycon.Button.GetSequence(0, 8192u))
					{
						// Moves up one row and wraps: slot 2 gives -3, then adds 10 to give 7.
						cursorIndex -= 5;
						if (cursorIndex < 0)
						{
							cursorIndex += INFO_DATA_MAX;
						}
						this.MoveCursor();
					}
				}
				else if (Joycon.Button.GetDirect(0, 32768u))
				{
					if (Joycon.Button.GetSequence(0, 32768u))
					{
						// Moves down one row and wraps: slot 7 gives 12, then subtracts 10 to give
						// 2.
						cursorIndex += 5;
						if (cursorIndex >= INFO_DATA_MAX)
						{
							cursorIndex -= INFO_DATA_MAX;
						}
						this.MoveCursor();
					}
				}
				else if (Joycon.Button.GetDirect(0, 4096u))
				{
					if (Joycon.Button.GetSequence(0, 4096u))
					{
						// Left from slot 0 wraps to 9. Horizontal moves run across the row
						// boundary, for example from 5 to 4.
						cursorIndex -= 1;
						if (cursorIndex < 0)
						{
							cursorIndex = 9;
						}
						this.MoveCursor();
					}
				}
				else if (Joycon.Button.GetDirect(0, 16384u))
				{
					if (Joycon.Button.GetSequence(0, 16384u))
					{
						cursorIndex += 1;
						if (cursorIndex >= INFO_DATA_MAX)
						{
							cursorIndex = 0;
						}
						this.MoveCursor();
					}
				}

				yield return null;
			}

			// fall thru
			yield return ModeFot();
		}

		/// <summary>
		/// Fades to black over 0.5 seconds, stops the BGM when one is named, clears and
		/// re-initialises the image cache, then calls ModeExt.
		/// </summary>
		protected override IEnumerator ModeFot()
		{
			runmode = "fot";
			yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackOut(0.5f);

			//BGM切りたくなかったらコメント化
			if (bgmName != "")
			{
				SoundUtil.Bgm.Stop(false);
			}

			if (QualalinGame.Instance != null)
			{
				QualalinGame.Instance.lucy.CacheClear();
				QualalinGame.Instance.lucy.Initialize(true);
				yield return null;
			}

			ModeExt();
		}

		protected override void ModeExt()
		{
			nextMode = Mode.Adv2;
			// cursorIndex here is the slot the player confirmed, because only that path sets Goto.
			PrjAssign.idCHR _w_cid = QualalinGame.Instance.gbal.param.talkinfo.cids[cursorIndex].cid;
			QualalinGame.Instance.gbal.note.talkcid = _w_cid;
			QualalinGame.Instance.gbal.param.SetStatusTalkSts(_w_cid, PrjAssign.TalkSts.EXE);
			QualalinGame.Instance.gbal.param.SetStatusTalkCnt(_w_cid);
			QualalinGame.Instance.gbal.param.ClsStatusTalkSts(false);
			if (QualalinGame.Instance.gbal.param.ChkCaptureTarget(_w_cid))
			{
				// When the character passes ChkCaptureTarget, trust at its enum index rises by
				// INFO_DATA_MAX, which is 10, and CheckLimit runs afterwards.
				QualalinGame.Instance.gbal.note.trust[(int)_w_cid] += TalkMgr.INFO_DATA_MAX;
				QualalinGame.Instance.gbal.CheckLimit();
			}

			int _w_evt = QualalinGame.Instance.appGameData.eventTbl.TalkCheck(_w_cid);
			string _w_scrp = QualalinGame.Instance.appGameData.eventTbl.GetScrpt(_w_evt);
			// The event script is kept only when its name contains "DATE"; otherwise the talk
			// table's script at evidx is used.
			if (_w_scrp.IndexOf("DATE") == -1)
			{
				_w_scrp = QualalinGame.Instance.appGameData.talkTbl.GetScript(QualalinGame.Instance.gbal.param.talkinfo.evidx);
			}
			// The flag name is "SF_EVTBL_" plus the script. A system flag is set only when that
			// name parses as an SF value.
			string _sw = "SF_EVTBL_" + _w_scrp;
			if (UsrDef.EnumTryParse("SF", _sw, out int _isw))
			{
				QualalinGame.Instance.penv.sysflag.Set(_isw);
			}


			Mode _mod = Mode.Proceed;
			// Adv2 then starts the chosen script in Proceed mode.
			QualalinGame.Instance.gbal.adv2.AdvSetting(_w_scrp, "", _mod, false);

			base.ModeExt();
		}

		/// <summary>
		/// The caller must already have wrapped cursorIndex into 0–9. Setting Load makes the next
		/// loop pass redraw the portrait for the new slot.
		/// </summary>
		private void MoveCursor()
		{
			this.selectCharas[cursorIndex].SetCursor();

			cursorChrName = GetChrName(cursorIndex);

			SoundUtil.Sse.Play("SSE_004");
			runningStat = RunningStat.Load;

		}

		/// <summary>会話できるか調べる</summary>
		/// <param name="iCsrIdx">判定する会話選択P1IDのインデックス</param>
		/// <param name="eidCHR">判定できたCID</param>
		/// <returns>会話できればTRUE</returns>
		private bool CheckInfo(int iCsrIdx, ref PrjAssign.idCHR eidCHR)
		{
			// A slot is talkable only when its index is 0–9, cid_max is 0–10, idx is below 18, spr
			// is below 54 and cid is 0–18. On failure, eidCHR is left unchanged.
			if (iCsrIdx < 0
				|| iCsrIdx >= INFO_DATA_MAX //10個
				|| QualalinGame.Instance.gbal.param.talkinfo.cid_max < 0
				|| QualalinGame.Instance.gbal.param.talkinfo.cid_max > INFO_DATA_MAX
				|| QualalinGame.Instance.gbal.param.talkinfo.cids[iCsrIdx].idx >= 18
				|| QualalinGame.Instance.gbal.param.talkinfo.cids[iCsrIdx].spr >= 54
				|| (int)QualalinGame.Instance.gbal.param.talkinfo.cids[iCsrIdx].cid < 0
				|| (int)QualalinGame.Instance.gbal.param.talkinfo.cids[iCsrIdx].cid > 18
				)
			{
				return false;
			}

			eidCHR = QualalinGame.Instance.gbal.param.talkinfo.cids[iCsrIdx].cid;

			return true;
		}

		public IEnumerator CoCheckCharaButton()
		{
			PrjAssign.idCHR eidCHR = PrjAssign.idCHR.NON;
			bool exitflag = false;

			if (CheckInfo(cursorIndex, ref eidCHR))
			{
				TouchRejecter.Instance.Touch(false);
				SoundUtil.Sse.Play("SSE_000");
				// x is true when OK was pressed, so OK leaves exitflag false and moves the loop to
				// Goto.
				yield return CoDialogTalkConfirm(eidCHR, (x) => exitflag = !x);
				if (!exitflag)
				{
					runningStat = RunningStat.Goto;
				}
				else
				{
					// After a cancel, Touch is turned back on and the loop stays in Busy.
					TouchRejecter.Instance.Touch(true);
				}
			}
			else
			{
				// An invalid slot only plays a sound.
				SoundUtil.Sse.Play("SSE_003");
			}
		}

		public void OnClickedCharaButton(int iCursorIndex)
		{
			// A click on another slot selects it; a click on the slot already selected starts the
			// confirm flow.
			if (iCursorIndex != this.cursorIndex)
			{
				this.cursorIndex = iCursorIndex;
				this.MoveCursor();
			}
			else
			{
				StartCoroutine(CoCheckCharaButton());
			}
		}

		private IEnumerator CoDialogConfirm(string szMsg, Action okCallback, Action cancelCallback)
		{
			var _buttonType = CmnDialog.ButtonType.YesNo;
			string dialog_name = "";
			// CoShown reports the dialog's name through its callback, and that name is then polled
			// until the dialog is no longer busy.
			yield return CmnDialog.CoShown(x => dialog_name = x, szMsg, _buttonType, okCallback, cancelCallback);
			while (CmnDialog.IsBusy(dialog_name)) { yield return null; }
		}

		private IEnumerator CoDialogTalkConfirm(PrjAssign.idCHR eidCHR, Action<bool> callback)
		{
			// Set only by the OK action; the cancel action does nothing, so the caller receives
			// true for OK and false for cancel.
			bool exitflg = false;
			string _w_msg = PrjDialog.Message(PrjDialog.Msg.TalkConfirm);
			// The %TEXT% placeholder is filled with the name of the character under the cursor.
			_w_msg = _w_msg.Replace("%TEXT%", cursorChrName);
			yield return CoDialogConfirm(
				_w_msg,
				() => exitflg = true,
				() => { }
			);

			callback(exitflg);
		}

		private string GetChrName(int iCsrIdx)
		{
			if (iCsrIdx < 0)
			{
				return "";
			}
			//0~9
			else if (iCsrIdx >= INFO_DATA_MAX)
			{
				return "";
			}

			PrjAssign.idCHR _w_id = QualalinGame.Instance.gbal.param.talkinfo.cids[iCsrIdx].cid;

			// A cid that statusCid does not index gives an empty name.
			if (QualalinGame.Instance.appGameData.statusCid.GetIdx(_w_id) < 0)
				return "";

			// Names are zero-based while cid values start one higher, so cid 1 reads word 0.
			return QualalinGame.Instance.languages.chrName.GetWord((int)_w_id - 1);
		}

		private int GetChrIdx(int iCsrIdx)
		{
			if (iCsrIdx < 0)
			{
				return -1;
			}
			//0~9
			else if (iCsrIdx >= INFO_DATA_MAX)
			{
				return -1;
			}

			PrjAssign.idCHR _w_id = QualalinGame.Instance.gbal.param.talkinfo.cids[iCsrIdx].cid;

			// May still be negative when statusCid has no index for this cid.
			return QualalinGame.Instance.appGameData.statusCid.GetIdx(_w_id);
		}

		private void SetCeraAndPlace()
		{
			Int32 _w_no;
			plcbg = QualalinGame.Instance.gbal.param.talkinfo.bgno;

			Int32 _ino;
			Int32 _jno;
			UsrDef.EnumTryParse("BG", "BG_134_A0", out _ino);
			UsrDef.EnumTryParse("BG", plcbg, out _jno);

			// The place text index is the offset of the current background's BG value from
			// BG_134_A0; a background five values past it reads word 5.
			_w_no = _jno - _ino;
			cera.SetText();
			place.SetText(LanguageGetWord(_w_no));
		}

		public override void LanguageChange(bool bInitFlag = true)
		{
			// On a language switch after start-up, the place text and the character name are
			// refreshed and sent to lucyDraw without reloading any texture.
			if (bInitFlag == false)
			{
				SetCeraAndPlace();

				cursorChrName = GetChrName(cursorIndex);
				this.lucyDraw.ChangeCurrentCharaName(cursorChrName, GetChrIdx(cursorIndex));
			}

			base.LanguageChange(bInitFlag);
		}

		/// <summary>
		/// Links a bu_look index, its bustSprtDefs name and its file name. fnm is used both to
		/// cache the image and to draw it.
		/// </summary>
		[Serializable]
		public class TalkLoadInfo
		{
			public int idx;
			public string def;
			public string fnm;

			public TalkLoadInfo(int iIdx, string szDef, string szFname)
			{
				idx = iIdx;
				def = szDef;
				fnm = szFname;
			}
		}
	}
}
