/*
 * Singleton that applies app-wide settings once on Awake: a 30 fps frame-rate target, single-touch
 * input and disabled Unity logging. FrameRateSet60 and FrameRateSetDefault switch the target at
 * run time.
 */
using UnityEngine;

namespace Qualalin.Util
{
    /// <summary>
    /// キー入力監視
    /// </summary>
    public class SysUpdate : SingletonMonoBehaviour<SysUpdate>
    {
        private const int DEFAULT_FRAME_RATE = 30;

        [SerializeField]
        private CriWareErrorHandler errorHandler;

        /// <summary>初期化</summary>
        protected override void InitAwake()
        {
            // v ← フレーム数上限
            FrameRateSetDefault();

            // v クリック判定を一つに
            MultiTouchOff();

            // ログを表示しない
            UnityEngine.Debug.unityLogger.logEnabled = false;
        }

        private void Start()
        {
        }

        public int defaultFrameRate = DEFAULT_FRAME_RATE; // ← フレーム数上限

        /// <summary>フレーム数 60</summary>
        public void FrameRateSet60()
        {
            Application.targetFrameRate = 60;
        }

        /// <summary>フレーム数 デフォルト</summary>
        public void FrameRateSetDefault()
        {
            // Uses the DEFAULT_FRAME_RATE constant, 30.
            Application.targetFrameRate = DEFAULT_FRAME_RATE;
        }

        /// <summary>multi タッチ判定 off</summary>
        public void MultiTouchOff()
        {
            // With multi-touch off, Unity reports only one touch at a time.
            Input.multiTouchEnabled = false;
        }

    }//class
}//namespace
