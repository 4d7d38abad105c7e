/*
 * Holds the game's fixed counts, none markers and system sound names, and converts names used in
 * scripts into numbers. The string-keyed helpers pass a category code such as "SP" or "BG" through
 * GetEnums to reach a Key/Value list on the running QualalinGame's gamedata, so the game singleton
 * must be loaded before they are called. The generic helpers instead parse against a C# enum T
 * using case-insensitive Enum.Parse. Both families report most misses as -1, an empty string or a
 * member named with "_NON" instead of throwing. Generic calls can still throw when T is not an
 * enum, lacks a _NON member or has a non-int underlying type.
 */
using System;
using System.Collections.Generic;

namespace Qualalin.Game
{
    /// <summary>
    /// 定数クラス.
    /// </summary>
    public static class UsrDef
    {   /// <summary>
        /// 会話最大数.
        /// </summary>
        public const int TALK_MAX_LOK = 0;
        /// <summary>
        /// ミニゲーム最大数.
        /// </summary>
        public const int MINIEG_MAX_LOK = 0;
        /// <summary>
        /// 表情情報最大数.
        /// </summary>
        public const int FACE_MAX_LOK = 69;
        /// <summary>
        /// 立絵情報最大数.
        /// </summary>
        public const int SPLR_MAX_LOK = 1005;
        /// <summary>
        /// バストアップ情報最大数.
        /// </summary>
        public const int BUST_MAX_LOK = 840;
        /// <summary>
        /// テキストファイル最大数.
        /// </summary>
        public const int FILE_MAX_TLK = 0;
        /// <summary>
        /// ミニゲームファイル最大数.
        /// </summary>
        public const int FILE_MAX_MGP = 0;
        /// <summary>
        /// カスタム表情ファイル最大数.
        /// </summary>
        public const int FILE_MAX_FCP = 9;
        /// <summary>
        /// 立ち絵ファイル最大数.
        /// </summary>
        public const int FILE_MAX_SPP = 264;
        /// <summary>
        /// バストアップファイル最大数.
        /// </summary>
        public const int FILE_MAX_BUP = 209;
        /// <summary>
        /// イベント絵ファイル最大数.
        /// </summary>
        public const int FILE_MAX_EGP = 199;
        /// <summary>
        /// 背景絵ファイル最大数.
        /// </summary>
        public const int FILE_MAX_BGP = 562;
        /// <summary>
        /// BGMファイル最大数
        /// </summary>
        public const int FILE_MAX_BGM = 21;
        /// <summary>
        /// 会話中のSEファイル最大数
        /// </summary>
        public const int FILE_MAX_NSE = 94;
        /// <summary>
        /// 演出中のSEファイル最大数
        /// </summary>
        public const int FILE_MAX_ESE = 13;
        /// <summary>
        /// システムSEファイル最大数
        /// </summary>
        public const int FILE_MAX_SSE = 15;
        /// <summary>
        /// 動画ファイル最大数
        /// </summary>
        public const int FILE_MAX_MOV = 4;
        /// <summary>
        /// グローバルフラグ最大数.
        /// </summary>
        public const int FLAG_MAX_GLB = 98;
        /// <summary>
        /// システムフラグ最大数.
        /// </summary>
        public const int FLAG_MAX_SYS = 430;
        /// <summary>
        /// キャラクター設定フラグ最大数.
        /// </summary>
        public const int FLAG_MAX_CCTER = 8;
        /// <summary>
        /// シナリオファイル最大数.
        /// </summary>
        public const int FILE_MAX_SCR = 201;
        
