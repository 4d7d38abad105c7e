/*
 * Draws fog from a list of images that pulse in turn: each waits, then grows while fading in and
 * out along a sine curve, then waits again. Update drives every entry while the shared alpha field
 * is above zero, and each entry's opacity is its own sine value times that alpha. On first use
 * CoBegin shows the object, tints and staggers the entries, then tweens alpha with the private
 * fade routine. CoRelease tweens alpha to 0, and Init then hides and resets everything.
 */
using System.Collections.Generic;
using Qualalin.Util;
using UnityEngine;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;
using System.Collections;

namespace Qualalin.Adv2 {
    /// <summary>
    ///　霧(画像)エフェクト
    /// </summary>
    public class Adv2EffKiriImg : Adv2EffBase {

        /// <summary>
        /// State of one fog image; the inspector fills the references, while the timing and scale
        /// values change at run time.
        /// </summary>
        [System.Serializable]
        public class KiriData {
            public RectTransform rcTrns;
            public RawImage rawImg;
            public CanvasGroup cvsGrp;
            public float waittime;
            public float scale;
            public float scaleMin;
            public float scaleMax;
            public float ftime;
            public Vector3 localScale;

            public KiriData() {
                localScale = new Vector3(1f, 1f, 1f);
            }

            /// <summary>
            /// Full reset used when the effect is hidden: scale back to 1, image off, opacity 0.
            /// </summary>
            public void Clear() {
                waittime = 0f;
                scale = 0f;
                ftime = 0f;
                localScale.x = 1f;
                localScale.y = 1f;
                rawImg.gameObject.SetActive(false);
                rcTrns.localScale = localScale;
                cvsGrp.alpha = 0f;
            }

            /// <summary>
            /// Starts a new cycle: hidden, waiting fWaitTime seconds, with new random start and end
            /// scales.
            /// </summary>
            public void Init(float fWaitTime) {
                rawImg.gameObject.SetActive(false);
                cvsGrp.alpha = 0f;
                ftime = 0f;
                waittime = fWaitTime;
                scaleMin = Random.Range(1f, 1.2f);
                scaleMax = Random.Range(1.5f, 1.7f);
                Debug.Log(fWaitTime.ToString());
            }

            public void Run(float fAlpha, float fDuration, float fInterval) {
                waittime -= Time.deltaTime;
                // Once the wait runs out it is pinned at 0, so later frames go straight to the
                // animation.
                if (waittime < 0) {
                    waittime = 0f;

                    ftime += Time.deltaTime / fDuration;
                    float fScale = Mathf.Lerp(scaleMin, scaleMax, ftime);
                    // The angle runs from 0 to about pi, so the sine is 0 at both ends and near 1
                    // in the middle; with fAlpha 0.8, an ftime of 0.5 gives angle 1.57 and an
                    // opacity of about 0.8.
                    float fAngle = Mathf.Lerp(0f, 3.14f, ftime);
                    // When a cycle ends, the image hides and waits fInterval before the next one.
                    if (ftime >= 1f) {
                        Init(fInterval);
                    } else {
                        if (!rawImg.gameObject.activeSelf) rawImg.gameObject.SetActive(true);
                        localScale.x = localScale.y = fScale;
                        rcTrns.localScale = localScale;
                        cvsGrp.alpha = Mathf.Sin(fAngle) * fAlpha;
                    }
                }
            }
        }

        [SerializeField] private List<KiriData> dataList;
        /// <summary>
        /// Shared strength that multiplies every entry's opacity.
        /// </summary>
        [SerializeField, Range(0, 1)] private float alpha;
        [SerializeField] private float interval;
        [SerializeField] private float duration;
        [SerializeField] private bool testFlg;

        private void Update() {
            // Entries advance only while alpha is above zero, so their cycles pause when it is 0.
            if (alpha > 0) {
                int max = dataList.Count;
                for (int i = 0; i < max; i++) {
                    dataList[i].Run(alpha, duration, interval);
                }
            }
        }

        public override void Init() {
            this.gameObject.SetActive(false);
            alpha = 0;
            int max = dataList.Count;
            for (int i = 0; i < max; i++) {
                dataList[i].Clear();
            }
        }
        public override IEnumerator CoBegin(string[] args, bool bMsgSkip) {
            float r = float.TryParse(args[1], out r) ? r / 255 : 0;
            float g = float.TryParse(args[2], out g) ? g / 255 : 0;
            float b = float.TryParse(args[3], out b) ? b / 255 : 0;
            float das = float.TryParse(args[4], out das) ? das : 0;  //fade時間
            float ends = float.TryParse(args[5], out ends) ? ends / 255 : 1;

            var firstInit = false;

            // Entries are restaged only when the object was hidden; a repeat begin just fades to
            // the new strength and keeps the old color.
            if (!this.gameObject.activeSelf) {
                firstInit = true;
            }

            if (firstInit) {
                this.gameObject.SetActive(true);
                this.alpha = 0;
                int max = dataList.Count;
                for (int i = 0; i < max; i++) { 
                    dataList[i].rawImg.color = new Color(r, g, b, 1);
                    // Staggered starts: with an interval of 2, the entries wait 0, 2 and 4
                    // seconds.
                    dataList[i].Init(i * interval);
                }
            }

            yield return fade(ends, das, bMsgSkip);
        }
        public override IEnumerator CoRelease(string[] args, bool bMsgSkip) {
            float duration = float.TryParse(args[1], out duration) ? duration : 0;

            yield return fade(0, duration, bMsgSkip);
            Init();
        }

        /// <summary>
        /// Uses the same timing rules as CoFade, but writes the shared alpha instead of calling
        /// SetParticleColorA.
        /// </summary>
        private IEnumerator fade(float fTgtA, float fDuration, bool bMsgSkip) {
            float nowA = alpha;
            float ftime = 0;
            if (fDuration <= 0) ftime = 1;
            else if (Fade.Instance.IsFading) ftime = 1;
            fDuration = GetDuration(fDuration, bMsgSkip);

            while (ftime < 1.0f) {
                ftime += Time.deltaTime / fDuration;
                if (ftime >= 1.0f) ftime = 1.0f;

                alpha = Mathf.Lerp(nowA, fTgtA, ftime);
                yield return null;
            }
            alpha = fTgtA;
        }
    }
}
