/*
 * Holds the script engine state that is saved and copied: where a script starts (ScriptInf), its
 * run environment (ScriptEnv) and a log of display commands (ScriptCmd). AdvSetting prepares a new
 * run by resetting state, normalising the start label and storing the mode to go to afterwards.
 * The constructors build fixed-size lists (64 if-depth slots, 3 digest slots, 9 Lucy slots), and
 * InitData, Clear and ValueCopy then only write into them by index, so those sizes must stay as
 * built. ValueCopy writes field by field into this instance's existing objects.
 */
namespace Qualalin.Adv2
{
    using System;
    using System.Collections.Generic;
    using Qualalin.Game;
    using static Qualalin.Game.Process;
    using Qualalin.Adv;
    using static Qualalin.Adv.AdvScript.Data;
    using UnityEngine;

    /// <summary>
    /// Serializable save data under GlobalSaveBase; SavePreprocess and LoadPostprocess do nothing
    /// here.
    /// </summary>
    [Serializable]
    public class Adv2Global : GlobalSaveBase
    {

        public Adv2Engine.ScriptInf scriptInf;
        public ScriptEnv scriptEnv;
        public ScriptCmd scriptCmd;


        ///<summary>
        /// 初期化
        ///</summary>
        public Adv2Global()
        {
            // All three parts are created here, before InitData or ValueCopy can run, since both
            // call into them without null checks.
            scriptInf = new Adv2Engine.ScriptInf();
            scriptEnv = new ScriptEnv();
            scriptCmd = new ScriptCmd();
        }
        
        ///<summary>
        /// 初期化前処理
        ///</summary>
        public override void InitData()
        {
            // Resets each part in place; the objects and list sizes set up by the constructor are
            // kept.
            scriptInf.InitData();
            scriptEnv.InitData();
            scriptCmd.InitData();
        }

        ///<summary>
        /// バイナリセーブ前処理
        ///</summary>
        public override void SavePreprocess()
        {
        }

        ///<summary>
        /// バイナリロード後処理
        ///</summary>
        public override void LoadPostprocess(int iMax = 0, int iSize = 0)
        {
        }

        /// <summary>
        /// Delegates to each part's ValueCopy, which writes into this instance's existing objects;
        /// cGbal must be non-null and fully constructed.
        /// </summary>
        public void ValueCopy(Adv2Global cGbal)
        {
            scriptInf.ValueCopy(cGbal.scriptInf);
            scriptEnv.ValueCopy(cGbal.scriptEnv);
            scriptCmd.ValueCopy(cGbal.scriptCmd);
        }

        //---------------------------------------------------------------
        //      ＡＤＶ設定
        //              szScriptName    エントリスクリプト名
        //              szStartLabel    ラベル
        //              iNextMode       終了後のモード
        //      戻り値  なし
        //---------------------------------------------------------------
        public void AdvSetting(string szScriptName, string szStartLabel, Mode eNextMode, bool bXLOAD = false)
        {
            // With bXLOAD true, InitData is skipped, so skip flags, window type and the ScriptCmd
            // logs keep their current values; Clear below still resets the if-depth table and
            // digest either way.
            if (!bXLOAD)
            {
                InitData();
            }

            scriptEnv.Clear();

            // Adds the "SCR_" prefix only when it is missing. Example: "OPEN" becomes "SCR_OPEN",
            // "B2" becomes "SCR_B2", while "SCR_OPEN" is kept as is.
            if ((szStartLabel != "") && !szStartLabel.StartsWith("SCR_", System.StringComparison.Ordinal))
            {
                // The prefix test is ordinal and case-sensitive, so "scr_open" becomes
                // "SCR_scr_open"; an empty label stays empty, and a null label passes the empty
                // check and then throws in StartsWith.
                szStartLabel = "SCR_" + szStartLabel;
            }

            scriptInf.scriptName = szScriptName;
            scriptInf.startLabel = szStartLabel;

            scriptInf.Set(-1, "", "");
            // Written after InitData and Clear, so the requested mode holds whether or not
            // InitData ran.
            scriptEnv.nextMode = eNextMode;
        }

        /// <summary>
        /// Run state of a script: skip permissions, window type, one if-depth value per nesting
        /// level, the mode to switch to at the end, and a digest of the last three message indices.
        /// xif is built with IF_NEST_MAX entries and dgstMsgIdxList with 3, and every later method
        /// writes them by index.
        /// </summary>
        [System.Serializable]
        public class ScriptEnv
        {
            ///<summary>
            /// ADVシーンスキップ可否フラグ
            ///</summary>
            public bool sceneSkipEnable;

