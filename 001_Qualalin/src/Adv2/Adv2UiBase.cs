/*
 * Shared base for the ADV UI components. It holds the canvas group and a started flag that
 * subclasses check before their per-frame work. It also holds a UI alpha multiplier, which callers
 * can set but not read back.
 */
using UnityEngine;


namespace Qualalin.Adv2
{
    /// <summary>
    /// UI表示基底クラス
    /// </summary>
    public class Adv2UiBase : MonoBehaviour
    {
        /// <summary>グループフェードへの参照</summary>
        [SerializeField] protected CanvasGroup canvasGrp = null;
        /// <summary>開始フラグ</summary>
        [SerializeField] protected bool started = false;
        /// <summary>UIのアルファ値 </summary>
        [SerializeField] protected float uiAlpha = 1.0f;

        /// <summary>UIのアルファ値 </summary>
        public float UiAlpha { set { this.uiAlpha = value; } }


        /// <summary>
        /// 初期化処理
        /// </summary>
        protected virtual void Awake()
        {
            // Overrides must call base.Awake so that started stays false until the subclass's own
            // start-up sets it.
            this.started = false;
            this.uiAlpha = 1.0f;
        }

        public virtual void Clear() { }
    }
}