        /// <summary>
        /// These are compile-time constants like the FILE_MAX counts above. C# copies const values
        /// into each caller when it is compiled, so changing one means rebuilding the code that
        /// uses it.
        /// </summary>
        public const int FILE_MAX_VID_MALE = 31;
        public const int FILE_MAX_VID_FEMALE = 5;
        public const int FILE_MAX_DLC = 0;
        /// <summary>
        /// noneを表す定数
        /// </summary>
        public const int ID_NON = -1;
        /// <summary>
        /// シナリオのnoneを表す定数
        /// </summary>
        public const string SC_NON = "";
        /// <summary>
        /// 立絵のnoneを表す定数
        /// </summary>
        public const int SP_NON = -1;
        /// <summary>
        /// バストアップのnoneを表す定数
        /// </summary>
        public const int BU_NON = -1;
        /// <summary>
        /// 表情のnoneを表す定数
        /// </summary>
        public const int FC_NON = -1;
        /// <summary>
        /// 背景のnoneを表す定数
        /// </summary>
        public const int BG_NON = -1;
        /// <summary>
        /// 会話中のSEのnoneを表す定数
        /// </summary>
        public const int NSE_NON = -1;
        /// <summary>
        /// システムのSEのnoneを表す定数
        /// </summary>
        public const int SSE_NON = -1;
        /// <summary>
        /// BGMのnoneを表す定数.
        /// </summary>
        public const int BGM_NON = -1;
        /// <summary>
        /// BGMのoffを表す定数.
        /// </summary>
        public const int BGM_OFF = -1;
        /// <summary>
        /// タイトルのerror
        /// </summary>
        public const string TITLE_BGM = "BGM_00";
        /// <summary>
        /// NAMEのerror
        /// </summary>
        public const string NAME_BGM = "BGM_00";
        /// <summary>
        /// おまけのerror
        /// </summary>
        public const string OMAKE_BGM = "BGM_00";
        /// <summary>
        /// オセロアルバムのerror
        /// </summary>
        public const string OEALB_BGM = "BGM_00";
        /// <summary>
        /// オセロ効果音のerror
        /// </summary>
        public const string OESND_BGM = "BGM_00";
        /// <summary>
        /// オセロイベントのerror
        /// </summary>
        public const string OEEVE_BGM = "BGM_00";
        /// <summary>
        /// フローのerror
        /// </summary>
        public const string FLOW_BGM = "BGM_00";
        /// <summary>
        /// ステータスのerror
        /// </summary>
        public const string STATUS_BGM = "BGM_00";
        /// <summary>
        /// マップのerror
        /// </summary>
        public const string MAP_BGM = "BGM_00";
        /// <summary>
        /// GraphicMgrのESE_NON
        /// </summary>
        public const int ESE_NON = -1;
        /// <summary>
        /// GraphicMgrのESE_OFF
        /// </summary>
        public const int ESE_OFF = -1;
        /// <summary>
        /// システムSE：決定
        /// </summary>
        public const string SE_OK = "SSE_000";
        /// <summary>
        /// システムSE：キャンセル
        /// </summary>
        public const string SE_CANCEL = "SSE_002";
        /// <summary>
        /// システムSE：エラー
        /// </summary>
        public const string SE_ERROR = "SSE_003";
        /// <summary>
        /// システムSE：カーソル移動
        /// </summary>
        public const string SE_CURSOR = "SSE_004";
        /// <summary>
        /// システムSE：タグ左右
        /// </summary>
        public const string SE_TAG_LR = "SSE_005";
        /// <summary>
        /// システムSE：スレ表示
        /// </summary>
        public const string SE_WND_OPEN = "SSE_006";
        /// <summary>
        /// システムSE：スレ移動
        /// </summary>
        public const string SE_WND_MOVE = "SSE_006";
        /// <summary>
        /// システムSE：スレ非表示
        /// </summary>
        public const string SE_WND_CLOSE = "SSE_007";
        /// <summary>
        /// システムSE：分岐
        /// </summary>
        public const string SE_BRANCH = "SSE_008";
        /// <summary>
        /// システムSE：能力解放
        /// </summary>
        public const string SE_ABL_UP = "SSE_009";
        /// <summary>
        /// システムSE：？？？
        /// </summary>
        public const string SE_OK2 = "SSE_001";
        /// <summary>
        /// システムSE：タイトル
        /// </summary>
        public const string SE_TITLE = "SSE_000";
        /// <summary>
        /// システムSE：能力強化成功
        /// </summary>
        public const string SE_ABL_UP2 = "SSE_010";
        /// <summary>
        /// システムSE：能力強化失敗
        /// </summary>
        public const string SE_ABL_DW = "SSE_011";
        /// <summary>
        /// システムSE：能力強化失敗2
        /// </summary>
        public const string SE_ABL_DW2 = "SSE_012";
        /// <summary>
        /// システムSE：章タイトル
        /// </summary>
        public const string SE_CHAP_TITLE = "SSE_013";
        /// <summary>
        /// システムSE：視差エフェクト
        /// </summary>
        public const string SE_EFFECT = "SSE_014";