            ///<summary>
            /// ADVメッセージスキップ可否フラグ
            ///</summary>
            public bool msgSkipEnable;

            ///<summary>
            /// ADVウインドウ種類
            ///</summary>
            public int windowType;

            ///<summary>
            /// ｉｆ深度値管理
            ///</summary>
            public List<int> xif;

            ///<summary>
            /// ｉｆ深度値限界値
            ///</summary>
            public const int IF_NEST_MAX = 64;

            ///<summary>
            /// 終了後のモード
            ///</summary>
            public Mode nextMode;

            // ダイジェスト
            public bool dgstEnable;                     // ダイジェスト表示中か
            /// <summary>
            /// dgstMsgIdxCnt runs from 0 to 3 and counts the filled slots of dgstMsgIdxList;
            /// DigestEntry never raises it above 3.
            /// </summary>
            public int dgstMsgIdxCnt;                   // ダイジェスト表示メッセージ数
            public List<int> dgstMsgIdxList;            // ダイジェスト表示メッセージINDEX

           /// <summary>
           /// Builds both lists at their fixed sizes filled with zeros; skips are allowed and
           /// digest mode is off until DigestStart.
           /// </summary>
           public ScriptEnv()
            {
                sceneSkipEnable = true;
                msgSkipEnable = true;
                windowType = 0;
                xif = new List<int>(IF_NEST_MAX);
                for (int i = 0; i < IF_NEST_MAX; i++)
                {
                    xif.Add(0);
                }
                nextMode = Mode.Init;
                dgstEnable = false;
                dgstMsgIdxCnt = 0;
                dgstMsgIdxList = new List<int>(3);
                for (int i = 0; i < 3; i++)
                {
                    dgstMsgIdxList.Add(0);
                }
            }

            /// <summary>
            /// Full reset: unlike Clear, it also restores the skip flags, window type and nextMode.
            /// </summary>
            public void InitData()
            {
                sceneSkipEnable = true;
                msgSkipEnable = true;
                windowType = 0;
                for (int i = 0; i < IF_NEST_MAX; i++)
                {
                    xif[i] = 0;
                }
                nextMode = Mode.Init;
                DigestEnd();
            }

            /// <summary>
            /// Copies every field by index into this object's existing lists, so the source needs
            /// at least IF_NEST_MAX if-depth entries and three digest entries, or an
            /// ArgumentOutOfRangeException is thrown.
            /// </summary>
            public virtual void ValueCopy(ScriptEnv cSrcEnv)
            {
                sceneSkipEnable = cSrcEnv.sceneSkipEnable;
                msgSkipEnable = cSrcEnv.msgSkipEnable;
                windowType = cSrcEnv.windowType;
                for (int i = 0; i < IF_NEST_MAX; i++)
                {
                    xif[i] = cSrcEnv.xif[i];
                }
                nextMode = cSrcEnv.nextMode;
                dgstEnable = cSrcEnv.dgstEnable;
                dgstMsgIdxCnt = cSrcEnv.dgstMsgIdxCnt;
                for (int i = 0; i < 3; i++)
                {
                    dgstMsgIdxList[i] = cSrcEnv.dgstMsgIdxList[i];
                }
            }


            //---------------------------
            // ｉｆ深さをクリア
            //---------------------------
            public void Clear()
            {
                // Zeroes the if-depth table and ends digest mode, leaving skip flags, window type
                // and nextMode as they are.
                for (int i = 0; i < IF_NEST_MAX; i++)
                {
                    xif[i] = 0;
                }
                DigestEnd();
            }


            /// <summary>
            /// Shared by DigestStart and DigestEnd: sets the mode and empties the three slots and
            /// the count, so each start begins with no entries.
            /// </summary>
            private void DigestInit(bool bEnable = false)
            {
                dgstEnable = bEnable;
                dgstMsgIdxCnt = 0;
                for (int i = 0; i < 3; i++)
                {
                    dgstMsgIdxList[i] = 0;
                }
            }
            public void DigestStart()
            {
                DigestInit(true);
            }
            public void DigestEnd()
            {
                DigestInit(false);
            }

