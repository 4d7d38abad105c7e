/*
 * As the dialog's CoPreOpen step, it copies the source rect's size onto the destination rect once
 * per frame. It stops when the two sizes have matched on three checks in a row, and resets the
 * count whenever the source size changes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Game
{
    /// <summary>
    /// 文字列を表示するダイアログ.
    /// 選択ボタン機能付き.
    /// image から　rawImage にコピー
    /// </summary>
    public class iLogDialog : DialogBase
    {
        [SerializeField] private CanvasGroup srcCanvasGrp;
        [SerializeField] private RectTransform srcRectTransform;
        [SerializeField] private RectTransform dstRectTransform;
        [SerializeField] private bool sizeflg;
        [SerializeField] private int sizecnt;

        protected override IEnumerator CoPreOpen()
        {
            sizeflg = false;
            sizecnt = 0;
            while (!sizeflg)
            {
                if (dstRectTransform.sizeDelta != srcRectTransform.sizeDelta)
                {
                    Debug.Log(srcRectTransform.gameObject.name + ":x=" + srcRectTransform.sizeDelta.x + ", y=" + srcRectTransform.sizeDelta.y);
                    dstRectTransform.sizeDelta = srcRectTransform.sizeDelta;
                    sizecnt = 0;
                }
                else
                {
                    // If the sizes already match, it ends on the third frame; a source whose size
                    // keeps changing keeps it waiting.
                    if (++sizecnt >= 3)
                    {
                        sizeflg = true;
                    }
                }
                yield return null;
            }
        }
    }
}
