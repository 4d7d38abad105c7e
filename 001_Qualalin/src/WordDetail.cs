/*
 * Detail pane of the dictionary: SetDetail writes the word into subText, hands the explanation to
 * detailHyphenationJpn, and resets the page state to page 0 of 1. DictionaryUi calls it whenever
 * the selected word changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin
{
    public class WordDetail : MonoBehaviour
    {
        [SerializeField] private Text subText;      // 単語
        [SerializeField] private Text detailText;   // 単語説明
        [SerializeField] private HyphenationJpn detailHyphenationJpn;   // 単語説明
        [SerializeField] private Text pageText;     // ページテキスト
        [SerializeField] private Text helpText;     // ヘルプ用テキスト
        [SerializeField] private string[] detailStr;
        [SerializeField] private int pageMax;
        [SerializeField] private int pageNow;

        public void SetDetail(string szWord, string szExplanation) {
            subText.text = szWord;
            detailHyphenationJpn.GetText(szExplanation);
            pageNow = 0;

            pageMax = 1;
        }

        bool IsMultiplePage() {
            return false;
        }

        void SetPageText() {
        }

        /// <summary> 次のページ </summary>
        public void NextPage() {
        }

    }
}
