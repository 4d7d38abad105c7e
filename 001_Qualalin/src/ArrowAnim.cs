/*
 * Plays a short feedback animation each time Play is called: the triangle RectTransform slides
 * sideways by 10 units in the direction of dir and back, while the button RectTransform grows from
 * scale 1 to 1.2 and back. Play resets both timers, sets both flags and snaps the objects to their
 * rest pose. Update then advances each timer by the frame time and evaluates a two-phase Lerp
 * until the last phase ends, when InitMove or InitScale clears the flag. OnEnable and Init clear
 * the state without touching the transforms.
 */
using UnityEngine;
using NaughtyAttributes;

namespace Qualalin {
    /// <summary>
    /// 矢印のアニメーションを行うクラス　スクロールバーのように段階を表現するときに使用する
    /// </summary>
    public class ArrowAnim : MonoBehaviour {
        [SerializeField] private RectTransform triangleRectTrns;  //移動対象オブジェクト
        [SerializeField] private RectTransform buttonRectTrns;    //ボタン(スケール)対象オブジェクト

        //移動情報
        [SerializeField] private int dir;           //移動方向
        [SerializeField, ReadOnly] private float movetime;      //移動時間保持
        [SerializeField, ReadOnly] private bool moveflag;       //移動を行うかどうか

        //ボタン情報
        [SerializeField, ReadOnly] private float scaletime;     //スケール変更時間保持
        [SerializeField, ReadOnly] private bool scaleflag;      //スケール変更を行うかどうか

        private void OnEnable() {
            InitMove();
            InitScale();
        }


        /// <summary>
        /// ボタンがクリックされたときの処理
        /// </summary>
        public void OnClickedAnimation() {
            Play();
        }


        /// <summary>
        /// 移動情報を初期化
        /// </summary>
        private void InitMove() {
            movetime = 0;
            moveflag = false;
        }

        /// <summary>
        /// スケール情報初期化処理
        /// </summary>
        private void InitScale() {
            scaletime = 0;
            scaleflag = false;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init() {
            InitMove();
            InitScale();
        }

        /// <summary>
        /// アニメーション開始
        /// </summary>
        public void Play() {
            //移動情報設定
            movetime = 0;
            moveflag = true;

            //移動対象位置を初期化
            triangleRectTrns.anchoredPosition = new Vector2(0, triangleRectTrns.anchoredPosition.y);

            //ボタン情報設定
            scaletime = 0;
            scaleflag = true;

            //ボタンスケール初期化
            buttonRectTrns.localScale = Vector3.one;
        }

        private void Update() {
            if(moveflag) {
                movetime += Time.deltaTime;

                // Defaults to 0 so that on the frame the move ends, the flag is already cleared
                // but x = 0 is still written, leaving the triangle at its rest position.
                var x = 0.0f;

                //時間経過で更新
                if(movetime <= 0.1f) {
                    // Worked example with dir = 1: at 0.05 s x is 5 and at 0.1 s it peaks at 10;
                    // the second phase returns it to 0 over 0.3 s, so at 0.25 s x is 10 * (1 -
                    // 0.5) = 5.
                    x = Mathf.Lerp(0.0f, 10.0f * dir, movetime / 0.1f);
                }
                else if(movetime < 0.4f) {
                    x = Mathf.Lerp(10.0f * dir, 0.0f, (movetime - 0.1f) / 0.3f);
                }
                else {
                    InitMove();
                }

                triangleRectTrns.anchoredPosition = new Vector2(x, triangleRectTrns.anchoredPosition.y);
            }

            //ボタンアニメーション
            if(scaleflag) {
                scaletime += Time.deltaTime;

                // Likewise defaults to 1 so the final frame restores normal scale; the scale rises
                // to 1.2 over 0.1 s and falls back over 0.05 s, e.g. 1.1 at 0.125 s, while z
                // always stays 1.
                var scale = 1.0f;

                //時間経過で更新
                if (scaletime <= 0.1f) {
                    scale = Mathf.Lerp(1.0f, 1.2f, scaletime / 0.1f);
                }
                else if(scaletime < 0.15f) {
                    scale = Mathf.Lerp(1.2f, 1.0f, (scaletime - 0.1f) / 0.05f);
                }
                else {
                    InitScale();
                }

                buttonRectTrns.localScale = new Vector3(scale, scale, 1.0f);
            }
        }
    }
}
