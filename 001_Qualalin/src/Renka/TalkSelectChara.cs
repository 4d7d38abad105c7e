/*
 * Controls one slot of the talk selection grid. SetSprite shows a character sprite chosen by
 * index; for any index outside charaSprts, it hides the sprite and enables the plain button image
 * instead. SetCursor moves the shared cursor object under this slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Renka
{
	public class TalkSelectChara : MonoBehaviour
	{
		[SerializeField]
		private Image charaImg;
		[SerializeField]
		private GameObject cursorObj;
		[SerializeField]
		private Transform cursorParent;
		[SerializeField]
		private List<Sprite> charaSprts;

		[Header("Renka")]
		[SerializeField] private Image buttonImg;
		
		public void SetSprite(int iSprtIdx = -1)
		{
			if (-1 < iSprtIdx && iSprtIdx < charaSprts.Count)
			{
				charaImg.gameObject.SetActive(true);
				charaImg.sprite = charaSprts[iSprtIdx];
				buttonImg.enabled = false;
			}
			else
			{
				charaImg.gameObject.SetActive(false);
				buttonImg.enabled = true;
			}
		}

		public void SetCursor()
		{
			cursorObj.transform.SetParent(cursorParent, false);
			// Sibling index 1 puts the cursor second among cursorParent's children, which fixes
			// its draw order against them.
			cursorObj.transform.SetSiblingIndex(1);
		}
	}
}
