/*
 * Draws a choice-type option row in which only the marker whose Value equals the chosen value is
 * lit; without a value, markers keep their on-state and only the selection look changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Option
{
    public class OptionItemSelect : OptionItemBase
    {

        /// <summary>
        /// 選択状態の設定
        /// </summary>
        /// <param name="bActive"></param>
        public override void SetActive(bool bActive, int iValue)
        {
            base.SetActive(bActive, iValue);

            if (iValue > -1)
            {
                for (int a = itemValue.Count, i = 0; i < a; i++)
                {
                    itemValue[i].SetActive(bActive, (iValue == itemValue[i].Value) ? true : false);
                }
            }
            else
            {
                for (int a = itemValue.Count, i = 0; i < a; i++)
                {
                    itemValue[i].SetActive(bActive);
                }
            }
        }
    }
}
