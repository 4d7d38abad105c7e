using System;
using UnityEngine;
using Qualalin.Game;

namespace Qualalin.Adv2
{
    public class Adv2Enum
    {
        /// <summary>
        /// The numeric values are script command codes. Inserting or reordering entries shifts
        /// every later code and breaks existing compiled scripts.
        /// </summary>
        public enum Cmd
        {
            XNOP = 0x0000,  //0x0000 (0) None
            XBR,            //0x0001 (1) Branch
            XEOS,           //0x0002 (2) End Of Script
            XOMKEOS,        //0x0003 (3) Over Mark O.K EOS
            XBTNWAI,        //0x0004 (4) Button Wait
            XWAI,           //0x0005 (5) Wait()
            XCLR,           //0x0006 (6) Clear()
            XWCR,           //0x0007 (7) Wait Clear()
            XWTM,           //0x0008 (8) Time() For Auto
            XWXA,           //0x0009 (9) Random
            XWXB,           //0x000a (10)
            XMSGN,          //0x000b (11)
            XMESS,          //0x000c (12)
            MSTD,           //0x000d (13)
            MRND,           //0x000e (14)
            XMON,           //0x000f (15)
            XMOF,           //0x0010 (16)
            XSON,           //0x0011 (17)
            XSOF,           //0x0012 (18)
            XSTR,           //0x0013 (19) String Message
            XLOAD,          //0x0014 (20) Read() Text File
            XAUTOSAVE_SCENE, //0x0015 (21) Save Scene Start/End
            XBGTEXT,        //0x0016 (22) BG Color
            XCCTER,         //0x0017 (23) Character Trust Value
            XABL,           //0x0018 (24) Bgm Blk
            GABL,           //0x0019 (25) Bgm Blk
            CABL,           //0x001a (26) Bgm Blk
            GODR,           //0x001b (27) Go To Order
            GTRSID,         //0x001c (28) Reset Block Case ID
            XIF,            //0x001d (29) Conditional Branch If
            XELSEIF,        //0x001e (30) Conditional Branch Else
            XELSE,          //0x001f (31) Conditional Branch Else
            XENDIF,         //0x0020 (32) Conditional Branch End
            XFADE,          //0x0021 (33) Fade Out/In
            XFTS,           //0x0022 (34) Fade Out Start
            XFIN,           //0x0023 (35) Fade In
            XFOT,           //0x0024 (36) Fade Out
            XFED,           //0x0025 (37) Fade End
            XWIN,           //0x0026 (38) Flush In/Out
            XWOT,           //0x0027 (39) Flush Out
            XLCYINIT,       //0x0028 (40) Live Cycle
            XLCYLOAD,       //0x0029 (41) Live Cycle
            XLCYFADE,       //0x002a (42) Live Cycle
            XLCYFIND,       //0x002b (43) Live Cycle
            XLCYFLAG,       //0x002c (44) Live Cycle
            XLCYDRAW,       //0x002d (45) Live Cycle
            XPATIEX,        //0x002e (46) Collapse Ex
            XPATI,          //0x002f (47) Collapse
            XPAKU,          //0x0030 (48) Eating
            XSAID,          //0x0031 (49) LipSync Anime
            XSOB,           //0x0032 (50) Audio-Sync Begin
            XSOE,           //0x0033 (51) Audio-Sync End
            XLSB,           //0x0034 (52) LipSync Start
            XLSE,           //0x0035 (53) LipSync End
            XBOB,           //0x0036 (54) Bustup On Begin
            XBOE,           //0x0037 (55) Bustup On End
            XBOBL,          //0x0038 (56) Bustup On Motion End
            XBOEL,          //0x0039 (57) Bustup On Motion End
            XEMOTE_SET,     //0x003a (58) Emotion
            XEMOTE_RUN,     //0x003b (59) Emotion
            XEMOTE_WAI,     //0x003c (60) Emotion
            XSPEFFECT,      //0x003d (61) Sp Effect Script Name
            SBGM,           //0x003e (62) Arg Bgm
            SNSE,           //0x003f (63) Arg Nse
            SXA,            //0x0040 (64) Arg Xa
            SESE,           //0x0041 (65) Arg Ese
            SMEM,           //0x0042 (66) Arg memory [memory No.] [Y/N]
            XHERO,          //0x0043 (67) Hero Name Init Op[0]
            GON,            //0x0044 (68) [*] Byte Operand [*]-->[GSS] or [GSG} or [GNS] or [GNG}
            GSS,            //0x0045 (69) Get SceneID Setting
            GSG,            //0x0046 (70) Get SceneID Setting by Flag
            GNS,            //0x0047 (71) Get Nextsc Setting
            GNG,            //0x0048 (72) Get Nextsc Setting by Flag
            PSF,            //0x0049 (73) Put SceneID Setting by Flag
            PGF,            //0x004a (74) Put Nextsc Setting by Flag
            GSH,            //0x004b (75) Get SceneID Setting by History
            GNH,            //0x004c (76) Get Nextsc, Block Setting by History
            FSS,            //0x004d (77) Get fcdat_sc Setting
            FSG,            //0x004e (78) Get fcdat_sc Setting by Flag
            FCS,            //0x004f (79) Get fcdat_scrid
            FCG,            //0x0050 (80) Get fcdat_scrid by Flag
            GRND,           //0x0051 (81) Random Get
            GPERND,         //0x0052 (82) Persnal Random Get
            XEOB,           //0x0053 (83) Music Sync Start
            XEOE,           //0x0054 (84) Music Sync End
            XCAMERAPLAY_BEG, //0x0055 (85) Camera Play Start
            XCAMERAPLAY_WAI, //0x0056 (86) Camera Play Wait
            XTWEEN,         //0x0057 (87) Tween Command
            XTWEEN_INIT,    //0x0058 (88) Tween Command
            XTWEEN_PLAY,    //0x0059 (89) Tween Command
            XTWEEN_WAIT,    //0x005a (90) Tween Command
            XTWEEN_SET_APOS, //0x005b (91) Tween Command
            XTWEEN_APOS,    //0x005c (92) Tween Command
            XTWEEN_SET_RGBA, //0x005d (93) Tween Command
            XTWEEN_RGBA,    //0x005e (94) Tween Command
            XEXT,           //0x005f (95) Save DigestID
            XNXT,           //0x0060 (96) Save Nexsc
            XPLACE,         //0x0061 (97) Save Place
            XCMNT,          //0x0062 (98) Comment
            XDGST,          //0x0063 (99) Digest
            XPUSHCLS,       //0x0064 (100) Push Close Scene
            XCERA,          //0x0065 (101) Manga
            XNCPT,          //0x0066 (102) Concept
            XCTAK,          //0x0067 (103) Challenge Mark
            XHEND,          //0x0068 (104) Success Ending
            XHCMP,          //0x0069 (105) Failed Ending
            GMAINID,        //0x006a (106) Mainchara ID
            GTALKID,        //0x006b (107) Target ID
            GPRGRS,         //0x006c (108) Mainchara Progression
            GTALKCNT,       //0x006d (109) Talk Count
            XSLASH,         //0x006e (110) Skip Cursor
            XCHAPINTRO,     //0x006f (111) Chapter Intro 
        };

