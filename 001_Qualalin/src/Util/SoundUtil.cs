/*
 * Static front end to the sound library. Each nested SoundUtilBase wraps one AdxcsPlayer channel
 * and forwards Play, Stop and IsPlaying to QualalinLib.Instance.adxcs.HN for that channel, doing
 * nothing when the library instance is absent; six static instances name the channels. Before VOI
 * plays, the voice helpers filter the names and pass a character voice ID through CheckVID, which
 * reads the player's per-character output and volume options. SysVoiPlay keeps the last played
 * name in shared static state, so its random picks avoid repeating it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Qualalin.Game;
using Qualalin.Lib;
using Qualalin.Util;

namespace Qualalin.Util
{
    /// <summary>
	/// サウンド再生
	/// </summary>
	public class SoundUtil
    {
        /// <summary>全停止 引数指定(今表示中の呼び出し元などで使用 ADV等の null チェック済みに書くこと)</summary>
        public static void StopAll(bool ignoresReleaseTime = false)
        {
            if (QualalinLib.Instance != null)
            {
                QualalinLib.Instance.adxcs.StopAll(ignoresReleaseTime);
            }
        }

        /// <summary>ADV再生チェック</summary>
        public static bool AdvIsPlaying()
        {
            // ADV sound counts as playing when either the NSE or the VOI channel is playing.
            if (Nse.IsPlaying())
                return true;

            if (Voi.IsPlaying())
                return true;

            return false;
        }

        /// <summary>ADV全停止</summary>
        public static void AdvStopAll()
        {
            Nse.Stop();
            Voi.Stop();
        }


        /// <summary>ADV ボイス再生</summary>
        public static bool AdvVoiPlay(string szVid, string szName)
        {
            // Empty names, integer names and voices whose character check fails all return false
            // without playing.
            if (szName == "") return false;

            //LipSync Tr用のパラメータ再生の場合は無視
            int iValue;
            if (Int32.TryParse(szName, out iValue) == true) return false;

            if (CheckVID(szVid) != true) return false;

            return Voi.Play(szName);
        }

        private static readonly string[] cidstr = {
            "KON", "HIJ", "OKI", "KEI", "NAG", "SAI",
            "HAR", "TOD", "YAM", "RYO", "SER", "INO",
            "SHI", "TAK", "OIS", "ITO", "TAI", "HAT"
            };

        /// <summary>
        /// Accepts the ID with or without the "VID_" prefix, so "KON" and "VID_KON" are checked
        /// alike. The parsed value must lie from 0 to OP_CHR_MAX-1 because it indexes the option
        /// arrays. An unparseable ID, output switched off or volume 0 rejects the voice.
        /// </summary>
        public static bool CheckVID(string szVid)
        {
            //ボイス再生チェック
            if (szVid.StartsWith("VID_") != true)
            {
                szVid = "VID_" + szVid;
            }
            int vp;
            if (!UsrDef.EnumTryParse("VID", szVid, out vp)) return false;
            if (vp < 0 || Options.OP_CHR_MAX <= vp) return false;  //制定外の値
            if (QualalinGame.Instance.penv.options.ChrOutput[vp] == false) return false;  //出力設定されていない
            if (QualalinGame.Instance.penv.options.ChrVolume[vp] <= 0) return false;        //再生音量が0以下

            return true;
        }

        private static string GetRenkaVidStr(string szName)
        {
            // Takes the first three characters as a character code, so names shorter than three
            // characters make Substring throw. For example, "KON_0001" gives "VID_KON", and a
            // prefix not in cidstr gives "VID_ELSE".
            string tmpid = szName.Substring(0, 3);
            //キャラの場合は、VID_○○○に変換
            if (Array.Exists(cidstr, x => x == tmpid) == true)
            {
                return "VID_" + tmpid;
            }

            return "VID_ELSE";
        }

        /// <summary>ボイス再生</summary>
        public static bool VoiPlay(string szName)
        {
            if (szName == "") return false;

            //LipSync Tr用のパラメータ再生の場合は無視
            int iValue;
            if (Int32.TryParse(szName, out iValue) == true) return false;

            if (CheckVID(GetRenkaVidStr(szName)) != true) return false;

            return Voi.Play(szName);
        }


        private static string svoplayfile = "";

        /// <summary>ボイス再生(ランダム再生) 選択肢の時など</summary>
        public static bool SysVoiPlay(string szVid, string[] szNames)
        {
            if (szNames == null) return false;
            var iMax = szNames.Length;
            for (var i = 0; i < iMax; ++i)
            {
                // A single empty or integer name anywhere in the array rejects the whole call.
                if (szNames[i] == "") return false;

                //LipSync Tr用のパラメータ再生の場合は無視
                int iValue;
                if (Int32.TryParse(szNames[i], out iValue) == true) return false;
            }

            var iPlayIndex = 0;
            // With more than one name, the previous pick is excluded: for {a, b, c} after b, the
            // choice is between indices 0 and 2. A single name always plays index 0.
            if (iMax > 1)
            {
                //前回と違うファイル名を再生
                var listValue = new List<int>();
                if (svoplayfile != "")
                {
                    for (var i = 0; i < iMax; ++i)
                    {
                        if (svoplayfile != szNames[i])
                        {
                            listValue.Add(i);
                        }
                    }
                    iPlayIndex = listValue[UnityEngine.Random.Range(0, listValue.Count)];
                }
                else
                {
                    iPlayIndex = UnityEngine.Random.Range(0, iMax);
                }
            }

            return SysVoiPlay(szVid, szNames[iPlayIndex]);
        }

        /// <summary>ボイス再生</summary>
        public static bool SysVoiPlay(string szVid, string szName)
        {
            var vid = szVid;
            if (szName == "") return false;

            //キャラ切り出し
            if (szVid == "")
            {
                var tmpname = szName.Split('_');
                vid = "VID_" + tmpname[0].ToUpper();
            }

            // Recorded before the check, so a rejected voice still counts as the last one for the
            // random pick.
            svoplayfile = szName;

            if (CheckVID(vid) != true) return false;

            return Voi.Play(svoplayfile);
        }

        //SSE 音しかキャンセルできない時用
        public static System.Collections.IEnumerator CoSysVoiWait(uint uiCancelBtn, float fWaitTime = 0)
        {
            bool bLoop = true;
            var ftime = 0f;
            while (bLoop)
            {
                // Always yields at least one frame before checking.
                yield return null;

                // Pressing the given button stops the voice and ends the wait at once.
                if (Qualalin.Lib.Joycon.Button.GetTrigger(0, uiCancelBtn))
                {
                    Voi.Stop();
                    bLoop = false;
                }
                else
                {
                    // Once fWaitTime has passed, ftime is pinned at it and the loop ends as soon
                    // as the VOI channel is idle; with fWaitTime 0, that is the first idle frame.
                    ftime += Time.deltaTime;
                    if (ftime >= fWaitTime)
                    {
                        ftime = fWaitTime;
                        if (Voi.IsPlaying() == false)
                        {
                            bLoop = false;
                        }
                    }
                }
            }
        }


        //システム音 SEの再生
        public static bool SseClickOk()
        {
            return Sse.Play("SSE_000");
        }
        public static bool SseClickNg()
        {
            return Sse.Play("SSE_002");
        }




        /// <summary>
        /// Per-channel wrapper; the channel enum is cast to int to index HN, so each value must be
        /// a valid index into that array.
        /// </summary>
        public class SoundUtilBase
        {
            private AdxcsPlayer.SourceType sourceType;

            public SoundUtilBase(AdxcsPlayer.SourceType eSourceType)
            {
                sourceType = eSourceType;
            }

            public virtual bool Play(string szName)
            {
                if (QualalinLib.Instance != null)
                {
                    // For BGM the name must parse as a BGM enum value or nothing plays;
                    // non-negative values are stored in penv.sndbgms before playback.
                    if (sourceType == AdxcsPlayer.SourceType.BGM)
                    {
                        int iValue;
                        if (!UsrDef.EnumTryParse("BGM", szName, out iValue)) return false;

                        if (0 <= iValue)
                            QualalinGame.Instance.penv.sndbgms.Set(iValue);
                    }
                    return QualalinLib.Instance.adxcs.HN[(int)sourceType].Play(szName);
                }
                return false;
            }
            public virtual void Stop(bool ignoresReleaseTime = false)
            {
                if (QualalinLib.Instance != null)
                {
                    QualalinLib.Instance.adxcs.HN[(int)sourceType].Stop(ignoresReleaseTime);
                }
            }
            public virtual bool IsPlaying()
            {
                if (QualalinLib.Instance != null)
                {
                    return QualalinLib.Instance.adxcs.HN[(int)sourceType].IsPlaying();
                }
                return false;
            }
        }

        public static SoundUtilBase Bgm = new SoundUtilBase(AdxcsPlayer.SourceType.BGM);
        public static SoundUtilBase Ese = new SoundUtilBase(AdxcsPlayer.SourceType.ESE);
        public static SoundUtilBase Nse = new SoundUtilBase(AdxcsPlayer.SourceType.NSE);
        public static SoundUtilBase Sse = new SoundUtilBase(AdxcsPlayer.SourceType.SSE);
        public static SoundUtilBase Svo = new SoundUtilBase(AdxcsPlayer.SourceType.SVO);
        public static SoundUtilBase Voi = new SoundUtilBase(AdxcsPlayer.SourceType.VOI);
    }//class
}//namespace
