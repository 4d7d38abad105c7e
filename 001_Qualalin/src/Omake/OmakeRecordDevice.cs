/*
 * Serializable record of the extras screen's selected item, page and content scroll position, with
 * -1 meaning no selection; returning from a sub-scene clears only enable, so the saved position
 * survives.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Qualalin.Util;
using Qualalin.Game;

namespace Qualalin.Omake
{
	[System.Serializable]
	public class OmakeRecordDevice : RecordDeviceBase
	{
		// パラメータ
		public bool		enable;				// 有効
		public int		omkEveSelectItem;	// アイテム番号
		public int		omkEveSelectPage;	// ページ番号
		public float	omkEveContentAnchorPosY;// content位置保存用

		// コンストラクタ
		public OmakeRecordDevice()
		{
			enable				=	false;
			omkEveSelectItem	=	-1;
			omkEveSelectPage	=	-1;
			omkEveContentAnchorPosY		=	0f;
		}

		// パラメータ初期化
		public override void InitData()
		{
			enable				=	false;
			omkEveSelectItem	=	-1;
			omkEveSelectPage	=	-1;
			omkEveContentAnchorPosY		=	0f;
		}

		// サブシーンからの戻り後の後始末
		public override void ReturnPostProcess()
		{
			enable				=	false;
		}
	}

}
