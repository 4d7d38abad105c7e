/*
 * Draws a scale-type option row whose value markers light up cumulatively; its min and max labels
 * and images take the row's two-phase colours from imgColor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Option
{
    public class OptionItemMemori : OptionItemBase
    {
        [SerializeField] private Image minImg;
        [SerializeField] private Image maxImg;
        [SerializeField] private Text minTxt;
        [SerializeField] private Text maxTxt;
        [SerializeField] protected List<Color> imgColor;
        /// <summary>
        /// 選択状態の設定
        /// </summary>
        /// <param name="bActive"></param>
        public override void SetActive(bool bActive, int iValue)
        {
            base.SetActive(bActive, iValue);

            if (iValue > -1)
            {
                // Each marker is on when the value reaches its Value, so with markers valued 1 to
                // 5 and iValue 3, the first three are lit. Without a value, markers keep their
                // stored on-state and only the selection look changes.
                for (int a = itemValue.Count, i = 0; i < a; i++)
                {
                    itemValue[i].SetActive(bActive, (iValue >= itemValue[i].Value) ? true : false);
                }
            }
            else
            {
                for (int a = itemValue.Count, i = 0; i < a; i++)
                {
                    itemValue[i].SetActive(bActive);
                }
            }

            // imgColor needs two entries: 0 for unselected and 1 for selected.
            int iPhase = (bActive != false) ? 1 : 0;
            if (minImg != null && maxImg != null)
            {
                minImg.color = imgColor[iPhase];
                maxImg.color = imgColor[iPhase];
            }
            if (minTxt != null && maxTxt != null)
            {
                minTxt.color = imgColor[iPhase];
                maxTxt.color = imgColor[iPhase];
            }
        }

        /// <summary>
        /// 値の選択中インデックスの変更
        /// </summary>
        /// <param name="iDir">移動方向</param>
        public override void ChangeItemValueIndex(int iDir)
        {
            // Unlike the base class, this range runs from 0 to count inclusive. With five markers
            // the value runs 0 to 5, where 5 + 1 wraps to 0 and 0 - 1 wraps to 5.
            int icnt = itemValue.Count;
            valueIndex += iDir;

            if (valueIndex < 0)
            {
                valueIndex = icnt;
            }
            else if (valueIndex > icnt)
            {
                valueIndex = 0;
            }
            OnClickedValue(valueIndex);
        }
    }
}
