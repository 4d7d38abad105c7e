/*
 * Album manager built on OmakeAlbumMgrBase. SetHaveItemList asks CheckHaveItem which entries of
 * each item the save flags unlock, then builds per-page and total completion percentages. Page
 * arrows are ignored while IsDuring is true. Voice playback stops and the touch buttons reset when
 * the viewed image changes or the view returns to selection. After the portrait changes, touch
 * buttons are placed for the selected item's first unlocked entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;
using Qualalin.Game;
using Qualalin.Util;
using Qualalin.Common;
using HeaderAttribute = UnityEngine.HeaderAttribute;


namespace Qualalin.Omake
{
//>>>>>>>>>>>>>>>>
// Renka
//>>>>>>>>>>>>>>>>

	public class OmkAlbMgr : OmakeAlbumMgrBase
	{
//================
// 変数定義
//================

		[SerializeField, Header("Renka")]
		private ArrowAnim leftArrowAnim;
		[SerializeField]
		private ArrowAnim rightArrowAnim;

		const int compCgPage = 12;		// ＣＧ表示ページ番号
		[SerializeField]
		private OmakeAlbEgTouch egTouch;

//================
// 関数定義
//================

		// ページ左右ボタン選択時の処理
		public override void OnClickPageLeft()
		{
			if (IsDuring()) {
				return;
			}

			base.OnClickPageLeft();
			leftArrowAnim.Play();
		}

		public override void OnClickPageRight()
		{
			if (IsDuring()) {
				return;
			}
			
			base.OnClickPageRight();
			rightArrowAnim.Play();
		}

		protected override IEnumerator ModeFin()
		{
			yield return pageTab.CoLocyChange();
			yield return base.ModeFin();
		}

		protected override OmakeData.OmakeDataHave CheckHaveItem(OmakeData.OmakeDataItem item)
		{
			OmakeData.OmakeDataHave have = new OmakeData.OmakeDataHave();
			int iDataMax = item.datas.Count;
			int iFlagMax = item.flags.Count;
			int id;
			for (int r = 0; r < iDataMax; r++) {
				// Each entry's kind comes from its first two characters, so every entry must be at
				// least two characters long.
				string szHead = item.datas[r].Substring(0, 2);
				bool enable = false;
				switch (szHead) {
				case "BG":
					// ＣＧの存在チェック
					if (UsrDef.EnumTryParse("BG", item.datas[r], out id)) {
						// ＣＧフラグのチェック
						if (SingletonMonoBehaviour<QualalinGame>.Instance.penv.graphbg.Get(id)) {
							enable = true;
						}
					}
					break;
				case "EG":
					// ＣＧの存在チェック
					if (UsrDef.EnumTryParse("EG", item.datas[r], out id)) {
					// An EG item with exactly one flag is unlocked by that system flag instead of
					// its own image flag. The EG name still has to parse.
					if (iFlagMax == 1) {
						// 立ち絵系フラグの検査
						int idFlag;
						if (UsrDef.EnumTryParse("SF", item.flags[0], out idFlag)) {
							if (SingletonMonoBehaviour<QualalinGame>.Instance.penv.sysflag.Get(idFlag)) {
								enable = true;
							}
						}
					} else {
						// ＣＧフラグのチェック
						if (SingletonMonoBehaviour<QualalinGame>.Instance.penv.grapheg.Get(id)) {
							enable = true;
						}
					}}
					break;
				default:
					// Other entries are judged by the item's first entry rather than entry r, so
					// all such entries of one item get the same result. An "ed" entry follows the
					// stream flag named by flags[0].
					if (item.datas[0] == "renka1_DS_op_320x480") {
						enable = true;
					} else if (item.datas[0] == "renka1_ps2_op_1280x720") {
						enable = true;
					} else if (item.datas[0] == "op") {
							enable = true;
					} else if (item.datas[0] == "ed") {
						int id2;
						if (UsrDef.EnumTryParse("MOV", item.flags[0], out id2)) {
							enable = SingletonMonoBehaviour<QualalinGame>.Instance.penv.streams.Get(id2);
						}
					}
					break;
				}

				if (enable) {
					have.datas.Add(item.datas[r]);
					have.enable = true;
				}
			}
			return have;
		}

		protected override IEnumerator CoLucyChange(float fFadeSpd)
		{
			SoundUtil.Voi.Stop(false);
			egTouch.Init();
			yield return base.CoLucyChange(fFadeSpd);
			// キャラボイスのタッチボタンを配置
			string szFile = this.havePages[this.selectPage].haves[selectItem].datas[0];
			// The voice touch buttons are placed only after the base portrait change has been
			// awaited.
			egTouch.SetData(szFile);
		}

		protected override void EgViewSetSelectItem(int iDir)
		{
			base.EgViewSetSelectItem(iDir);
			SoundUtil.Voi.Stop(false);
		}

		// 簡易取り扱い可能セットアップ
		protected override void SetHaveItemList()
		{
			int iPageMax = data.pages.Count;
			int iItemMax;
			int iNumer = 0;
			int iDenom = 0;
			int iSumNumer = 0;
			int iSumDenom = 0;
			this.havePages = new List<OmakeData.OmakeDataHavePage>(iPageMax);
			this.pagePer = new List<float>(iPageMax);
			for (int p = 0; p < iPageMax; p++) {
				iNumer = 0;
				iDenom = 0;
				havePages.Add(new OmakeData.OmakeDataHavePage());
				iItemMax = data.pages[p].items.Count;
				for (int i = 0; i < iItemMax; i++) {
					havePages[p].haves.Add(CheckHaveItem(data.pages[p].items[i]));
					iNumer += havePages[p].haves[i].datas.Count;
					iDenom += data.pages[p].items[i].datas.Count;
				}
				// Unlocked entries as a percent of all entries on the page, so 3 of 4 gives 75.
				pagePer.Add((iNumer*100f)/iDenom);
				iSumNumer += iNumer;
				iSumDenom += iDenom;
			}

			// 最後のＣＧフラグは、前のフラグが閲覧済みの場合だけ表示されるＮｏｗ　ｒｅａｄｉｎｇの為、一旦、total100とする
			if (iSumNumer+1 == iSumDenom) {
				// Taken when exactly one entry in the whole album is locked, whichever it is. The
				// last item on page compCgPage gets all its entries and is enabled, the total
				// becomes 100 and an achievement is reported.
				int iLast = havePages[compCgPage].haves.Count-1;
				havePages[compCgPage].haves[iLast].datas = data.pages[compCgPage].items[iLast].datas;
				havePages[compCgPage].haves[iLast].enable = true;
				totalPer = 100;
				SingletonMonoBehaviour<SteamManagerQualalin>.Instance.SetAchievement(PrjAssign.Achievement.SF_RESERVE_11);
			} else {
				totalPer = (iSumNumer*100f)/iSumDenom;
			}
			if (totalPerTxt != null) {
				totalPerTxt.text = ((int)totalPer).ToString() + "%";
			}
		}

		protected override void Init()
		{
			base.Init();
			egTouch.Init();
		}

		protected override void EgViewInputUpdate()
		{
			base.EgViewInputUpdate();
			if (runtype == RunType.ToSelect) {
				SoundUtil.Voi.Stop(false);
				egTouch.Init();
			}
		}
	}
}
