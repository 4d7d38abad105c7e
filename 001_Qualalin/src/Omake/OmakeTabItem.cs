/*
 * One tab label whose look is blended by a 0-to-1 amount. ToCenter scales it from 0.75 to 1 and
 * raises alpha, text brightness and outline alpha together. FromCenter applies the reverse amount.
 * SetItem snaps the tab fully in or out by its type, then sets the localized text.
 */
using UnityEngine;
using UnityEngine.UI;

using Qualalin.Game;
using HeaderAttribute = UnityEngine.HeaderAttribute;


namespace Qualalin.Omake
{
//>>>>>>>>>>>>>>>>
// Renka
//>>>>>>>>>>>>>>>>

	public class OmakeTabItem : MonoBehaviour
	{
//================
// 変数定義
//================

		public enum Type
		{
			LL = 0,
			L, C, R,
			RR,
		}

		[SerializeField]
		private Type type;

		[SerializeField]
		private RectTransform rectTransform;
		[SerializeField]
		private CanvasGroup canvasGroup;
		[SerializeField]
		private Text text;
		[SerializeField]
		private Color textColor;
		[SerializeField]
		private Outline8 outline8;
		[SerializeField]
		private Color outlineColor;
		[SerializeField]
		private Vector3 rectScale;

//================
// 関数定義
//================

		void Awake()
		{
			// The stored scale only keeps z at 1, because every ToCenter overwrites x and y.
			this.rectScale = new Vector3(rectTransform.localScale.x, rectTransform.localScale.y, 1);
		}

		public void SetItem(string szText)
		{
			Type type = this.type;
			if (type == Type.C) {
				ToCenter(1);
			} else {
				FromCenter(1);
			}
			// テキストを入れ替え
			this.text.text = SingletonMonoBehaviour<QualalinGame>.Instance.languages.chrName.GetWord(szText);
		}

		public void ToCenter(float fDuration)
		{
			// At 0.5 the scale is 0.875 and the text grey level is 0.5.
			this.rectScale.x = this.rectScale.y = 0.75f + 0.25f * fDuration;
			this.rectTransform.localScale = this.rectScale;
			this.canvasGroup.alpha = fDuration;
			this.textColor.r = textColor.g = textColor.b = fDuration;
			this.textColor.a = 1f;
			this.outlineColor.a = fDuration;
			this.outline8.effectColor = this.outlineColor;
		}

		public void FromCenter(float fDuration)
		{
			ToCenter(1-fDuration);
		}
	}
}
