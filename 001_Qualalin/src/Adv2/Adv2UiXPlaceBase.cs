/*
 * Place-name banner that slides and fades in, holds, then slides and fades out. Draw resets the
 * banner and starts the sequence, or only hides it when the text is empty or "PLACE_NON". Update
 * then steps a small state machine each frame: measure, show over duration, hold for waitTime,
 * hide over duration, reset. Holding skip caps the hold at 0.1 s and makes both transitions
 * instant.
 */
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Game;


namespace Qualalin.Adv2
{
    /// <summary>
    /// XPLACE場所表示クラス
    /// </summary>
    public class Adv2UiXPlaceBase : Adv2UiXCmdBase
    {
        /// <summary>全体のグループに一括でかけるやつ</summary>
        [SerializeField] CanvasGroup cvsGroup = null;
        /// <summary>スライドさせるトランスフォーム</summary>
        [SerializeField] RectTransform rectTransform = null;
        /// <summary>文字数分描画するテキスト</summary>
        [SerializeField] Text strText = null;

        /// <summary>表示中か</summary>
        [SerializeField] bool isDisp = false;
        /// <summary>フレーム数</summary>
        [SerializeField] int step = 0;
        /// <summary>表示維持時間</summary>
        [SerializeField] float waitTime = 0.0f;
        /// <summary>表示時間</summary>
        [SerializeField] float duration = 0.0f;
        /// <summary>アンカー最大値</summary>
        [SerializeField] Vector2 apos = Vector2.zero;
        /// <summary>アンカー終点値</summary>
        [SerializeField] float tgtX = 0.0f;
        /// <summary>アルファ値</summary>
        [SerializeField] float value = 0.0f;

        /// <summary>
        /// Adv2UiXPlaceBaseの初期化処理
        /// </summary>
        protected virtual void Init(bool bActive = false)
        {
            //	自身のゲームオブジェクトを無効化
            this.gameObject.SetActive(bActive);

            //	値初期化
            this.cvsGroup.alpha = 0.0f;
            // Only x is reset; apos captures this position, so the animation keeps the current y.
            this.rectTransform.anchoredPosition = new Vector2(0, this.rectTransform.anchoredPosition.y);

            if (this.strText != null) { this.strText.text = ""; }
            this.isDisp = false;
            this.step = 0;
            this.waitTime = 0.0f;
            this.duration = 0.0f;
            this.apos = this.rectTransform.anchoredPosition;
            this.tgtX = 0.0f;
            this.value = 0.0f;
        }

        /// <summary>
        /// Adv2UiXPlaceBaseのリスタート処理
        /// </summary>
        public override void Restore()
        {
            this.Init();
        }

        /// <summary>
        /// ウィンドウを表示する
        /// </summary>
        public virtual void Draw(string szText, float fDuration, float fWaitTime)
        {
            //	有効化
            if (szText == "" || szText == "PLACE_NON") { this.Init(); return; }

            // Init(true) activates the object and resets the step to 0, so a new Draw restarts the
            // sequence even mid-animation.
            this.Init(true);

            //	文字列をスプライトテキスト化
            if (this.strText != null) { this.strText.text = szText; }

            //	描画開始
            this.isDisp = true;

            //	固有時間に格納
            this.waitTime = fWaitTime;
            this.duration = fDuration;
        }

        /// <summary>
        /// Adv2UiXPlaceBaseの更新処理
        /// </summary>
        protected virtual void Update()
        {
            if (this.isDisp)
            {
                //	スキップ長押しで表示時間は0.1秒になる
                if (Adv2Engine.Instance.Input.MsgSkipFlag)
                {
                    // This is applied every frame while skipping, so a skip started mid-sequence
                    // also cuts the remaining hold.
                    if (this.waitTime >= 0.1f) { this.waitTime = 0.1f; }
                    this.duration = 0.0f;
                }

                switch (this.step)
                {
                    case 0:    //	初期化
                        // The banner's width is the slide distance. This step takes one frame and
                        // leaves alpha at 0.
                        this.tgtX = this.rectTransform.sizeDelta.x;
                        this.step++;
                        break;

                    case 1:    //	__30F表示__
                        if (this.duration <= 0.0f)
                        {
                            this.value = 1.0f;
                            this.step++;
                        }
                        else
                        {
                            // value goes from 0 to 1 over duration seconds; for example, 0.5 s at
                            // 60 frames per second is about 30 frames.
                            this.value += Time.deltaTime / this.duration;    //  0.0f~1.0f
                            if (this.value >= 1.0f)
                            {
                                this.value = 1.0f;
                                this.step++;
                            }
                        }
                        this.cvsGroup.alpha = value;
                        // The banner moves left by its width times value: with a width of 300 and
                        // value 0.5, it sits at x = -150 with alpha 0.5.
                        this.apos.x = -this.tgtX * this.value;
                        this.rectTransform.anchoredPosition = this.apos;
                        break;

                    case 2:    //	__表示維持時間__
                        // The decrement happens inside the check, so the hold ends on the first
                        // frame that waitTime goes below zero.
                        if ((this.waitTime -= Time.deltaTime) >= 0.0f) { break; }

                        this.value = 1.0f;
                        this.waitTime = 0.0f;
                        this.step++;
                        break;

                    case 3:    //	__40F消し__
                        if (this.duration <= 0.0f)
                        {
                            this.value = 0.0f;
                            this.step++;
                        }
                        else
                        {
                            // Mirrors the show step: value falls from 1 to 0 over the same
                            // duration, and the banner slides back to x = 0.
                            this.value -= Time.deltaTime / this.duration;    //  0.0f~1.0f
                            if (this.value <= 0.0f)
                            {
                                this.value = 0.0f;
                                this.step++;
                            }
                        }
                        this.cvsGroup.alpha = value;
                        this.apos.x = -this.tgtX * this.value;
                        this.rectTransform.anchoredPosition = this.apos;
                        break;

                    default:
                        // Past the last step, Init deactivates the object and clears isDisp, which
                        // ends the sequence.
                        this.Init();
                        break;
                }
            }
        }
    }
}
