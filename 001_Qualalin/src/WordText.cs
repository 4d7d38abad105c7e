/*
 * One row of the dictionary word list. DictionaryUi sets its text through SetText and marks the
 * selected row with SetSelect, which swaps the text colour between onColor and offColor and
 * enables the Outline8 effect only while the row is selected.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Qualalin
{
    public class WordText : MonoBehaviour
    {
        [SerializeField] private Color onColor;     // 色（オン）
        [SerializeField] private Color offColor;    // 色（オフ）
        [SerializeField] private Text text;         // 表示テキスト情報
        [SerializeField] private Outline8 outline8; //選択状態になった際に用意する、修飾

        /// <summary>
        /// 表示テキストを設定
        /// </summary>
        public void SetText(string szWord)
        {
            text.text = szWord;
        }


        /// <summary>
        /// 選択状態を切り替え
        /// </summary>
        /// <param name="bSelect">　選択状態</param>
        public void SetSelect(bool bSelect)
        {
            text.color = bSelect ? onColor : offColor;

            outline8.enabled = bSelect;
        }
    }
}
