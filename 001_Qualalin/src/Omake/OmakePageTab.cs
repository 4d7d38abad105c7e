/*
 * Drives a looping, sliding row of page tab labels and an optional bust-up portrait swap. SetDraw
 * starts a move toward a new page. While the DURING_MOVE flag is set, Update advances moveRange by
 * moveSpd each frame, slides the content and cross-fades the middle tabs. When moveRange reaches
 * 1, Update commits nextPage as drawPage and relabels every tab. Init must run first so mgrBase
 * has both during flags entered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Qualalin.Game;


namespace Qualalin.Omake
{
//>>>>>>>>>>>>>>>>
// Renka
//>>>>>>>>>>>>>>>>

	public class OmakePageTab : OmakePageTabBase
	{
//================
// 変数定義
//================

		private const int MOVE_AMP = 468;
		private const float LUCY_ANCHOR_POS = 600f;
		private const string DURING_MOVE = "tagmove";
		private const string DURING_LUCY = "lucychng";

		[SerializeField, Header("Renka2"), Range(0f, 1f)]
		private float moveRange;

		[SerializeField]
		private int moveDir;
		[SerializeField]
		private float moveSpd;
		[SerializeField]
		private RectTransform contentRectTransform;
		[SerializeField]
		private Vector2 contentAnchorPos;

		[SerializeField]
		private List<OmakeTabItem> tabItemList;
		[SerializeField]
		private List<string> tabNameList;
		[SerializeField]
		private List<string> bustupLookList;

		[SerializeField]
		private int nextPage;
		[SerializeField]
		private Coroutine lucyCoroutine;
		[SerializeField]
		private bool enableBustupDraw;

		public override void Init(int iPage)
		{
			MoveInit();

			drawPage = iPage;
			nextPage = iPage;	// DRAW_PAGEの初期化兼アイテムの初期化
			ItemUpdate();

			// コルーチン待ち初期化
			mgrBase.DuringEntry(DURING_MOVE);
			mgrBase.DuringEntry(DURING_LUCY);
		}

		public override void SetDraw(int iPage)
		{
			if (drawPage != iPage) {
				// 方向
				int iDir = iPage > drawPage ? 1 : -1;
				// ムーブの開始
				MoveStart(0);
				// Direction is recomputed as drawPage minus iPage, and any gap wider than one
				// becomes a single step the other way. Going from page 0 to page 5 gives -5, which
				// becomes 1.
				iDir = drawPage - iPage;
				if (iDir > 1) {
					iDir = -1;
				} else if (iDir < -1) {
					iDir = 1;
				}
				this.moveDir = iDir;
				nextPage = iPage;
				if (enableBustupDraw) {
					// バストアップ立ち絵の変更
					StartCoroutine(CoLucyChange(bustupLookList[iPage]));
				}
			}
		}

		private IEnumerator CoLucyChange(string szLookDef, float fFadeTime = 0.125f)
		{
			if (enableBustupDraw) {
				mgrBase.SetDuring(DURING_LUCY, true);
				yield return SingletonMonoBehaviour<QualalinGame>.Instance.lucy.CoLoad(Lucy.Type.SP_R, szLookDef);
				yield return SingletonMonoBehaviour<QualalinGame>.Instance.lucy.CoFade(fFadeTime);
				mgrBase.SetDuring(DURING_LUCY, false);
			}
		}

		public IEnumerator CoLocyChange()
		{
			if (enableBustupDraw) {
				SingletonMonoBehaviour<QualalinGame>.Instance.lucy.SetImgAnchorPos(Lucy.Type.SP_R, LUCY_ANCHOR_POS, 0);
				// A near-zero fade makes the portrait swap almost at once when the mode ends.
				yield return CoLucyChange(bustupLookList[drawPage], 0.001f);	// 立ち絵変更に必要なコルーチン控除
			}
		}

		private void Update()
		{
			// ムーブによるオブジェクト移動
			if (mgrBase.GetDuring(DURING_MOVE)) {
				moveRange += moveSpd;
				// ムーブ終了
				if (moveRange >= 1) {
					// 初期化
					moveRange = 0;
					mgrBase.SetDuring(DURING_MOVE, false);	// ムーブ終了時にfalse
					contentAnchorPos.x = 0;
					// データ更新
					drawPage = nextPage;
					ItemUpdate();
				} else {
					// The offset grows linearly from 0 to moveDir times 468. With moveDir 1 and
					// moveRange 0.5 it is 234.
					contentAnchorPos.x = moveDir * MOVE_AMP * Mathf.Lerp(0f, 1f, moveRange);
				}

				// 入れ換えアイテム処理
				if (moveDir == 1) {
					// With moveDir 1, tab 2 leaves center while tab 1 grows in. With -1, tab 3
					// grows in.
					tabItemList[2].FromCenter(moveRange);
					tabItemList[1].ToCenter(moveRange);
				} else if (moveDir == -1) {
					tabItemList[3].ToCenter(moveRange);
					tabItemList[2].FromCenter(moveRange);
				}
				contentRectTransform.anchoredPosition = contentAnchorPos;
			}
		}

		public void MoveInit()
		{
			mgrBase.SetDuring(DURING_MOVE, false);
			moveRange = 0;
			moveDir = 0;
			contentAnchorPos = Vector2.zero;
			contentRectTransform.anchoredPosition = contentAnchorPos;
		}

		public void MoveStart(int iDir)
		{
			mgrBase.SetDuring(DURING_MOVE, true);
			moveRange = 0;
			moveDir = iDir;	// -1:LEFT,0:CENTER,1:RIGHT
		}

		private void ItemUpdate()
		{
			// ページ名を入れ替える,プレビューはループなので余計なデータもリストに入れてループ状態を表現
			int iListMax = tabNameList.Count;
			int iItemMax = tabItemList.Count;
			// Labels start two names before drawPage and wrap around. With six names, five tabs
			// and drawPage 1, iPos starts at 5 and the tabs read 5, 0, 1, 2, 3, so tab index 2
			// shows drawPage.
			int iPos = drawPage - 2;	// 中心以外の左右数分を引く
			if (iPos < 0) {
				iPos += iListMax;
			}
			for (int i = 0; i < iItemMax; i++) {
				tabItemList[i].SetItem(tabNameList[iPos]);	// アイテム設定
				if (++iPos >= iListMax) {					// リストページチェンジ
					iPos = 0;
				}
			}
		}
	}
}
