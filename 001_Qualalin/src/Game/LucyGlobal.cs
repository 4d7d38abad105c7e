/*
 * Holds per-slot display settings and a few other values for global save data. Each Lucy.Type has
 * one Data entry with the pati and paku animation states, the RGB color type and its depth, and
 * the face mask depth. It also keeps the last said id and type, the search state, the scroll ratio
 * and the loop scroll info. The constructor builds all entries and InitData resets them to the
 * same defaults. The Set and Get pairs move values in on load and out on save: the find lists are
 * copied element by element, and the scroll objects go through their Copy methods.
 */
using System.Collections.Generic;
using UnityEngine;
using Qualalin.Util;

namespace Qualalin.Game
{
    [System.Serializable]
    public class LucyGlobal : GlobalSaveBase
    {
        [System.Serializable]
        public class Data
        {
            public PatiPaku.Anim.Stat patiStat;//パチャ.
            public PatiPaku.Anim.Stat pakuStat;//パクチ.
            public RgbColor.Type rgbColorType;//RGBキーのカラー種類.
            public float rgbColorDeg;//RGBキーの指定深度.
            public float faceMaskDeg;//画風の指定深度.

            public Data()
            {
                Clear();
            }

            /// <summary>
            /// Defaults: both animations PLAY, no RGB color, and both depths 0.
            /// </summary>
            public void Clear()
            {
                patiStat = PatiPaku.Anim.Stat.PLAY;
                pakuStat = PatiPaku.Anim.Stat.PLAY;
                rgbColorType = RgbColor.Type.None;
                rgbColorDeg = 0f;
                faceMaskDeg = 0f;
            }
        }

        /// <summary>
        /// Indexed by (int)Lucy.Type. The constructor creates exactly (int)Lucy.TypeMax entries, so
        /// any larger index throws.
        /// </summary>
        [SerializeField] private List<Data> dataList;//データリスト.
        /// <summary>
        /// The -1 initializer is replaced by 0 in the constructor, which runs after field
        /// initializers.
        /// </summary>
        [SerializeField] private int saidId = -1;
        [SerializeField] private int saidType;//しゃべりタイプ id(0:説明 1:メッセージ).
        [SerializeField] private int findnum;
        [SerializeField] private int finddef;
        [SerializeField] private List<int> findlst;
        [SerializeField] private List<int> findbuf;
        [SerializeField] private LucyInfo.ScrollRatio scrollratio;
        [SerializeField] private LucyInfoData.LoopScroll loopscroll;

        public override void InitData()
        {
            // Resets the existing entries in place instead of rebuilding the list, so it depends
            // on the entries the constructor created.
            for (int i = 0; i < (int)Lucy.TypeMax; ++i)
            {
                dataList[i].Clear();
            }

            saidId = 0;
            saidType = 0;
            findnum = 0;
            finddef = 0;
            findlst.Clear();
            findbuf.Clear();
            scrollratio.Clear();
            loopscroll.Clear();
        }

        /// <summary>
        /// Both hooks have empty bodies here, so the fields are saved and restored as they stand.
        /// </summary>
        public override void SavePreprocess()
        {
        }
        public override void LoadPostprocess(int iMax = 0, int iSize = 0)
        {
        }

        public LucyGlobal() : base()
        {
            // Capacity and count both become (int)Lucy.TypeMax, with one default Data per slot.
            dataList = new List<Data>((int)Lucy.TypeMax);
            for (int i = 0; i < (int)Lucy.TypeMax; ++i)
            {
                dataList.Add(new Data());
            }

            saidId = 0;
            saidType = 0;
            findnum = 0;
            finddef = 0;
            findlst = new List<int>();
            findbuf = new List<int>();
            scrollratio = new LucyInfo.ScrollRatio();
            loopscroll = new LucyInfoData.LoopScroll();
        }

        /// <summary>
        /// Every per-slot accessor indexes dataList with (int)eType, so eType must be below
        /// Lucy.TypeMax.
        /// </summary>
        public void SetPati(Lucy.Type eType, PatiPaku.Anim.Stat eStat)
        {
            dataList[(int)eType].patiStat = eStat;
        }

