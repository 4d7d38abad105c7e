using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Qualalin.Util
{
    /// <summary>
    /// 長押しボタン: 押し続けて pressTime 秒で onLongPress を呼ぶ。スクロールのドラッグ中は押下を保ち、ドラッグ終了時に LongPressScroll が EndPress を呼ぶ
    /// </summary>
    public class LongPressButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public LongPressScroll scroll;
        public float pressTime = 0.5f;
        public UnityEvent onLongPress = new UnityEvent();
        private bool pressed;
        private float pressedTime;

        public void OnPointerDown(PointerEventData eventData)
        {
            pressed = true;
            pressedTime = 0f;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // While the scroll still counts this button as pressed, the release is ignored here
            // and the scroll ends the press later.
            if (scroll == null || !scroll.CheckPressedStill(this)) EndPress();
        }

        void Update()
        {
            if (!pressed) return;
            // No time is counted while the scroll holds the press, so a drag never fires
            // onLongPress.
            if (scroll != null && scroll.CheckPressedStill(this)) return;
            pressedTime += Time.deltaTime;
            if (pressedTime >= pressTime)
            {
                // Cleared before Invoke so one hold fires only once.
                pressed = false;
                onLongPress.Invoke();
            }
        }

        public void EndPress()
        {
            pressed = false;
            pressedTime = 0f;
        }
    }
}
