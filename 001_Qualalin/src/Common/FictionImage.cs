/*
 * Coroutine that shows one information image chosen by the current language, then closes it. CoRun
 * sets the sprite at index LanguageMode and fades in over 0.25 s. It then waits until the checked
 * gamepad button triggers, the mouse is left-clicked or 2 seconds pass, and fades out over 0.25 s.
 * Callers yield on it to block until it finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Qualalin.Util;
using Qualalin.Game;

namespace Qualalin.Common {

    /// <summary>
    /// フィクションに関する情報を表示する
    /// </summary>
    public class FictionImage : MonoBehaviour {

        [SerializeField] private List<Sprite> sprites;
        [SerializeField] private Image image;


        public IEnumerator CoRun() {
            // sprites must hold one entry per LanguageMode value, in enum order.
            image.sprite = sprites[(int)SingletonMonoBehaviour<QualalinGame>.Instance.penv.options.LanguageMode];

            yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackIn(0.25f);

            var exitflag = false;  /// 抜けるフラグ
            var waittime = 0.0f;
            // The 2-second timer starts only after the fade-in and accumulates frame time, so at
            // 60 fps the loop ends after about 120 frames without input.
            while (!exitflag) {
                if( Lib.Joycon.Button.GetTrigger(0, 1025u) ||                                       /// ゲームパットAボタン
                    Lib.Joycon.Mouse.IsLeftClick(false) ) {                                     /// マウスの左クリック
                    exitflag = true;
                }

                /// 一定時間経過後も自動で抜ける
                if((waittime += Time.deltaTime) >= 2.0f) {
                    exitflag = true;
                }

                yield return null;
            }

            yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackOut(0.25f);
        }
    }
}
