/*
 * Shows a fire particle system whose renderer alpha fades in through CoFade and whose sorting
 * order places it in front or behind. CoBegin requires args[1]–args[3] to parse and hides the
 * effect if any does not. CoRelease fades out using args[1] as the time, then hides.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Util;

namespace Qualalin.Adv2 {
    /// <summary>
    ///　火の粉のエフェクト
    /// </summary>
    public class Adv2EffFire : Adv2EffBase {
        [SerializeField] ParticleSystem fireParticle;
        [SerializeField] ParticleSystem sparkParticle;
        [SerializeField] Renderer fireRenderer;

        public override void Init() {
            fireParticle.gameObject.SetActive(false);
        }
        public override IEnumerator CoBegin(string[] args, bool bMsgSkip) {
            float dur;
            int depth;
            float fadeDur;

            int intCnt = 0;
            // args[1] is parsed only to check that it is a number; its value is not used.
            if (float.TryParse(args[1], out dur)) intCnt++;
            if (int.TryParse(args[2], out depth)) intCnt++;
            if (float.TryParse(args[3], out fadeDur)) intCnt++;

            if (intCnt < 3) {
                Init();
                yield break;
            }

            var main = fireParticle.main;
            main.prewarm = true;
            // An args[2] of 1 sorts at 35; any other integer sorts at 5.
            fireRenderer.sortingOrder = depth == 1 ?  35 : 5;

            // If the fire is already shown, only the sorting order changes and no fade runs.
            if (!fireParticle.gameObject.activeSelf) {
                fireParticle.gameObject.SetActive(true);
                yield return CoFade(0,1, args[3], bMsgSkip);
            }
        }
        public override IEnumerator CoRelease(string[] args, bool bMsgSkip) {
            if (fireParticle.gameObject.activeSelf){
                yield return CoFade(1, 0, args[1], bMsgSkip);
            }
            // This runs even when nothing was shown, so release always ends hidden.
            Init();
        }
        protected override void SetParticleColorA(float fA) {
            fireRenderer.material.SetColor("_Color", new Color(1, 1, 1, fA));
        }
    }
}
