/*
 * Base for scripted effects: each subclass hides itself in Init, shows and animates in CoBegin,
 * and fades out or resets in CoRelease, reading its settings from a string argument array. CoFade
 * steps an alpha from a start value to a target once per frame and passes each value to
 * SetParticleColorA, which subclasses override to write it to their material or canvas group.
 * Message skipping halves every timed transition through GetDuration.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Util;

namespace Qualalin.Adv2 {
    /// <summary>
    /// エフェクトのベースとなるスクリプト
    /// </summary>
    public abstract class Adv2EffBase : MonoBehaviour {
        /// <summary>
        /// 初期化関数
        /// </summary>
        public abstract void Init();
        /// <summary>
        /// 始まる際に実行される
        /// </summary>
        public abstract IEnumerator CoBegin(string[] args, bool bMsgSkip);
        /// <summary>
        /// エフェクト終了時に実行される
        /// </summary>
        public abstract IEnumerator CoRelease(string[] args, bool bMsgSkip);
        /// <summary>
        /// 時間取得
        /// </summary>
        protected float GetDuration(float fDuration, bool bMsgSkip) {
            // With message skipping, a 2-second fade becomes 1 second.
            if (bMsgSkip){
                return fDuration * 0.5f;
            }
            return fDuration;
        }
        /// <summary>
        /// アルファの変更
        /// </summary>
        protected IEnumerator CoFade(float fNowA, float fTgtA, string szDuration, bool bMsgSkip) {
            float ftime = 0;
            float duration;
            if (!float.TryParse(szDuration, out duration)) duration = 0;
            // An unparsable, zero or negative duration, or a screen fade in progress, starts ftime
            // at 1, so the loop is skipped and only the final alpha is applied.
            if (duration <= 0) ftime = 1;
            else if (Fade.Instance.IsFading) ftime = 1;
            duration = GetDuration(duration, bMsgSkip);

            while (ftime < 1.0f) {
                ftime += Time.deltaTime / duration;
                if (ftime >= 1.0f) ftime = 1.0f;

                float a = Mathf.Lerp(fNowA, fTgtA, ftime);
                SetParticleColorA(a);
                yield return null;
            }
            SetParticleColorA(fTgtA);
        }
        /// <summary>
        /// パーティクルの色が違うので、ここでアルファ値を、set　する
        /// </summary>
        protected virtual void SetParticleColorA(float fA) { }
    }
}
