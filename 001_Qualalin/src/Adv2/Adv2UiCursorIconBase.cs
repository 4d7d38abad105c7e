/*
 * Base for the message-advance, auto and skip marker icons. Subclasses supply Play and Pause,
 * while Stop halts every assigned animator. When a skip-type icon is enabled, it shows only the
 * text object whose list position matches the current skip mode option.
 */
using System.Collections.Generic;
using UnityEngine;
using Qualalin.Game;


namespace Qualalin.Adv2
{
    /// <summary>
    /// メッセージ送り 三角マーカー アニメーターの基底クラス
    /// </summary>
    public class Adv2UiCursorIconBase : Adv2UiBase
    {
        /// <summary>アイコンタイプ</summary>
        [SerializeField] Adv2UiWindowBase.IconType iconType = Adv2UiWindowBase.IconType.None;
        /// <summary>メッセージ送りアイコンアニメーター</summary>
        [SerializeField] List<Animator> animator = null;
        /// <summary> テキストアクティブ</summary>
        [SerializeField] List<GameObject> textObjs = null;

        private void OnEnable()
        {
            if (this.iconType == Adv2UiWindowBase.IconType.Skip)
            {
                var penv_skipflag = (int)QualalinGame.Instance.penv.options.MsgSkipMode;

                if (this.textObjs != null)
                {
                    for (int i = 0, iMax = this.textObjs.Count; i < iMax; i++)
                    {
                        // At most one entry is shown: for example, mode 1 activates textObjs[1]
                        // and hides the rest, and a mode at or past the list count hides them all.
                        this.textObjs[i].SetActive(i == penv_skipflag);
                    }
                }
            }
        }

        /// <summary>
        /// アニメ開始
        /// </summary>
        public virtual void Play() { }
        /// <summary>
        /// アニメ停止
        /// </summary>
        public virtual void Stop()
        {
            if (this.animator != null)
            {
                for (int i = 0, iMax = this.animator.Count; i < iMax; i++)
                {
                    this.animator[i].StopPlayback();
                }
            }
        }
        /// <summary>
        /// アニメ一時停止
        /// </summary>
        public virtual void Pause() { }
    }
}
