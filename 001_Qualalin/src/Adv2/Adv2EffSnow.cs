/*
 * Shows a snow particle system in the same way as the petal effect: args[1] sets the first burst's
 * count and args[2] the simulation speed. args[3] is the time to fade the material alpha from 0 to
 * 1. If any of the three does not parse, the snow is hidden and begin stops. Release fades from
 * the current alpha to 0 over args[1] seconds, then hides.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Qualalin.Adv2 {
    /// <summary>
    ///　雪エフェクト
    /// </summary>
    public class Adv2EffSnow : Adv2EffBase {
        [SerializeField] ParticleSystem particle;
        [SerializeField] Renderer particleRenderer;

        public override void Init() {
            particle.gameObject.SetActive(false);
            particleRenderer.material.SetColor("_Color", new Color(1, 1, 1, 0));
        }

        public override IEnumerator CoBegin(string[] args, bool bMsgSkip) {
            int snowCnt;
            float simulationSpd;
            float fadeDur;

            int intCnt = 0;
            if (int.TryParse(args[1], out snowCnt)) intCnt++;
            if (float.TryParse(args[2], out simulationSpd)) intCnt++;
            if (float.TryParse(args[3], out fadeDur)) intCnt++;

            if (intCnt < 3) {
                Init();
                yield break;
            }

            // Settings apply only when the snow is hidden; a begin while it is showing leaves
            // count, speed and alpha unchanged.
            if (!particle.gameObject.activeSelf) {
                var burst = particle.emission.GetBurst(0);
                burst.count = snowCnt;
                // The burst is a struct copy, so it must be written back with SetBurst.
                particle.emission.SetBurst(0, burst);

                var main = particle.main;
                main.simulationSpeed = simulationSpd;
               
                particle.gameObject.SetActive(true);
                yield return CoFade(0, 1, args[3], bMsgSkip);
            }
        }
        public override IEnumerator CoRelease(string[] args, bool bMsgSkip) {
            if (particle.gameObject.activeSelf) {
                // Reading material.color gives the "_Color" alpha that SetParticleColorA writes.
                yield return CoFade(particleRenderer.material.color.a, 0, args[1], bMsgSkip);
            }
            Init();
        }
        protected override void SetParticleColorA(float fA) {
            particleRenderer.material.SetColor("_Color", new Color(1, 1, 1, fA));
        }
    }
}
