/*
 * Shows two colored bars (index 0 and 1 of both lists) that slide apart by a given height when the
 * effect begins and slide back when it is released. CoBegin reads color, slide time and height
 * from args[1]–args[6], because args[0] names the effect. It then runs a DOTween sequence and
 * polls isCinemaScreen until the sequence's completion callback clears it. CoRelease tweens both
 * bars back to 0 and then calls Init, which hides the object and restores the default height.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Adv2 {
    /// <summary>
    ///　シネマスクリーンのエフェクト
    /// </summary>
    public class Adv2EffCinema : Adv2EffBase {
        /// <summary>
        /// シネマスクリーンの最上部や最下部を黒くするマスクの高さ
        /// </summary>
        private const float CINEMA_MASK_HEIGHT = 165f;

        /// <summary>
        /// Every method uses index 0 and 1, so both lists need at least two entries.
        /// </summary>
        [SerializeField] private List<RectTransform> cinemaScreenTrans;
        [SerializeField] private List<RawImage> cinemaScreenRawImg;

        /// <summary>
        /// True while a slide tween runs; each coroutine waits on it, and the tween's OnComplete
        /// clears it.
        /// </summary>
        [SerializeField] private bool isCinemaScreen = false;
        public override void Init() {
            this.gameObject.SetActive(false);

            cinemaScreenTrans[0].anchoredPosition = Vector2.zero;
            cinemaScreenTrans[1].anchoredPosition = Vector2.zero;

            cinemaScreenTrans[0].sizeDelta = new Vector2(cinemaScreenTrans[0].sizeDelta.x, CINEMA_MASK_HEIGHT);
            cinemaScreenTrans[1].sizeDelta = new Vector2(cinemaScreenTrans[1].sizeDelta.x, CINEMA_MASK_HEIGHT);
        }
        public override IEnumerator CoBegin(string[] args, bool bMsgSkip) {
            // Color channels arrive as 0–255, so "128" gives 0.502; a missing alpha means opaque.
            float r = float.TryParse(args[1], out r) ? r / 255 : 0;
            float g = float.TryParse(args[2], out g) ? g / 255 : 0;
            float b = float.TryParse(args[3], out b) ? b / 255 : 0;
            float a = float.TryParse(args[4], out a) ? a / 255 : 1;
            float dur = float.TryParse(args[5], out dur) ? dur : 0;  //fade時間
            // This is both the height of each bar and the distance it moves; an unparsable value
            // falls back to 165.
            float size = float.TryParse(args[6], out size) ? size : CINEMA_MASK_HEIGHT; //size指定

            this.gameObject.SetActive(true);
            cinemaScreenTrans[0].sizeDelta = new Vector2(cinemaScreenTrans[0].sizeDelta.x, size);
            cinemaScreenTrans[1].sizeDelta = new Vector2(cinemaScreenTrans[1].sizeDelta.x, size);

            cinemaScreenRawImg[0].color = new Color(r, g, b, a);
            cinemaScreenRawImg[1].color = new Color(r, g, b, a);

            // Skipping places the bars at their end positions at once instead of tweening.
            if (bMsgSkip) {
                cinemaScreenTrans[0].anchoredPosition = new Vector2(0, -size);
                cinemaScreenTrans[1].anchoredPosition = new Vector2(0, size);
                yield return null;
            } else {
                // Resetting to zero first makes the slide start from the Init position even when
                // the effect is already shown.
                cinemaScreenTrans[0].anchoredPosition = Vector2.zero;
                cinemaScreenTrans[1].anchoredPosition = Vector2.zero;

                isCinemaScreen = true;

                var s = DOTween.Sequence();
                s.Append(cinemaScreenTrans[0].DOAnchorPosY(-size, dur));
                s.Join(cinemaScreenTrans[1].DOAnchorPosY(size, dur));
                s.OnComplete(() => isCinemaScreen = false);

                while (isCinemaScreen) yield return null;
            }
        }
        public override IEnumerator CoRelease(string[] args, bool bMsgSkip) {
            // Release takes its slide time from args[1].
            float dur = float.TryParse(args[1], out dur) ? dur : 0;  //fade時間

            if (bMsgSkip) {
                Init();
            } else {
                isCinemaScreen = true;

                var s = DOTween.Sequence();
                s.Append(cinemaScreenTrans[0].DOAnchorPosY(0, dur));
                s.Join(cinemaScreenTrans[1].DOAnchorPosY(0, dur));
                // Init runs only after the slide back finishes, so the bars stay visible until
                // then.
                s.OnComplete(() => {
                    isCinemaScreen = false;
                    Init();
                });
                while (isCinemaScreen) yield return null;
            }
        }
    }
}
