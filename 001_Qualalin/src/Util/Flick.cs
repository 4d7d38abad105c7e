/*
 * Detects a flick gesture from event-trigger drag callbacks and reports its direction. BeginDrag
 * records the start point, Drag adds up the drag time, and EndDrag stores the end point and runs
 * the callback given to Init, which can then ask GetDirection for the result. While a drag is
 * being timed, Update watches for the pointer resting in place and, after a short pause, restarts
 * the gesture from there. GetDirection clears the shared positions and timers once it has
 * evaluated a movement.
 */
using System;
using UnityEngine;

namespace Qualalin.Util
{
    public class Flick : MonoBehaviour
    {
        public enum Direction
        {
            Non,
            Top,
            Bottom,
            Left,
            Right,
        }

        Vector3 touchStartPos;
        Vector3 touchEndPos;
        Vector3 dragPos;
        float touchTime;
        float stopTime;

        /// <summary>
        /// The distance threshold is the shorter screen side divided by this value, so a 1920x1080
        /// screen needs a move of 1080 / 8 = 135 pixels.
        /// </summary>
        const float DISTANCE_MIN = 8f;
        const float TOUCH_TIME_MAX = 0.3f;
        const float STOP_TIME_MAX = 0.1f;

        float distanceMin;

        private Action callback;

        void Update()
        {
            //ドラッグしてるならタイマー限界なら止まっているならNG
            if (touchTime > 0)
            {
                // A pointer that stays still for more than 0.1 s restarts the gesture at its
                // current position and zeroes touchTime, so Update stops tracking until the next
                // Drag event adds time again.
                if (dragPos == Input.mousePosition)
                {
                    stopTime += Time.deltaTime;

                    if (stopTime > STOP_TIME_MAX)
                    {
                        touchStartPos = Input.mousePosition;
                        touchEndPos = touchStartPos;
                        touchTime = 0;
                        stopTime = 0;
                        return;
                    }
                }

                dragPos = Input.mousePosition;
            }
        }


        /// <summary>初期化</summary>
        /// <param name="callback">ドラッグ終了時の処理</param>
        public void Init(Action callback)
        {
            distanceMin = Screen.width / DISTANCE_MIN;
            if (Screen.width > Screen.height)
                distanceMin = Screen.height / DISTANCE_MIN;

            touchStartPos = Vector3.zero;
            touchEndPos = touchStartPos;
            touchTime = 0;
            stopTime = 0;

            this.callback = callback;
        }

        /// <summary>eventTrggerから使う　起点のメソッド</summary>
        public void EventTrrigerBeginDrag()
        {
            touchStartPos = Input.mousePosition;
            touchEndPos = touchStartPos;
            touchTime = 0;
            stopTime = 0;
        }
        public void EventTrrigerDrag()
        {
            touchTime += Time.deltaTime;
            stopTime = 0;
        }
        public void EventTrrigerEndDrag()
        {
            touchEndPos = Input.mousePosition;

            callback.Call();
        }


        /// <summary>スワイプの方向をゲット</summary>
        /// <returns>方向</returns>
        public Direction GetDirection()
        {
            Direction flickDir = Direction.Non;

            // Identical start and end points give Non and leave the state untouched.
            if (touchStartPos != touchEndPos)
            {
                // Drags lasting 0.3 s or more give Non, but still reset the state below.
                if (touchTime < TOUCH_TIME_MAX)
                {
                    // Horizontal tests come first, so a diagonal move past the threshold on both
                    // axes reports Left or Right; with threshold 135, start (100, 500) and end
                    // (300, 700) give Right.
                    if (touchEndPos.x < touchStartPos.x - distanceMin)
                    {
                        flickDir = Direction.Left;
                    }
                    else if (touchEndPos.x > touchStartPos.x + distanceMin)
                    {
                        flickDir = Direction.Right;
                    }
                    else if (touchEndPos.y > touchStartPos.y + distanceMin)
                    {
                        flickDir = Direction.Top;
                    }
                    else if (touchEndPos.y < touchStartPos.y - distanceMin)
                    {
                        flickDir = Direction.Bottom;
                    }
                }

                touchStartPos = Vector3.zero;
                touchEndPos = touchStartPos;
                touchTime = 0;
                stopTime = 0;
            }

            return flickDir;
        }
    }
}
