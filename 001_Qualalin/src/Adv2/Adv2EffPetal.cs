/*
 * Shows a falling-petal particle system whose first burst count comes from args[1] and whose
 * simulation speed comes from args[2]. It then fades the material alpha from 0 to 1 over args[3]
 * seconds. All three values must parse, or the effect is hidden. Release fades from the current
 * alpha to 0 over args[1] seconds and hides the particles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Qualalin.Adv2 {
    /// <summary>
    /// 花弁エフェクト
    /// </summary>
    public class Adv2EffPetal : Adv2EffBase {
        [SerializeField] ParticleSystem particle;
        [SerializeField] Renderer particleRenderer;

        public override void Init() {
            particle.gameObject.SetActive(false);
            particleRenderer.material.SetColor("_Color", new Color(1, 1, 1, 0));
        }

        public override IEnumerator CoBegin(string[] args, bool bMsgSkip) {
            int hanabiraCnt;
            float simulationSpd;
            float fadeDur;

            int intCnt = 0;
            if (int.TryParse(args[1], out hanabiraCnt)) intCnt++;
            if (float.TryParse(args[2], out simulationSpd)) intCnt++;
            if (float.TryParse(args[3], out fadeDur)) intCnt++;

            if (intCnt < 3) {
                Init();
                yield break;
            }
            // Count and speed are applied only when starting from hidden; while the petals are
            // shown, a new begin changes nothing.
            if (!particle.gameObject.activeSelf) {
                // The particle system needs a burst at index 0.
                var burst = particle.emission.GetBurst(0);
                burst.count = hanabiraCnt;
                // The burst is a struct copy, so it has to be written back to take effect.
                particle.emission.SetBurst(0, burst);

                var main = particle.main;
                main.simulationSpeed = simulationSpd;


                particle.gameObject.SetActive(true);
                
                yield return CoFade(0, 1, args[3], bMsgSkip);
            }
        }
        public override IEnumerator CoRelease(string[] args, bool bMsgSkip) {
            if (particle.gameObject.activeSelf) {
                yield return CoFade(particleRenderer.material.color.a, 0, args[1], bMsgSkip);
            }
            // Init leaves the material at alpha 0, so the next begin fades in from there.
            Init();
        }

        protected override void SetParticleColorA(float fA) {
            particleRenderer.material.SetColor("_Color", new Color(1, 1, 1, fA));
        }
    }
}
