/*
 * Fades a fog particle system's material alpha from 0 toward an integer target given in args[2],
 * over args[1] seconds. Release fades from the material's current alpha to 0 and then hides the
 * particles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Qualalin.Adv2 {
    /// <summary>
    /// 霧エフェクト
    /// </summary>
    public class Adv2EffKiri : Adv2EffBase {
        [SerializeField] ParticleSystem particle;
        [SerializeField] Renderer particleRenderer;
        [SerializeField] int rendererAlpha;
        public override void Init() {
            particle.gameObject.SetActive(false);
            particleRenderer.material.SetColor("_Color", new Color(1, 1, 1, 1));
            rendererAlpha = 0;
        }
        public override IEnumerator CoBegin(string[] args, bool bMsgSkip) {
            float dur;
            int target;

            int intCnt = 0;
            if (int.TryParse(args[2], out target)) intCnt++;
            if (float.TryParse(args[1], out dur))intCnt++;
            // Both values must parse; otherwise the fog is hidden and nothing else happens.
            if (intCnt < 2) {
                Init();
                yield break;
            }

            if (!particle.gameObject.activeSelf) {
                particle.gameObject.SetActive(true);
            }

            // Each begin restarts from alpha 0, even if the fog is already visible.
            yield return CoFade(0f, target, args[1], bMsgSkip);

            // A target of 0 ends with the fog hidden and its alpha reset to 1 by Init.
            if (target == 0) {
                Init();
            }
        }
        public override IEnumerator CoRelease(string[] args, bool bMsgSkip) {
            if (particle.gameObject.activeSelf) {
                // material.color reads the same "_Color" value that SetParticleColorA writes.
                yield return CoFade(particleRenderer.material.color.a, 0, args[1], bMsgSkip);
            }
            Init();
        }
        protected override void SetParticleColorA(float fA) {
            particleRenderer.material.SetColor("_Color", new Color(1, 1, 1, fA));
        }
    }
}
