/*
 * A scene singleton that swaps UI materials from the serialized lumenMat list to show a greyed or
 * normal state. SetMaterial makes a Button non-interactable and applies the list entry matching
 * the MaterialType. NotMaterial restores interactability and picks a material from the object's
 * name. Both methods recurse through every descendant.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Util
{
	public class LumenColor : SingletonMonoBehaviour<LumenColor>
	{
		public enum MaterialType
		{
			Gray,
			Drop,
			Luster,
		}

		/// <summary>
		/// These are disabled tints for Button.colors: opaque white leaves the graphic's look
		/// unchanged, while DISABLED_COLOR halves its alpha.
		/// </summary>
		Color NORMAL_COLOR = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		Color DISABLED_COLOR = new Color(1.0f, 1.0f, 1.0f, 0.5f);

		[SerializeField]
		List<Material> lumenMat;

		void SetDisabledColor(Button button, Color color)
		{
			ColorBlock cb = button.colors;   // ボタンのColorBlock構造体取得
			cb.disabledColor = color;  // Selectableのプロパティでも表示される項目設定
			button.colors = cb;           // ボタンに構造体を戻す
		}

		/// <summary>
		/// ボタンの明るさ変更(子要素にも適用す）
		/// </summary>
		public void SetMaterial(GameObject gameObj, MaterialType eMaterialType = MaterialType.Gray)
		{
			Button button = gameObj.GetComponent<Button>();
			Image img = gameObj.GetComponent<Image>();
			RawImage rawimg = gameObj.GetComponent<RawImage>();

			if (button != null)
			{
				button.interactable = false;
				// The button becomes non-interactable, but its disabled tint is set to opaque
				// white, so only the material changes how it looks.
				SetDisabledColor(button, NORMAL_COLOR);
			}
			// A type index past the end of the list leaves image materials untouched, for example
			// Luster (2) with a two-entry list.
			if ((int)eMaterialType < lumenMat.Count)
			{
				if (img != null)
					img.material = lumenMat[(int)eMaterialType];
				if (rawimg != null)
					rawimg.material = lumenMat[(int)eMaterialType];
			}

			for (int i = 0; i < gameObj.transform.childCount; i++)
			{
				SetMaterial(gameObj.transform.GetChild(i).gameObject, eMaterialType);
			}
		}

		/// <summary>
		/// ボタンの通常色へ変更(子要素にも適用す）
		/// </summary>
		public void NotMaterial(GameObject gameObj, bool bInteractable = true)
		{
			Button button = gameObj.GetComponent<Button>();
			Image img = gameObj.GetComponent<Image>();
			RawImage rawimg = gameObj.GetComponent<RawImage>();

			if (button != null)
			{
				button.interactable = bInteractable;
				if (!bInteractable)
				{
					SetDisabledColor(button, DISABLED_COLOR);
				}
				else
				{
					SetDisabledColor(button, NORMAL_COLOR);
				}
			}
			if (img != null)
			{
				// The name suffix decides the restored material: a name ending in "drop" gets the
				// Drop entry, one ending in "luster" gets the Luster entry, and anything else gets
				// null, which means the default material.
				if (img.name.EndsWith("drop"))
				{
					img.material = lumenMat[(int)MaterialType.Drop];
				}
				else if (img.name.EndsWith("luster"))
				{
					img.material = lumenMat[(int)MaterialType.Luster];
				}
				else
				{
					img.material = null;
				}
			}
			if (rawimg != null)
			{
				rawimg.material = null;
			}

			for (int i = 0; i < gameObj.transform.childCount; i++)
			{
				NotMaterial(gameObj.transform.GetChild(i).gameObject);
			}
		}
	}
}
