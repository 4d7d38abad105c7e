/*
 * Comment popup that fades a canvas group in and out around a text. CoOpen activates the object
 * with the new text, turning each two-character backslash-n into a real line break, and raises
 * alpha from 0 to 1 over the given duration. CoClose lowers alpha back to 0 and then deactivates
 * the object with its text cleared, which is also what Restore does. A duration of zero or less
 * makes either change instant.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Adv2
{
    /// <summary>
    /// XCMNT コメント表示クラス
    /// </summary>
    public class Adv2UiXCmntBase : Adv2UiXCmdBase
    {
        /// <summary>全体のグループに一括でかけるやつ</summary>
        [SerializeField] private CanvasGroup cvsGroup = null;
        /// <summary>文字数分描画するテキスト</summary>
        [SerializeField] private Text strText = null;


        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="szText">描画する文字列</param>
        /// <param name="bActive">コメント背景・テキストの有効/無効フラグ</param>
        protected virtual void Init(string szText = "", bool bActive = false)
        {
            //	自身のゲームオブジェクトを無効化
            this.gameObject.SetActive(bActive);

            this.cvsGroup.alpha = 0.0f;
            this.strText.text = szText;
        }

        /// <summary>
        /// Adv2UiXCmntBaseのリスタート処理
        /// </summary>
        public override void Restore()
        {
            this.Init();
        }

        /// <summary>
        /// 開く処理
        /// </summary>
        /// <param name="szText">描画する文字列</param>
        /// <param name="fDuration">文章表示にかける時間</param>
        /// <returns></returns>
        public virtual IEnumerator CoOpen(string szText, float fDuration = 0.25f)
        {
            //	フェードタイマー
            var m_fTimer = 0.0f;

            //	一度無効化して描画
            this.Init(szText.Replace("\\n", "\n"), true);

            //	フェードなし
            if (fDuration <= 0.0f)
            {
                //	描画全開
                this.cvsGroup.alpha = 1.0f;
                yield break;
            }

            //	フェードインさせる
            while (m_fTimer < 1.0f)
            {
                // The timer is normalized, so the fade takes fDuration seconds regardless of frame
                // rate. With 0.25 s and 0.05 s frames, it rises 0.2 per frame and reaches 1 on the
                // fifth.
                m_fTimer += Time.deltaTime / fDuration;
                // Clamping keeps alpha from overshooting 1 on the last frame.
                if (m_fTimer >= 1.0f) { m_fTimer = 1.0f; }

                this.cvsGroup.alpha = m_fTimer;

                yield return null;
            }
        }

        /// <summary>
        /// 閉じる処理
        /// </summary>
        /// <param name="fDuration">文章の消しにかける時間</param>
        /// <returns></returns>
        public virtual IEnumerator CoClose(float fDuration = 0.25f)
        {
            //	フェードタイマー
            var m_fTimer = 0.0f;

            //	フェードなし
            if (fDuration <= 0.0f)
            {
                //	透明にして
                this.cvsGroup.alpha = 0.0f;
                //	無効化
                this.Init();
                yield break;
            }

            //	文章消して
            while (m_fTimer < 1.0f)
            {
                m_fTimer += Time.deltaTime / fDuration;
                if (m_fTimer >= 1.0f) { m_fTimer = 1.0f; }

                // The fade counts down from full alpha regardless of the current value.
                this.cvsGroup.alpha = 1 - m_fTimer;

                yield return null;
            }

            //	無効化
            this.Init();
        }
    };
}
