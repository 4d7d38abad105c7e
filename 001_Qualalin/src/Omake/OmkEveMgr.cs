/*
 * Runs the bonus screen's event list on top of OmakeEventMgrBase. SetHaveItemList decides which
 * entries on each page are unlocked and computes completion percentages. InputUpdate turns pad or
 * help-button input into selection moves, page turns and confirmation. DataSelectOk writes the
 * chosen entry's character, chapter and game flags into shared game state. Unlock checks read
 * scenario block labels through appGameData.scLbl and system flags through penv.sysflag.
 */
using System.Collections;
using Qualalin.Common;
using UnityEngine;
using Qualalin.Game;
using static Qualalin.Lib.Joycon;

namespace Qualalin.Omake
{
	public class OmkEveMgr : OmakeEventMgrBase
	{
		/// <summary>
		/// Rows visible at once; it is both the LEFT/RIGHT jump size and the threshold for scrolling
		/// the list.
		/// </summary>
		const int LIST_DISP_MAX = 9;
		/// <summary>
		/// Height of one list row in content units; InputUpdate multiplies selectItem by it to get
		/// the row's offset.
		/// </summary>
		const int LIST_OBJ_HEIGHT = 80;
		const int S_ADV_00 = 0;
		const int S_ADV_21 = 21;

		/// <summary>
		/// Single-bit masks passed to the Button trigger, direct and sequence queries.
		/// </summary>
		const uint KEY_APPLY = 1;
		const uint KEY_CANSEL = 2;
		const uint KEY_L = 64;
		const uint KEY_R = 128;
		const uint KEY_LEFT = 4096;
		const uint KEY_UP = 8192;
		const uint KEY_RIGHT = 16384;
		const uint KEY_DOWN = 32768;

		[SerializeField, Header("Taro")] ArrowAnim leftArrowAnim;
		[SerializeField] ArrowAnim rightArrowAnim;

		public override void OnClickPageLeft()
		{
			// Page turns are ignored while IsDuring reports a transition; otherwise the base turns
			// the page, the arrow animation plays and the list is flagged for refresh.
			if (IsDuring()) return;
			base.OnClickPageLeft();
			leftArrowAnim.Play();
			listScrollRect.IsListUpdate = true;
        }

		public override void OnClickPageRight()
		{
			if (IsDuring()) return;
			base.OnClickPageRight();
			rightArrowAnim.Play();
			listScrollRect.IsListUpdate = true;
		}

		protected override void Init()
		{
			base.Init();

			// lucy is prepared with false here, and ModeExt later clears its cache and initializes
			// it again with true.
			QualalinGame.Instance.lucy.Initialize(false);
		}

		protected override IEnumerator ModeFin()
		{
			// The scroll content goes back to the stored contentAnchorPos before the tab change
			// and the base finish step run.
			listScrollRect.content.anchoredPosition = contentAnchorPos;
			yield return pageTab.CoLocyChange();
			yield return base.ModeFin();
		}

		protected override IEnumerator ModeFot()
		{
			// Only when advStart is false is adv2 data reset and system data saved, and the save
			// coroutine completes before the base step.
			if (!advStart)
			{
				QualalinGame.Instance.gbal.adv2.InitData();
				QualalinGame.Instance.SavePreprocess();
				yield return QualalinGame.Instance.saveMain.CoSaveSystemData();
			}
            yield return base.ModeFot();
        }

        protected override void ModeExt()
        {
			//--- Lucyが確保した分をクリア（メモリクリーニング時にコールされる事はあまりない）
			QualalinGame.Instance.lucy.CacheClear();

			//--- ルシーを初期化
			QualalinGame.Instance.lucy.Initialize(true);

			base.ModeExt();
		}