        /// <summary>
        /// 列挙体用の配列クラス.
        /// </summary>
        [Serializable]
        public struct Enums
        {
            /// <summary>
            /// Key is the name as written in scripts, and Value is its number. Key defaults to
            /// null, so the default instance that List.Find returns on a miss is recognized by a
            /// null or empty Key. An entry whose Key is empty can therefore never be found.
            /// </summary>
            public string Key;
            public int Value;
            /// <summary>
            /// Fills both fields, so an entry built this way is matched by its key in the lookups
            /// below.
            /// </summary>
            public Enums(string szKey, int iValue) { Key = szKey; Value = iValue; }
        }

        /// <summary>
        /// Returns the key it is given for every input, so each caller looks up the same category
        /// it named.
        /// </summary>
        private static string GetUsrDefKey(string szKey, string szScrpt)
        {
            if (szKey == "SC")
            {
                szKey = "SC";
            }

            return szKey;
        }

        /// <summary>
        /// Maps a category code to the matching list on gamedata. Matching is exact and
        /// case-sensitive, so "sp" is not "SP". An unknown code returns a new empty list rather
        /// than null, so callers see Count 0 and report the name as not found.
        /// </summary>
        public static List<Enums> GetEnums(string szKey)
        {
            switch (szKey)
            {
                case "SP": return SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.sp;
                case "BU": return SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.bu;
                case "FC": return SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.fc;
                case "BG": return SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.bg;
                case "EG": return SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.eg;
                case "MG": return SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.mg;
                case "ID": return SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.id;
                case "VID": return SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.vid;
                case "BGM": return SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.bgm;
                case "ESE": return SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.ese;
                case "NSE": return SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.nse;
                case "SSE": return SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.sse;
                case "BSE": return SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.bse;
                case "MOV": return SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.mov;
                case "DEF": return SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.def;
                case "GF": return SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.gf;
                case "SF": return SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.sf;
                case "SC": return SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.sc;
                case "CC": return SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.cc;


                default: return new List<Enums>();
            }
        }

        public static bool EnumTryParse(string szKey, string szStr, out int iRet)
        {
            // An empty name fails. The literal "-1" is accepted as an explicit none and succeeds
            // with -1 without looking at any table.
            if (szStr == "") { iRet = -1; return false; }
            if (szStr == "-1") { iRet = -1; return true; }

            szKey = GetUsrDefKey(szKey, szStr);

            List<Enums> usrList = GetEnums(szKey);

            if (usrList.Count > 0)
            {
                // Find returns the first entry with an exact, case-sensitive key match. For
                // example, with an entry ("A", 3) in the "SP" table, EnumTryParse("SP", "A", out
                // int v) gives v = 3 and true, while "a" gives v = -1 and false.
                Enums usrDef = usrList.Find(x => x.Key == szStr);

                if (!String.IsNullOrEmpty(usrDef.Key))
                {
                    iRet = usrDef.Value;
                    return true;
                }
            }

            iRet = -1;
            return false;
        }

        /// <summary>
        /// Checks that the name exists and returns it unchanged. On a miss it returns the
        /// category's none name, so "BG" with an unknown name gives "BG_NON". Unlike the int
        /// overload, this one gives "" and "-1" no special handling.
        /// </summary>
        public static bool EnumTryParse(string szKey, string szStr, out string szRet)
        {
            szKey = GetUsrDefKey(szKey, szStr);

            List<Enums> usrList = GetEnums(szKey);

            if (usrList.Count > 0 && !String.IsNullOrEmpty(usrList.Find(x => x.Key == szStr).Key))
            {
                szRet = szStr;
                return true;
            }

            szRet = szKey + "_NON";
            return false;
        }

        /// <summary>
        /// Collapses the lookup to a single int. A missing name and the string "-1" both give -1,
        /// so the result cannot tell them apart.
        /// </summary>
        public static int IntParse(string szKey, string szStr)
        {
            int iResult;

            if (!EnumTryParse(szKey, szStr, out iResult))
            {
                iResult = -1;
            }

            return iResult;
        }