            /// <param name="iMsgIdx">XLSデータテーブルのMSGINDEX</param>
            public bool DigestEntry(int iMsgIdx)
            {
                // While digest mode is off, every call returns false and records nothing.
                if(dgstEnable)
                {
                    // A message equal to the most recently stored one is ignored; only the last
                    // slot is compared, so 10, 11, 10 stores all three.
                    if (dgstMsgIdxCnt > 0)
                    {
                        int Prevpos = dgstMsgIdxCnt - 1;
                        if (dgstMsgIdxList[Prevpos] == iMsgIdx)
                        {
                            return false;
                        }
                    }

                    // With all three slots full, the oldest is dropped and the new index goes
                    // last, and only this path returns true: after 10, 11, 12, entering 13 leaves
                    // 11, 12, 13 and returns true, while filling the first three slots returns
                    // false.
                    if (dgstMsgIdxCnt >= 3)
                    {
                        for (int i = 0; i < 2; i++)
                        {
                            dgstMsgIdxList[i] = dgstMsgIdxList[i + 1];
                        }
                        dgstMsgIdxList[2] = iMsgIdx;

                        return true;
                    }
                    else
                    {
                        dgstMsgIdxList[dgstMsgIdxCnt] = iMsgIdx;
                        dgstMsgIdxCnt++;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Log of display commands: tween command slots that grow on demand, per-Lucy-type color
        /// and position (lcyintr) and name logs (lcyarg, lcycmd), the single logs sppcmd, bgmcmd
        /// and esecmd, and the list of active effects. The Lucy lists hold LCY_LOG_MAX entries
        /// indexed by (int)Lucy.Type, so a type value outside 0 to 8 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        [Serializable]
        public class ScriptCmd
        {
            ///<summary>
            /// ルーシーの制御ログ基準値
            ///</summary>
            public const int LCY_LOG_MAX = 9;
            /// <summary>
            /// Only the initial capacity of tweencmd; SetTweenCmd and SetTweenPos add slots past it
            /// as needed.
            /// </summary>
            public const int TWEEN_CMD_MAX = 2;

            [SerializeField] private List<TweenCmd> tweencmd;
            [SerializeField] private List<LcyIntr> lcyintr;
            [SerializeField] private List<CmdLog> lcyarg;
            [SerializeField] private List<CmdLog> lcycmd;
            [SerializeField] private CmdLog sppcmd;
            [SerializeField] private CmdLog bgmcmd;
            [SerializeField] private CmdLog esecmd;
            [SerializeField] private List<EffectInfo> efflst;

            /// <summary>
            /// These return the stored objects themselves, so changes made through them change this
            /// log.
            /// </summary>
            public CmdLog SppCmd { get { return sppcmd; }}
            public CmdLog BgmCmd { get { return bgmcmd; }}
            public CmdLog EseCmd { get { return esecmd; }}
            public List<EffectInfo> EffLst { get { return efflst; }}



            ///<summary>
            /// メンバー格納
            ///</summary>
            public ScriptCmd()
            {
                // The three Lucy lists get LCY_LOG_MAX fresh entries each, while tweencmd and
                // efflst start empty.
                tweencmd = new List<TweenCmd>(TWEEN_CMD_MAX);
                lcyintr = new List<LcyIntr>(LCY_LOG_MAX);
                lcyarg = new List<CmdLog>(LCY_LOG_MAX);
                lcycmd = new List<CmdLog>(LCY_LOG_MAX);
                for (int i = 0; i < LCY_LOG_MAX; i++)
                {
                    lcyintr.Add(new LcyIntr());
                    lcyarg.Add(new CmdLog());
                    lcycmd.Add(new CmdLog());
                }
                sppcmd = new CmdLog();
                bgmcmd = new CmdLog();
                esecmd = new CmdLog();
                efflst = new List<EffectInfo>();
            }

            /// <summary>
            /// tweencmd and efflst are emptied, but the Lucy lists keep their nine entries and only
            /// have their values reset.
            /// </summary>
            public void InitData()
            {
                tweencmd.Clear();
                for (int i = 0; i < LCY_LOG_MAX; i++)
                {
                    lcyintr[i].Clear();
                    lcyarg[i].Clear();
                    lcycmd[i].Clear();
                }
                sppcmd.Clear();
                bgmcmd.Clear();
                esecmd.Clear();
                efflst.Clear();
            }
            
            /// <summary>
            /// tweencmd entries are copied into new objects, so none are shared with the source.
            /// The effect list is resized to the source's count before its entries are copied.
            /// </summary>
            public void ValueCopy(ScriptCmd cSrcCmd)
            {
                tweencmd.Clear();
                foreach (var cSrcTween in cSrcCmd.tweencmd)
                {
                    var cTween = new TweenCmd();
                    cTween.ValueCopy(cSrcTween);
                    tweencmd.Add(cTween);
                }

                // Lucy entries are copied slot by slot, relying on both instances having all
                // LCY_LOG_MAX entries.
                for (int i = 0; i < LCY_LOG_MAX; i++)
                {
                    lcyintr[i].ValueCopy(cSrcCmd.lcyintr[i]);
                    lcyarg[i].ValueCopy(cSrcCmd.lcyarg[i]);
                    lcycmd[i].ValueCopy(cSrcCmd.lcycmd[i]);
                }
                sppcmd.ValueCopy(cSrcCmd.sppcmd);
                bgmcmd.ValueCopy(cSrcCmd.bgmcmd);
                esecmd.ValueCopy(cSrcCmd.esecmd);
                // Example: with 5 local effects and 3 in the source, RemoveRange(3, 2) leaves 3;
                // with 1 local and 3 in the source, two new entries are added; then each entry
                // copies its source.
                var iMax = cSrcCmd.efflst.Count;
                if (efflst.Count > iMax)
                {
                    efflst.RemoveRange(iMax, efflst.Count - iMax);
                }
                while (efflst.Count < iMax)
                {
                    efflst.Add(new EffectInfo());
                }
                for (var i = 0; i < iMax; ++i)
                {
                    efflst[i].ValueCopy(cSrcCmd.efflst[i]);
                }
            }

            #region TypeWriteを間に挟む方式の呼出し指定
            /// <summary>
            /// A negative index removes every slot; an index in range resets that slot to pos -1
            /// and an empty command without removing it; a larger index is ignored.
            /// </summary>
            public void ClrTweenCmd(int iIndex)
            {
                if (iIndex < 0)
                {
                    tweencmd.Clear();
                }
                else if (iIndex < tweencmd.Count)
                {
                    tweencmd[iIndex].Clear();
                }
            }
            /// <summary>
            /// Returns null for an index past the end or a slot with no commands; because
            /// SetTweenCmd ends every command with a newline, the split leaves a trailing empty
            /// string, so "A" then "B" give {"A", "B", ""}. A negative index throws.
            /// </summary>
            public string[] GetTweenCmd(int iIndex)
            {
                if (iIndex < tweencmd.Count)
                {
                    return tweencmd[iIndex].GetCmd();
                }
                else
                {
                    return null;
                }
            }
            /// <summary>
            /// Adds empty slots until the index exists, then appends the command plus a newline:
            /// with no slots, index 2 adds three slots and writes to the last.
            /// </summary>
            public void SetTweenCmd(int iIndex, string szCmd)
            {
                var iMax = tweencmd.Count;
                if (iIndex >= iMax)
                {
                    for (var i = iMax; i < iIndex + 1; i++)
                    {
                        tweencmd.Add(new TweenCmd());
                    }
                }
                tweencmd[iIndex].cmd += szCmd + "\n";
            }
            /// <summary>
            /// Grows the list the same way as SetTweenCmd before storing the position.
            /// </summary>
            public void SetTweenPos(int iIndex, float fPos)
            {
                while (iIndex >= tweencmd.Count)
                {
                    tweencmd.Add(new TweenCmd());
                }
                tweencmd[iIndex].pos = fPos;
            }
            /// <summary>
            /// A missing slot reports 0, whereas an existing slot never given a position reports -1
            /// from Clear.
            /// </summary>
            public float GetTweenPos(int iIndex)
            {
                if (iIndex < tweencmd.Count)
                {
                    return tweencmd[iIndex].pos;
                }
                else
                {
                    return 0f;
                }
            }
            #endregion

            #region LcyIntr：ルーシー画像のRGBA
            /// <summary>
            /// Every accessor in this region indexes lcyintr by (int)eType and reads or writes the
            /// one entry for that Lucy type.
            /// </summary>
            public Color GetLcyIntrImageRGBA(Lucy.Type eType)
            {
                return lcyintr[(int)eType].GetImageRGBA();
            }
            public float GetLcyIntrImageRGBAA(Lucy.Type eType)
            {
                return lcyintr[(int)eType].a;
            }
            public float GetLcyIntrImageRGBAR(Lucy.Type eType)
            {
                return lcyintr[(int)eType].r;
            }
            public float GetLcyIntrImageRGBAG(Lucy.Type eType)
            {
                return lcyintr[(int)eType].g;
            }
            public float GetLcyIntrImageRGBAB(Lucy.Type eType)
            {
                return lcyintr[(int)eType].b;
            }
            public Vector2 GetLcyIntrAnchorPos(Lucy.Type eType)
            {
                return lcyintr[(int)eType].GetAnchorPos();
            }
            /// <summary>
            /// Both overloads replace all four channels; SetLcyIntrA changes only alpha, and the
            /// anchor setters only x and y.
            /// </summary>
            public void SetLcyIntrImageRGBA(Lucy.Type eType, Color color)
            {
                lcyintr[(int)eType].r = color.r;
                lcyintr[(int)eType].g = color.g;
                lcyintr[(int)eType].b = color.b;
                lcyintr[(int)eType].a = color.a;
            }
            public void SetLcyIntrImageRGBA(Lucy.Type eType, float fR, float fG, float fB, float fA)
            {
                lcyintr[(int)eType].r = fR;
                lcyintr[(int)eType].g = fG;
                lcyintr[(int)eType].b = fB;
                lcyintr[(int)eType].a = fA;
            }
            public void SetLcyIntrA(Lucy.Type eType, float fA)
            {
                lcyintr[(int)eType].a = fA;
            }
            public void SetLcyIntrAnchorPos(Lucy.Type eType, Vector2 pos)
            {
                lcyintr[(int)eType].x = pos.x;
                lcyintr[(int)eType].y = pos.y;
            }
            public void SetLcyIntrAnchorPos(Lucy.Type eType, float fX, float fY)
            {
                lcyintr[(int)eType].x = fX;
                lcyintr[(int)eType].y = fY;
            }
            #endregion

            #region LcyArg：ルーシーの引数制御込のバックアップ／末尾引数制御の判定
            /// <summary>
            /// lcyarg holds one CmdLog per Lucy type; these methods only forward to the entry for
            /// eType.
            /// </summary>
            public string GetLcyArgSame(Lucy.Type eType)
            {
                return lcyarg[(int)eType].GetSame();
            }
            public string GetLcyArgPopd(Lucy.Type eType)
            {
                return lcyarg[(int)eType].GetPopd();
            }
            /// <summary>
            /// Resolves a name through CmdLog.GetValue, so a name with "_SAME" or "_POPD" is
            /// replaced by the stored value and any other name comes back unchanged.
            /// </summary>
            public string GetLcyArg(Lucy.Type eType, string szDefName)
            {
                return lcyarg[(int)eType].GetValue(szDefName);
            }
            public void SetLcyArg(Lucy.Type eType, string szDefName)
            {
                lcyarg[(int)eType].SetValue(szDefName);
            }
            public void SetLcyArg(Lucy.Type eType, string szDefName, int iDefIndx)
            {
                lcyarg[(int)eType].SetValue(szDefName, iDefIndx);
            }
            #endregion

            #region LcyCmd：ルーシーの引数制御なしのバックアップ／末尾引数制御の判定
            /// <summary>
            /// Same forwarding as the LcyArg region but into the separate lcycmd log, so the two
            /// logs never affect each other.
            /// </summary>
            public string GetLcyCmdSame(Lucy.Type eType)
            {
                return lcycmd[(int)eType].GetSame();
            }
            public string GetLcyCmdPopd(Lucy.Type eType)
            {
                return lcycmd[(int)eType].GetPopd();
            }
            public string GetLcyCmd(Lucy.Type eType, string szDefName)
            {
                return lcycmd[(int)eType].GetValue(szDefName);
            }
            public void SetLcyCmd(Lucy.Type eType, string szDefName)
            {
                lcycmd[(int)eType].SetValue(szDefName);
            }
            public void SetLcyCmd(Lucy.Type eType, string szDefName, int iDefIndx)
            {
                lcycmd[(int)eType].SetValue(szDefName, iDefIndx);
            }
            #endregion

            #region Effect：エフェクトのバックアップ
            /// <summary>
            /// Drops every remembered effect together with its identifier.
            /// </summary>
            public void ClrEffect()
            {
                efflst.Clear();
            }
            /// <summary>
            /// An argument[0] without "_OFF" replaces any entry with the same function and first
            /// argument, so the effect ends up once at the end of the list with the new identifier;
            /// one containing "_OFF" only removes the matching "_ON" entry, for example "FX_OFF"
            /// removes the entry stored as "FX_ON".
            /// </summary>
            public void SetEffect(Message cMessage, uint uiIdentifier = 0)
            {
                string szArg0 = cMessage.argument[0];
                var bType = (szArg0.IndexOf("_OFF") < 0) ? false : true;
                if (bType == false)
                {
                    RemoveEffect(cMessage.function, cMessage.argument[0]);
                    cMessage.argument[0] = szArg0;
                    efflst.Add(new EffectInfo(cMessage, uiIdentifier));
                }
                else
                {
                    // _OFFが指定されてる場合は履歴から削除する
                    RemoveEffect(cMessage.function, cMessage.argument[0]);
                }
            }
            /// <summary>
            /// Maps "_OFF" to "_ON" before matching, removes only the first entry whose function
            /// and first argument match, and reports whether one was found.
            /// </summary>
            public bool RemoveEffect(string szFunction, string szArg0)
            {
                var iRmvIdx = -1;
                szArg0 = szArg0.Replace("_OFF", "_ON");
                var iLstMax = efflst.Count;
                for (var i = 0; i < iLstMax; i++)
                {
                    if ((efflst[i].function == szFunction) &&
                        (efflst[i].argument[0] == szArg0))
                    {
                        iRmvIdx = i;
                        break;
                    }
                }
                if (iRmvIdx > -1)
                {
                    efflst.RemoveAt(iRmvIdx);
                    return true;
                }
                return false;
            }
            /// <summary>
            /// Same matching as RemoveEffect; returns the first match's identifier, or 0 when
            /// nothing matches, which is also the default identifier SetEffect stores.
            /// </summary>
            public uint GetIdentifier(string szFunction, string szArg0)
            {
                szArg0 = szArg0.Replace("_OFF", "_ON");
                var iLstMax = efflst.Count;
                for (var i = 0; i < iLstMax; i++)
                {
                    if ((efflst[i].function == szFunction) &&
                        (efflst[i].argument[0] == szArg0))
                    {
                        return efflst[i].identifier;
                    }
                }
                return 0;
            }
            #endregion


            #region AP専用のコマンド管理
            [Serializable]
            public class TweenCmd
            {
                /// <summary>
                /// pos is -1 after Clear; cmd holds commands each followed by a newline, as written
                /// by SetTweenCmd.
                /// </summary>
                public float pos;
                [TextArea(1, 5)] public string cmd;

                ///<summary>
                /// メンバー格納
                ///</summary>
                public TweenCmd()
                {
                    Clear();
                }

                public void Clear()
                {
                    pos = -1.0f;
                    cmd = "";
                }

                public void ValueCopy(TweenCmd cSrcIntr)
                {
                    pos = cSrcIntr.pos;
                    cmd = cSrcIntr.cmd;
                }

                public float GetPos()
                {
                    return pos;
                }
                /// <summary>
                /// Null or empty command text gives null rather than an empty array.
                /// </summary>
                public string[] GetCmd()
                {
                    if (string.IsNullOrEmpty(cmd))
                    {
                        return null;
                    }
                    return cmd.Split('\n');
                }
            }

            [Serializable]
            public class LcyIntr
            {
                /// <summary>
                /// Color channels and anchor position for one Lucy type; Clear makes it opaque
                /// white at (0, 0).
                /// </summary>
                public float r;     // _RGBA
                public float g;     // _RGBA
                public float b;     // _RGBA
                public float a;     // _RGBA
                public float x;     // _POS
                public float y;     // _POS

                ///<summary>
                /// メンバー格納
                ///</summary>
                public LcyIntr()
                {
                    Clear();
                }

                public void Clear()
                {
                    r = 1.0f;
                    g = 1.0f;
                    b = 1.0f;
                    a = 1.0f;
                    x = 0.0f;
                    y = 0.0f;
                }

                public void ValueCopy(LcyIntr cSrcIntr)
                {
                    r = cSrcIntr.r;
                    g = cSrcIntr.g;
                    b = cSrcIntr.b;
                    a = cSrcIntr.a;
                    x = cSrcIntr.x;
                    y = cSrcIntr.y;
                }

                public Color GetImageRGBA()
                {
                    return new Color(r, g, b, a);
                }
                public Vector2 GetAnchorPos()
                {
                    return new Vector2(x, y);
                }
            }

            [Serializable]
            public class CmdLog
            {
                /// <summary>
                /// popd keeps the last name set through the regular path, while same also follows
                /// "_NON" and "_OFF" names; both start empty.
                /// </summary>
                public string popd;
                public string same;

                ///<summary>
                /// メンバー格納
                ///</summary>
                public CmdLog()
                {
                    Clear();
                }

                public void Clear()
                {
                    popd = "";
                    same = "";
                }
                public void ValueCopy(CmdLog cSrcLog)
                {
                    popd = cSrcLog.popd;
                    same = cSrcLog.same;
                }

                public string GetSame()
                {
                    return same;
                }

                public string GetPopd()
                {
                    return popd;
                }

                /// <summary>
                /// "_SAME" is checked first, so a name containing both tokens returns same; a name
                /// with neither is returned unchanged.
                /// </summary>
                public string GetValue(string szDefName)
                {
                    if (szDefName.Contains("_SAME"))
                    {
                        return same;
                    }
                    if (szDefName.Contains("_POPD"))
                    {
                        return popd;
                    }
                    return szDefName;
                }

                // NON|OFFスタートは_NNN在りで指定する前提、_SAMEはiDefIndxが0以上
                public void SetValue(string szDefName)
                {
                    // iDefIndx=-1は_NNN|_OFF定型
                    if (szDefName.Contains("_NON") ||
                        szDefName.Contains("_OFF"))
                    {
                        // Names containing "_NON" or "_OFF" update only same and leave popd: after
                        // "A_01" then "A_OFF", same is "A_OFF", popd is still "A_01", and
                        // GetValue("X_POPD") returns "A_01".
                        SetValue(szDefName, -1);
                        same = szDefName;
                        return;
                    }
                    SetValue(szDefName, 0);
                }

                public void SetValue(string szDefName, int iDefIndx)
                {
                    // iDefIndx=-1は_NNN|_OFF定型
                    if (iDefIndx == -1)
                    {
                        same = szDefName;
                        return;
                    }

                    // 正規処理
                    same = szDefName;
                    // Any iDefIndx other than -1 reaches here and sets both values, so its number
                    // is otherwise unused.
                    popd = szDefName;
                }
            }

            [Serializable]
            public class EffectInfo
            {
                /// <summary>
                /// function and argument mirror the script message that started the effect;
                /// identifier is the value passed to SetEffect.
                /// </summary>
                public string function;
                public List<string> argument;
                public uint identifier;

                public EffectInfo()
                {
                    argument = new List<string>();
                    Clear();
                }
                /// <summary>
                /// The argument list is copied, so later edits to the message's arguments do not
                /// change the stored effect.
                /// </summary>
                public EffectInfo(Message cMessage, uint uiIdentifier)
                {
                    function = cMessage.function;
                    argument = new List<string>(cMessage.argument);
                    identifier = uiIdentifier;
                }
                /// <summary>
                /// Parses "function#arg0@arg1": "FX#A@B" gives function "FX" and arguments "A" and
                /// "B"; a string with no '#' throws IndexOutOfRangeException at arg[1].
                /// </summary>
                public EffectInfo(string szMsgArg, uint uiIdentifier)
                {
                    var arg = szMsgArg.Split('#');
                    function = arg[0];
                    argument = new List<string>(arg[1].Split('@'));
                    identifier = uiIdentifier;
                }


                /// <summary>
                /// Resets function and arguments in place; identifier is left unchanged.
                /// </summary>
                public void Clear()
                {
                    function = "";
                    argument.Clear();
                }

                /// <summary>
                /// Clears first, so the result holds exactly the source's arguments in a list of
                /// its own rather than appended to old ones.
                /// </summary>
                public void ValueCopy(EffectInfo cSrcInfo)
                {
                    Clear();
                    function = cSrcInfo.function;
                    argument.AddRange(cSrcInfo.argument);
                }

                /// <summary>
                /// Same as ValueCopy, taking function and arguments from a script message.
                /// </summary>
                public void SetValue(Message cMessage)
                {
                    Clear();
                    function = cMessage.function;
                    argument.AddRange(cMessage.argument);
                }
            }
            #endregion

        }
    }
}