		/// <summary>
		/// Returns an empty, disabled record unless the item unlocks; an unlocked record copies
		/// every data string, so it counts fully toward the page percentage. OMAKE_ keys depend on
		/// which episode labels have a START block. Other items depend on the block named by
		/// datas[2] under label datas[0]. In either case, a non-empty flags list also needs at
		/// least one set flag.
		/// </summary>
		protected override OmakeData.OmakeDataHave CheckHaveItem(OmakeData.OmakeDataItem item)
        {
            OmakeData.OmakeDataHave have = new OmakeData.OmakeDataHave();
            bool bRet = false;

			if (item.datas[0].StartsWith("OMAKE_"))
			{
				bool b1 = false;
				bool b2 = false;
				string[] epLbl = new string[] { "", "EPLG01_0", "EPLG02_0", "EPLG03_0", "EPLG04_0", "EPLG05_0", "EPLG06_0", "EPLG07_0", "EPLG08_0", "EPLG09_0", "EPLG10_0" };

				switch (item.datas[0])
				{
					case "OMAKE_00":
						// OMAKE_00 unlocks once any of the ten episodes has started, since a
						// single hit sets both b1 and b2.
						for (int i = 1; i <= 10; ++i)
						{
							if (QualalinGame.Instance.appGameData.scLbl.GetScrblks(epLbl[i], "START"))
							{
								b1 = b2 = true;
							}
						}
						break;
					case "OMAKE_01":
						// OMAKE_01 needs two started episodes: the first hit sets only b1, and a
						// later one also sets b2.
						for (int i = 1; i <= 10; ++i)
						{
							if (QualalinGame.Instance.appGameData.scLbl.GetScrblks(epLbl[i], "START"))
							{
								if (b1)
								{
									b2 = true;
								}
								b1 = true;
							}
						}
						break;
					case "OMAKE_02":
						// Cases 02 to 06 each need one fixed pair of episodes; for example,
						// OMAKE_03 needs episodes 3 and 10. An OMAKE_ key with no case stays
						// locked.
						b1 = QualalinGame.Instance.appGameData.scLbl.GetScrblks(epLbl[1], "START");
						b2 = QualalinGame.Instance.appGameData.scLbl.GetScrblks(epLbl[2], "START");
						break;
					case "OMAKE_03":
						b1 = QualalinGame.Instance.appGameData.scLbl.GetScrblks(epLbl[3], "START");
						b2 = QualalinGame.Instance.appGameData.scLbl.GetScrblks(epLbl[10], "START");
						break;
					case "OMAKE_04":
						b1 = QualalinGame.Instance.appGameData.scLbl.GetScrblks(epLbl[4], "START");
						b2 = QualalinGame.Instance.appGameData.scLbl.GetScrblks(epLbl[6], "START");
						break;
					case "OMAKE_05":
						b1 = QualalinGame.Instance.appGameData.scLbl.GetScrblks(epLbl[5], "START");
						b2 = QualalinGame.Instance.appGameData.scLbl.GetScrblks(epLbl[7], "START");
						break;
					case "OMAKE_06":
						b1 = QualalinGame.Instance.appGameData.scLbl.GetScrblks(epLbl[8], "START");
						b2 = QualalinGame.Instance.appGameData.scLbl.GetScrblks(epLbl[9], "START");
						break;
				}

				bRet = (b1 && b2) ? true : false;
			}
			else
			{
				bRet = QualalinGame.Instance.appGameData.scLbl.GetScrblks(item.datas[0], item.datas[2]);
            }

			if (bRet)
			{
				bRet = false;
				if (item.flags.Count > 0)
				{
					for (int i = 0; i < item.flags.Count; ++i)
					{
						// Names that fail to parse are skipped, so only parseable flags can unlock
						// the item.
						if (UsrDef.EnumTryParse("SF", item.flags[i], out int flagType))
						{
							if (QualalinGame.Instance.penv.sysflag.Get(flagType))
							{
								bRet = true;
							}
						}
					}
				}
				else
				{
					bRet = true;
				}
				if (bRet)
				{
                    have.datas.AddRange(item.datas);
					have.enable = true;
                }
			}
            return have;
        }

