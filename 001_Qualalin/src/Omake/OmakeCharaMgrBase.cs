/*
 * Drives a character-viewer menu: it works out which outfits, variants and voice lines are
 * unlocked from body and system flags, builds cursor state per page for each menu row, and reloads
 * the displayed Lucy image when the selection changes. SetHaveItemList fills havePages,
 * havePageVois and pageInfos, and SetDrawList and LooksUpdate push that state into the menuItems
 * widgets. The input and selection handlers never load images themselves: they set lucyChngStat,
 * and the ModeRun coroutine picks it up on its next pass and runs one of the CoLucyChange
 * coroutines. That coroutine resets the state to None, and ModeRun then returns to polling input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Qualalin.Common;
using Qualalin.Game;
using static Qualalin.Lib.Joycon;
using Qualalin.Util;

namespace Qualalin.Omake {

	public class OmakeCharaMgrBase : OmakeMgrBase {
		/// <summary>
		/// Key registered with DuringEntry in Init; each Lucy coroutine holds it true for the
		/// length of its load, and the IsDuring() checks in InputUpdate and the arrow handlers skip
		/// input meanwhile.
		/// </summary>
		protected const string DURING_LUCY = "lucy";

		[Header("Chara")]
		[SerializeField] private List<OmkChrMenuItem> menuItems;

		/// <summary>
		/// One PageInfo per data page, rebuilt by SetHaveItemList; its menuItemInfos are indexed by
		/// menu row, reached both by row number and by casting MenuItemType to int.
		/// </summary>
		[SerializeField] protected List<PageInfo	> pageInfos;
		[SerializeField] protected float			  lucyAnchorPos;
		[SerializeField] protected Lucy.Type						lucyType;
		/// <summary>
		/// Kept in its standing "SP" form; read it through DispLookDef to get the form matching
		/// lucyType.
		/// </summary>
		[SerializeField] protected string			  dispLookDef;
		/// <summary>
		/// Index of the highlighted row in menuItems; menu up and down wrap it within 0 to
		/// selectMenuMax - 1.
		/// </summary>
		[SerializeField] protected int				  selectMenu;
		[SerializeField] protected int				  selectMenuMax;
		/// <summary>
		/// Request polled by ModeRun: any value other than None triggers a reload, and the
		/// coroutine serving it sets it back to None.
		/// </summary>
		[SerializeField] protected OmkChrMgr.LucyChngStat lucyChngStat;

		/// <summary>
		/// Get swaps the first two characters for "BU" when lucyType is BUST, so "SP_A" reads as
		/// "BU_A". Set rewrites any value not starting with "SP_", so "BU_A" is stored as "SP_A".
		/// Both use Remove(0, 2), so a value shorter than two characters throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		protected string DispLookDef {
			get {
				switch ( lucyType ) {
					case Lucy.Type.BUST: return "BU" + dispLookDef.Remove( 0, 2 );
					default: return dispLookDef;
				}
			}
			set {
				dispLookDef = value;
				if ( !dispLookDef.StartsWith( "SP_" ) ) {
					dispLookDef = "SP" + dispLookDef.Remove( 0, 2 );
				}
			}
		}

		/// <summary>
		/// Starts in the standing view with nothing worn ("SP_OFF") and the first row selected, and
		/// registers the "lucy" key used later by SetDuring.
		/// </summary>
		protected override void Init () {
			base.Init();

			lucyType = Lucy.Type.SP_C;
			DuringEntry( DURING_LUCY );
			DispLookDef		 = "SP_OFF";
			selectMenu		 = 0;
			selectMenuMax	 = menuItems.Count;
			lucyChngStat	 = OmkChrMgr.LucyChngStat.None;
			SingletonMonoBehaviour<QualalinGame>.Instance.lucy.Initialize( false );
		}

		/// <summary>
		/// Empty: per-frame input for this screen is polled inside the ModeRun coroutine.
		/// </summary>
		public override void Update () {
		}

		/// <summary>
		/// An outfit counts as owned when any body index from ofs to ofs + max - 1 is set in
		/// spbodys; ofs 4 and max 3 test 4, 5 and 6. On the first hit all of the item's datas are
		/// copied and the loop stops. A max of 0 tests nothing and leaves the item disabled.
		/// </summary>
		protected override OmakeData.OmakeDataHave CheckHaveItem ( OmakeData.OmakeDataItem item ) {
			OmakeData.OmakeDataHave have = new OmakeData.OmakeDataHave();
			for ( int end = item.ofs + item.max, idx = item.ofs ; idx < end ; idx++ ) {
				if ( SingletonMonoBehaviour<QualalinGame>.Instance.penv.spbodys.Get( idx ) ) {
					have.datas.AddRange( item.datas );
					have.enable = true;
					break;
				}
			}
			return have;
		}

		/// <summary>
		/// A voice item with no flag list is always available. Otherwise flags are tried in order,
		/// up to the smaller of the flag count and the data count. The first flag that parses with
		/// the "SF" prefix and is set in sysflag unlocks every data entry, and flags that fail to
		/// parse are skipped.
		/// </summary>
		protected override OmakeData.OmakeDataHave CheckHaveItemVois ( OmakeData.OmakeDataItem item ) {
			OmakeData.OmakeDataHave have = new OmakeData.OmakeDataHave();
			if ( null == item.flags ) {
				have.datas.AddRange( item.datas );
				have.enable = true;
			} else {
				int    i		= item.datas.Count;
				int    flagCnt = item.flags.Count;
				int    SF;
				for ( int j = 0 ; j < i ; j++ ) {
					if ( j < flagCnt && UsrDef.EnumTryParse( "SF", item.flags[j], out SF ) && SingletonMonoBehaviour<QualalinGame>.Instance.penv.sysflag.Get( SF ) == true ) {
						have.datas.AddRange( item.datas );
						have.enable = true;
						break;
					}
				}
			}
			return have;
		}

		/// <summary>
		/// Works in two passes: the first records ownership per item and a completion percentage
		/// per page, and the second turns ownership into cursor state for each menu row. When
		/// dataVois is present it must have at least as many pages as data, since both are indexed
		/// by nPage.
		/// </summary>
		protected override void SetHaveItemList () {
			int n = data.pages.Count;
			int	  i;
			int	  totalHaveCnt			 = 0;
			int	  totalCnt				 = 0;
			int	  totalPageHaveCnt		 = 0;
			int	  totalPageCnt			 = 0;

			havePages	  = new List<OmakeData.OmakeDataHavePage>( n );
			havePageVois  = new List<OmakeData.OmakeDataHavePage>( n );
			pagePer		  = new List<float>( n );

			for ( int nPage = 0 ; nPage < n ; ) {
				
				totalHaveCnt = 0;
				totalCnt = 0;
				
				havePages.Add( new OmakeData.OmakeDataHavePage() );
				i = data.pages[nPage].items.Count;
				for ( int nItem = 0 ; nItem < i ; ) {
					
					havePages[nPage].haves.Add( CheckHaveItem( data.pages[nPage].items[nItem] ) );
					totalHaveCnt += havePages[nPage].haves[nItem].datas.Count;
					totalCnt += data.pages[nPage].items[nItem].datas.Count;
					++nItem;
				}
				if ( null != dataVois )
				{
					havePageVois.Add(new OmakeData.OmakeDataHavePage());
					i = dataVois.pages[nPage].items.Count;
					for (int nItem = 0; nItem < i;)
					{
						havePageVois[nPage].haves.Add(CheckHaveItemVois(dataVois.pages[nPage].items[nItem]));
						totalHaveCnt += havePageVois[nPage].haves[nItem].datas.Count;
						totalCnt += dataVois.pages[nPage].items[nItem].datas.Count;
						++nItem;
					}
				}
				// Counts data entries, not items, and includes voices: 3 owned entries out of 6
				// give 50. A page with no entries at all gives 0f / 0, which is NaN.
				pagePer.Add( totalHaveCnt * 100.0f / totalCnt );
				totalPageHaveCnt += totalHaveCnt;
				totalPageCnt += totalCnt;
				++nPage;
			}

			pageInfos = new List<PageInfo>();
			int pageCnt = data.pages.Count;
			int itemCnt = menuItems.Count;

			for ( int nPage = 0 ; nPage < pageCnt ; ) {
				PageInfo		   info = new PageInfo();
				for ( int nMenuItem = 0 ; nMenuItem < itemCnt ;) {
					MenuItemInfo	  item = new MenuItemInfo();
					
					// Row 0 lists outfits and row 2 voices; each starts on its first enabled
					// entry, or stays at -1 when none is enabled. Row 1 starts at variant 0 and is
					// completed by SetLooksAndLookDef below, and any later rows keep the
					// MenuItemInfo defaults.
					switch ( nMenuItem ) {
						case 0:
							i = havePages[nPage].haves.Count;
							for ( int nHave = 0 ; nHave < i ; nHave++ ) {
								if ( havePages[nPage].haves[nHave].enable ) {
									if ( 0 > item.firstChoi ) {
										item.cursorVal = nHave;
										item.firstChoi = nHave;
									}
									item.enableMax++;
									item.enable.Add( true );
								} else {
									item.enable.Add( false );
								}
							}
							// dataCnt stays 0 unless at least two entries are enabled;
							// GetNewSelectItem then returns the cursor unchanged, so left and
							// right have nothing to cycle to.
							if ( item.enableMax >= 2 ) {
								item.dataCnt = item.enable.Count;
							}
							break;
						case 1:
							item.cursorVal = 0;
							break;
						case 2:
							// Reads havePageVois, so with three or more menu rows dataVois must be
							// set or this index fails.
							i = havePageVois[nPage].haves.Count;
							for ( int nHave = 0 ; nHave < i ; nHave++ ) {
								if ( havePageVois[nPage].haves[nHave].enable ) {
									if ( 0 > item.firstChoi ) {
										item.cursorVal = nHave;
										item.firstChoi = nHave;
									}
									item.enableMax++;
									item.enable.Add( true );
								} else {
									item.enable.Add( false );
								}
							}
							if ( item.enableMax >= 2 ) {
								item.dataCnt = item.enable.Count;
							}
							break;
					}
					info.menuItemInfos.Add( item );
					++nMenuItem;
				}
				// Runs after row 0's cursor is set, because it derives row 1 and lookDef from the
				// chosen outfit.
				info.SetLooksAndLookDef( havePages[nPage].haves );
				pageInfos.Add( info );
				++nPage;
			}

			// Overall share across all pages; the label shows it truncated, so 66.7 appears as
			// "66%".
			totalPer = totalPageHaveCnt * 100.0f / totalPageCnt;
			if ( null != totalPerTxt ) {
				totalPerTxt.text = ( int )totalPer + "%";
			}
		}

		/// <summary>
		/// Refreshes the variant row for outfit iCloth. A negative index means no outfit is owned
		/// on this page, so row 1 is blanked with -1 and the figure is shown unclothed. Otherwise
		/// row 1 shows the page's variant cursor over that outfit's variant count, and DispLookDef
		/// takes the page's lookDef.
		/// </summary>
		protected virtual void LooksUpdate ( int iCloth ) {
			if ( 0 > iCloth ) {
				menuItems[1].Init( -1, -1, -1, ( selectMenu == 1 ) );
				DispLookDef		 = "SP_OFF";
			} else {
				int cnt;
				cnt		 = havePages[selectPage].haves[iCloth].datas.Count;
				menuItems[1].Init( pageInfos[selectPage].menuItemInfos[1].cursorVal, cnt, cnt, ( selectMenu == 1 ) );
				DispLookDef		 = pageInfos[selectPage].lookDef;
			}
		}

		/// <summary>
		/// Works from selectPage and the stored cursors, not the parameters. Setting TabChng makes
		/// ModeRun reload the figure with the longer 0.125 fade.
		/// </summary>
		protected override void SetDrawList ( int iPage, int iItem ) {
			int pageCnt;
			int item;
			pageCnt		 = havePages[selectPage].haves.Count;
			item		 = pageInfos[selectPage].menuItemInfos[0].cursorVal;
			menuItems[0].Init(item, pageCnt, pageInfos[selectPage].menuItemInfos[0].enableMax, (selectMenu == 0));
			LooksUpdate( item );
			
			lucyChngStat = OmkChrMgr.LucyChngStat.TabChng;

			int nidx;
			nidx = menuItems.FindIndex( x => ( x.menuItemType == OmkChrMgr.MenuItemType.Voice ) );
			int n = nidx;
			// The third row is refreshed only when a Voice-type row exists and its GameObject is
			// active.
			if ( nidx > -1 && menuItems[n].gameObject.activeSelf ) {
				pageCnt = havePages[selectPage].haves.Count;
				item = pageInfos[selectPage].menuItemInfos[2].cursorVal;
				menuItems[2].Init(item, pageCnt, pageInfos[selectPage].menuItemInfos[2].enableMax, (selectMenu == 2));
			}
		}

		/// <summary>
		/// Shows only the selected row, then loads the current look with a near-instant fade before
		/// the base finish runs.
		/// </summary>
		protected override IEnumerator ModeFin () {
			SetMenuItemActive();
			yield return CoLucyChange( DispLookDef, 0.001f );
			yield return base.ModeFin();
		}

		/// <summary>
		/// Each pass either serves a pending lucyChngStat or, when it is None, polls input and
		/// waits one frame. Because input is read only in the None state, it is never handled while
		/// a load is in flight. The loop ends once inputUpdate is cleared, and ModeFot runs after
		/// it.
		/// </summary>
		protected override IEnumerator ModeRun () {
			runmode			 = "run";
			inputUpdate		 = true;
			while ( inputUpdate ) {
				if ( OmkChrMgr.LucyChngStat.TabChng == lucyChngStat ) {
					yield return CoLucyChange( DispLookDef, 0.125f );
				} else if ( OmkChrMgr.LucyChngStat.Change == lucyChngStat ) {
					yield return CoLucyChange( DispLookDef, 0.001f );
				} else if ( OmkChrMgr.LucyChngStat.ToBU == lucyChngStat ) {
					yield return CoLucyChangeToBu();
				} else if ( OmkChrMgr.LucyChngStat.ToSP == lucyChngStat ) {
					yield return CoLucyChangeToSp();
				} else {
					InputUpdate();
					yield return null; // 1フレーム待つ
				}
			}
			yield return ModeFot();
		}

		/// <summary>
		/// On leaving, clears the Lucy cache and initializes it again with true, the counterpart of
		/// Initialize(false) in Init.
		/// </summary>
		protected override void ModeExt () {
			SingletonMonoBehaviour<QualalinGame>.Instance.lucy.CacheClear();
			SingletonMonoBehaviour<QualalinGame>.Instance.lucy.Initialize( true );
			base.ModeExt();
		}

		/// <summary>
		/// Returns false, with no sound, when the index is unchanged. If IsItems reports the
		/// current index as a list item, only the highlight and cursor move. Otherwise the change
		/// came from a menu row and the row's text is updated. For Looks, the new variant becomes
		/// lookDef; for Cloth, SetLooksAndLookDef picks a variant for the new outfit, clamping the
		/// old index, and LooksUpdate refreshes row 1. Both branches write the raw field and set
		/// Change, and the DispLookDef setter normalizes the value when ModeRun's reload assigns
		/// it.
		/// </summary>
		protected override bool SetSelectItem ( int iNewItem, bool bSePlay = true ) {
			if ( iNewItem == selectItem ) return false;
			if ( bSePlay ) SoundUtil.Sse.Play( "SSE_004" );
			if ( true == IsItems( selectItem ) ) {
				items[selectItem].SetActive( false );

				selectItem = iNewItem;

				items[selectItem].SetActive( true );
				CursorMove( items[selectItem].transform );
			} else {
				selectItem = iNewItem;
				menuItems[selectMenu].SetTextNow( pageInfos[selectPage].menuItemInfos[selectMenu].cursorVal );

				switch ( menuItems[selectMenu].menuItemType ) {
					case OmkChrMgr.MenuItemType.Looks:
						pageInfos[selectPage].lookDef		 = havePages[selectPage].haves[
							pageInfos[selectPage].menuItemInfos[0].cursorVal
							].datas[
								pageInfos[selectPage].menuItemInfos[1].cursorVal
							];
						dispLookDef							 = pageInfos[selectPage].lookDef;
						lucyChngStat						 = OmkChrMgr.LucyChngStat.Change;
						break;
					case OmkChrMgr.MenuItemType.Cloth:
						pageInfos[selectPage].SetLooksAndLookDef( havePages[selectPage].haves );
						dispLookDef							 = pageInfos[selectPage].lookDef;
						lucyChngStat						 = OmkChrMgr.LucyChngStat.Change;
						LooksUpdate( pageInfos[selectPage].menuItemInfos[0].cursorVal );
						break;
				}
			}
			return true;
		}

		/// <summary>
		/// Syncs selectItem with the current row's cursor and rounds the bound up to a whole list
		/// row: with a width of 4, 10 items give (10 + 3) / 4 * 4 = 12.
		/// </summary>
		protected override void SetSelecItemMax () {
			selectItem			 = pageInfos[selectPage].menuItemInfos[selectMenu].cursorVal;
			selectItemMax		 = data.pages[selectPage].items.Count;
			selectItemBoundMax	 = ( selectItemMax + ITEM_LIST_WIDTH - 1 ) / ITEM_LIST_WIDTH * ITEM_LIST_WIDTH;
			SetMenuItemActive();
		}

		/// <summary>
		/// 入力受付
		/// </summary>
		protected override bool InputUpdate () {
			bool ret = false;
			// While a Lucy load is running, pending button-help clicks are cleared and nothing is
			// handled.
			if ( true == IsDuring() ) {
				if ( null != buttonHelp ) buttonHelp.ClearClicked();
				return false;
			}

			// Enabled count of the current row; it gates left and right so that a row with one
			// choice or none ignores them.
			int enableMax		 = pageInfos[selectPage].menuItemInfos[( int )menuItems[selectMenu].menuItemType].enableMax;
			ButtonHelp.Type btnType		 = ( null == buttonHelp ? ButtonHelp.Type.None : buttonHelp.GetHelpTypeAndRightClicked() );
			// Branches are checked in priority order and only one runs per call. A held-direction
			// branch returns true whenever its key is down, even on frames where GetSequence does
			// not fire, so keys lower in the chain are not read while it is held.
			if ( Button.GetTrigger( 0, ( uint )OmakeMgrBase.KeySet.decide ) || btnType == ButtonHelp.Type.Apply ) {
				DataSelectOk();
				ret = true;
			} else if ( Button.GetTrigger( 0, ( uint )OmakeMgrBase.KeySet.back ) || btnType == ButtonHelp.Type.Back ) {
				DataSelectCansel();
				ret = true;
			} else if ( Button.GetDirect( 0, ( uint )OmakeMgrBase.KeySet.menuUp ) ) {
				if ( Button.GetSequence( 0, ( uint )OmakeMgrBase.KeySet.menuUp ) ) {
					DataSelectKey( ( uint )OmakeMgrBase.KeySet.menuUp );
				}
				ret = true;
			} else if ( Button.GetDirect( 0, ( uint )OmakeMgrBase.KeySet.menuDown ) ) {
				if ( Button.GetSequence( 0, ( uint )OmakeMgrBase.KeySet.menuDown ) ) {
					DataSelectKey( ( uint )OmakeMgrBase.KeySet.menuDown );
				}
				ret = true;
			} else if ( dispLookDef != "SP_OFF" && ( Button.GetSequence( 0, ( uint )OmakeMgrBase.KeySet.submen ) || btnType == ButtonHelp.Type.Temp2 ) ) {
				if ( lucyType == Lucy.Type.BUST ) {
					lucyChngStat = OmkChrMgr.LucyChngStat.ToSP;
				} else {
					lucyChngStat = OmkChrMgr.LucyChngStat.ToBU;
				}
				SoundUtil.Sse.Play( "SSE_000" );
				ret = true;
			} else if ( enableMax > 1 && Button.GetDirect( 0, ( uint )OmakeMgrBase.KeySet.left ) ) {
				if ( Button.GetSequence( 0, ( uint )OmakeMgrBase.KeySet.left ) ) {
					OnClickedMenuLeftArrow();
				}
				ret = true;
			} else if ( enableMax > 1 && Button.GetDirect( 0, ( uint )OmakeMgrBase.KeySet.right ) ) {
				if ( Button.GetSequence( 0, ( uint )OmakeMgrBase.KeySet.right ) ) {
					OnClickedMenuRightArrow();
				}
				ret = true;
			} else if ( Button.GetDirect( 0, ( uint )OmakeMgrBase.KeySet.pageLeft ) ) {
				if ( Button.GetSequence( 0, ( uint )OmakeMgrBase.KeySet.pageLeft ) ) {
					OnClickPageLeft();
				}
				ret = true;
			} else if ( Button.GetDirect( 0, ( uint )OmakeMgrBase.KeySet.pageRight ) ) {
				if ( Button.GetSequence( 0, ( uint )OmakeMgrBase.KeySet.pageRight ) ) {
					OnClickPageRight();
				}
				ret = true;
			}

			return ret;
		}

		/// <summary>
		/// Only the Voice row reacts to decide: it plays the first data entry of the selected voice
		/// item when that item is unlocked. A cursor of -1 (no voice unlocked) and every other row
		/// return false.
		/// </summary>
		protected override bool DataSelectOk () {
			if ( OmkChrMgr.MenuItemType.Voice == menuItems[selectMenu].menuItemType ) {
				int		vcItemNo = pageInfos[selectPage].menuItemInfos[2].cursorVal;
				if ( 0 <= vcItemNo && true == havePageVois[selectPage].haves[vcItemNo].enable ) {
					string  cueName  = havePageVois[selectPage].haves[vcItemNo].datas[0];
					SoundUtil.VoiPlay( cueName );
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Always returns InputLimit.None.
		/// </summary>
		protected override InputLimit DataSelectKey ( uint uiKey, bool bOver = false ) {
			int old			 = selectMenu;
			int item		 = selectItem;
			
			InputLimit ret;
			ret = InputLimit.None;
			switch ( uiKey ) {
				case ( uint )OmakeMgrBase.KeySet.menuUp:
					// Up from row 0 wraps to the last row: with three rows, 0 becomes 2.
					if ( 0 > --selectMenu ) {
						selectMenu = selectMenuMax - 1;
					}
					SetSelecItemMax();
					menuItems[old].SetActive( false );
					menuItems[selectMenu].SetActive( true );
					SoundUtil.Sse.Play("SSE_004");
					break;
				case ( uint )OmakeMgrBase.KeySet.menuDown :
					selectMenu++;
					if(selectMenu >= selectMenuMax){
						selectMenu = 0;
					}
					SetSelecItemMax();
					menuItems[old].SetActive(false);
					menuItems[selectMenu].SetActive(true);
					SoundUtil.Sse.Play("SSE_004");
					break;
				case ( uint )OmakeMgrBase.KeySet.left:
					// The chained assignment stores the new index both in the row's cursorVal and
					// in item before SetSelectItem applies it.
					item			 
					= pageInfos[selectPage].menuItemInfos[( int )menuItems[selectMenu].menuItemType].cursorVal
					= GetNewSelectItem( -1 );
					SetSelectItem( item );
					break;
				case ( uint )OmakeMgrBase.KeySet.right:
					item			 
					= pageInfos[selectPage].menuItemInfos[( int )menuItems[selectMenu].menuItemType].cursorVal
					= GetNewSelectItem( +1 );
					SetSelectItem( item );
					break;
				default:
					break;
			}
			return ret;
		}

		/// <summary>
		/// An out-of-range index falls back to row 0; choosing the current row does nothing and
		/// plays no sound.
		/// </summary>
		public void OnClickedMenu ( int iIndex ) {
			int old			   = selectMenu;
			selectMenu = iIndex;
			if ( 0 > selectMenu || selectMenu >= selectMenuMax ) {
				selectMenu = 0;
			}
			if ( old == selectMenu ) return;
			SetSelecItemMax();
			menuItems[old].SetActive( false );
			menuItems[selectMenu].SetActive( true );
			SoundUtil.Sse.Play( "SSE_004" );
		}

		/// <summary>
		/// Steps from the current cursor in direction iDir, wrapping within dataCnt, and stops at
		/// the first enabled entry; row type 1 accepts any entry. With enable [T, F, F, T] and
		/// cursor 0, +1 lands on 3 and -1 also lands on 3. At most dataCnt steps are taken, so with
		/// no other enabled entry it comes back to the start. A dataCnt of 0 returns the cursor
		/// unchanged.
		/// </summary>
		protected int GetNewSelectItem ( int iDir ) {
			int itemType	   = ( int )menuItems[selectMenu].menuItemType;
			int item		   = pageInfos[selectPage].menuItemInfos[itemType].cursorVal;
			int i;
			if ( 0 == iDir ) return item;
			i = pageInfos[selectPage].menuItemInfos[( int )itemType].dataCnt;
			for ( int nDec = 0 ; nDec < i ; nDec++ ) {
				item += iDir;
				if ( 0 < iDir ) {
					if ( item >= i ) item = 0;
				} else if ( 0 > iDir ) {
					if ( 0 > item ) item = i - 1;
				}
				if ( 1 == itemType || true == pageInfos[selectPage].menuItemInfos[itemType].enable[item] ) break;
			}
			return item;
		}

		protected virtual void SetMenuItemActive () {
			for ( int i = 0 ; i < selectMenuMax ; i++ ) {
				menuItems[i].SetActive( i == selectMenu ? true : false );
			}
		}

		/// <summary>
		/// The row widget handles its arrow first, then the cursor moves; InputUpdate's held-left
		/// branch also comes through here.
		/// </summary>
		public virtual void OnClickedMenuLeftArrow () {
			if ( true == IsDuring() ) return;
			menuItems[selectMenu].OnClickedLeftArrow();
			DataSelectKey( ( uint )OmakeMgrBase.KeySet.left );
		}

		public virtual void OnClickedMenuRightArrow () {
			if ( true == IsDuring() ) return;
			menuItems[selectMenu].OnClickedRightArrow();
			DataSelectKey( ( uint )OmakeMgrBase.KeySet.right );
		}

		/// <summary>
		/// lucyType is switched before DispLookDef is read, so the getter yields the BU form. The
		/// standing slot is then loaded with "SP_OFF" before a single fade.
		/// </summary>
		protected IEnumerator CoLucyChangeToBu () {
			SetDuring( DURING_LUCY, true );
			lucyType = Lucy.Type.BUST;
			SingletonMonoBehaviour<QualalinGame>.Instance.lucy.SetImgAnchorPos( lucyType, lucyAnchorPos, 0 );
			yield return SingletonMonoBehaviour<QualalinGame>.Instance.lucy.CoLoad( Lucy.Type.BUST, DispLookDef );
			yield return SingletonMonoBehaviour<QualalinGame>.Instance.lucy.CoLoad( Lucy.Type.SP_C, "SP_OFF" );
			yield return SingletonMonoBehaviour<QualalinGame>.Instance.lucy.CoFade( 0.125f );
			SetDuring( DURING_LUCY, false );
			lucyChngStat = OmkChrMgr.LucyChngStat.None;
		}

		/// <summary>
		/// Mirror of CoLucyChangeToBu: the bust slot is emptied with "BU_OFF" and the standing slot
		/// gets the stored look.
		/// </summary>
		protected IEnumerator CoLucyChangeToSp () {
			SetDuring( DURING_LUCY, true );
			lucyType = Lucy.Type.SP_C;
			SingletonMonoBehaviour<QualalinGame>.Instance.lucy.SetImgAnchorPos( lucyType, lucyAnchorPos, 0 );
			yield return SingletonMonoBehaviour<QualalinGame>.Instance.lucy.CoLoad( Lucy.Type.BUST, "BU_OFF" );
			yield return SingletonMonoBehaviour<QualalinGame>.Instance.lucy.CoLoad( Lucy.Type.SP_C, DispLookDef );
			yield return SingletonMonoBehaviour<QualalinGame>.Instance.lucy.CoFade( 0.125f );
			SetDuring( DURING_LUCY, false );
			lucyChngStat = OmkChrMgr.LucyChngStat.None;
		}

		/// <summary>
		/// Serves both look changes and tab changes; the caller picks the fade time, with 0.001
		/// giving an almost instant swap.
		/// </summary>
		protected IEnumerator CoLucyChange ( string szLookDef, float fFadeTime = 0.125f ) {
			SetDuring( DURING_LUCY, true );

			DispLookDef									 = szLookDef;
			SingletonMonoBehaviour<QualalinGame>.Instance.lucy.SetImgAnchorPos( lucyType, lucyAnchorPos, 0 );
			yield return SingletonMonoBehaviour<QualalinGame>.Instance.lucy.CoLoad( lucyType, DispLookDef );
			yield return SingletonMonoBehaviour<QualalinGame>.Instance.lucy.CoFade( fFadeTime );

			SetDuring( DURING_LUCY, false );
			lucyChngStat = OmkChrMgr.LucyChngStat.None;
		}

		/// <summary>
		/// Cursor state of one menu row on one page. A cursorVal or firstChoi of -1 means no entry
		/// is chosen or found, and enable holds one flag per entry. dataCnt is the range
		/// GetNewSelectItem cycles through, and 0 disables cycling.
		/// </summary>
		[System.Serializable]
		public class MenuItemInfo {
			public int				   cursorVal;
			public int				   enableMax;
			public int				   firstChoi;
			public int				   dataCnt;
			public List<bool>			enable;

			public MenuItemInfo () {
				cursorVal	 = -1;
				enableMax	 = 0;
				firstChoi	 = -1;
				dataCnt		 = 0;
				enable		 = new List<bool>();
			}
		}

		/// <summary>
		/// Per-page state: one MenuItemInfo per menu row plus the look currently chosen on that
		/// page.
		/// </summary>
		[System.Serializable]
		public class PageInfo {
			public List<MenuItemInfo>   menuItemInfos;
			public string			    lookDef;

			public PageInfo () {
				menuItemInfos = new List<MenuItemInfo>();
				lookDef		  = "";
			}

			/// <summary>
			/// With an outfit chosen in row 0, row 1 gets that outfit's variant count as both
			/// enableMax and dataCnt. Its cursor is pulled back to the last variant if it points
			/// past the end, so 3 with two variants becomes 1, and lookDef becomes that variant.
			/// With no outfit, row 1 is cleared and lookDef is "SP_OFF".
			/// </summary>
			public void SetLooksAndLookDef ( List<OmakeData.OmakeDataHave> cDataHaves ) {
				int i = menuItemInfos[0].cursorVal;
				if ( -1 < i ) {
					menuItemInfos[1].enableMax = cDataHaves[i].datas.Count;
					if ( menuItemInfos[1].cursorVal >= cDataHaves[i].datas.Count ) {
						menuItemInfos[1].cursorVal = cDataHaves[i].datas.Count - 1;
					}
					menuItemInfos[1].dataCnt = menuItemInfos[1].enableMax;
					lookDef = cDataHaves[i].datas[menuItemInfos[1].cursorVal];
				} else {
					menuItemInfos[1].cursorVal = -1;
					menuItemInfos[1].enableMax = -1;
					menuItemInfos[1].dataCnt   = 0;
					lookDef					   = "SP_OFF";
				}
			}

		}
	}
}
