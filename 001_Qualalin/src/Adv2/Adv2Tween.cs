/*
 * Builds, plays and records DOTween sequences that move and recolor Lucy images from script
 * commands. Sequences live in numbered slots, and seqStats keeps a parallel flag that is true from
 * SetIndex until that slot's sequence completes. The expected order is XTWEEN_INIT, which clears
 * the slots and opens one, then XTWEEN_APOS and XTWEEN_RGBA steps added paused to the current
 * slot, then XTWEEN_PLAY. On completion the slot is emptied and the final positions and colors are
 * copied into scriptCmd. Save stores each slot's playhead, and TweenSequence with bRestore replays
 * the commands and jumps back to that time.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Qualalin.Game;
using Qualalin.Adv;


namespace Qualalin.Adv2
{
    public class Adv2Tween : Adv2ClassBase
    {
        /// <summary>
        /// Chooses which stored channel GetColor falls back to.
        /// </summary>
        public enum TweenColor
        {
            R,
            G,
            B,
            A,
        }
        public enum TweenPosType
        {
            Absolute,
            Relative,
        }
        /// <summary>
        /// Named positions understood by GetPos, in X and Y variants.
        /// </summary>
        public enum TweenPos
        {
            DEF_BU_X,
            DEF_SL_X,
            DEF_SR_X,
            DEF_SC_X,
            DEF_MG_X,
            OUT_LX,
            OUT_RX,
            DEF_BU_Y,
            DEF_SL_Y,
            DEF_SR_Y,
            DEF_SC_Y,
            DEF_MG_Y,
            OUT_TY,
            OUT_BY,
        }
        /// <summary>
        /// Append places a step after the sequence's current end; Join runs it alongside the last
        /// appended step.
        /// </summary>
        public enum TweenSeq
        {
            Append,
            Join,
        }


        /// <summary>
        /// A slot is null before it is opened and again after its sequence completes.
        /// </summary>
        [SerializeField]
        private List<Sequence> seqLists;
        /// <summary>
        /// Parallel to seqLists: true while the slot holds a built or playing sequence.
        /// </summary>
        [SerializeField]
        private List<bool> seqStats;
        /// <summary>
        /// The slot that APOS and RGBA steps are added to, set by SetIndex.
        /// </summary>
        [SerializeField]
        private int seqIndex;
        public int SeqIndex { get { return seqIndex; } }


        /// <summary>
        /// Accepts a qualified name by keeping only the text after the last dot, so "TweenSeq.Join"
        /// parses as Join. Matching is by exact enum name, and a failure yields default(T).
        /// </summary>
        public static bool TryParse<T>(string szStr, out T result)
        {
            var i = szStr.LastIndexOf('.');
            var szVal = (i < 0) ? szStr : szStr.Substring(i + 1, szStr.Length - i - 1);
            if (Enum.IsDefined(typeof(T), szVal))
            {
                result = (T)Enum.Parse(typeof(T), szVal);
                return true;
            }
            else
            {
                result = default(T);
                return false;
            }
        }
        /// <summary>
        /// Numeric text wins, so "250.5" gives 250.5. Otherwise a TweenPos name, with or without
        /// the "TweenPos." prefix, maps to 0 for the DEF entries, -1920/1920 for OUT_LX/OUT_RX and
        /// 1080/-1080 for OUT_TY/OUT_BY. Any other text gives 0.
        /// </summary>
        public static float GetPos(string szPos)
        {
            szPos = szPos.Replace("TweenPos.", "");

            float flVal;
            if (float.TryParse(szPos, out flVal))
                return flVal;

            if (Enum.IsDefined(typeof(TweenPos), szPos))
            {
                switch ((TweenPos)Enum.Parse(typeof(TweenPos), szPos))
                {
                case TweenPos.DEF_BU_X: return 0;
                case TweenPos.DEF_SL_X: return 0;
                case TweenPos.DEF_SR_X: return 0;
                case TweenPos.DEF_SC_X: return 0;
                case TweenPos.DEF_MG_X: return 0;
                case TweenPos.OUT_LX: return -1920;
                case TweenPos.OUT_RX: return 1920;

                case TweenPos.DEF_BU_Y: return 0;
                case TweenPos.DEF_SL_Y: return 0;
                case TweenPos.DEF_SR_Y: return 0;
                case TweenPos.DEF_SC_Y: return 0;
                case TweenPos.DEF_MG_Y: return 0;
                case TweenPos.OUT_TY: return 1080;
                case TweenPos.OUT_BY: return -1080;
                }
            }
            return 0;
        }
        /// <summary>
        /// Converts a 0 to 255 script value to the 0 to 1 range of Color, so "128" gives about
        /// 0.502. A negative or unparsable value keeps the channel stored in scriptCmd for this
        /// Lucy type, so "-1" leaves that channel unchanged.
        /// </summary>
        public static float GetColor(Lucy.Type eLcyType, TweenColor eColor, string szValue)
        {
            float val;
            // This starting 1 is always overwritten, because the switch covers every TweenColor
            // value.
            float rgba = 1;

            switch (eColor)
            {
            case TweenColor.R: rgba = SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptCmd.GetLcyIntrImageRGBAR(eLcyType); break;
            case TweenColor.G: rgba = SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptCmd.GetLcyIntrImageRGBAG(eLcyType); break;
            case TweenColor.B: rgba = SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptCmd.GetLcyIntrImageRGBAB(eLcyType); break;
            case TweenColor.A: rgba = SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptCmd.GetLcyIntrImageRGBAA(eLcyType); break;
            }

            if (float.TryParse(szValue, out val))
            {
                if (val < 0)
                    val = rgba;
                else
                    val = val / 255f;
            }
            else
            {
                val = rgba;
            }
            return val;
        }


        protected override void InitAwake()
        {
            base.InitAwake();
            seqLists = new List<Sequence>(2);
            seqStats = new List<bool>(2);
        }
        protected override IEnumerator InitStart()
        {
            Init();
            return base.InitStart();
        }
        public override void Init()
        {
            seqLists.Clear();
            seqStats.Clear();
            seqIndex = 0;
        }


        /// <summary>
        /// Records each slot's playhead time in scriptCmd, or -1 for an inactive slot.
        /// TweenSequence returns early on a negative position, so a -1 slot is not restored.
        /// </summary>
        public void Save()
        {
            var cnt = seqLists.Count;
            for (int i = 0; i < cnt; i++)
            {
                if (seqStats[i])
                    SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptCmd.SetTweenPos(i, seqLists[i].position);
                else
                    SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptCmd.SetTweenPos(i, -1);
            }
        }
        public void SetIndex(int iIndex)
        {
            // Grows both lists with null/false entries up to the index, then opens a fresh
            // sequence in the requested slot. For example, with two slots SetIndex(4) adds slots 2
            // to 4.
            seqIndex = iIndex;

            // 多い場合は追加
            if (seqIndex >= seqLists.Count)
                for (int i = seqLists.Count; i < seqIndex + 1; i++)
                {
                    seqLists.Add(null);
                    seqStats.Add(false);
                }
            seqLists[iIndex] = DOTween.Sequence();
            seqStats[iIndex] = true;
        }
        /// <summary>
        /// Runs comma-separated XTWEEN commands through engine.Tween and ignores any other names.
        /// With bRestore, once any command has matched, the current sequence jumps to fPos, so a
        /// saved playhead resumes where it was.
        /// </summary>
        public void TweenSequence(string[] args, float fPos = 0, bool bRestore = false)
        {
            var match = false;
            var length = 0;
            if (args == null)
                return;
            if (fPos < 0)
                return;
            length = args.Length;
            for (int i = 0; i < length; i++)
            {
                var _params = args[i].Split(',');
                switch (_params[0])
                {
                case "XTWEEN_INIT":
                    // INIT and PLAY take the slot number as the second field, parsed with
                    // int.Parse.
                    engine.Tween.InitSequence(int.Parse(_params[1]));
                    match = true;
                    break;
                case "XTWEEN_PLAY":
                    engine.Tween.PlaySequence(int.Parse(_params[1]));
                    match = true;
                    break;
                case "XTWEEN_APOS":
                    engine.Tween.SetSequenceAnchorPos(_params);
                    match = true;
                    break;
                case "XTWEEN_RGBA":
                    engine.Tween.SetSequenceImageRGBA(_params);
                    match = true;
                    break;
                }
            }
            if (match)
                if (bRestore)
                    GetSequence().Goto(fPos, false);
        }


        /// <summary>
        /// Drops every slot first, so after INIT only the given slot holds a sequence and any lower
        /// slots are null with false flags.
        /// </summary>
        public void InitSequence(int iIndex)
        {
            seqLists.Clear();
            seqStats.Clear();
            SetIndex(iIndex);
        }
        Sequence GetSequence()
        {
            return seqLists[seqIndex];
        }
        /// <summary>
        /// The completion handler clears the flag and the slot before OnComplete runs, so IsPlaying
        /// already reports false for this slot inside that callback.
        /// </summary>
        void _PlaySequence(int iIndex)
        {
            seqLists[iIndex].OnComplete(() =>
            {
                seqStats[iIndex] = false;
                seqLists[iIndex] = null;
                OnComplete(iIndex);
            });
            seqLists[iIndex].Play();
        }
        /// <summary>
        /// A negative index plays every slot whose flag is set and skips unopened ones.
        /// </summary>
        public void PlaySequence(int iIndex)
        {
            if (iIndex < 0)
            {
                var cnt = seqLists.Count;
                for (int i = 0; i < cnt; i++)
                {
                    if (seqStats[i])
                        _PlaySequence(i);
                }
            }
            else
            {
                _PlaySequence(iIndex);
            }
        }
        /// <summary>
        /// A negative index asks whether any slot is active; an index past the end counts as not
        /// playing.
        /// </summary>
        public bool IsPlaying(int iIndex)
        {
            var cnt = seqStats.Count;
            var cntMove = 0;

            if (iIndex < 0)
            {
                for (int i = 0; i < cnt; i++)
                    if (seqStats[i])
                        cntMove++;

                if (cntMove > 0)
                    return true;
                else
                    return false;
            }
            else
            {
                if (iIndex < cnt)
                    return seqStats[iIndex];
            }
            return false;
        }
        /// <summary>
        /// Complete(true) fires the callbacks, so the slot is cleared through _PlaySequence's
        /// handler. A completed slot holds null, so completing all slots skips any slot that does
        /// not hold a sequence.
        /// </summary>
        public void Complete(int iIndex)
        {
            var cnt = seqLists.Count;

            if (iIndex < 0)
            {
                for (int i = 0; i < cnt; i++)
                    if (seqLists[i] != null)
                        seqLists[i].Complete(true);
            }
            else
            {
                if (iIndex < cnt)
                    seqLists[iIndex].Complete(true);
            }
        }
        /// <summary>
        /// Clears the slot's saved tween command, then copies the current anchor position and image
        /// RGBA of Lucy types 0 to 8 into scriptCmd. This keeps the saved state where the tween
        /// left the images.
        /// </summary>
        public void OnComplete(int iIndex)
        {
            SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptCmd.ClrTweenCmd(iIndex);
            for (int i = 0; i < 9; i++)
            {
                SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptCmd.SetLcyIntrAnchorPos((Lucy.Type)i, SingletonMonoBehaviour<QualalinGame>.Instance.lucy.GetInfoAnchorPos((Lucy.Type)i));
                SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptCmd.SetLcyIntrImageRGBA((Lucy.Type)i, SingletonMonoBehaviour<QualalinGame>.Instance.lucy.GetImageRGBA((Lucy.Type)i));
            }
        }
        // XTWEEN
        public bool SetSequenceAnchorPos(string[] args)
        {
            // args[0]: XTWEEN_APOS
            var chk = 0;
            // Expects args [1] TweenSeq, [2] Lucy type, [3] X, [4] Y, [5] duration and [6] delay.
            // Among parse failures, only the sequence mode or the Lucy type rejects the command;
            // bad positions, duration and delay fall back to 0. For example X "TweenPos.OUT_LX", Y
            // "0" and duration "0.5" add a move to (-1920, 0) over half a second.
            TweenSeq eSeq;
            if (!TryParse(args[1], out eSeq))
                chk += 1;
            Lucy.Type eType;
            if (!Lucy.TypeTryParse(args[2], out eType))
                chk += 1;

            var fX = GetPos(args[3]);
            var fY = GetPos(args[4]);

            float fDuration;
            if (!float.TryParse(args[5], out fDuration))
                fDuration = 0;
            float fDelay;
            if (!float.TryParse(args[6], out fDelay))
                fDelay = 0;
            if (chk == 0)
            {
                SetSequenceAnchorPos(eSeq, eType, fX, fY, fDuration, fDelay);
                return true;
            }
            return false;
        }
        public void SetSequenceAnchorPos(TweenSeq eSeq, Lucy.Type eType, float fX, float fY, float fDuration, float fDelay = 0, bool bSnapping = false)
        {
            // Steps go to the slot chosen by seqIndex, and a delay is attached only when it is
            // positive. Pausing after each step keeps the sequence waiting for PlaySequence.
            var tween = GetSequence();
            var lucy = SingletonMonoBehaviour<QualalinGame>.Instance.lucy;
            if (eSeq == TweenSeq.Append)
            {
                if (fDelay > 0)
                    tween.Append(lucy.DOTweenInfoAnchorPos(eType, new Vector2(fX, fY), fDuration, bSnapping).SetDelay(fDelay));
                else
                    tween.Append(lucy.DOTweenInfoAnchorPos(eType, new Vector2(fX, fY), fDuration, bSnapping));
            }
            else
            {
                if (fDelay > 0)
                    tween.Join(lucy.DOTweenInfoAnchorPos(eType, new Vector2(fX, fY), fDuration, bSnapping).SetDelay(fDelay));
                else
                    tween.Join(lucy.DOTweenInfoAnchorPos(eType, new Vector2(fX, fY), fDuration, bSnapping));
            }
            tween.Pause();
        }
        // XTWEEN
        public bool SetSequenceImageRGBA(string[] args)
        {
            // args[0]: XTWEEN_RGBA
            var chk = 0;
            // Expects [1] TweenSeq, [2] Lucy type, [3] to [6] R, G, B and A on a 0 to 255 scale
            // (negative keeps the current channel), then [7] duration and [8] delay, both falling
            // back to 0. Colors are only read once both names have parsed.
            TweenSeq eSeq;
            if (!TryParse(args[1], out eSeq))
                chk += 1;
            Lucy.Type eType;
            if (!Lucy.TypeTryParse(args[2], out eType))
                chk += 1;

            if (chk == 0)
            {
                // 255.0 mod
                var R = GetColor(eType, TweenColor.R, args[3]);
                var G = GetColor(eType, TweenColor.G, args[4]);
                var B = GetColor(eType, TweenColor.B, args[5]);
                var A = GetColor(eType, TweenColor.A, args[6]);

                float fDuration;
                float fDelay;
                if (!float.TryParse(args[7], out fDuration)) fDuration = 0;
                if (!float.TryParse(args[8], out fDelay)) fDelay = 0;
                SetSequenceImageRGBA(eSeq, eType, new Color(R, G, B, A), fDuration, fDelay);
                return true;
            }
            return false;
        }
        public void SetSequenceImageRGBA(TweenSeq eSeq, Lucy.Type eType, Color color, float fDuration, float fDelay = 0)
        {
            // Works like the anchor overload: paused steps in the current slot, with a delay only
            // when it is positive.
            var tween = GetSequence();
            var lucy = SingletonMonoBehaviour<QualalinGame>.Instance.lucy;
            if (eSeq == TweenSeq.Append)
            {
                if (fDelay > 0)
                    tween.Append(lucy.DOTweenImageRGBA(eType, color, fDuration).SetDelay(fDelay));
                else
                    tween.Append(lucy.DOTweenImageRGBA(eType, color, fDuration));
            }
            else
            {
                if (fDelay > 0)
                    tween.Join(lucy.DOTweenImageRGBA(eType, color, fDuration).SetDelay(fDelay));
                else
                    tween.Join(lucy.DOTweenImageRGBA(eType, color, fDuration));
            }
            tween.Pause();
        }
    }
}