        public static bool EnumIsDefine(string szKey, string szValue)
        {
            szKey = GetUsrDefKey(szKey, szValue);
            List<Enums> usrList = GetEnums(szKey);

            // Uses the same exact, case-sensitive key match as EnumTryParse.
            if (usrList.Count > 0 && !String.IsNullOrEmpty(usrList.Find(x => x.Key == szValue).Key))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches on Value instead of the name. The first entry holding that number decides, and
        /// it counts only if its Key is non-empty. An unknown category yields an empty table and so
        /// false.
        /// </summary>
        public static bool EnumIsDefine(string szKey, int iValue)
        {
            List<Enums> usrList = GetEnums(szKey);

            if (usrList.Count > 0 && !String.IsNullOrEmpty(usrList.Find(x => x.Value == iValue).Key))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 列挙体をパースして、 ? 演算子で結果を返す.
        /// </summary>
        public static bool EnumTryParse<T>(string szStr, out T cResult)
        {
            Type type = typeof(T);

            try
            {
                // Enum.Parse ignores case here and also accepts numeric strings, even when no
                // member has that value.
                cResult = (T)Enum.Parse(typeof(T), szStr, true);

                // A member whose name ends in "NON" counts as a failure, even though cResult still
                // holds that member.
                if (cResult.ToString().EndsWith("NON"))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                // On a null or unknown name, this falls back to the type name plus "_NON", for
                // example Foo_NON for an enum Foo. If T lacks that member or is not an enum, this
                // parse throws out of the method.
                cResult = (T)Enum.Parse(typeof(T), type.Name + "_NON", true);
                return false;
            }
        }

        /// <summary>
        /// 列挙体をパースして、 ? 演算子で結果を返す.
        /// </summary>
        public static T EnumParse<T>(string szStr)
        {
            Type type = typeof(T);

            try
            {
                // Uses the same fallback as EnumTryParse<T> but has no NON check, so a parsed none
                // member comes back as an ordinary value.
                return (T)Enum.Parse(typeof(T), szStr, true);
            }
            catch
            {
                return (T)Enum.Parse(typeof(T), type.Name + "_NON", true);
            }
        }

        /// <summary>
        /// 列挙体をパースして、 ? 演算子で結果を返す.
        /// </summary>
        public static bool IntTryParse<T>(string szStr, out int iResult)
        {
            try
            {
                // Unboxing to int requires T's underlying type to be int. Any other type throws
                // InvalidCastException, which the catch turns into -1.
                iResult = (int)Enum.Parse(typeof(T), szStr, true);

                // Negative members count as failures: a member defined as -1 gives iResult -1 and
                // false.
                if (iResult < 0)
                {
                    return false;
                }
                else { return true; }
            }
            catch
            {
                iResult = -1;
                return false;
            }
        }

        /// <summary>
        /// 列挙体をパースして、 ? 演算子で結果を返す.
        /// </summary>
        public static int IntParse<T>(string szStr)
        {
            try
            {
                // Unlike IntTryParse<T>, negative members are returned unchanged. Only a parse or
                // cast failure yields -1.
                return (int)Enum.Parse(typeof(T), szStr, true);
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// 列挙体をパースして、 ? 演算子で結果を返す.
        /// </summary>
        public static bool StrTryParse<T>(int iIndex, out string szResult)
        {
            try
            {
                // For a value with no member in a non-Flags enum, ToString gives its digits (7
                // gives "7"), so this succeeds for any int. The catch handles the case where T is
                // not an enum.
                szResult = Enum.ToObject(typeof(T), iIndex).ToString();

                if (string.IsNullOrEmpty(szResult))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                szResult = "";
                return false;
            }
        }

        /// <summary>
        /// 列挙体をパースして、 ? 演算子で結果を返す.
        /// </summary>
        public static string StrParse<T>(int iIndex)
        {
            try
            {
                // Performs the same conversion as StrTryParse<T>, with "" as the failure value.
                return Enum.ToObject(typeof(T), iIndex).ToString();
            }
            catch
            {
                return "";
            }
        }

        public static bool EnumIsDefine<T>(T eValue)
        {
            // Because of &&, the int unbox runs only for defined values. It throws
            // InvalidCastException, which is not caught, when T's underlying type is not int.
            // Negative members such as a -1 none are reported as undefined.
            if (Enum.IsDefined(typeof(T), eValue) && (int)(object)eValue > -1)
            {
                return true;
            }
            return false;
        }
    }
}