        public PatiPaku.Anim.Stat GetPati(Lucy.Type eType)
        {
            return dataList[(int)eType].patiStat;
        }

        public void SetPaku(Lucy.Type eType, PatiPaku.Anim.Stat eStat)
        {
            dataList[(int)eType].pakuStat = eStat;
        }

        public PatiPaku.Anim.Stat GetPaku(Lucy.Type eType)
        {
            return dataList[(int)eType].pakuStat;
        }

        public void SetRgbColorType(Lucy.Type eType, RgbColor.Type eColorType)
        {
            dataList[(int)eType].rgbColorType = eColorType;
        }

        public RgbColor.Type GetRgbColorType(Lucy.Type eType)
        {
            return dataList[(int)eType].rgbColorType;
        }

        public void SetRgbColorDeg(Lucy.Type eType, float fDeg)
        {
            dataList[(int)eType].rgbColorDeg = fDeg;
        }

        public float GetRgbColorDeg(Lucy.Type eType)
        {
            return dataList[(int)eType].rgbColorDeg;
        }

        public void SetFaceMaskDeg(Lucy.Type eType, float fDeg)
        {
            dataList[(int)eType].faceMaskDeg = fDeg;
        }

        public float GetFaceMaskDeg(Lucy.Type eType)
        {
            return dataList[(int)eType].faceMaskDeg;
        }

        public void SetSaid(int iId, int iType)
        {
            saidId = iId;
            saidType = iType;
        }

        public int GetSaidId()
        {
            return saidId;
        }

        public int GetSaidType()
        {
            return saidType;
        }

        /// <summary>
        /// ロード時、検索情報をグローバルにセット.
        /// </summary>
        public void SetFind(int iNum, int iDef, List<int> lLst, List<int> lBuf)
        {
            findnum = iNum;
            finddef = iDef;
            // The incoming lists are copied element by element, so later changes to lLst or lBuf
            // do not reach this object.
            findlst.Clear();
            findlst.AddRange(lLst);
            findbuf.Clear();
            findbuf.AddRange(lBuf);
        }

        /// <summary>
        /// セーブ時、検索情報をセーブファイルにセット.
        /// </summary>
        public void GetFind(ref int iNum, ref int iDef, ref List<int> refLst, ref List<int> refBuf)
        {
            iNum = findnum;
            iDef = finddef;
            // The caller's lists must be non-null, since Clear is called on them before they are
            // refilled.
            refLst.Clear();
            refLst.AddRange(findlst);
            refBuf.Clear();
            refBuf.AddRange(findbuf);
        }

        /// <summary>
        /// ロード時、スクロールグローバル.
        /// </summary>
        public void SetScrollRatio(LucyInfo.ScrollRatio scrollRatio)
        {
            // Fills the stored scrollratio from the argument through its Copy method and keeps the
            // same stored object.
            scrollratio.Copy(scrollRatio);
        }

        /// <summary>
        /// セーブ時、スクロール取得.
        /// </summary>
        public void GetScrollRatio(ref LucyInfo.ScrollRatio scrollRatio)
        {
            scrollRatio.Copy(scrollratio);
        }

        /// <summary>
        /// スクロール取得.
        /// 背景遷移前のスクロールを戻しに行くときに使用.
        /// </summary>
        public void GetScrollRatioXY(ref float fRatioX, ref float fRatioY)
        {
            // Returns only the x and y ratios and leaves the rest of scrollratio untouched.
            fRatioX = scrollratio.x;
            fRatioY = scrollratio.y;
        }

        /// <summary>
        /// ロード時、ループスクロール情報をセット.
        /// </summary>
        public void SetLoopScroll(LucyInfoData.LoopScroll loopScroll)
        {
            loopscroll.Copy(loopScroll);
        }

        /// <summary>
        /// セーブ時、ループスクロール情報取得.
        /// </summary>
        public void GetLoopScroll(ref LucyInfoData.LoopScroll loopScroll)
        {
            loopScroll.Copy(loopscroll);
        }
    }
}
