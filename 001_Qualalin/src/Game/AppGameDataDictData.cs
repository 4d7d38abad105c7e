/*
 * Holds per-language dictionary entries, each a word and an explanation, and returns the entry for
 * an index in the language mode currently set in the game's options. The Japanese list alone sets
 * the valid index range, so the English and Traditional Chinese lists must be at least as long to
 * be indexed safely. Any mode without its own case, Simplified Chinese included, falls back to the
 * Japanese entry.
 */
using System.Collections.Generic;
using UnityEngine;
using Qualalin.Common;

namespace Qualalin.Game
{
    /// <summary>
    /// 辞典データ
    /// </summary>
    public class AppGameDataDictData : AppGameDataBase
    {
        /// <summary>
        ///  辞典データファイル
        /// </summary>
        [SerializeField] private string explFile;

        /// <summary>
        /// 日本語辞典リスト
        /// </summary>
        [SerializeField] private List<Data> jpDatas;

        /// <summary>
        /// 英語辞典リスト
        /// </summary>
        [SerializeField] private List<Data> enDatas;

        /// <summary>
        /// 簡体字中国語辞典リスト
        /// </summary>
        [SerializeField] private List<Data> cnDatas;

        /// <summary>
        /// 繁体字中国語辞典リスト
        /// </summary>
        [SerializeField] private List<Data> twDatas;

        /// <summary>
        /// 言語モードで単語取得
        /// </summary>
        /// <param name="iIndex">データインデックス</param>
        /// <returns>取得文字列</returns>
        public string GetWord(int iIndex)
        {
            // The range is checked only against jpDatas; with 10 Japanese entries, index -1 or 10
            // returns an empty string without touching any list.
            if (iIndex < 0)
            {
                return "";
            }
            else if (iIndex >= jpDatas.Count)
            {
                return "";
            }
            // The language mode is read on every call, so a change made on the options screen
            // shows up on the next lookup with nothing to rebuild.
            switch (QualalinGame.Instance.penv.options.LanguageMode)
            {
                case Language.Mode.Jp: return jpDatas[iIndex].word;
                case Language.Mode.En: return enDatas[iIndex].word;
                case Language.Mode.Tw: return twDatas[iIndex].word;
            }
            // Modes with no case above reach this line and get the Japanese word.
            return jpDatas[iIndex].word;
        }

        /// <summary>
        /// 言語モードで説明文取得
        /// </summary>
        /// <param name="iIndex">データインデックス</param>
        /// <returns>取得文字列</returns>
        public string GetExplanation(int iIndex)
        {
            // Same bounds rule as GetWord: out-of-range indices give an empty string, and only
            // jpDatas.Count is checked.
            if (iIndex < 0)
            {
                return "";
            }
            else if (iIndex >= jpDatas.Count)
            {
                return "";
            }
            // The mode is read live here too, so the word and its explanation are picked from the
            // same list when both are fetched together.
            switch (QualalinGame.Instance.penv.options.LanguageMode)
            {
                case Language.Mode.Jp: return jpDatas[iIndex].expl;
                case Language.Mode.En: return enDatas[iIndex].expl;
                case Language.Mode.Tw: return twDatas[iIndex].expl;
            }
            // Any other language mode falls back to the Japanese explanation.
            return jpDatas[iIndex].expl;
        }

        /// <summary>
        /// 辞典データクラス
        /// </summary>
        [System.Serializable]
        public class Data
        {
            /// <summary>
            /// 単語
            /// </summary>
            public string word;

            /// <summary>
            /// 説明文
            /// </summary>
            [TextArea(6, 6)]
            public string expl;

            /// <summary>
            /// 初期化
            /// </summary>
            public Data() { word = ""; expl = ""; }

            /// <summary>
            /// 初期化
            /// </summary>
            /// <param name="szWord">単語</param>
            /// <param name="szExpl">説明文</param>
            public Data(string szWord, string szExpl)
            {
                word = szWord;
                expl = szExpl;
            }
        }
    }
}
