/*
 * One character-menu row showing now / max, with left and right arrows. Init sets the texts and
 * decides whether the arrows may show at all. SetActive then swaps the frame sprite and colors by
 * index 0 or 1. Arrows appear only when both isArrow and the active flag allow it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Qualalin.Common;
using HeaderAttribute = UnityEngine.HeaderAttribute;


namespace Qualalin.Omake
{
//>>>>>>>>>>>>>>>>
// Renka
//>>>>>>>>>>>>>>>>

	public class OmkChrMenuItem : MonoBehaviour
	{
//================
// 変数定義
//================

		[SerializeField]
		public OmkChrMgr.MenuItemType menuItemType;

		[SerializeField, Header("Frame")]
		private Image frameImg;
		[SerializeField]
		private List<Sprite> frameSprts;

		[SerializeField, Header("Text")]
		private Text labelText;
		[SerializeField]
		private Outline8 labelOutline;
		[SerializeField]
		private Text nowText;
		[SerializeField]
		private Text maxText;
		[SerializeField]
		private Text slashText;

		[SerializeField]
		private List<Color> labelColor;
		[SerializeField]
		private List<Color> labelOutlineColor;
		[SerializeField]
		private List<Color> textColor;

		[SerializeField, Header("Arrow")]
		private ArrowAnim leftArrowAnim;
		[SerializeField]
		private ArrowAnim rightArrowAnim;

		[SerializeField]
		private bool isArrow;

//================
// 関数定義
//================

		public void Init(int iNow, int iMax, int iSelMax, bool bArrow)
		{
			SetTextNow(iNow);
			maxText.text = (iNow < 0 || iMax < 0)? "？" : iMax.ToString();
			// Arrows are allowed only when the current value is known and both the max and the
			// selectable count exceed one.
			isArrow = (iNow < 0 || iMax <= 1 || iSelMax <= 1)? false : true;
			SetActiveArrow(bArrow);
		}

		// 選択可能状態の変更
		public void SetActive(bool bActive)
		{
			// Every list read here needs at least two entries, with index 1 used for the active
			// look.
			int i = bActive? 1 : 0;
			// フレーム変更
			frameImg.sprite = frameSprts[i];
			// 項目名カラー変更
			labelText.color = this.labelColor[i];
			if (labelOutline != null) {
				this.labelOutline.effectColor = labelOutlineColor[i];
			}
			// テキストカラー変更
			nowText.color = this.textColor[i];
			maxText.color = this.textColor[i];
			slashText.color = this.textColor[i];
			// 矢印変更
			SetActiveArrow(bActive);
		}

		private void SetActiveArrow(bool bActive)
		{
			bool enable = isArrow? bActive : false;
			leftArrowAnim.gameObject.SetActive(enable);
			rightArrowAnim.gameObject.SetActive(enable);
		}

		public void SetTextNow(int iNow)
		{
			// The index is shown one-based, so 0 displays 1, and a negative index shows a question
			// mark.
			nowText.text = (iNow < 0)? "？" : (++iNow).ToString();
		}

		public void OnClickedLeftArrow()
		{
			leftArrowAnim.Play();
		}

		public void OnClickedRightArrow()
		{
			rightArrowAnim.Play();
		}
	}
}
