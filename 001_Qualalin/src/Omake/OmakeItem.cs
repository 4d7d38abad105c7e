/*
 * A menu item that adds a serialized character-menu item reference to OmakeItemBase. Both
 * overrides only forward to the base class, so all behavior is the base's.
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
// Common
//>>>>>>>>>>>>>>>>

	public class OmakeItem : OmakeItemBase
	{
//================
// 変数定義
//================

		[SerializeField, Header("OmkChr")]
		private OmkChrMenuItem chrMenuItem;

//================
// 関数定義
//================

		public override void SetData(int iIndex, OmakeData.OmakeDataItem item, OmakeData.OmakeDataHave have, bool bActive)
		{
			base.SetData(iIndex, item, have, bActive);
		}

		public override void SetActive(bool bActive)
		{
			base.SetActive(bActive);
		}
	}
}
