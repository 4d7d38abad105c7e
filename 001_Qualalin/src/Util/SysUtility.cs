/*
 * Static helpers shared by system and game code: a skippable wait coroutine, instantiation with a
 * reset local transform, JSON key/value fragments, rounding up to a unit, and case-insensitive
 * enum parsing.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Qualalin.Util
{
    /// <summary>
    /// システム・ゲーム共用の便利機能
    /// </summary>
    public class SysUtility
    {
        /// <summary>スキップ可能なウエイト</summary>
        public static IEnumerator CoSkipableWait(float waitTime, Action callback = null)
        {
            // ★★★ スキップ判定追加
            var fStartTime = Time.time;
            // The loop ends on a left-button release or once more than waitTime seconds of scaled
            // Time.time have passed; one more frame is then yielded before the callback runs once.
            var bCallback = false;
            while (true)
            {
                // 画面押したら or タイムオーバー
                if (Input.GetMouseButtonUp(0) || Time.time - fStartTime > waitTime)
                {
                    break;
                }
                yield return null;
            }
            yield return null;
            if (!bCallback)
            {
                callback.Call();
                bCallback = true;
            }
        }

        /// <summary>インスタンス生成</summary>
        public static GameObject ObjInstantiate(UnityEngine.Object originalObj, GameObject parentObj, bool bActive = true, string szTag="")
        {
            // The cast requires originalObj to be a GameObject; other objects throw
            // InvalidCastException.
            var obj = (GameObject)UnityEngine.Object.Instantiate(originalObj, Vector3.zero, Quaternion.identity);
            if (parentObj != null)
            {
                obj.transform.SetParent(parentObj.transform);
            }

            // SetParent keeps the world position, so afterwards the local position, rotation and
            // scale are reset to sit at the parent's origin at unit scale.
            ObjInitParameter(obj, originalObj);
            if (szTag != "")
                obj.gameObject.tag = szTag;

            return obj;
        }

        /// <summary>324の初期化</summary>
        public static void ObjInitParameter(GameObject initObj, UnityEngine.Object originalObj = null)
        {
            var rt_o = initObj.gameObject.GetComponent<RectTransform>();
            var rt_s = (originalObj != null) ? ((GameObject)originalObj).gameObject.GetComponent<RectTransform>() : null;
            if (rt_o != null && rt_s != null)
            {
                rt_s.anchoredPosition = rt_s.anchoredPosition;
            }

            initObj.transform.localPosition = Vector3.zero;
            initObj.transform.localRotation = Quaternion.identity;
            initObj.transform.localScale = Vector3.one;
        }

        /// <summary>パフォーマンス向上のための小細工</summary>
        public static void Nothing<T>(T t)
        {
        }

        /// <summary>Serverに渡す文字列変換</summary>
        public static string ToJsonFormat(string szKey, string szValue, bool bEnd = false)
        {
            // With bEnd false a comma is appended for the next pair: ("id","a") gives "id":"a",.
            // Quotes, backslashes and control characters in the value are escaped as \uXXXX.
            string szEscaped = System.Text.RegularExpressions.Regex.Replace(szValue ?? "", "[\"\\\\\\x00-\\x1f]", m => "\\u" + ((int)m.Value[0]).ToString("x4"));
            return "\"" + szKey + "\":\"" + szEscaped + "\"" + ((!bEnd) ? "," : "");
        }
        public static string ToJsonFormat(string szKey, int iValue, bool bEnd = false)
        {
            // Integers are written unquoted: ("n", 5) gives "n":5, with the trailing comma unless
            // bEnd is true.
            return "\"" + szKey + "\":" + iValue + ((!bEnd) ? "," : "");
        }


        /// <summary>iSize以上に最小のiUnitの倍数を計算する。</summary>
        /// <param name="iSize">計算対象になるサイズ</param>
        /// <param name="iUnit">単位サイズ</param>
        public static int bound(int iSize, int iUnit = 16)
        {
            // Adds iUnit - 1 before the integer division: bound(20) = 35 / 16 * 16 = 32, and
            // bound(32) = 32. iUnit must not be 0.
            return ((iSize + (iUnit - 1)) / iUnit) * iUnit;
        }

        /// <summary>enumをstr に置き換える　空文字返し</summary>
        public static bool EnumTryParse<T>(string szStr, out T cResult)
        {
            // Any exception from Enum.Parse, including an unknown name or null input, is caught
            // and reported as false. Numeric strings are also accepted by Enum.Parse.
            try
            {
                //大文字小文字を区別しないオプションを指定
                cResult = (T)Enum.Parse(typeof(T), szStr, true);
                return true;
            }
            catch
            {
                //変換に失敗したら既定値を返す
                cResult = default(T);
                return false;
            }
        }

        public static bool IntTryParse<T>(string szStr, out int iResult)
        {
            try
            {
                // Unboxing to int works for enums whose underlying type is int; other enums fall
                // into the catch and give -1, as failed parses do.
                iResult = (int)Enum.Parse(typeof(T), szStr, true);
                return true;
            }
            catch
            {
                iResult = -1;
                return false;
            }
        }

        public static bool IsBackKey()
        {
            // In Unity, Escape also reports the Android back button.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                return true;
            }
            return false;
        }
    }//class

}//namespace
