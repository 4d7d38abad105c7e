/*
 * Text window whose canvas group fades in and out frame by frame. Callers set the target with
 * OnFlag, switch instantly with On or Off, or run a timed fade with CoOn or CoOff. AlphaUpdate,
 * which Adv2UiWindowBase.Update calls each frame, moves the private alpha toward the target and
 * multiplies it by the UI alpha. Message skipping or an active screen fade makes changes instant,
 * and the script environment's dgstEnable flag forces the window hidden. Off runs a one-shot
 * callback registered with SetOffCallback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Game;
using Qualalin.Util;


namespace Qualalin.Adv2
{
    /// <summary>
    /// テキストウィンドウ基底クラス
    /// </summary>
    public class Adv2UiTextWindowBase : Adv2UiBase
    {
        /// <summary>デフォルトの表示時間</summary>
        public const float DEFAULT_TIME = 0.2f;

        /// <summary>テキスト</summary>
        [SerializeField] protected Text text = null;

        /// <summary>テキストUI</summary>
        public Text Text
        {
            get { return this.text; }
            set { this.text = value; }
        }

        //============================================================================================================//

        /// <summary>カンバスのアルファ値</summary>
        [SerializeField] private float cvsAlpha = 0.0f;
        /// <summary>時間を一時保持しておくやつ</summary>
        [SerializeField] private float tmpTime = 0.0f;
        /// <summary>時間を一時保持しておくやつ</summary>
        [SerializeField] private float tgtTime = 0.0f;
        /// <summary>オンオフのフラグ</summary>
        [SerializeField] private bool onFlag = false;

        /// <summary>オフのコールバック</summary>
        private System.Action offCallback = null;

        /// <summary>onFlagのgetter/setter</summary>
        public bool OnFlag
        {
            get { return this.onFlag; }
            set { this.onFlag = value; }
        }
        /// <summary>offCallbackの登録</summary>
        public void SetOffCallback(System.Action callback)
        {
            // The callback is replaced rather than chained, and Off drops it after invoking it
            // once.
            this.offCallback = callback;
        }

        //============================================================================================================//

        /// <summary>
        /// 起動時処理
        /// </summary>
        public virtual void Start()
        {
            //	起動フラグを立てる
            this.started = true;

            //	UIのアルファ値を初期化しておく
            this.uiAlpha = 1.0f;

            //	テキストクリア
            if (this.text != null) { this.text.text = ""; }

            //	時間初期化
            this.tmpTime = 0.0f;
            this.tgtTime = DEFAULT_TIME;

            //	フラグを戻す
            this.onFlag = false;

            //	アルファを0に戻す
            this.cvsAlpha = 0.0f;
            // canvasGrp must be assigned, because Start, AlphaUpdate and On dereference it.
            this.canvasGrp.alpha = 0.0f;
        }

        /// <summary>
        /// なんかスキップとかフェードとか即時にオンオフさせるやつ
        /// </summary>
        protected bool IsImmediately()
        {
            // Skip mode or a running screen fade jumps straight to the end state instead of
            // fading.
            if (Adv2Engine.Instance.Input.MsgSkipFlag) { return true; }
            if (Fade.Instance.IsFading) { return true; }
            return false;
        }

        /// <summary>
        /// テキストウィンドウのアルファ値操作用
        /// </summary>
        public virtual void AlphaUpdate()
        {
            //	起動してないと何もしない
            if (!this.started) { return; }

            //  テキストウィンドウのフェード処理
            if (this.onFlag)
            {
                // Fade in: tmpTime counts up to tgtTime, and alpha is their ratio. With tgtTime
                // 0.2 and 0.05 s frames, alpha reads 0.25, 0.5 and 0.75, then On snaps it to 1 on
                // about the fourth frame.
                if (this.IsImmediately())
                {
                    this.On();
                }
                else if (this.cvsAlpha < 1.0f)
                {
                    if (this.tmpTime < this.tgtTime)
                    {
                        this.tmpTime += Time.deltaTime;
                        this.cvsAlpha = Mathf.Lerp(0.0f, 1.0f, this.tmpTime / this.tgtTime);
                        if (this.tmpTime >= this.tgtTime) { this.On(); }
                    }
                    else
                    {
                        // With tgtTime 0, as from CoOn(0), tmpTime is never below it, so the
                        // window appears at once.
                        this.On();
                    }
                }
                else
                {
                    // Once fully visible, On is still called every frame, which lets a later
                    // dgstEnable hide the window.
                    this.On();
                }
            }
            else
            {
                if (this.IsImmediately())
                {
                    this.Off();
                }
                else if (this.cvsAlpha > 0.0f)
                {
                    // Fade out counts tmpTime down from the value CoOff set, so alpha falls by the
                    // same ratio. Reaching zero calls Off, which fires the off callback.
                    if (this.tmpTime > 0.0f)
                    {
                        this.tmpTime -= Time.deltaTime;
                        if (this.tmpTime <= 0.0f) { this.Off(); }
                        else { this.cvsAlpha = Mathf.Lerp(0.0f, 1.0f, this.tmpTime / this.tgtTime); }
                    }
                    else
                    {
                        // A tmpTime already at zero, as after CoOff(0), hides the window at once.
                        this.Off();
                    }
                }
                else
                {
                    this.Off();
                }
            }

            //	調整したアルファ値をセット
            this.canvasGrp.alpha = this.cvsAlpha * this.uiAlpha;
        }

        /// <summary>
        /// uGUI ウィンドウ表示API
        /// </summary>
        public virtual void On()
        {
            if (QualalinGame.Instance.gbal.adv2.scriptEnv.dgstEnable)
            {
                this.Off();
                return;
            }

            // The check reads the canvas alpha, which is cvsAlpha times uiAlpha. With a UI alpha
            // below 1 this early return never fires, and the fields are rewritten on every call.
            if (this.canvasGrp.alpha >= 1.0f) { return; }

            //	時間はMAXにしちゃう
            this.tmpTime = this.tgtTime;

            // 有効化
            this.cvsAlpha = 1.0f;

            // 表示状態にセット
            this.onFlag = true;
        }

        /// <summary>
        /// Onのコルーチン
        /// </summary>
        /// <param name="fTime">フェード時間</param>
        public virtual IEnumerator CoOn(float fTime = Adv2UiTextWindowBase.DEFAULT_TIME)
        {
            if (QualalinGame.Instance.gbal.adv2.scriptEnv.dgstEnable)
            {
                this.Off();
                yield break;
            }
            // フェードインにする
            this.tmpTime = 0.0f;
            // The fade restarts from zero elapsed time even if the window is partly visible, so
            // alpha drops near 0 on the next AlphaUpdate before climbing. The wait loop ends only
            // when AlphaUpdate reaches 1, so something must keep calling it each frame.
            this.tgtTime = fTime;

            // 表示状態にセット
            this.onFlag = true;

            // 収束待ち
            while (this.cvsAlpha < 1.0f) { yield return null; }
        }

        /// <summary>
        /// uGUI ウィンドウ非表示API
        /// </summary>
        public virtual void Off()
        {
            // Hiding an already hidden window does nothing, so the off callback runs only on a
            // change from visible to hidden.
            if (this.cvsAlpha <= 0.0f) { return; }

            this.tmpTime = 0.0f;

            // 無効化
            this.cvsAlpha = 0.0f;

            this.onFlag = false;

            if (this.offCallback != null) { this.offCallback(); }
            this.offCallback = null;
        }

        /// <summary>
        /// Offのコルーチン
        /// </summary>
        /// <param name="fTime">フェード時間</param>
        public virtual IEnumerator CoOff(float fTime = Adv2UiTextWindowBase.DEFAULT_TIME)
        {
            if (QualalinGame.Instance.gbal.adv2.scriptEnv.dgstEnable)
            {
                this.Off();
                yield break;
            }
            // フェードアウトにする
            this.tmpTime = fTime;
            // Setting tmpTime equal to tgtTime makes the countdown start from alpha 1, whatever
            // the current alpha is.
            this.tgtTime = fTime;

            // 表示状態外にセット
            this.onFlag = false;

            // 収束待ち
            while (this.cvsAlpha > 0.0f) { yield return null; }
        }
    }
}
