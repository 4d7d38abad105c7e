/*
 * Fills one slot of the bonus list. SetData sets the thumbnail, title text and counter from an
 * item definition and its unlock record, then calls SetActive to style the slot as selected or
 * unselected. The unlock state is kept in isOpen, so later SetActive calls without new data still
 * pick the open or closed frame sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Omake
{
	public class OmakeItemBase : MonoBehaviour
	{
		[SerializeField] protected int index;
		[SerializeField] protected Image thumbImg;
		[SerializeField] protected Sprite defThumbSprt = null;
		[SerializeField] protected List<Image> frameImg;

		[SerializeField] protected List<Sprite> activeFrameSprt;
		[SerializeField] protected List<Sprite> notactFrameSprt;
		[SerializeField] protected bool isOpen;

		[SerializeField] protected OmakeItemDiff itemDiff;
		[SerializeField] protected OmakeItemText itemText;
        
		public virtual void SetData(int iIndex, OmakeData.OmakeDataItem item, OmakeData.OmakeDataHave have, bool bActive)
		{
			index = iIndex;
			// A null item hides the slot and marks it closed; nothing else is touched.
			if (item == null)
			{
				isOpen = false;
				gameObject.SetActive(false);
				return;
			}

			gameObject.SetActive(true);

			//--- 部品の共通処理
			if (thumbImg != null)
			{
				if(have != null && have.enable)
                {
					thumbImg.sprite = item.sprite;
					if (defThumbSprt == null) thumbImg.gameObject.SetActive(true);
                }
				else
				{
					// While locked the item sprite is never shown: with no default sprite the
					// thumbnail object is hidden, otherwise the default sprite replaces it.
					if (defThumbSprt == null) thumbImg.gameObject.SetActive(false);
					else thumbImg.sprite = defThumbSprt;
				}
			}
			if (itemText != null)
			{
				itemText.SetData(item.title, have != null ? have.enable : false);
			}
			if (itemDiff != null)
            {
				// The counter compares unlocked data strings against the item's total and stays
				// hidden while locked.
				if (have != null && have.enable)
                {
					itemDiff.SetData(have.datas.Count, item.datas.Count, bActive);
                }
				else
				{
					itemDiff.gameObject.SetActive(false);
				}
            }

			isOpen = have != null && have.enable ? true : false;
			SetActive(bActive);
		}

		public virtual void SetActive(bool bActive)
		{
			if (itemDiff != null && itemDiff.gameObject.activeSelf) itemDiff.SetActive(bActive);
			if (itemText != null) itemText.SetActive(bActive);

			if (activeFrameSprt != null)
            {
				if (frameImg != null && frameImg.Count > 2)
				{
					// Index 1 of the frame sprite lists is the open variant and index 0 the closed
					// one, so notactFrameSprt must be at least as long as activeFrameSprt.
					if (activeFrameSprt.Count > 1)
					{
						if (isOpen) frameImg[0].sprite = bActive ? activeFrameSprt[1] : notactFrameSprt[1];
						else frameImg[0].sprite = bActive ? activeFrameSprt[0] : notactFrameSprt[0];
					}
					else
					{
						frameImg[0].sprite = bActive ? activeFrameSprt[0] : notactFrameSprt[0];
					}
				}
			}
		}
	}
}
