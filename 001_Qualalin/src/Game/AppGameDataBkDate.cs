using System.Collections.Generic;
using UnityEngine;
using Qualalin.Lib;

namespace Qualalin.Game
{
    /// <summary>
    /// 背景と昼夜対応
    /// </summary>
    public class AppGameDataBkDate : AppGameDataBase
    {
        /// <summary>
        /// 日付色
        /// </summary>
        [SerializeField] private Color colorDateDay;

        /// <summary>
        /// 日付色
        /// </summary>
        [SerializeField] private Color colorDateEve;

        /// <summary>
        /// 日付色
        /// </summary>
        [SerializeField] private Color colorDateNig;

        /// <summary>
        /// データリスト
        /// </summary>
        [SerializeField] private List<Data> datas;

        /// <summary>
        /// 昼夜区分取得
        /// </summary>
        /// <param name="szBgName">背景ネーム</param>
        /// <returns>昼夜区分</returns>
        public Lucy.BkDate GetBkDate(string szBgName)
        {
            // A name in the table takes precedence; a name that is not there, including the
            // special names, falls back to Day.
            Data data = datas.Find(x => x.bgname == szBgName);

            if (null != data) return data.bkdate;

            switch (szBgName)
            {
                case "BG_OFF": return Lucy.BkDate.Day;
                case "-1": return Lucy.BkDate.Day;
            }
            return Lucy.BkDate.Day;
        }

        /// <summary>
        /// 日付色取得
        /// </summary>
        /// <param name="eBkDate">昼夜区分</param>
        /// <returns>日付色</returns>
        public Color GetBkDateColor(Lucy.BkDate eBkDate)
        {
            switch (eBkDate)
            {
                case Lucy.BkDate.Eve: return colorDateEve;
                case Lucy.BkDate.Nig: return colorDateNig;
            }
            // Day and any value not listed use the day colour.
            return colorDateDay;
        }

        /// <summary>
        /// 背景昼夜データクラス
        /// </summary>
        [System.Serializable]
        public class Data
        {
            /// <summary>
            /// 外部ファイル用背景ネーム
            /// </summary>
            public string bgname;

            /// <summary>
            /// 昼夜区分
            /// </summary>
            public Lucy.BkDate bkdate;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public Data() { bgname = ""; bkdate = Lucy.BkDate.Day; }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="szBgName">背景ネーム</param>
            /// <param name="eBkDate">昼夜区分</param>
            public Data(string szBgName, Lucy.BkDate eBkDate)
            {
                bgname = szBgName;
                bkdate = eBkDate;
            }
        }
    }
}
