using System.Collections.Generic;
using UnityEngine;
using Qualalin.Lib;

namespace Qualalin.Game
{
    /// <summary>
    /// 進行設定
    /// </summary>
    public class AppGameDataChapProg : AppGameDataBase
    {
        /// <summary>
        /// データ数配列
        /// </summary>
        [SerializeField] protected List<Data> datas;

        /// <summary>
        /// チャプター取得
        /// </summary>
        /// <param name="eChaprun">チャプ種別</param>
        /// <returns>チャプター</returns>
        public PrjAssign.Chapter GetChapter(PrjAssign.Chaprun eChaprun)
        {
            // The list is indexed by the enum's integer value, so the list order must match
            // Chaprun, one entry per value.
            return datas[(int)eChaprun].chapter;
        }

        /// <summary>
        /// 年区分取得
        /// </summary>
        /// <param name="eChaprun">チャプ種別</param>
        /// <returns>年区分</returns>
        public PrjAssign.Year GetYear(PrjAssign.Chaprun eChaprun)
        {
            return datas[(int)eChaprun].year;
        }

        /// <summary>
        /// 月区分取得
        /// </summary>
        /// <param name="eChaprun">チャプ種別</param>
        /// <returns>月区分</returns>
        public PrjAssign.Month GetMonth(PrjAssign.Chaprun eChaprun)
        {
            return datas[(int)eChaprun].month;
        }

        /// <summary>
        /// エピローグチャプター取得
        /// </summary>
        /// <returns>チャプター</returns>
        public PrjAssign.Chapter GetEplgChapter(int iTblIdx)
        {
            // The epilogue getters index the same list by a raw table index, which must be within
            // the list.
            return datas[iTblIdx].chapter;
        }

        /// <summary>
        /// エピローグ年区分取得
        /// </summary>
        /// <returns>年区分</returns>
        public PrjAssign.Year GetEplgYear(int iTblIdx)
        {
            return datas[iTblIdx].year;
        }
         
        /// <summary>
        /// エピローグ月区分取得
        /// </summary>
        /// <returns>月区分</returns>
        public PrjAssign.Month GetEplgMonth(int iTblIdx)
        {
            return datas[iTblIdx].month;
        }

        /// <summary>
        /// 進行設定データクラス
        /// </summary>
        [System.Serializable]
        public class Data
        {
            /// <summary>
            /// チャプター区分
            /// </summary>
            public PrjAssign.Chapter chapter;

            /// <summary>
            /// 年区分
            /// </summary>
            public PrjAssign.Year year;

            /// <summary>
            /// 月区分
            /// </summary>
            public PrjAssign.Month month;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public Data() { chapter = PrjAssign.Chapter.START; year = PrjAssign.Year.NONE; month = PrjAssign.Month.NONE; }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="eChapter">チャプター区分</param>
            /// <param name="eYear">年区分</param>
            /// <param name="eMonth">月区分</param>
            public Data(PrjAssign.Chapter eChapter, PrjAssign.Year eYear, PrjAssign.Month eMonth)
            {
                chapter = eChapter;
                year = eYear;
                month = eMonth;
            }
        }
    }
}