		/// <summary>
		/// Builds havePages and pagePer in page order, then totalPer over all pages. A page's
		/// percentage is unlocked data strings over all data strings; for example, items holding 2,
		/// 3 and 1 strings with only the first two unlocked give 5 of 6, about 83.3.
		/// </summary>
		protected override void SetHaveItemList()
        {
			int iPageMax = data.pages.Count;
			int iMax = 0;
			int iNow = 0;
			int iTotMax = 0;
			int iTotNow = 0;
			havePages = new System.Collections.Generic.List<OmakeData.OmakeDataHavePage>(iPageMax);
			pagePer = new System.Collections.Generic.List<float>(iPageMax);

			for (int i = 0; i < iPageMax; ++i)
			{
				iNow = 0;
				iMax = 0;
				havePages.Add(new OmakeData.OmakeDataHavePage());

				int itemMax = data.pages[i].items.Count;

				for (int j = 0; j < itemMax; j++)
				{
					// On pages 0 to 10, the last item is judged by CheckHaveItemAddEpisode only
					// when iNow equals iMax, that is, when no earlier item on the page left data
					// strings locked, or when it is the page's only item.
					if (j == (itemMax - 1) && i < 11 && iNow == iMax)
					{
						havePages[i].haves.Add(CheckHaveItemAddEpisode(data.pages[i].items[j]));
					}
					else
					{
						havePages[i].haves.Add(CheckHaveItem(data.pages[i].items[j]));
					}
					iNow += havePages[i].haves[j].datas.Count;
					iMax += data.pages[i].items[j].datas.Count;
				}
				pagePer.Add((float) iNow * 100 / iMax);
                iTotNow += iNow;
				iTotMax += iMax;
			}
			totalPer = (float)iTotNow * 100 / iTotMax;

			if (totalPerTxt != null)
			{
				// The cast truncates, so 99.6 percent shows as 99%.
				totalPerTxt.text = ((int)totalPer).ToString() + "%";
			}
		}

		/// <summary>
		/// Unlike CheckHaveItem, no scenario block is checked and every flag must parse and be set.
		/// An unparseable name locks the item, and an empty list unlocks it.
		/// </summary>
		protected OmakeData.OmakeDataHave CheckHaveItemAddEpisode(OmakeData.OmakeDataItem item)
		{
			OmakeData.OmakeDataHave have = new OmakeData.OmakeDataHave();
			bool bHave = true;

			if (item.flags.Count > 0)
			{
				for (int i = 0; i < item.flags.Count; ++i)
				{
					if (UsrDef.EnumTryParse("SF", item.flags[i], out int flagType))
					{
						if (!QualalinGame.Instance.penv.sysflag.Get(flagType))
						{
							bHave = false;
						}
					}
					else
					{		// 想定できない場合は未完了としておく
						bHave = false;
					}
				}
			}
			if (bHave)
			{
				have.datas.AddRange(item.datas);
				have.enable = true;
			}
			return have;
		}


		/// <summary>
		/// データ選択（方向キー）
		/// </summary>
		protected override InputLimit DataSelectKey(uint uiKey, bool bOver = false)
		{
			int iSelectItemMax = selectItemMax - 1;
			int iItem = selectItem;

			InputLimit eRet = InputLimit.None;

			switch (uiKey)
			{
				case KEY_UP:
					iItem -= ITEM_LIST_WIDTH;
					if (iItem < 0)
					{
						if (bOver)
                        {
							if (ITEM_LIST_WIDTH == 1) iItem = iSelectItemMax;
							else
							{
								iItem += selectItemBoundMax;
								if (iItem > iSelectItemMax)
                                {
									iItem -= ITEM_LIST_WIDTH;
                                }
							}
						}
						else iItem = 0;

						// Over means the index was clamped or wrapped to a new item; Already means
						// the edge was hit and the selection stayed.
						eRet = iItem == selectItem ? InputLimit.Already : InputLimit.Over;
					}
					break;
				case KEY_DOWN:
					iItem += ITEM_LIST_WIDTH;
					// With one column and 20 items at index 19, DOWN gives 20. This clamps to 19
					// and returns Already, or with bOver wraps to 0 and returns Over.
					if (iItem > iSelectItemMax)
					{
						if (bOver)
						{
							if (ITEM_LIST_WIDTH == 1) iItem = 0;
							else
							{
								iItem -= selectItemBoundMax;
								if (iItem < 0)
								{
									iItem += ITEM_LIST_WIDTH;
								}
							}
						}
						else iItem = iSelectItemMax;

						eRet = iItem == selectItem ? InputLimit.Already : InputLimit.Over;
					}
					break;
				case KEY_LEFT:
					// LEFT and RIGHT move a whole screen of LIST_DISP_MAX rows.
					iItem -= LIST_DISP_MAX;
					if (iItem < 0)
					{
						if (bOver) iItem = iSelectItemMax;
						else iItem = 0;

						eRet = iItem == selectItem ? InputLimit.Already : InputLimit.Over;
					}
					break;
				case KEY_RIGHT:
					iItem += LIST_DISP_MAX;
					if (iItem > iSelectItemMax)
					{
						if (bOver) iItem = 0;
						else iItem = iSelectItemMax;

						eRet = iItem == selectItem ? InputLimit.Already : InputLimit.Over;
					}
					break;
			}
			SetSelectItem(iItem, true);

			return eRet;
		}