        public enum BranchDispChk
        {
            NONE,
            CALC,
        };

        public enum Ccter
        {
            EQU,
            MNS,
            PLS
        };

        public enum FadeTime
        {
            SLW,
            STD,
            FST,
            FTR,
            MAX,
        };

        public enum AdvSame
        {
            BGM_SAME = 0,
            ESE_SAME,
            FC_SAME,
            BG_SAME,
            BU_SAME,
            SP_L_SAME,
            SP_R_SAME,
            SP_C_SAME,
            SP_SAME,
        };
        public enum AdvPopd
        {
            BGM_POPD = 0,
            ESE_POPD,
            FC_POPD,
            BG_POPD,
            BU_POPD,
            SP_L_POPD,
            SP_R_POPD,
            SP_C_POPD,
            SP_POPD,
        };

        /// <summary>
        /// RET値(adv2_config.h adv2_dvd.h)
        /// </summary>
        public enum AdvRet
        {
            NO = 0,
            OK,
            NG,
            DO,
        };

        public enum AdvScroll
        {
            LEFT = 0,
            RIGHT,
            TOP,
            BOTTOM,
        };

        // adv_sc_data_if_kind_typ(adv2_pck.h)
        public enum IfType
        {
            C_SC,
            C_BLK,
            C_GF,
            C_EXT,
            C_GH,
            C_SF,
            C_TRUST,
            C_CCTER,
            C_BIRTH,
            C_PROF,
            C_SEL,
            C_PLACE,
            C_DISS,
            C_DAY,
            C_MONTH,
            C_MONEY,
            C_STUDY,
            C_EVENT,
            C_LOVESTS,
            C_DATE,
            C_DAYS,
            C_SEASON,
            C_SH,
            C_WH,
            C_BKVAL,
            C_LOVE,
            C_COMPBK,
            C_CHRTR,
            C_INTER,
            C_HISTORY,
            C_PROG,
            C_MSN,
            C_TALK,
            C_FEEL,
            C_COUP,
            C_SCOMK,
            C_PGOMK
        };

