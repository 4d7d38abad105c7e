/*
 * Runs a rain particle system at one of three strengths, each a fixed emission rate and simulation
 * speed. CoBegin reads the strength from args[1] and a transition time from args[2]. On first show
 * it records the strength and fades the material in, and SetValue blends rate and speed from the
 * current strength to the new one. The power field holds the last strength applied, and Init sets
 * it to Max. CoRelease fades the material alpha out over args[1] seconds and hides the particles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Qualalin.Util;

namespace Qualalin.Adv2 {
    /// <summary>
    ///　雨エフェクト
    /// </summary>
    public class Adv2EffRain : Adv2EffBase {
        [SerializeField] ParticleSystem particle;
        [SerializeField] Renderer particleRenderer;

        /// <summary>
        /// Values 0–2 index the constant pairs below; Max has no pair.
        /// </summary>
        public enum Power {
            Big = 0,
            Nml,
            Sml,
            Max,
        }

        //雨アセット用定数(上から、大きな雨/普通の雨/小さい雨)
        public const float RAIN_BIG_RATE_OVER_TIME  = 300;
        public const float RAIN_BIG_SIMURATION_SPD  = 2;
        public const float RAIN_NML_RATE_OVER_TIME  = 200;
        public const float RAIN_NML_SIMURATION_SPD  = 1.4f;
        public const float RAIN_SML_RATE_OVER_TIME  = 100;
        public const float RAIN_SML_SIMURATION_SPD  = 1;

        /// <summary>
        /// Current strength; SetValue reads it as the start of a blend and overwrites it at the
        /// end.
        /// </summary>
        Power power;

        public override void Init() {
            particle.gameObject.SetActive(false);
            particleRenderer.material.SetColor("_Color", new Color(1, 1, 1, 0));
            power = Power.Max;
        }
        public override IEnumerator CoBegin(string[] args, bool bMsgSkip) {
            int powerInt;
            float simulationSpd;
            int intCnt = 0;
            bool firstInit = false;

            if (int.TryParse(args[1], out powerInt)) intCnt++;
            if (float.TryParse(args[2], out simulationSpd)) intCnt++;

            if (intCnt < 2) {
                Init();
                yield break;
            }

            if (!particle.gameObject.activeSelf) {
                // On first show the start strength equals the requested one, so SetValue does not
                // blend rate or speed and only fades the material in.
                power = (Power)powerInt;
                particle.gameObject.SetActive(true);
                firstInit = true;
            }
            // The second argument is passed as the blend time, not as a simulation speed.
            yield return SetValue(powerInt, simulationSpd, firstInit, bMsgSkip);
        }

        public override IEnumerator CoRelease(string[] args, bool bMsgSkip) {
            if (particle.gameObject.activeSelf) {
                yield return CoFade(particleRenderer.material.color.a, 0, args[1], bMsgSkip);
            }
            Init();
        }

        protected override void SetParticleColorA(float fA) {
            particleRenderer.material.SetColor("_Color", new Color(1, 1, 1, fA));
        }

        private IEnumerator SetValue(int iCnt, float fDuration, bool bFirst, bool bMsgSkip) {
            float beg_rot = 0;
            float beg_spd = 0;
            float end_rot = 0;
            float end_spd = 0;

            float tr = 0;
            float ts = 0;
            float ftime = 0;

            // Both branches give (int)power, so the start pair always comes from the current
            // strength; if power is Max, no case matches and the start rate and speed stay 0.
            switch ((iCnt != (int)power) ? (int)power : iCnt) {
                case 0:    beg_rot = RAIN_BIG_RATE_OVER_TIME; beg_spd = RAIN_BIG_SIMURATION_SPD;   break;
                case 1:    beg_rot = RAIN_NML_RATE_OVER_TIME; beg_spd = RAIN_NML_SIMURATION_SPD;   break;
                case 2:    beg_rot = RAIN_SML_RATE_OVER_TIME; beg_spd = RAIN_SML_SIMURATION_SPD;   break;
            }
            // A strength outside 0–2 leaves the end rate and speed at 0.
            switch (iCnt) {
                case 0:    end_rot = RAIN_BIG_RATE_OVER_TIME; end_spd = RAIN_BIG_SIMURATION_SPD;    break;
                case 1:    end_rot = RAIN_NML_RATE_OVER_TIME; end_spd = RAIN_NML_SIMURATION_SPD;    break;
                case 2:    end_rot = RAIN_SML_RATE_OVER_TIME; end_spd = RAIN_SML_SIMURATION_SPD;    break;
            }

            if (fDuration <= 0) ftime = 1;
            else if (Fade.Instance.IsFading) ftime = 1;
            fDuration = GetDuration(fDuration, bMsgSkip);

            // Example: blending from Big (rate 300, speed 2) to Sml (rate 100, speed 1) over 2
            // seconds gives rate 200 and speed 1.5 after 1 second; with message skipping that
            // point comes after 0.5 seconds.
            while (ftime < 1.0f) {
                ftime += Time.deltaTime / fDuration;
                if (ftime >= 1.0f) ftime = 1.0f;
                tr = Mathf.Lerp(beg_rot, end_rot, ftime);
                ts = Mathf.Lerp(beg_spd, end_spd, ftime);
                var main = particle.main;
                main.simulationSpeed = ts;
                var emission = particle.emission;
                emission.rateOverTime = tr;

                // Only the first begin fades the material in; later begins keep its current alpha.
                if (bFirst) {
                    float fA = Mathf.Lerp(0, 1, ftime);
                    particleRenderer.material.SetColor("_Color", new Color(1, 1, 1, fA));
                }

                yield return null;
            }
            
            // The end values are written after the loop, so the zero-time case still lands on the
            // end pair.
            var end_main = particle.main;
            end_main.simulationSpeed = end_spd;
            var end_emission = particle.emission;
            end_emission.rateOverTime = end_rot;
            if (bFirst) {
                particleRenderer.material.SetColor("_Color", new Color(1, 1, 1, 1));
            }

            power = (Power)iCnt;
        }
    }

}