		/// <summary>
		/// データ選択（決定）
		/// </summary>
		protected override bool DataSelectOk()
		{
			// Runs only after the base confirmation succeeds; the selected record must hold at
			// least four data strings, because entries 0 and 3 are read.
			bool bRet = base.DataSelectOk();
			if (!bRet) return bRet;

			int iSc = -1;
			PrjAssign.idCHR cID = PrjAssign.idCHR.NON;

			string szString = havePages[selectPage].haves[selectItem].datas[0];
			UsrDef.EnumTryParse("SC", szString, out iSc);

			// Pages 0 to 9 map by position to character ids 1 to 10; later pages use NON.
			if (selectPage + 1 < 11)
            {
				cID = (PrjAssign.idCHR) (selectPage + 1);
			}
			QualalinGame.Instance.gbal.note.eventcid = cID;

			if (S_ADV_00 <= iSc && iSc <= S_ADV_21)
			{
				QualalinGame.Instance.gbal.param.maincid[iSc] = cID;
			}

			szString = havePages[selectPage].haves[selectItem].datas[3];

			PrjAssign.Chapter chap = PrjAssign.Chapter.CHAP_ED;
			PrjAssign.Chaprun chaprun = PrjAssign.Chaprun.CHAP_EPILOG;
			bool bParseSucceed = true;

			// datas[3] must name a Chaprun: the epilog run maps to CHAP_ED, and a three-part name
			// A_B_C maps to the Chapter named A_B. Any failed step falls back to CHAP_ED with
			// CHAP_EPILOG.
			if (System.Enum.TryParse(szString, out chaprun))
			{
				string[] chapString = szString.Split('_');
				if (chaprun == PrjAssign.Chaprun.CHAP_EPILOG)
				{
					chap = PrjAssign.Chapter.CHAP_ED;
				}
				else if (chapString.Length == 3)
				{
					if (!System.Enum.TryParse(chapString[0] + "_" + chapString[1], out chap))
					{
						bParseSucceed = false;
                    }
				}
				else
				{
					bParseSucceed = false;
				}
			}
			else
			{
				bParseSucceed = false;
			}

            if (bParseSucceed)
            {
				QualalinGame.Instance.gbal.note.chapter = chap;
				QualalinGame.Instance.gbal.note.chaprun = chaprun;
			}
			else
			{
				QualalinGame.Instance.gbal.note.chapter = PrjAssign.Chapter.CHAP_ED;
				QualalinGame.Instance.gbal.note.chaprun = PrjAssign.Chaprun.CHAP_EPILOG;
			}

            UsrDef.EnumTryParse("GF", "GF_OMAKE", out int omakeID);
			UsrDef.EnumTryParse("GF", "GF_EX_KON", out int exonID);
			UsrDef.EnumTryParse("GF", "GF_EX_HAT", out int exhatID);
			int gFlagID;
			// Page 10 uses one flag per pair of items, so items 4 and 5 give exonID + 12; page 11
			// sets none, and other pages use exonID plus the page. The range check keeps the id
			// within exonID to exhatID, and omakeID is set in every case.
			switch (selectPage)
			{
				case 10:
					gFlagID = exonID + 10 + (selectItem / 2);
					break;
				case 11:
					gFlagID = -1;
					break;
				default:
					gFlagID = exonID + selectPage;
					break;
			}

			if (exonID <= gFlagID && gFlagID <= exhatID)
			{
				QualalinGame.Instance.gbal.gflag.Set(gFlagID);
			}
			QualalinGame.Instance.gbal.gflag.Set(omakeID);

			return bRet;
		}

