/*
 * Shows a now/max counter as two decimal digits each, drawn with digit sprites or with Text and
 * Outline8 components depending on useText. SetData splits both numbers into digits stored in now
 * and max, hides zero tens digits, and hides the whole counter when max is 1 or less. SetActive
 * then applies the selected or unselected sprites or colours and, in text mode, writes the digit
 * strings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Omake
{
	public class OmakeItemDiff : MonoBehaviour
    {
		[SerializeField] List<Image> nowNumImg;
		[SerializeField] List<Image> maxNumImg;
		[SerializeField] Image slashImg;
		[SerializeField] List<Sprite> activeNumSprt;
		[SerializeField] List<Sprite> notactNumSprt;
		[SerializeField] List<Sprite> slashSprt;

		[SerializeField] List<int> now;
		[SerializeField] List<int> max;

		[SerializeField, Header("Text")] bool useText;
		[SerializeField] List<Text> nowNumTxt;
		[SerializeField] List<Text> maxNumTxt;
		[SerializeField] Text slashTxt;
		[SerializeField] List<Outline8> nowNumOutline;
		[SerializeField] List<Outline8> maxNumOutline;
		[SerializeField] Outline8 slashOutline;
		[SerializeField] List<Color> fontColor;
		[SerializeField] List<Color> outlineColor;

		void Awake()
        {
			// Index 0 holds the ones digit and index 1 the tens digit; SetData writes both
			// indices, so these lists must have two entries before it runs.
			now = new List<int>(2);
			max = new List<int>(2);

			for (int i = 0; i < 2; ++i)
			{
				now.Add(0);
				max.Add(0);
			}
        }

		public void SetData(int iNow, int iMax, bool bActive)
		{
			if (iMax <= 1)
			{ 
				gameObject.SetActive(false);
				return;
            }

			gameObject.SetActive(true);

			// For iNow 7 and iMax 12 this gives now {7, 0} and max {2, 1}, so the now tens digit
			// is hidden and max shows both digits.
			now[1] = iNow / 10;
			now[0] = iNow - (now[1] * 10);
			max[1] = iMax / 10;
			max[0] = iMax - (max[1] * 10);

			if (useText)
			{
				nowNumTxt[1].gameObject.SetActive(now[1] > 0 ? true : false);
				maxNumTxt[1].gameObject.SetActive(max[1] > 0 ? true : false);
			}
			else
			{
				nowNumImg[1].gameObject.SetActive(now[1] > 0 ? true : false);
				maxNumImg[1].gameObject.SetActive(max[1] > 0 ? true : false);
			}
			SetActive(bActive);
		}

		public void SetActive(bool bActive)
		{
			if (useText)
			{
				for (int i = 0; i < 2; ++i)
				{
					// Hidden tens digits are skipped; in text mode the digit strings are only
					// written here, so SetData depends on this call to show the numbers.
					if (nowNumTxt[i].gameObject.activeSelf)
					{
						nowNumTxt[i].text = now[i].ToString();
						nowNumTxt[i].color = bActive ? fontColor[1] : fontColor[0];
						nowNumOutline[i].effectColor = bActive ? outlineColor[1] : outlineColor[0];
					}
					if (maxNumTxt[i].gameObject.activeSelf)
					{
						maxNumTxt[i].text = max[i].ToString();
						maxNumTxt[i].color = bActive ? fontColor[1] : fontColor[0];
						maxNumOutline[i].effectColor = bActive ? outlineColor[1] : outlineColor[0];
					}
				}
				slashTxt.color = bActive ? fontColor[1] : fontColor[0];
				slashOutline.effectColor = bActive ? outlineColor[1] : outlineColor[0];
			}
			else
			{
				for (int i = 0; i < 2; ++i)
				{
					if (nowNumImg[i].gameObject.activeSelf)
					{
						// Digit values index the sprite lists directly, so each list needs entries
						// 0 to 9.
						nowNumImg[i].sprite = bActive ? activeNumSprt[now[i]] : notactNumSprt[now[i]];
					}
					if (maxNumImg[i].gameObject.activeSelf)
					{
						maxNumImg[i].sprite = bActive ? activeNumSprt[max[i]] : notactNumSprt[max[i]];
					}
				}
				slashImg.sprite = bActive ? slashSprt[1] : slashSprt[0];
			}
		}
	}
}
