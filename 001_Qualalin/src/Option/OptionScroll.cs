/*
 * Keeps the selected row of a vertical option list in view by moving a ScrollRect only as far as
 * needed, with drawMax as the number of rows visible at once.
 */
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Lib;
using static Qualalin.Lib.Joycon;
using Qualalin.Util;

namespace Qualalin.Option
{
    /// <summary>
    /// オプションスクロール制御
    /// </summary>
    public class OptionScroll : MonoBehaviour
    {
        [SerializeField] protected ScrollRect scrollRect;
        [SerializeField] protected int drawMax;

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init()
        {
            // In a ScrollRect, a vertical normalized position of 1 is the top of the content.
            scrollRect.verticalNormalizedPosition = 1;
        }

        /// <summary>
        /// スクロール更新
        /// </summary>
        /// <param name="iPos">現在位置</param>
        /// <param name="iMax">最大数</param>
        public void Scroll(int iPos, int iMax)
        {
            // Nothing scrolls when the list fits within drawMax rows.
            if (drawMax < iMax)
            {
                if (drawMax <= iPos)
                {
                    // Each hidden row is worth 1/(iMax - drawMax) of the range; iMax 10, drawMax
                    // 4, iPos 6 gives a step of 1/6, pos2 3 and a target of 0.5, applied only if
                    // the view sits higher.
                    float pos1 = 1f / (iMax - drawMax);
                    int pos2 = (iPos - drawMax) + 1;
                    float fTo = Mathf.Clamp(1f - (pos1 * pos2), 0, 1);
                    if (fTo < scrollRect.verticalNormalizedPosition)
                    {
                        scrollRect.verticalNormalizedPosition = fTo;
                    }
                }
                // Upward case: iMax 10, drawMax 4, iPos 2 gives (6 - 2)/6, about 0.667, applied
                // only if the view sits lower, so each branch moves the view only one way.
                if (iPos < (iMax - drawMax))
                {
                    float pos1 = 1f / (iMax - drawMax);
                    int pos2 = (iMax - drawMax) - iPos;
                    float fTo = Mathf.Clamp(pos1 * pos2, 0, 1);
                    if (scrollRect.verticalNormalizedPosition < fTo)
                    {
                        scrollRect.verticalNormalizedPosition = fTo;
                    }
                }
            }
        }
    }
}
