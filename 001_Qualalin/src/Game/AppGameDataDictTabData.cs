/*
 * Holds per-language tables of tabs, each tab being a list of integer indices, and answers lookups
 * against the table for the language currently set in the game options. The language is read on
 * every call, so a language change takes effect on the next lookup. Any mode other than Jp, En and
 * Tw falls back to the Japanese table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Qualalin.Game
{
    public class AppGameDataDictTabData : AppGameDataBase
    {
        [SerializeField]
        private List<Data> jpDatas;             // 日本語
        [SerializeField]
        private List<Data> enDatas;             // 英語
        [SerializeField]
        private List<Data> cnDatas;             // 中国語
        [SerializeField]
        private List<Data> twDatas;             // 台湾

        /// <summary>
        /// Returns -1 for a negative tab or position, or for a tab past the list. Returns -2 when
        /// the tab exists but the position is beyond its index list. Otherwise it returns the
        /// stored index: a tab 0 holding {5, 9} gives 9 for position 1.
        /// </summary>
        int GetTabDataIdx(List<Data> datas, int iTab, int iLstIdx)
        {
            if ((iTab < 0) || (iLstIdx < 0))
            {
                return -1;
            }

            if (iTab >= datas.Count)
            {
                return -1;
            }

            int iLstCnt = datas[iTab].dataIdxs.Count;
            if ((iTab >= datas.Count) || (iLstIdx >= iLstCnt))
            {
                return -2;
            }

            return datas[iTab].dataIdxs[iLstIdx];
        }

        public int GetTabDataIdx(int iTab, int iLstIdx)
        {
            switch (SingletonMonoBehaviour<QualalinGame>.Instance.penv.options.LanguageMode)
            {
                case Language.Mode.Jp: return GetTabDataIdx(jpDatas, iTab, iLstIdx);
                case Language.Mode.En: return GetTabDataIdx(enDatas, iTab, iLstIdx);
                case Language.Mode.Tw: return GetTabDataIdx(twDatas, iTab, iLstIdx);
            }

            return GetTabDataIdx(jpDatas, iTab, iLstIdx);
        }

        /// <summary>
        /// Unlike GetTabDataIdx, the tab number is not range-checked, so the caller must pass a tab
        /// that exists in the active language's list.
        /// </summary>
        public int GetTabDataCnt(int iTab)
        {
            switch (SingletonMonoBehaviour<QualalinGame>.Instance.penv.options.LanguageMode)
            {
                case Language.Mode.Jp: return jpDatas[iTab].dataIdxs.Count;
                case Language.Mode.En: return enDatas[iTab].dataIdxs.Count;
                case Language.Mode.Tw: return twDatas[iTab].dataIdxs.Count;
            }

            return jpDatas[iTab].dataIdxs.Count;
        }

        [System.Serializable]
        public class Data
        {
            public List<int> dataIdxs;

            public Data()
            {
                dataIdxs = new List<int>();
            }

            public Data(List<int> wordlist)
            {
                dataIdxs = new List<int>(wordlist);
            }
        }

    }
}
