/*
 * Draws an on/off option row with a single value marker, where value 1 means on; the category's
 * SetIndex toggles such rows between 0 and 1. When a value is applied, it is also passed on to
 * elseID.
 */
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Game;

namespace Qualalin.Option
{
    public class OptionItemVoiOut : OptionItemBase
    {

        [SerializeField] protected Text titleTxt2;


        [SerializeField, Header("「その他」の設定")] private bool isElseID = false;
        [SerializeField] private bool isElseMaleID = false;
        [SerializeField] private bool isElseFemaleID = false;

        /// <summary>
        /// 選択状態の設定
        /// </summary>
        /// <param name="bActive"></param>
        public override void SetActive(bool bActive, int iValue)
        {
            base.SetActive(bActive, iValue);

            if (titleTxt2 != null)
            {
                int iPhase = (bActive != false) ? 1 : 0;
                titleTxt2.color = textColor[iPhase];
            }

            if (iValue > -1)
            {
                // Checks isElseID, then isElseMaleID, then isElseFemaleID, so the first flag that
                // is set chooses the DataType. If elseID is null, nothing is passed.
                itemValue[0].SetActive(bActive, (iValue == 1) ? true : false);
                if (isElseID)
				{
                    QualalinGame.Instance.appGameData.elseID?.SetOptionSettings(iValue == 1, OptionGameDataElseID.DataType.All);
                }
                else if (isElseMaleID)
				{
                    QualalinGame.Instance.appGameData.elseID?.SetOptionSettings(iValue == 1, OptionGameDataElseID.DataType.Male);
                }
                else if (isElseFemaleID)
				{
                    QualalinGame.Instance.appGameData.elseID?.SetOptionSettings(iValue == 1, OptionGameDataElseID.DataType.Female);
                }

            }
            else
            {
                itemValue[0].SetActive(bActive);
            }
        }
    }
}
