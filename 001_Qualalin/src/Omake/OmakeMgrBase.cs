/*
 * Shared base for the extras screens. CoStart resets selection state through Init. ModeIni builds
 * per-page ownership lists and unlock percentages from data, sizes the page and item ranges, draws
 * the current page and places the cursor, so data must already be loaded, for example by
 * CoLoadTable. ModeRun turns on inputUpdate, which makes Update call InputUpdate every frame to
 * move through a grid ITEM_LIST_WIDTH columns wide, switch pages or confirm, and it waits until a
 * cancel clears the flag. ModeExt then takes the next mode from Process.Popd. Subclasses decide
 * ownership in CheckHaveItem and the confirm action in DataSelectOk, and while any key in the
 * duringInfos registry is running, input is suspended.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using Qualalin.Util;
using Qualalin.Game;
using Qualalin.Common;
using static Qualalin.Lib.Joycon;
using Qualalin.Lib;
using Button = Qualalin.Lib.Joycon.Button;

namespace Qualalin.Omake
{
	// オマケ画面管理基底
	public class OmakeMgrBase : ManagerBase
	{
		public enum KeySet : uint { decide = JC_OK, back = JC_CANCEL, menuUp = JC_KEY_U, menuDown = JC_KEY_D, submen = JC_PAD_U, left = JC_KEY_L, right = JC_KEY_R, pageLeft = JC_LTRG, pageRight = JC_RTRG }	// 操作キー
		/// <summary>
		/// DataSelectKey returns None when no edge was crossed, Normal when the index wrapped or
		/// clamped to a different item, and Top when edge handling left it on the same item.
		/// </summary>
		public enum InputLimit { None, Top, Normal, Over, Already }	// DataSelectKeyの結果

		[SerializeField] [Header("BaseMgr")] protected Omake.OmakeType omakeType;			// オマケ種類
		[SerializeField] protected Transform				cursorTns;					// カーソルTransform
		[SerializeField] protected OmakePageTab				pageTab;					// ページタブ
		[SerializeField] protected List<OmakeItem>			items;						// アイテム
		/// <summary>
		/// Parallel to data.pages: havePages[p].haves[i] holds the owned part of
		/// data.pages[p].items[i].
		/// </summary>
		[SerializeField] protected List<OmakeData.OmakeDataHavePage>	havePages;			// ハブページリスト
		[SerializeField] protected OmakeData				data;						// オマケデータ
		[SerializeField] protected string					dataBunldeName;				// オマケデータ バンドル名
		[SerializeField] protected string					dataPrefabName;				// オマケデータ プレハブ名
		[SerializeField] protected OmakeData				dataVois;					// オマケボイスデータ
		[SerializeField] protected List<OmakeData.OmakeDataHavePage>	havePageVois;		// オマケボイスハブページリスト
		[SerializeField] protected Text						totalPerTxt;				// 全体開放率
		[SerializeField] protected float					totalPer;					// 全体開放率
		/// <summary>
		/// One percentage from 0 to 100 per page, in the same order as data.pages.
		/// </summary>
		[SerializeField] protected List<float>				pagePer;					// ページ開放率
		[SerializeField] protected int						selectItem;					// 選択アイテム
		[SerializeField] protected int						selectItemMax;				// 選択アイテムMAX
		/// <summary>
		/// selectItemMax rounded up to whole rows, used to wrap vertical moves in a grid.
		/// </summary>
		[SerializeField] protected int						selectItemBoundMax;			// 選択アイテムBoundMAX
		[SerializeField] protected int                      ITEM_LIST_WIDTH = 1;		// アイテム横幅
		[SerializeField] protected int                      ITEM_LIST_HEIGHT = 1;		// アイテム縦幅
#pragma warning disable 169
		[SerializeField] protected int						selectPage;					// 選択ページ
		[SerializeField] protected int						selectPageMax;				// 選択ページMAX
#pragma warning restore 169
		/// <summary>
		/// While true, Update polls input and ModeRun keeps waiting; DataSelectCansel clears it to
		/// end the run.
		/// </summary>
		[SerializeField] protected bool						inputUpdate;				// 入力更新
		/// <summary>
		/// A named running flag; an entry whose key is empty is ignored by IsDuring.
		/// </summary>
		[System.Serializable]
		public    class DuringInfo							// 実行中情報
		{
			public string				key;				// 実行中キー
			public bool					sts;				// 実行中状態
			public DuringInfo()
			{
				key		=	"";
				sts		=	false;
			}
			public DuringInfo( string szKey )
			{
				key		=	szKey;
				sts		=	false;
			}
		}
		[SerializeField] protected List<DuringInfo>			duringInfos;				// 実行中リスト

		// デバッグ
		[SerializeField][Header ("Debug")] protected bool	isDebugFullOpenAndSave;		// 全開放して保存できるようにする

		// Update
		override public void Update()
		{
			base.Update();
			if (inputUpdate) {
				InputUpdate();
			}
		}

		// 初期化
		protected virtual void Init()
		{
			selectItem		=	0;
			selectItemMax	=	0;
			selectItemBoundMax=	0;
			selectPage		=	0;
			selectPageMax	=	0;
			inputUpdate		=	false;
			// A new list drops every registration from a previous run.
			duringInfos		=	new List<DuringInfo>();
		}

		// データ読み込み(コルーチン)
		protected virtual IEnumerator CoLoadTable()
		{
			// The bundle is loaded before the prefab is instantiated from it; the copy becomes a
			// child of this manager and its OmakeData replaces data.
			yield return LoadUtil.CoLoad( dataBunldeName, false, false );
			GameObject gameObject = Instantiate( LoadUtil.GetGameObject( dataBunldeName, dataPrefabName ) );
			gameObject.transform.SetParent( transform );
			data = gameObject.GetComponent<OmakeData>();
		}

		// 個別アイテムHave取得
		protected virtual OmakeData.OmakeDataHave CheckHaveItem( OmakeData.OmakeDataItem item )
		{
			// The base version reports nothing owned; subclasses supply the real check.
			return new();
		}

		// 個別アイテムHave取得(ボイス)
		protected virtual OmakeData.OmakeDataHave CheckHaveItemVois( OmakeData.OmakeDataItem item )
		{
			return new();
		}

		// Haveアイテムリスト取得
		protected virtual void SetHaveItemList()
		{
			var pageNum		=	data.pages.Count;
			int itemNum;
			int haveAllNum;
			int itemAllNum	=	0;
			int haveSum		=	0;
			int itemSum		=	0;
			int itemI;

			havePages		=	new List<OmakeData.OmakeDataHavePage>(pageNum);
			pagePer			=	new List<float>(pageNum);

			for (var pageI=0; pageI<pageNum; ++pageI) {
				haveAllNum			=	0;
				itemAllNum			=	0;
				havePages.Add(new OmakeData.OmakeDataHavePage());
				itemNum				=	data.pages[pageI].items.Count;
				for (itemI=0; itemI<itemNum; ++itemI) {
					havePages[pageI].haves.Add( CheckHaveItem( data.pages[pageI].items[itemI] ) );
					// Ownership counts datas, not items: an item with three datas of which two are
					// owned contributes 2 of 3.
					haveAllNum		+=	havePages[pageI].haves[itemI].datas.Count;
					itemAllNum		+=	data.pages[pageI].items[itemI].datas.Count;
				}
				// Example: items with 3 and 5 datas, 2 and 4 of them owned, give 6 * 100 / 8 = 75.
				// A page with no datas divides 0 by 0, which yields NaN in float arithmetic.
				pagePer.Add( (float)haveAllNum * 100.0f / itemAllNum );
				haveSum				+=	haveAllNum;
				itemSum				+=	itemAllNum;
			}
			// The total weights every data equally across all pages rather than averaging pagePer.
			totalPer				=	(float)haveSum * 100.0f / itemSum;
			if (totalPerTxt		!=	null) {
				// Truncated, not rounded: 87.5 shows as 87%.
				totalPerTxt.text	=	((int)totalPer).ToString() + "%";
			}
		}

		// アイテムリストに描画
		protected virtual void SetDrawList( int iPage, int iItem )
		{
			int num				=	items.Count;
			for (var itemI=0; itemI<num; ++itemI) {
				// Slots beyond the page's item count are cleared with nulls, so items may hold
				// more slots than a page uses; the slot at iItem is drawn as selected.
				if (itemI<selectItemMax) {
					items[itemI].SetData( itemI, data.pages[iPage].items[itemI], havePages[iPage].haves[itemI], itemI == iItem );
				}
				else {
					items[itemI].SetData( itemI, null, null, false );
				}
			}
		}

		// 開始
		override public IEnumerator CoStart()
		{
			Init();
			// Init runs before the base start so the selection resets on every start.
			return base.CoStart();
		}

		// モード初期
		override protected IEnumerator ModeIni()
		{
			// Order matters: ownership lists must exist before drawing, and the item range is set
			// after the page range so clamping uses the current page.
			SetHaveItemList();
			SetSelecPageMax();
			pageTab.Init( selectPage );
			SetSelecItemMax();
			SetDrawList( selectPage, selectItem );
			// The cursor is placed only when selectItem indexes an existing slot.
			if (items.Count>0 && IsItems(selectItem)) {
				CursorMove( items[selectItem].transform );
			}
			return base.ModeIni();
		}

		// モード終了
		override protected IEnumerator ModeFin()
		{
			return base.ModeFin();
		}

		// モード実行
		override protected IEnumerator ModeRun()
		{
			runmode			=	"run";
			inputUpdate		=	true;
			buttonHelp?.ClearClicked();
			while (inputUpdate) {
				yield return null;
			}
			yield return ModeFot();
		}

		// モード後
		override protected IEnumerator ModeFot()
		{
			return base.ModeFot();
		}

		override protected void ModeExt()
		{
			// nextMode is set from the popped process mode before the base exit step runs.
			SetNextMode();
			base.ModeExt();
		}

		// 次モード設定
		protected virtual void SetNextMode()
		{
			nextMode	=	Process.Popd();
		}

		// アイテム有無チェック
		protected virtual bool IsItems( int iSelectItem )
		{
			if (items == null || iSelectItem >= items.Count) {
				return false;
			}
			return true;
		}

		// 選択アイテム
		protected virtual bool SetSelectItem( int iNewItem, bool bSePlay = true )
		{
			// Returns false when the index is unchanged, which OnClickItem treats as a second
			// click that confirms.
			if (iNewItem != selectItem) {
				if (bSePlay) {
					SoundUtil.Sse.Play("SSE_004");		// 文字送り
				}
				// Highlight and cursor move only when the previous index was a valid slot;
				// otherwise just the index changes and nothing is redrawn.
				if (IsItems( selectItem )) {
					items[selectItem].SetActive( false );
					selectItem	=	iNewItem;
					items[selectItem].SetActive( true );
					CursorMove( items[selectItem].transform );
				}
				else {
					selectItem	=	iNewItem;
				}
				return true;
			}
			return false;
		}

		// 選択アイテムMAX設定
		protected virtual void SetSelecItemMax()
		{
			selectItemMax		=	data.pages[selectPage].items.Count;
			// Rounds up to full rows: 7 items with width 3 give (7 + 2) / 3 * 3 = 9.
			selectItemBoundMax	=	((selectItemMax + ITEM_LIST_WIDTH - 1) / ITEM_LIST_WIDTH) * ITEM_LIST_WIDTH;
			// A shorter page clamps the selection to its last item without a sound; a page with
			// zero items makes this -1.
			if (selectItem>=selectItemMax) {
				SetSelectItem( selectItemMax-1, false );
			}
		}

		// 選択ページMAX設定
		protected virtual void SetSelecPageMax()
		{
			selectPageMax		=	data.pages.Count;
		}

		// カーソル移動
		protected virtual void CursorMove( Transform cParent )
		{
			if (cursorTns != null) {
				cursorTns.SetParent( cParent, false );
				cursorTns.SetAsLastSibling();
			}
		}

		// データ選択
		protected virtual bool DataSelectOk()
		{
			return true;
		}

		// データキャンセル
		protected virtual void DataSelectCansel()
		{
			inputUpdate		=	false;
			SoundUtil.Sse.Play("SSE_002");
		}

		// データ選択キー
		protected virtual InputLimit DataSelectKey(uint uiKey, bool bOver = true)
		{
			int	newIndex	=	selectItem;
			var stat		=	InputLimit.None;
			switch (uiKey)
			{
			// With wrapping on, a single column jumps to the last item, while a grid adds
			// selectItemBoundMax to stay in the same column and steps back a row if that lands
			// past the end. Example with width 3, 7 items, bound 9: from 1, 1 - 3 + 9 = 7, past
			// the last index 6, so 7 - 3 = 4.
			case (uint)Joycon.JoyconKey.D.U://↑
				newIndex	-=	ITEM_LIST_WIDTH;
				if (newIndex<0)
				{
					if (bOver) {
						if (ITEM_LIST_WIDTH == 1) {
							newIndex	=	selectItemMax - 1;
						}
						else {
							newIndex	+=	selectItemBoundMax;
							if (newIndex >= selectItemMax) {
								newIndex	-=	ITEM_LIST_WIDTH;
							}
						}
					}
					else {
						// Without wrapping the selection clamps to the first item.
						newIndex		=	0;
					}
					stat	=	(newIndex == selectItem) ? InputLimit.Top : InputLimit.Normal;
				}
				break;
			// Down mirrors up. With width 3, 7 items and bound 9, from 5: 5 + 3 - 9 = -1, below
			// zero, so -1 + 3 = 2, the top of the same column.
			case (uint)Joycon.JoyconKey.D.D://↓
				newIndex	+=	ITEM_LIST_WIDTH;
				if (newIndex>=selectItemMax)
				{
					if (bOver) {
						if (ITEM_LIST_WIDTH == 1) {
							newIndex	=	0;
						}
						else {
							newIndex	-=	selectItemBoundMax;
							if (newIndex < 0) {
								newIndex	+=	ITEM_LIST_WIDTH;
							}
						}
					}
					else {
						newIndex		=	selectItemMax - 1;
					}
					stat	=	(newIndex == selectItem) ? InputLimit.Top : InputLimit.Normal;
				}
				break;
			// Left and right step through the flat index and wrap across the whole list, not
			// within a row.
			case (uint)Joycon.JoyconKey.D.L://←
				newIndex--;
				if (newIndex<0) {
					newIndex	=	selectItemMax - 1;
				}
				break;
			case (uint)Joycon.JoyconKey.D.R://→
				newIndex++;
				if (newIndex >= selectItemMax) {
					newIndex	=	0;
				}
				break;
			}
			// Called even when the index is unchanged, in which case SetSelectItem does nothing.
			SetSelectItem( newIndex );
			return stat;
		}

		// 選択ページ
		protected virtual void DataSelectPage( int iAdd )
		{
			// Wraps at both ends: from page 0, adding -1 gives selectPageMax - 1.
			selectPage	+=	iAdd;
			if (selectPage < 0) {
				selectPage	=	selectPageMax - 1;
			} else if (selectPageMax <= selectPage) {
				selectPage	=	0;
			}
			SetSelecItemMax();
			SetDrawList( selectPage, selectItem );
			pageTab.SetDraw( selectPage );
			// The page sound plays even if the page index did not change.
			SoundUtil.Sse.Play("SSE_005");
		}

		// 実行中キー情報位置取得
		protected int GetDuringIndex( string szKey )
		{
			return duringInfos.FindIndex( x => x.key == szKey );
		}

		// 実行中キー登録
		virtual public void DuringEntry( string szKey )
		{
			// Registering an existing key is ignored and keeps its current status.
			if (GetDuringIndex(szKey) < 0) {
				duringInfos.Add( new DuringInfo(szKey) );
			}
		}

		// 実行中ステータス取得 (引数指定キー登録有り限定)
		virtual public bool GetDuring( string szKey )
		{
			int		index		=	GetDuringIndex( szKey );
			// Unregistered keys read as not running.
			return 						index	>	-1	&&	duringInfos[index].sts;
		}

		// 実行中ステータス設定
		virtual public void SetDuring( string szKey, bool bSts )
		{
			int		index		=	GetDuringIndex( szKey );
			// Setting an unregistered key does nothing, so DuringEntry must come first.
			if (index				>	-1) {
				duringInfos[index].sts	=	bSts;
			}
		}

		// 実行中ステータス取得 (どれか実行中なら true)
		virtual public bool IsDuring()
		{
			// Before Init has created the list, nothing counts as running.
			if (duringInfos == null) {
				return false;
			}
			int		num			=	duringInfos.Count;
			for (var index=0; index<num; ++index) {
				if (duringInfos[index].key != ""	&&	duringInfos[index].sts) {
					return true;
				}
			}
			return false;
		}

		// 入力更新
		virtual protected bool InputUpdate()
		{
			var ret					=	false;
			// While any task runs, pending help-bar clicks are cleared and no input is handled.
			if (IsDuring()) {
				buttonHelp?.ClearClicked();
				return ret;							// デバッグダイアログなどが動作中
			}
			var type				=	buttonHelp == null ? ButtonHelp.Type.None : buttonHelp.GetHelpTypeAndRightClicked();
			// At most one input is handled per frame, in this order: confirm, cancel, up, down,
			// left, right, ZL, ZR.
			if (Button.GetTrigger(0, (uint)Joycon.JoyconKey.D.East) || type == ButtonHelp.Type.Apply) {
				DataSelectOk();
				ret					=	true;
			}
			else if (Button.GetTrigger(0, (uint)Joycon.JoyconKey.D.South) || type == ButtonHelp.Type.Back) {
				DataSelectCansel();
				ret					=	true;
			}
			else if (Button.GetDirect(0, (uint)Joycon.JoyconKey.D.U)) {
				if (Button.GetSequence(0, (uint)Joycon.JoyconKey.D.U)) {
					DataSelectKey((uint)Joycon.JoyconKey.D.U);
				}
				ret					=	true;
			}
			else if (Button.GetDirect(0, (uint)Joycon.JoyconKey.D.D)) {
				if (Button.GetSequence(0, (uint)Joycon.JoyconKey.D.D)) {
					DataSelectKey((uint)Joycon.JoyconKey.D.D);
				}
				ret					=	true;
			}
			else if (ITEM_LIST_WIDTH>1 && Button.GetDirect(0, (uint)Joycon.JoyconKey.D.L)) {
				if (Button.GetSequence(0, (uint)Joycon.JoyconKey.D.L)) {
					DataSelectKey((uint)Joycon.JoyconKey.D.L);
				}
				ret					=	true;
			}
			else if (ITEM_LIST_WIDTH>1 && Button.GetDirect(0, (uint)Joycon.JoyconKey.D.R)) {
				if (Button.GetSequence(0, (uint)Joycon.JoyconKey.D.R)) {
					DataSelectKey((uint)Joycon.JoyconKey.D.R);
				}
				ret					=	true;
			}
			else if (Button.GetDirect(0, (uint)Joycon.JoyconKey.D.ZL)) {
				// ZL
				if (Button.GetSequence(0, (uint)Joycon.JoyconKey.D.ZL)) {
					OnClickPageLeft();
				}
				ret					=	true;
			}
			else if (Button.GetDirect(0, (uint)Joycon.JoyconKey.D.ZR)) {
				// ZR
				if (Button.GetSequence(0, (uint)Joycon.JoyconKey.D.ZR)) {
					OnClickPageRight();
				}
				ret					=	true;
			}
			// True when one of these inputs was handled; Update ignores the result.
			return ret;
		}

		// ボタンクリック_アイテム
		public virtual void OnClickItem( int iItem )
		{
			if ( ! SetSelectItem(iItem)) {
				DataSelectOk();
			}
		}

		// ボタンクリック_ページタブ
		public virtual void OnClickPageTab(int iPage)
		{
			if (IsDuring()) {
				return;
			}
			// Passing the difference makes DataSelectPage land exactly on iPage.
			DataSelectPage(iPage-selectPage);
		}

		// ボタンクリック_ページ左
		public virtual void OnClickPageLeft()
		{
			if (IsDuring()) {
				return;
			}
			DataSelectPage(-1);
		}

		// ボタンクリック_ページ右
		public virtual void OnClickPageRight()
		{
			if (IsDuring()) {
				return;
			}
			DataSelectPage(1);
		}
	}
}
