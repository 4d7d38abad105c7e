/*
 * Music extras screen built on the base manager. An item counts as owned when any of its datas
 * names a BGM enum value whose flag is set in penv.sndbgms. Confirming an owned item plays its
 * first track, and confirming the item that is already playing stops it. playingPage and
 * playingItem remember the playing slot, and the playing icon is moved onto that slot only while
 * its page is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Qualalin.Util;
using Qualalin.Game;
using Qualalin.Common;
using static Qualalin.Lib.Joycon;

namespace Qualalin.Omake
{
	// オマケサウンド基底
	public class OmakeSoundMgrBase : OmakeMgrBase
	{
		[SerializeField] [Header("Sound")] protected Transform			playingIconTns;		// 再生中アイコンTransform
		[SerializeField] protected int						playingPage;		// 再生中アイテムページ
		[SerializeField] protected int						playingItem;		// 再生中アイテム
		
		// 再生アイコン描画
		protected virtual void SetDrawPlaying( int iPage )
		{
			// Slot objects are shared by every page, so the icon is hidden on other pages and
			// whenever nothing plays (-1).
			if (playingPage != iPage	||	playingItem<0 || playingPage<0) {
				playingIconTns.gameObject.SetActive( false );
			}
			else {
				playingIconTns.SetParent( items[playingItem].transform, false );
				playingIconTns.SetAsLastSibling();
				playingIconTns.gameObject.SetActive( true );
			}
		}

		// 初期化
		override protected void Init()
		{
			// -1 in both fields means nothing is playing.
			playingItem		=	-1;
			playingPage		=	-1;
			base.Init();
		}

		// 個別アイテムHave取得
		override protected OmakeData.OmakeDataHave CheckHaveItem( OmakeData.OmakeDataItem item )
		{
			OmakeData.OmakeDataHave	retDataHave	=	new OmakeData.OmakeDataHave();
			{
				int	num				=	item.datas.Count;
				for (var index=0; index<num; ++index) {
					int iNum;
					if (UsrDef.EnumTryParse("BGM", item.datas[index], out iNum)) {
						// 最初の一曲見つかったら該当アイテムの曲の数だけ登録
						if (QualalinGame.Instance.penv.sndbgms.Get(iNum)) {
							// Once one track is unlocked the whole item counts as owned: all its
							// datas are copied, so the ownership percentages count it in full.
							retDataHave.datas.AddRange(item.datas);
							retDataHave.enable	=	true;
							break;
						}
					}
				}
			}
			return retDataHave;
		}

		//==================================================================================================
		// 選択ページ
		override protected void SetDrawList( int iPage, int iItem )
		{
			base.SetDrawList( iPage, iItem );
			// Redrawing a page also updates the icon, so switching pages hides or shows it.
			SetDrawPlaying( iPage );
		}

		// データ選択
		override protected bool DataSelectOk()
		{
			if ( ! havePages[selectPage].haves[selectItem].enable) {
				SoundUtil.Sse.Play("SSE_003");
				return false;
			}
			if (playingItem	==	selectItem  &&  playingPage	==	selectPage) {
				bgmName		=	"";
#pragma warning disable CS4014
				SoundUtil.Bgm.Stop();
#pragma warning restore CS4014
				playingItem	=	-1;
				playingPage	=	-1;
			}
			else {
				// Always plays the item's first data, whichever entry was found owned.
				bgmName		=	havePages[selectPage].haves[selectItem].datas[0];
#pragma warning disable CS4014
				SoundUtil.Bgm.Play(bgmName);
#pragma warning restore CS4014
				playingItem	=	selectItem;
				playingPage	=	selectPage;
			}
			SetDrawPlaying( selectPage );
			return base.DataSelectOk();
		}
	}
}