        // adv_sc_data_in_kind_typ(adv2_pck.h)
        public enum Operand
        {
            C_AND,
            C_OR,
            C_END,
            C_LT,
            C_LTE,
            C_EQU,
            C_NEQ,
            C_GT,
            C_GTE,
            C_FALSE,
            C_TRUE,
        };

        // adv_sc_data_ext_kind_typ(adv2_pck.h)
        public enum Dgst
        {
            NON = 0,
            FIN,
            FOT
        };

        // adv_sc_data_nxt_kind_typ(adv2_pck.h)
        public enum Godr
        {
            TYPE_ALL = 0,
            TYPE_EXT,
            TYPE_NXT,
            _1ST,
            _2ND,
            _3RD,
            _4TH,
            _LOW
        };

        // RAM_AdvRunTaskID(adv2_main.h)
        public enum RunMode
        {
            None = 0,
            Cmnd,
            Log,
            Menu,
            QLoad,
        };

        public enum ExecType
        {
            Adventure = 0,
            Replay,
        };

        private enum EnumNum
        {
            ENUM = 0,
            NUM,
            MAX,
        };

        /// <summary>
        /// Accepts a qualified name and parses only the text after the last dot. For example,
        /// "Cmd.XBR" is parsed as "XBR". A name without a dot is parsed whole.
        /// </summary>
        public static bool IntTryParse<T>(string szStr, out int iResult)
        {
            int iAryIdx = 1;
            string szParseStr = szStr;
            string[] aszEnumNumNane = szStr.Split('.');
            if (aszEnumNumNane.Length >= 2)
            {
                iAryIdx = aszEnumNumNane.Length - 1;
                szParseStr = aszEnumNumNane[iAryIdx];
            }

            if (UsrDef.IntTryParse<T>(szParseStr, out iResult))
                return true;
            else
                return false;
        }
        /// <summary>
        /// Uses the same last-segment rule as IntTryParse, but yields the enum value itself.
        /// </summary>
        public static bool EnumTryParse<T>(string szStr, out T iResult)
        {
            int iAryIdx = 1;
            string szParseStr = szStr;
            string[] aszEnumNumNane = szStr.Split('.');
            if (aszEnumNumNane.Length >= 2)
            {
                iAryIdx = aszEnumNumNane.Length - 1;
                szParseStr = aszEnumNumNane[iAryIdx];
            }

            if (UsrDef.EnumTryParse<T>(szParseStr, out iResult))
                return true;
            else
                return false;
        }


    }

    public class Adv2
    {
        /// <summary>
        /// Valid script numbers run from 0 to 200. The seen-message and seen-block lookups reject
        /// any other number.
        /// </summary>
        public const int SCRIPT_MAX = 201;    // アドベンチャーで扱えるスクリプト(SCENENO)の最大数

