/*
 * Character menu manager over OmakeCharaMgrBase. It declares the portrait-change and menu-item
 * enums and adds arrow animations to page turns.
 */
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

	public class OmkChrMgr : OmakeCharaMgrBase
	{
//================
// 変数定義
//================

		public enum LucyChngStat
		{
			None = 0,
			TabChng = 1,
			Change = 2,
			ToBU = 3,
			ToSP = 4,
		}

		public enum MenuItemType
		{
			Cloth = 0,
			Looks = 1,
			Voice = 2,
		}

		[SerializeField, Header("Renka")]
		private ArrowAnim leftArrowAnim;
		[SerializeField]
		private ArrowAnim rightArrowAnim;

//================
// 関数定義
//================

		// ページ左右ボタン選択時の処理
		public override void OnClickPageLeft()
		{
			// A click while IsDuring is true is dropped entirely, so neither the base page change
			// nor the arrow animation runs.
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
	}
}