		/// <summary>
		/// 入力値判定
		/// </summary>
		protected override bool InputUpdate()
		{
			bool bRet = false, bMove = false;
			if (IsDuring())
			{
				buttonHelp?.ClearClicked();
				return false; // PageAppearによる不正なキー操作を防ぐ
            }
			var helpType = buttonHelp == null ? ButtonHelp.Type.None : buttonHelp.GetHelpTypeAndRightClicked();
			
			// The branches are checked in order, so one frame handles at most one of apply,
			// cancel, up, down, L and R.
			if (Button.GetTrigger(0, KEY_APPLY) || helpType == ButtonHelp.Type.Apply)
			{
				DataSelectOk();
				bRet = true;
			}
			else if (Button.GetTrigger(0, KEY_CANSEL) || helpType == ButtonHelp.Type.Back)
			{
				DataSelectCansel();
				bRet = true;
			}
			else if (Button.GetDirect(0, KEY_UP))
			{
				// GetSequence gates repeated moves while the key is held. When the first step is
				// stuck at the edge, wrapping happens only if the key was up last frame, so
				// holding it stops at the end.
				if (Button.GetSequence(0, KEY_UP))
				{
					if (DataSelectKey(KEY_UP) == InputLimit.Already)
					{
						if (!Button.GetOldDirect(0, KEY_UP))
						{
							DataSelectKey(KEY_UP, true);
							bMove = true;
						}
					}
					else
					{
						bMove = true;
					}
				}
				bRet = true;
			}
			else if (Button.GetDirect(0, KEY_DOWN))
			{
				if (Button.GetSequence(0, KEY_DOWN))
				{
					if (DataSelectKey(KEY_DOWN) == InputLimit.Already)
					{
						if (!Button.GetOldDirect(0, KEY_DOWN))
						{
							DataSelectKey(KEY_DOWN, true);
							bMove = true;
						}
					}
					else
					{
						bMove = true;
					}
				}
				bRet = true;
			}
			else if (Button.GetDirect(0, KEY_L))
			{
				if (Button.GetSequence(0, KEY_L))
				{
					OnClickPageLeft();
					bMove = true;
				}
				bRet = true;
			}
			else if (Button.GetDirect(0, KEY_R))
			{
				if (Button.GetSequence(0, KEY_R))
				{
					OnClickPageRight();
					bMove = true;
				}
				bRet = true;
			}

			//--- 矢印ボタン押下でリスト追従
			if (bMove)
            {
				// When every row fits, the list snaps to the top. Otherwise the row's offset from
				// the scroll position decides whether to scroll so it becomes the last or the
				// first visible row.
				if (selectItemMax <= LIST_DISP_MAX)
				{
					listScrollRect.verticalNormalizedPosition = 1.0f;
				}
				else
				{
					int iRectHeight = (int)listScrollRect.viewport.rect.height;
					int iObjPos = Mathf.RoundToInt(selectItem * LIST_OBJ_HEIGHT - listScrollRect.content.anchoredPosition.y);
					if (iObjPos + LIST_OBJ_HEIGHT >= iRectHeight)
					{
						// For example, with 20 items and index 12 below the view: 1 - (12 - 9 + 1)
						// / (20 - 9) ≈ 0.64. A row above the view at index 5 gives 1 - 5 / 11 ≈
						// 0.55.
						listScrollRect.verticalNormalizedPosition = 1.0f - ((selectItem - LIST_DISP_MAX + 1.0f) / (selectItemMax - LIST_DISP_MAX));
					}
					else if (iObjPos < 0)
					{
						listScrollRect.verticalNormalizedPosition = 1.0f - ((float)selectItem / (selectItemMax - LIST_DISP_MAX));
					}
					if (listScrollRect.verticalNormalizedPosition < 0.0f) listScrollRect.verticalNormalizedPosition = 0.0f;
					else if (listScrollRect.verticalNormalizedPosition > 1.0f) listScrollRect.verticalNormalizedPosition = 1.0f;
				}
			}

			return bRet;
		}
	}
}