        /// <summary>
        /// The key settings are bit masks tested against an input word. Several masks share a
        /// value, such as MSG_SKIP and MSG_VIEWED_SKIP (0x200), or MSG_FORCE_SKIP, SKIP_TYPE and
        /// BTNHELP_OFF (0x100), so the screen in use decides which meaning applies.
        /// </summary>
        public const uint KEYCFG_DIRECTIONAL_KEY = 0x0000f000;     // 十字キー
        public const uint KEYCFG_MSG_NEXT = 0x00000001;     // 次合図
        public const uint KEYCFG_MSG_AUTO = 0x00000008;     // オート
        public const uint KEYCFG_MSG_SKIP = 0x00000200;     // スキップ（スキップ属性が付いている場合のみ，スキップ）
        public const uint KEYCFG_MSG_FORCE_SKIP = 0x00000100;     // おすすめスキップ（スキップ属性に関わらず，スキップ）
        public const uint KEYCFG_MSG_VIEWED_SKIP = 0x00000200;     // 見たところスキップ（スキップ属性に関わらず見たところ，スキップ）
        public const uint KEYCFG_SKIP_TYPE = 0x00000100;     // おすすめスキップ

        public const uint KEYCFG_WINDOW_OFF = 0x20000000;     // テキストウィンドウ消し
        public const uint KEYCFG_BTNHELP_OFF = 0x00000100;     // ボタンヘルプ消し

        public const uint KEYCFG_LOG_OPEN = 0x00000004;     // ログ
        public const uint KEYCFG_MENU_OPEN = 0x40000000;     // メニュー

        public const uint KEYCFG_DICT_OPEN = 0x00000800;     // 辞書
        public const uint KEYCFG_QUI_SAVE = 0x00000040;     // クイックセーブ
        public const uint KEYCFG_QUI_LOAD = 0x00000080;     // クイックロード

        public const uint KEYCFG_BRANCH_FIRST = 0x0000f001;     // 分岐
        public const uint KEYCFG_BRANCH_OK = 0x00000001;     // 分岐OK
        public const uint KEYCFG_BRANCH_PREP = 0x00002000;     // 分岐下段前
        public const uint KEYCFG_BRANCH_NEXT = 0x00008000;     // 分岐下段

        public const uint KEYCFG_LOG_VOICE = 0x80000000; // ログボイス

        public const uint KEYCFG_LOG_JUMP = 0x00000001;     // ジャンプ
        public const uint KEYCFG_LOG_CANCEL = 0x00000002;     // キャンセル
        public const uint KEYCFG_LOG_LIST_TOP = 0x00000040;     // リスト先頭
        public const uint KEYCFG_LOG_LIST_BOTTOM = 0x00000080;     // リスト末尾

        /// <summary>
        /// These are sound cue names. Several actions deliberately share the same cue.
        /// </summary>
        public const string SE_LOG_OPEN = "SSE_000";
        public const string SE_LOG_OK = "SSE_000";
        public const string SE_LOG_CURSOR = "SSE_000";

        public const string SE_MENU_OPEN = "SSE_006";
        public const string SE_QUICK_SAVE = "SSE_006";
        public const string SE_QUICK_LOAD = "SSE_000";
        public const string SE_AUTO_SAVE = "SSE_006";

        public const string SE_BRANCH_OPEN = "SSE_008";
        public const string SE_BRANCH_FIRST = "SSE_004";
        public const string SE_BRANCH_OK = "SSE_001";
        public const string SE_BRANCH_CURSOR = "SSE_004";

