/*
 * Scroll view that works with its child long-press buttons. On Start, each LongPressButton gets
 * this view as its scroll, and the buttons report themselves through CheckPressedStill. When a
 * drag ends, the last reported button is told to end its press, so a scroll does not leave it
 * held.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Qualalin.Util
{
    /// <summary>
    /// スクロールビュー + 長押しボタン ↑ボタン
    /// </summary>
    public class LongPressScroll : ScrollRect
    {
        [SerializeField]
        private LongPressButton pressedButton;
        public bool isDrag { get; private set; }

        void Start()
        {
            base.Start();
            foreach (LongPressButton button in GetComponentsInChildren<LongPressButton>())
            {
                button.scroll = this;
            }
        }

        // LongPressButton の Update から呼ばれる
        public bool CheckPressedStill(LongPressButton button)
        {
            // Remembers the caller even when no drag is under way; the return value tells it
            // whether one is.
            pressedButton = button;   // 押されたボタンを参照
            if (isDrag) return true;
            return false;
        }

        // ドラッグ開始
        public override void OnBeginDrag(PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);
            isDrag = true;
        }

        // ドラッグ終了
        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);
            isDrag = false;
            if (pressedButton)
            {
                pressedButton.EndPress();
            }
            pressedButton = null;    // 参照を外す
        }
    }
}
