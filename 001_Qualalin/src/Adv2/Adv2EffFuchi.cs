/*
 * Tints an image with an RGB color and fades its canvas group to a target alpha; release fades the
 * group to zero and hides it. Arguments use 0–255: args[1]–args[3] are the color, args[4] is the
 * fade time and args[5] is the target alpha.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Adv2 {
    /// <summary>
    ///　フチエフェクト
    /// </summary>
    public class Adv2EffFuchi : Adv2EffBase {
        [SerializeField] CanvasGroup canvasGrp;
        [SerializeField] Image Image;

        public override void Init() {
            canvasGrp.alpha = 0;
            canvasGrp.gameObject.SetActive(false);
        }

        public override IEnumerator CoBegin(string[] args, bool bMsgSkip) {
            float r = float.TryParse(args[1], out r) ? r / 255 : 0;
            float g = float.TryParse(args[2], out g) ? g / 255 : 0;
            float b = float.TryParse(args[3], out b) ? b / 255 : 0;
            float das = float.TryParse(args[4], out das) ? das : 0;  //fade時間
            // An end value of "128" gives alpha 0.502; if it does not parse, the edge fades to
            // fully opaque.
            float ends = float.TryParse(args[5], out ends) ? ends / 255 : 1;

            Image.color = new Color(r, g, b, 1);
            canvasGrp.gameObject.SetActive(true);

            // Fading from the current group alpha lets a second begin move smoothly to a new
            // target.
            yield return CoFade(canvasGrp.alpha, ends, args[4], bMsgSkip);
        }
        public override IEnumerator CoRelease(string[] args, bool bMsgSkip) {
            float fadeDur = float.TryParse(args[1], out fadeDur) ? fadeDur : 0;
            yield return CoFade(canvasGrp.alpha, 0, args[1], bMsgSkip);
            Init();
        }
        protected override void SetParticleColorA(float fA) {
            canvasGrp.alpha = fA;
        }
    }
}