        /// <summary>
        /// Maps a script number and message index to a slot in the flat seen-message bit set.
        /// Scripts occupy consecutive ranges that start at their offset. Returns -1 and logs an
        /// error on any out-of-range input.
        /// </summary>
        public static int GetTxtmsgsIndex(int iScrpt, int iMsgIdx)
        {
            if (iScrpt < 0 || SCRIPT_MAX <= iScrpt)
            {
                Debug.LogError("AdvSystemData.GetTxtmsgsIndex(" + iScrpt + ", " + iMsgIdx + ")::scrpt is over " + SCRIPT_MAX);
                return (-1);
            }
            var iOfs = QualalinGame.Instance.appGameData.scInf.GetTxtMsgOfs(iScrpt);
            var iMax = QualalinGame.Instance.appGameData.scInf.GetTxtMsgMax(iScrpt);

            if (iMsgIdx < 0 || iMax <= iMsgIdx)
            {
                Debug.LogError("AdvSystemData.GetTxtmsgsIndex(" + iScrpt + ", " + iMsgIdx + ")::message index is over " + iMax);
                return (-1);
            }

            // The bit set holds 2500 * 9 * 3 = 67500 entries. The whole range of the script must
            // fit, not only the requested index.
            if ((iOfs + iMax) > (2500 * 9 * 3))
            {
                Debug.LogError("AdvSystemData.GetTxtmsgsIndex(" + iScrpt + ", " + iMsgIdx + ")::buffer is over " + (2500 * 9 * 3));
                return (-1);
            }

            return iOfs + iMsgIdx;
        }

        /// <summary>
        /// Invalid indexes are logged and then ignored, so nothing is marked.
        /// </summary>
        public static void SetTxtmsgs(int iScrpt, int iMsgIdx)
        {
            int idx = GetTxtmsgsIndex(iScrpt, iMsgIdx);
            if (0 <= idx)
            {
                QualalinGame.Instance.penv.txtmsgs.Set(idx);
            }
        }

        /// <summary>
        /// An invalid index reads as "not seen".
        /// </summary>
        public static bool GetTxtmsgs(int iScrpt, int iMsgIdx)
        {
            int idx = GetTxtmsgsIndex(iScrpt, iMsgIdx);
            if (0 <= idx && QualalinGame.Instance.penv.txtmsgs.Get(idx))
            { return (true); }

            return (false);
        }

        /// <summary>
        /// Same mapping as GetTxtmsgsIndex, but for script blocks, using the block offset and count
        /// of each script.
        /// </summary>
        public static int GetScrblksIndex(int iScrpt, int iLblIndx)
        {
            if (iScrpt < 0 || SCRIPT_MAX <= iScrpt)
            {
                Debug.LogError("AdvSystemData.GetScrblksIndex(" + iScrpt + ", " + iLblIndx + ")::scrpt is over " + SCRIPT_MAX);
                return (-1);
            }
            var iOfs = QualalinGame.Instance.appGameData.scInf.GetScrBlkOfs(iScrpt);
            var iMax = QualalinGame.Instance.appGameData.scInf.GetScrBlkMax(iScrpt);

            if (iLblIndx < 0 || iMax <= iLblIndx)
            {
                Debug.LogError("AdvSystemData.GetScrblksIndex(" + iScrpt + ", " + iLblIndx + ")::message index is over " + iMax);
                return (-1);
            }

            // The block bit set holds 250 * 9 * 3 = 6750 entries.
            if ((iOfs + iMax) > (250 * 9 * 3))
            {
                Debug.LogError("AdvSystemData.GetScrblksIndex(" + iScrpt + ", " + iLblIndx + ")::buffer is over " + (250 * 9 * 3));
                return (-1);
            }

            return iOfs + iLblIndx;
        }

        /// <summary>
        /// Invalid indexes are logged and then ignored.
        /// </summary>
        public static void SetScrblks(int iScrpt, int iLblIndx)
        {
            int idx = GetScrblksIndex(iScrpt, iLblIndx);
            if (0 <= idx)
            {
                QualalinGame.Instance.penv.scrblks.Set(idx);
            }
        }

        /// <summary>
        /// An invalid index reads as "not seen".
        /// </summary>
        public static bool GetScrblks(int iScrpt, int iLblIndx)
        {
            int idx = GetScrblksIndex(iScrpt, iLblIndx);
            if (0 <= idx && QualalinGame.Instance.penv.scrblks.Get(idx))
            { return (true); }

            return (false);
        }
    }

}
