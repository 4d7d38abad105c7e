/*
 * Main message window panel that owns the message and name text windows plus the next, auto and
 * skip marker icons. Once the engine is ready, Update pushes the input's UI alpha into the message
 * window and drives both text windows' fades each frame. The icon setters decide which single
 * marker to show from the requested state and the engine's auto, skip and wait flags. They
 * therefore need engine to have been set by Start first.
 */
using UnityEngine;


namespace Qualalin.Adv2
{
    /// <summary>
    /// メインウィンドウ基底クラス
    /// </summary>
    public class Adv2UiWindowBase : Adv2UiMainBase
    {
        // メンバ変数
        /// <summary>メッセージウィンドウ</summary>
        [SerializeField] protected Adv2UiTextWindowBase messWindow = null;
        /// <summary>名前ウィンドウ</summary>
        [SerializeField] protected Adv2UiTextWindowBase nameWindow = null;
        /// <summary>Nextアイコン</summary>
        [SerializeField] protected Adv2UiCursorIconBase nextIcon = null;
        /// <summary>Autoアイコン</summary>
        [SerializeField] protected Adv2UiCursorIconBase autoIcon = null;
        /// <summary>スキップアイコン</summary>
        [SerializeField] protected Adv2UiCursorIconBase skipIcon = null;

        /// <summary> メッセージウィンドウのgetter/setter</summary>
        public Adv2UiTextWindowBase MessWindow { get { return this.messWindow; } set { this.messWindow = value; } }
        /// <summary> 名前ウィンドウのgetter/setter</summary>
        public Adv2UiTextWindowBase NameWindow { get { return this.nameWindow; } set { this.nameWindow = value; } }
        /// <summary> Nextアイコンのgetter/setter</summary>
        public Adv2UiCursorIconBase NextIcon { get { return this.nextIcon; } set { this.nextIcon = value; } }
        /// <summary> Autoアイコンのgetter/setter</summary>
        public Adv2UiCursorIconBase AutoIcon { get { return this.autoIcon; } set { this.autoIcon = value; } }
        /// <summary> スキップアイコンのgetter/setter</summary>
        public Adv2UiCursorIconBase SkipIcon { get { return this.skipIcon; } set { this.skipIcon = value; } }

        /// <summary>更新処理</summary>
        protected virtual void Update()
        {
            // Until the inherited Start coroutine has found the engine, engine is null and nothing
            // is updated.
            if (!this.started) { return; }

            //	ウィンドウに engine.Input.UiAlpha をセット
            if (this.messWindow != null)
            {
                this.messWindow.UiAlpha = this.engine.Input.UiAlpha;
                this.messWindow.AlphaUpdate();
            }

            if (this.nameWindow != null)
            {
                // The name window gets no UiAlpha here, so it keeps its own value, which Awake and
                // Start set to 1.0.
                this.nameWindow.AlphaUpdate();
            }
        }

        /// <summary>
        /// アイコンの表示を切り替える
        /// </summary>
        private void SetIcon(Adv2UiWindowBase.IconType eIconType)
        {
            // At most one icon is active, and None hides all three. All three icon references must
            // be assigned.
            bool m_bNext = (eIconType == Adv2UiWindowBase.IconType.Next);
            bool m_bAuto = (eIconType == Adv2UiWindowBase.IconType.Auto);
            bool m_bSkip = (eIconType == Adv2UiWindowBase.IconType.Skip);

            this.nextIcon.gameObject.SetActive(m_bNext);

            this.autoIcon.gameObject.SetActive(m_bAuto);

            this.skipIcon.gameObject.SetActive(m_bSkip);
        }

        /// <summary> Nextアイコン表示</summary>
        /// <param name="bActive">Nextアイコンの表示場合はtrue、非表示の場合はfalse</param>
        public void SetNextIcon(bool bActive)
        {
            // Auto mode outranks skip mode, and both outrank the requested state: with auto on,
            // SetNextIcon(false) still shows the auto icon.
            if (this.engine.Input.MsgAutoFlag)
            {
                this.SetIcon(Adv2UiWindowBase.IconType.Auto);
                return;
            }
            if (this.engine.Input.MsgSkipFlag)
            {
                this.SetIcon(Adv2UiWindowBase.IconType.Skip);
                return;
            }
            this.SetIcon(bActive ? Adv2UiWindowBase.IconType.Next : Adv2UiWindowBase.IconType.None);
        }

        /// <summary>Autoアイコン表示</summary>
        /// <param name="bActive">Autoアイコンの表示場合はtrue、非表示の場合はfalse</param>
        public void SetAutoIcon(bool bActive)
        {
            if (bActive)
            {
                this.SetIcon(Adv2UiWindowBase.IconType.Auto);
            }
            else
            {
                // With auto off, the next icon shows only while the input is in its CmdWait state;
                // otherwise no icon shows.
                if (this.engine.Input.GetState() == Adv2Input.State.CmdWait)
                {
                    //	メッセージ待ち
                    this.SetIcon(Adv2UiWindowBase.IconType.Next);
                }
                else
                {
                    this.SetIcon(Adv2UiWindowBase.IconType.None);
                }
            }
        }


        /// <summary>Skipアイコン表示</summary>
        /// <param name="bActive">Skipアイコンの表示場合はtrue、非表示の場合はfalse</param>
        public void SetSkipIcon(bool bActive)
        {
            if (bActive)
            {
                this.SetIcon(Adv2UiWindowBase.IconType.Skip);
                return;
            }
            // Leaving skip hands over to SetAutoIcon. With auto still on, the auto icon returns;
            // with auto off, the CmdWait check decides between next and none.
            this.SetAutoIcon(this.engine.Input.MsgAutoFlag);
        }

        //============================================================================================================//

        public enum IconType : int
        {
            /// <summary>
            /// These values are also used by Adv2UiCursorIconBase.iconType, where Skip turns on the
            /// skip-mode text selection.
            /// </summary>
            None = 0,
            Next = 1,
            Auto = 2,
            Skip = 3,
        };
    }
}
