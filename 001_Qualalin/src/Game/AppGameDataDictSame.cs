using System.Collections.Generic;
using UnityEngine;

namespace Qualalin.Game
{
    /// <summary>
    /// 辞典同名リスト
    /// </summary>
    public class AppGameDataDictSame : AppGameDataBase
    {
        /// <summary>
        /// 同名辞典リスト
        /// </summary>
        [SerializeField] private List<Data> datas;

        /// <summary>
        /// 辞典データリスト一意データ取得
        /// </summary>
        /// <param name="szWord">取得文字列</param>
        /// <returns>辞典データリスト一意データ</returns>
        public int GetDataIdx(string szWord)
        {
            // The first exact, case-sensitive match is used, and -1 means the word has no entry in
            // the table.
            Data data = datas.Find(x=> x.wordStr == szWord);

            if (null == data)
            {
                return -1;
            }
            return data.dataIdx;
        }

        /// <summary>
        /// 辞典同名リストクラス
        /// </summary>
        [System.Serializable]
        public class Data
        {
            /// <summary>
            /// 比較用単語
            /// </summary>
            public string wordStr;

            /// <summary>
            /// データインデックス
            /// </summary>
            public int dataIdx;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public Data()
            {
                wordStr = "";
                dataIdx = -1;
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="szWordStr">比較用単語</param>
            /// <param name="iDataIdx">データインデックス</param>
            public Data(string szWordStr, int iDataIdx)
            {
                wordStr = szWordStr;
                dataIdx = iDataIdx;
            }
        }
    }
}
