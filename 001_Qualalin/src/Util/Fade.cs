/*
 * Shows a full-screen overlay that fades between the game view and solid black, solid white or a
 * base texture, optionally shaped by a mask texture, and then loads a scene or runs a callback.
 * Each public Co* overload picks a Style and hands off to _CoRun. _CoRun stores the scene name and
 * callback, lets _SetParameter push colour, textures and flags into the FadeAlphaImage, and
 * returns the _CoExcute iterator, which lerps the alpha every frame and ends in _Finish. The alpha
 * and its start and end values are fields shared by every fade. The On/Off methods set the overlay
 * at once through SetFading instead of animating it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;

namespace Qualalin.Util
{
    /// <summary>
    /// Fades are exposed as IEnumerator factories, so a caller starts one with StartCoroutine or
    /// yields it from its own coroutine. Calls are meant to alternate. An out-fade moves the alpha
    /// from 0 to 1, so the overlay covers the screen. An in-fade moves it from 1 to 0, so the
    /// overlay clears. An in-fade started while the alpha is below 1, or an out-fade started while
    /// it is above 0, does not animate and jumps to its end value after one frame.
    /// </summary>
    public class Fade : SingletonMonoBehaviour<Fade>
    {
        // ※※※※※ 簡易デバック用 ※※※※※ //

        /// <summary>
        /// ログ出力用ヘッダー
        /// </summary>
        private const string DEBUG_LOG_HEADER = "<b>[Fade]</b>******************** ";

        // ※※※※※ 簡易デバック用 ※※※※※ //

        /// <summary>
        /// フェードに使用する背景テクスチャ種別
        /// </summary>
        public enum BaseTexture
        {
            /// <summary>
            /// Each BaseTexture value is cast to int and used directly as an index into baseTexLst,
            /// so None reads slot 0. The inspector list order must match this enum's order, and the
            /// list must have at least one more entry than the highest value.
            /// </summary>
            None    // ※ 必ず先頭に

            // テクスチャが増えたら追記する
        }

        /// <summary>
        /// フェードに使用するマスクテクスチャ種別
        /// </summary>
        public enum MaskTexture
        {
            /// <summary>
            /// Uses the same index rule as BaseTexture, against maskTexLst. None reads slot 0 and
            /// Stlv reads slot 8, so the list needs at least nine entries for every value to work.
            /// If a slot holds null, the parameter setup switches the mask off and a masked style
            /// becomes a plain fade.
            /// </summary>
            None = 0, // ※ 必ず先頭に

            /// <summary>
            /// Values run from 1 (Line) to 8 (Stlv) in declaration order, and each value is the
            /// maskTexLst slot it reads. Inserting a member in the middle shifts every later slot.
            /// </summary>
            Line, // 線状のマスク
            Square, // 四角のマスク
            CyberNoise, // サイバーっぽいノイズ
            SideL, // 左から
            SideR, // 右から
            SideU, // 上から
            SideD, // 下から
            Stlv, // 縞柄
        }


        /// <summary>
        /// フェードのスタイル
        /// </summary>
        private enum Style
        {
            /// <summary>
            /// Internal selector that _SetParameter turns into image flags. Names without a suffix
            /// use no mask. _T uses a mask with alpha, and _TR is the same with the alpha reversed.
            /// _C uses a mask without alpha, and _CR is that with reversal. In styles end with the
            /// overlay clear and Out styles end with it covering. SetFading handles only the first
            /// six values.
            /// </summary>
            BlackIn = 0,
            BlackOut,
            WhiteIn,
            WhiteOut,
            ImageIn,
            ImageOut,
            /// <summary>
            /// Masked group: IsUseMask true, IsUseAlpha true, IsAlphaReverse false.
            /// </summary>
            BlackIn_T,
            BlackOut_T,
            WhiteIn_T,
            WhiteOut_T,
            ImageIn_T,
            ImageOut_T,
            /// <summary>
            /// Same as the _T group except IsAlphaReverse is true.
            /// </summary>
            BlackIn_TR,
            BlackOut_TR,
            WhiteIn_TR,
            WhiteOut_TR,
            ImageIn_TR,
            ImageOut_TR,
            /// <summary>
            /// Masked with IsUseAlpha false and IsAlphaReverse false.
            /// </summary>
            BlackIn_C,
            BlackOut_C,
            WhiteIn_C,
            WhiteOut_C,
            ImageIn_C,
            ImageOut_C,
            /// <summary>
            /// Masked with IsUseAlpha false and IsAlphaReverse true.
            /// </summary>
            BlackIn_CR,
            BlackOut_CR,
            WhiteIn_CR,
            WhiteOut_CR,
            ImageIn_CR,
            ImageOut_CR,
        };

        /// <summary>
        /// フェードに使用するテクスチャのリスト
        /// </summary>
        [SerializeField]
        private List<Texture> baseTexLst;
        /// <summary>
        /// The MaskTexture overloads index this list with (int)MaskTexture. An index at or past
        /// Count throws ArgumentOutOfRangeException as soon as the overload is called, before any
        /// coroutine exists, and no fade state has changed by then.
        /// </summary>
        [SerializeField]
        private List<Texture> maskTexLst;

        /// <summary>
        /// 色
        /// </summary>
        private Vector3 fadeColor = Vector3.one;

        /// <summary>
        /// フェードしているか
        /// </summary>
        public bool IsFading { get; private set; } = false;

        /// <summary>
        /// 開始アルファ値
        /// </summary>
        private float minValue = 0.0f;

        /// <summary>
        /// 目標アルファ値
        /// </summary>
        private float maxValue = 1.0f;

        /// <summary>
        /// ImageFadeコンポーネント
        /// </summary>
        [SerializeField]
        private FadeAlphaImage fadeImg = default;

        /// <summary>
        /// 現在のアルファの値
        /// </summary>
        private float fadeAlpha = 0.0f;

        /// <summary>
        /// 遷移先のシーン名
        /// </summary>
        private string nextSceneName = "";

        /// <summary>
        /// Set only in _Finish, just before a scene load, to the name of the scene that was still
        /// active when the fade ended.
        /// </summary>
        public string preSceneName { get; private set; } = default;
        /// <summary>
        /// Set in _Finish to the scene name about to be loaded. Fades that only run a callback
        /// leave it unchanged.
        /// </summary>
        public string nowSceneName { get; private set; } = default;
        public string nxtSceneName { get; private set; } = default;


        // フェードに掛ける時間(秒)
        public const float TIME_FADE_KEEP = 0.0f;
        /// <summary>
        /// Floor that _CoExcute applies to any positive fadeTime below it. For example, 0.00005
        /// becomes 0.0001. At a normal frame rate the first deltaTime already passes it, so the
        /// loop draws one frame at the start value and the end value is written on the next frame.
        /// </summary>
        public const float TIME_NON = 0.0001f;
        public const float TIME_SLW = 1.0f;
        public const float TIME_STD = 0.5f;
        public const float TIME_FST = 0.25f;
        public const float TIME_FTR = 0.125f;
        /// <summary>
        /// Positive and above TIME_NON, so it takes the animated path. At 60 frames per second the
        /// first step of about 0.0167 already exceeds it, so the fade shows the start value for one
        /// frame and the end value on the second.
        /// </summary>
        public const float TIME_MAX = 0.001f;
        /// <summary>
        /// Default fadeTime for every Out overload that omits one.
        /// </summary>
        public const float SCENE_FOT_TIME = 0.5f;
        /// <summary>
        /// Default fadeTime for every In overload that omits one.
        /// </summary>
        public const float SCENE_FIN_TIME = 0.5f;

        /// <summary>
        /// フェード完了後に実行する関数ポインタ
        /// </summary>
        private Action callbackFunc;

        // trueならフェード遷移時にCreateImageを呼ばないように
        public bool   skipCiDraw = false;

        /// <summary>
        /// Overrides a hook of the generic singleton base. It calls the empty Init and clears
        /// skipCiDraw, so the flag is false each time this hook runs.
        /// </summary>
        protected override void InitAwake()
        {
            Init();

            skipCiDraw = false;
        }

        /// <summary>
        /// Keeps the overlay hidden until the first fade. The image colour starts black. Range
        /// takes fadeAlpha, which is still 0 here unless a fade or SetFading call has already
        /// changed it before Start.
        /// </summary>
        private void Start()
        {
            // 初期状態は色が黒
            fadeImg.enabled = false;

            fadeImg.color = Color.black;
            // Range is how the image receives the current alpha. Every place that changes
            // fadeAlpha for display writes it here as well.
            fadeImg.Range = fadeAlpha;
        }

        private void Init()
        {
        }

        // --- コルーチン用 --- //

        /// <summary>
        /// コルーチン用
        /// </summary>
        private IEnumerator _CoRun(Style eStyle, float fadeTime, string szSceneName, Action callback, Texture baseTexture, Texture maskTexture)
        {
            // _CoRun contains no yield, so these assignments and _SetParameter run as soon as a
            // public Co* method is called. The animation runs only when the returned enumerator is
            // iterated. A second call made before the first enumerator finishes replaces the
            // stored scene name and callback, and the first fade's _Finish will then read the new
            // values.
            nextSceneName = szSceneName;
            callbackFunc = callback;
            // False means the overlay was not at the alpha this direction needs to start from.
            // fadeTime is forced to 0, so _CoExcute skips the lerp and writes maxValue after one
            // frame.
            if ( !_SetParameter(eStyle, baseTexture, maskTexture) )
			{
                fadeTime = TIME_FADE_KEEP;
			}

            // Returns the iterator without advancing it, so nothing in _CoExcute, including
            // setting IsFading, has happened yet.
            return _CoExcute(fadeTime);
        }

        /// <summary>
        /// フェードインの為のパラメータセット
        /// </summary>
        private bool _InParameter(bool IsUseBase, bool IsUseMask, bool IsUseAlpha, bool IsAlphaReverse, Color vColor, Texture baseTexture, Texture maskTexture)
        {
            // 最大値を設定
            if (fadeAlpha >= 1.0f)
            {
                // Fade-in precondition: the overlay must be fully opaque. An alpha at or above 1
                // is clamped to 1, and the lerp will run from 1 down to 0. After a finished
                // out-fade fadeAlpha is exactly 1, because _CoExcute writes maxValue at the end,
                // so this branch is taken.
                fadeAlpha = 1.0f;
                minValue = 1.0f;
                maxValue = 0.0f;

                // Base-texture mode is written for every style. A plain colour style therefore
                // turns off a base texture left on by an earlier image fade.
                fadeImg.UpdateIsUseBase(IsUseBase);
                // The mask flag is forced false when no mask texture was supplied, even for masked
                // styles. A null list slot or a null argument therefore gives an unmasked fade
                // instead of an error.
                fadeImg.UpdateIsUseMask( maskTexture == null ? false : IsUseMask);

                // Either a base texture or a solid colour is pushed, never both. A null
                // baseTexture leaves whatever texture the image already holds while base mode is
                // on.
                if (IsUseBase)
                {
                    if (baseTexture != null)
                    {
                        fadeImg.UpdateBaseTexture(baseTexture);
                    }
                }
                else
                {
                    // Image styles pass Color.clear as their colour, and this check skips the
                    // colour for them. Black and white styles always set their colour here.
                    if (vColor != Color.clear)
                    {
                        fadeImg.UpdateColor(vColor);
                    }
                }
					
				// Mask texture, alpha use and reversal are written only when a mask is in play.
				// Otherwise the image keeps its previous values, which _Finish resets to alpha on
				// and reverse off whenever a fade ends fully clear.
				if (IsUseMask && maskTexture != null)
				{
                    fadeImg.UpdateMaskTexture(maskTexture);
                    fadeImg.UpdateIsUseAlpha(IsUseAlpha);
                    fadeImg.UpdateIsAlphaReverse(IsAlphaReverse);
                }

				// True lets _CoRun keep the requested fadeTime, so the lerp animates.
				return true;
            }

            // Not fully opaque. Only the target is set to 0 and no image setting changes, so
            // _CoExcute jumps to clear with the current colour and textures. minValue keeps its
            // old value and is not read on this path, because the lerp loop does not run when
            // fadeTime is 0.
            maxValue = 0.0f;

			return false;
        }

        /// <summary>
        /// フェードアウトの為のパラメータセット
        /// </summary>
        private bool _OutParameter(bool IsUseBase, bool IsUseMask, bool IsUseAlpha, bool IsAlphaReverse, Color vColor, Texture baseTexture, Texture maskTexture)
        {
            // 最小値を設定
            if (fadeAlpha <= 0.0f)
            {
                // Fade-out precondition, the mirror of _InParameter: the overlay must be fully
                // clear. An alpha at or below 0 is clamped to 0, and the lerp will run from 0 up
                // to 1 to cover the screen.
                fadeAlpha = 0.0f;
                minValue = 0.0f;
                maxValue = 1.0f;

                // Same image setup as _InParameter. It happens while the overlay is still at alpha
                // 0, so the new colour or texture is already in place when it first becomes
                // visible.
                fadeImg.UpdateIsUseBase(IsUseBase);
                fadeImg.UpdateIsUseMask( maskTexture == null ? false : IsUseMask);

                if (IsUseBase)
                {
                    if (baseTexture != null)
                    {
                        fadeImg.UpdateBaseTexture(baseTexture);
                    }
                }
                else
                {
                    if (vColor != Color.clear)
                    {
                        fadeImg.UpdateColor(vColor);
                    }
                }

                if (IsUseMask && maskTexture != null)
                {
                    fadeImg.UpdateMaskTexture(maskTexture);
                    fadeImg.UpdateIsUseAlpha(IsUseAlpha);
                    fadeImg.UpdateIsAlphaReverse(IsAlphaReverse);
                }

				return true;
            }

            // Already partly or fully covering. The target becomes 1, the previous colour,
            // textures and mask are kept, and _CoExcute jumps to full cover after one frame. For
            // example, with two out-fades in a row the second sees fadeAlpha 1 and returns false
            // here.
            maxValue = 1.0f;

			return false;
        }

        /// <summary>
        /// FadeStyleから各種パラメータをセットする
        /// </summary>
        private bool _SetParameter(Style eStyle, Texture baseTexture, Texture maskTexture)
        {
            // ============================================= //
            // 元画像黒・なし
            // ============================================= //
            switch (eStyle)
            {
                // Each case only chooses the argument pattern for _InParameter or _OutParameter,
                // in this order: use base, use mask, use alpha, reverse alpha, colour, base
                // texture, mask texture. The five switches are grouped by Style suffix. A value
                // that no case matches falls through to the next switch and finally to the false
                // return at the end.
                case Style.BlackIn:
                    // Plain colour styles pass no textures, so the image ends up with both base
                    // and mask off.
                    return _InParameter(false, false, true, false, Color.black, null, null);

                case Style.BlackOut:
                    return _OutParameter(false, false, true, false, Color.black, null, null);

                case Style.WhiteIn:
                    return _InParameter(false, false, true, false, Color.white, null, null);

                case Style.WhiteOut:
                    return _OutParameter(false, false, true, false, Color.white, null, null);

                // Image styles pass Color.clear, so the colour is skipped and only the base
                // texture is applied. The caller's texture is used as given.
                case Style.ImageIn:
                    return _InParameter(true, false, true, false, Color.clear, baseTexture, null);

                case Style.ImageOut:
                    return _OutParameter(true, false, true, false, Color.clear, baseTexture, null);
            }

            // ============================================= //
            // 元画像黒・マスク
            // ============================================= //

            switch (eStyle)
            {
                // Masked colour styles pass the mask texture and a null base texture, so base mode
                // is off and the solid colour shows through the mask.
                case Style.BlackIn_T:
                    return _InParameter(false, true, true, false, Color.black, null, maskTexture);

                case Style.BlackOut_T:
                    return _OutParameter(false, true, true, false, Color.black, null, maskTexture);

                case Style.WhiteIn_T:
                    return _InParameter(false, true, true, false, Color.white, null, maskTexture);

                case Style.WhiteOut_T:
                    return _OutParameter(false, true, true, false, Color.white, null, maskTexture);

                case Style.ImageIn_T:
                    return _InParameter(true, true, true, false, Color.clear, baseTexture, maskTexture);

                case Style.ImageOut_T:
                    return _OutParameter(true, true, true, false, Color.clear, baseTexture, maskTexture);
            }

            // ============================================= //
            // 元画像黒・マスク・逆
            // ============================================= //

            switch (eStyle)
            {
                // Identical to the _T group except IsAlphaReverse is true.
                case Style.BlackIn_TR:
                    return _InParameter(false, true, true, true, Color.black, null, maskTexture);

                case Style.BlackOut_TR:
                    return _OutParameter(false, true, true, true, Color.black, null, maskTexture);

                case Style.WhiteIn_TR:
                    return _InParameter(false, true, true, true, Color.white, null, maskTexture);

                case Style.WhiteOut_TR:
                    return _OutParameter(false, true, true, true, Color.white, null, maskTexture);

                case Style.ImageIn_TR:
                    return _InParameter(true, true, true, true, Color.clear, baseTexture, maskTexture);

                case Style.ImageOut_TR:
                    return _OutParameter(true, true, true, true, Color.clear, baseTexture, maskTexture);
            }

            // ============================================= //
            // 元画像黒・マスク・カラー
            // ============================================= //

            switch (eStyle)
            {
                // IsUseAlpha false is what separates the _C group from _T. How the image treats
                // that flag is decided inside FadeAlphaImage.
                case Style.BlackIn_C:
                    return _InParameter(false, true, false, false, Color.black, null, maskTexture);

                case Style.BlackOut_C:
                    return _OutParameter(false, true, false, false, Color.black, null, maskTexture);

                case Style.WhiteIn_C:
                    return _InParameter(false, true, false, false, Color.white, null, maskTexture);

                case Style.WhiteOut_C:
                    return _OutParameter(false, true, false, false, Color.white, null, maskTexture);

                case Style.ImageIn_C:
                    return _InParameter(true, true, false, false, Color.clear, baseTexture, maskTexture);

                case Style.ImageOut_C:
                    return _OutParameter(true, true, false, false, Color.clear, baseTexture, maskTexture);
            }

            // ============================================= //
            // 元画像黒・マスク・カラー・逆
            // ============================================= //

            switch (eStyle)
            {
                // Both flags differ from the _T group here: IsUseAlpha is false and IsAlphaReverse
                // is true.
                case Style.BlackIn_CR:
                    return _InParameter(false, true, false, true, Color.black, null, maskTexture);

                case Style.BlackOut_CR:
                    return _OutParameter(false, true, false, true, Color.black, null, maskTexture);

                case Style.WhiteIn_CR:
                    return _InParameter(false, true, false, true, Color.white, null, maskTexture);

                case Style.WhiteOut_CR:
                    return _OutParameter(false, true, false, true, Color.white, null, maskTexture);

                case Style.ImageIn_CR:
                    return _InParameter(true, true, false, true, Color.clear, baseTexture, maskTexture);

                case Style.ImageOut_CR:
                    return _OutParameter(true, true, false, true, Color.clear, baseTexture, maskTexture);
            }

            // Reached only by a Style outside every case above. _CoRun then forces a zero
            // fadeTime, and _CoExcute writes whatever maxValue the previous fade left.
            return false;
        }

        /// <summary>
        /// フェードの処理
        /// </summary>
        private IEnumerator _CoExcute(float fadeTime)
        {
            // Set before the first frame, so IsFading reads true for the whole animation,
            // including in-fades that end with it false.
            IsFading = true;
            // The image is enabled for the animation. _Finish decides whether it stays enabled
            // afterwards.
            fadeImg.enabled = IsFading;

            float time = 0.0f;
            // Zero or negative time takes this branch. One frame passes with the alpha unchanged,
            // then the end value is written below. This is the path used when _SetParameter
            // returned false or the caller passed TIME_FADE_KEEP.
            if (fadeTime <= 0.0f)
            {
                yield return null;
            }
            else
            {
                // Raises tiny positive times to TIME_NON.
                if (fadeTime < TIME_NON)
                {
                    fadeTime = TIME_NON;
                }
                // The alpha is computed from time before time advances, so the first frame always
                // shows minValue. Example: fadeTime 0.5 with a steady deltaTime of 0.25 gives
                // ratios 0, 0.5 and 1.0 on three frames, so an in-fade shows alpha 1, 0.5 and 0.
                // Then time reaches 0.75 and the loop ends. With uneven frame steps the last ratio
                // is usually below 1, and the assignment after the loop covers the remainder.
                while (time <= fadeTime)
                {
                    // Mathf.Lerp clamps its ratio to the range 0 to 1, and the loop condition
                    // already keeps time / fadeTime at or below 1.
                    fadeAlpha = Mathf.Lerp(minValue, maxValue, time / fadeTime);
                    // Uses scaled frame time, so the fade follows Time.timeScale and does not
                    // advance while the scale is 0.
                    time += Time.deltaTime;
                    fadeImg.Range = fadeAlpha;

                    yield return null;
                }
            }
            // Writes the exact end value after the loop, so fadeAlpha lands on 0 or 1 even when
            // the last frame's ratio was below 1. _Finish and the next fade's precondition checks
            // depend on this exact value.
            fadeAlpha = maxValue;
            fadeImg.Range = fadeAlpha;

            // Runs in the same frame that writes the end value, with no extra yield.
            _Finish();
        }


        /// <summary>
        /// フェード完了後の処理
        /// </summary>
        private void _Finish()
        {
            // IsFading stays true after an out-fade because the alpha ends at 1, and the covering
            // overlay stays drawn. It becomes false only when the alpha ends at 0.
            IsFading = fadeAlpha > 0.0f ? true : false;
            fadeImg.enabled = IsFading;

			// クリア処理
            if (!IsFading)
            {
                // Resets the image once it is fully clear: both textures are set to null, alpha
                // use goes back on and reversal off. Colour and the base and mask flags are not
                // reset here, because every animated fade that passes its precondition sets them
                // again.
                fadeImg.UpdateBaseTexture(null);
                fadeImg.UpdateMaskTexture(null);
                fadeImg.UpdateIsUseAlpha(true);
                fadeImg.UpdateIsAlphaReverse(false);
            }

            // 遷移先を変える場合はシーン名を変えてシーンを遷移させる
            if (!string.IsNullOrEmpty(nextSceneName))
            {
                // The scene-name overloads pass a null callback and the callback overloads pass a
                // null scene name, so only one of the two ever applies. The previous name is read
                // while the old scene is still the active one, before LoadScene.
                preSceneName = SceneManager.GetActiveScene().name;
                nowSceneName = nextSceneName;
                // Single-mode SceneManager.LoadScene, which finishes loading on a later frame. The
                // callback stored by _CoRun is not invoked on this path.
                SceneManager.LoadScene(nextSceneName);  
            }
			// シーン遷移をしない場合はコールバック関数を呼ぶ
			else
			{
                // 実行を予約された関数ポインタが無ければ処理を終える
                if (callbackFunc != null)
                {
                    // Invoked synchronously inside the coroutine after the image state above is
                    // final. The callback therefore sees the updated IsFading and overlay, and it
                    // can start the next fade right away.
                    callbackFunc();
                }
            }
        }

        /// <summary>
        /// Unmasked black fade-in. The only choices are the time and either a scene name or a
        /// callback. The parameter-less form uses SCENE_FIN_TIME. Like every public overload here
        /// it calls _CoRun directly, so image setup happens when the method is called.
        /// </summary>
        public IEnumerator CoBlackIn( float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.BlackIn, fadeTime, null, null, null, null);
        }
        /// <summary>
        /// With a non-empty scene name, _Finish loads that scene when the overlay is clear. A null
        /// or empty name means neither a load nor a callback happens.
        /// </summary>
        public IEnumerator CoBlackIn( string sceneName )
        {
            return _CoRun(Style.BlackIn, SCENE_FIN_TIME, sceneName, null, null, null);
        }
        /// <summary>
        /// Callback form. A null action just ends the fade with no call.
        /// </summary>
        public IEnumerator CoBlackIn( Action action )
        {
            return _CoRun(Style.BlackIn, SCENE_FIN_TIME, null, action, null, null);
        }
        /// <summary>
        /// Explicit time with a scene load. A fadeTime of 0 or less still takes one frame before
        /// the load.
        /// </summary>
        public IEnumerator CoBlackIn( float fadeTime, string sceneName )
        {
            return _CoRun(Style.BlackIn, fadeTime, sceneName, null, null, null);
        }
        /// <summary>
        /// Explicit time with a callback.
        /// </summary>
        public IEnumerator CoBlackIn( float fadeTime, Action action )
        {
            return _CoRun(Style.BlackIn, fadeTime, null, action, null, null);
        }

        /// <summary>
        /// Black fade-out from clear to covering. Afterwards the overlay stays enabled at alpha 1
        /// with IsFading true, which is the state the next in-fade needs. The defaults use
        /// SCENE_FOT_TIME.
        /// </summary>
        public IEnumerator CoBlackOut( float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.BlackOut, fadeTime, null, null, null, null);
        }
        /// <summary>
        /// Scene change to black: the screen fills, then _Finish records the previous and current
        /// scene names and loads sceneName.
        /// </summary>
        public IEnumerator CoBlackOut( string sceneName )
        {
            return _CoRun(Style.BlackOut, SCENE_FOT_TIME, sceneName, null, null, null);
        }
        /// <summary>
        /// Runs action once the screen is fully black, which gives a point to rearrange the scene
        /// out of view.
        /// </summary>
        public IEnumerator CoBlackOut( Action action )
        {
            return _CoRun(Style.BlackOut, SCENE_FOT_TIME, null, action, null, null);
        }
        public IEnumerator CoBlackOut( float fadeTime, string sceneName )
        {
            return _CoRun(Style.BlackOut, fadeTime, sceneName, null, null, null);
        }
        public IEnumerator CoBlackOut( float fadeTime, Action action )
        {
            return _CoRun(Style.BlackOut, fadeTime, null, action, null, null);
        }

        /// <summary>
        /// White overloads mirror the black ones, except Color.white is pushed to the image instead
        /// of black.
        /// </summary>
        public IEnumerator CoWhiteIn( float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.WhiteIn, fadeTime, null, null, null, null);
        }
        public IEnumerator CoWhiteIn( string sceneName )
        {
            return _CoRun(Style.WhiteIn, SCENE_FIN_TIME, sceneName, null, null, null);
        }
        public IEnumerator CoWhiteIn( Action action )
        {
            return _CoRun(Style.WhiteIn, SCENE_FIN_TIME, null, action, null, null);
        }
        public IEnumerator CoWhiteIn( float fadeTime, string sceneName )
        {
            return _CoRun(Style.WhiteIn, fadeTime, sceneName, null, null, null);
        }
        public IEnumerator CoWhiteIn( float fadeTime, Action action )
        {
            return _CoRun(Style.WhiteIn, fadeTime, null, action, null, null);
        }

        /// <summary>
        /// White fade-out. The colour is set while the alpha is still 0, so the overlay goes
        /// straight to white from its first visible frame.
        /// </summary>
        public IEnumerator CoWhiteOut( float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.WhiteOut, fadeTime, null, null, null, null);
        }
        public IEnumerator CoWhiteOut( string sceneName )
        {
            return _CoRun(Style.WhiteOut, SCENE_FOT_TIME, sceneName, null, null, null);
        }
        public IEnumerator CoWhiteOut( Action action )
        {
            return _CoRun(Style.WhiteOut, SCENE_FOT_TIME, null, action, null, null);
        }
        public IEnumerator CoWhiteOut( float fadeTime, string sceneName )
        {
            return _CoRun(Style.WhiteOut, fadeTime, sceneName, null, null, null);
        }
        public IEnumerator CoWhiteOut( float fadeTime, Action action )
        {
            return _CoRun(Style.WhiteOut, fadeTime, null, action, null, null);
        }

        /// <summary>
        /// Base texture fade-in. The texture is applied only when it is non-null. A null texture
        /// keeps whatever texture the image already holds, while base mode is still switched on.
        /// </summary>
        public IEnumerator CoImageIn( Texture baseTexture, float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.ImageIn, fadeTime, null, null, baseTexture, null);
        }
        public IEnumerator CoImageIn( Texture baseTexture, string sceneName )
        {
            return _CoRun(Style.ImageIn, SCENE_FIN_TIME, sceneName, null, baseTexture, null);
        }
        public IEnumerator CoImageIn( Texture baseTexture, Action action )
        {
            return _CoRun(Style.ImageIn, SCENE_FIN_TIME, null, action, baseTexture, null);
        }
        public IEnumerator CoImageIn( Texture baseTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.ImageIn, fadeTime, sceneName, null, baseTexture, null);
        }
        public IEnumerator CoImageIn( Texture baseTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.ImageIn, fadeTime, null, action, baseTexture, null);
        }

        /// <summary>
        /// Image fade-out. The texture is set at alpha 0 and then faded up to cover the screen.
        /// </summary>
        public IEnumerator CoImageOut( Texture baseTexture, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.ImageOut, fadeTime, null, null, baseTexture, null);
        }
        public IEnumerator CoImageOut( Texture baseTexture, string sceneName )
        {
            return _CoRun(Style.ImageOut, SCENE_FOT_TIME, sceneName, null, baseTexture, null);
        }
        public IEnumerator CoImageOut( Texture baseTexture, Action action )
        {
            return _CoRun(Style.ImageOut, SCENE_FOT_TIME, null, action, baseTexture, null);
        }
        public IEnumerator CoImageOut( Texture baseTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.ImageOut, fadeTime, sceneName, null, baseTexture, null);
        }
        public IEnumerator CoImageOut( Texture baseTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.ImageOut, fadeTime, null, action, baseTexture, null);
        }

        /// <summary>
        /// Overloads whose first parameter is a single Texture use the masked BlackIn_T style, and
        /// that Texture is the mask, not a base image. Because one Texture argument selects this
        /// set, a caller wanting an image fade must use CoImageIn instead.
        /// </summary>
        public IEnumerator CoBlackIn( Texture maskTexture, float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.BlackIn_T, fadeTime, null, null, null, maskTexture);
        }
        public IEnumerator CoBlackIn( Texture maskTexture, string sceneName )
        {
            return _CoRun(Style.BlackIn_T, SCENE_FIN_TIME, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoBlackIn( Texture maskTexture, Action action)
        {
            return _CoRun(Style.BlackIn_T, SCENE_FIN_TIME, null, action, null, maskTexture);
        }
        public IEnumerator CoBlackIn( Texture maskTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.BlackIn_T, fadeTime, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoBlackIn( Texture maskTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.BlackIn_T, fadeTime, null, action, null, maskTexture);
        }

        /// <summary>
        /// Masked black fade-out. A null mask turns masking off, so this behaves like the unmasked
        /// CoBlackOut.
        /// </summary>
        public IEnumerator CoBlackOut( Texture maskTexture, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.BlackOut_T, fadeTime, null, null, null, maskTexture);
        }
        public IEnumerator CoBlackOut( Texture maskTexture, string sceneName )
        {
            return _CoRun(Style.BlackOut_T, SCENE_FOT_TIME, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoBlackOut( Texture maskTexture, Action action )
        {
            return _CoRun(Style.BlackOut_T, SCENE_FOT_TIME, null, action, null, maskTexture);
        }
        public IEnumerator CoBlackOut( Texture maskTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.BlackOut_T, fadeTime, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoBlackOut( Texture maskTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.BlackOut_T, fadeTime, null, action, null, maskTexture);
        }

        /// <summary>
        /// Masked white fade-in, with the same argument rules as the masked black forms.
        /// </summary>
        public IEnumerator CoWhiteIn( Texture maskTexture, float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.WhiteIn_T, fadeTime, null, null, null, maskTexture);
        }
        public IEnumerator CoWhiteIn( Texture maskTexture, string sceneName )
        {
            return _CoRun(Style.WhiteIn_T, SCENE_FIN_TIME, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoWhiteIn( Texture maskTexture, Action action )
        {
            return _CoRun(Style.WhiteIn_T, SCENE_FIN_TIME, null, action, null, maskTexture);
        }
        public IEnumerator CoWhiteIn( Texture maskTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.WhiteIn_T, fadeTime, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoWhiteIn( Texture maskTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.WhiteIn_T, fadeTime, null, action, null, maskTexture);
        }

        /// <summary>
        /// Masked white fade-out.
        /// </summary>
        public IEnumerator CoWhiteOut( Texture maskTexture, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.WhiteOut_T, fadeTime, null, null, null, maskTexture);
        }
        public IEnumerator CoWhiteOut( Texture maskTexture, string sceneName )
        {
            return _CoRun(Style.WhiteOut_T, SCENE_FOT_TIME, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoWhiteOut( Texture maskTexture, Action action )
        {
            return _CoRun(Style.WhiteOut_T, SCENE_FOT_TIME, null, action, null, maskTexture);
        }
        public IEnumerator CoWhiteOut( Texture maskTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.WhiteOut_T, fadeTime, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoWhiteOut( Texture maskTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.WhiteOut_T, fadeTime, null, action, null, maskTexture);
        }

        /// <summary>
        /// In the two-texture overloads the first Texture is the mask and the second is the base
        /// image. Passing them the other way round swaps their roles without any error.
        /// </summary>
        public IEnumerator CoImageIn( Texture maskTexture, Texture baseTexture, float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.ImageIn_T, fadeTime, null, null, baseTexture, maskTexture);
        }
        public IEnumerator CoImageIn( Texture maskTexture, Texture baseTexture, string sceneName )
        {
            return _CoRun(Style.ImageIn_T, SCENE_FIN_TIME, sceneName, null, baseTexture, maskTexture);
        }
        public IEnumerator CoImageIn( Texture maskTexture, Texture baseTexture, Action action )
        {
            return _CoRun(Style.ImageIn_T, SCENE_FIN_TIME, null, action, baseTexture, maskTexture);
        }
        public IEnumerator CoImageIn( Texture maskTexture, Texture baseTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.ImageIn_T, fadeTime, sceneName, null, baseTexture, maskTexture);
        }
        public IEnumerator CoImageIn( Texture maskTexture, Texture baseTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.ImageIn_T, fadeTime, null, action, baseTexture, maskTexture);
        }

        /// <summary>
        /// Masked image fade-out, with the same mask-then-base argument order.
        /// </summary>
        public IEnumerator CoImageOut( Texture maskTexture, Texture baseTexture, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.ImageOut_T, fadeTime, null, null, baseTexture, maskTexture);
        }
        public IEnumerator CoImageOut( Texture maskTexture, Texture baseTexture, string sceneName )
        {
            return _CoRun(Style.ImageOut_T, SCENE_FOT_TIME, sceneName, null, baseTexture, maskTexture);
        }
        public IEnumerator CoImageOut( Texture maskTexture, Texture baseTexture, Action action )
        {
            return _CoRun(Style.ImageOut_T, SCENE_FOT_TIME, null, action, baseTexture, maskTexture);
        }
        public IEnumerator CoImageOut( Texture maskTexture, Texture baseTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.ImageOut_T, fadeTime, sceneName, null, baseTexture, maskTexture);
        }
        public IEnumerator CoImageOut( Texture maskTexture, Texture baseTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.ImageOut_T, fadeTime, null, action, baseTexture, maskTexture);
        }

        /// <summary>
        /// The _R overloads map to the _TR styles: the same as the masked forms above, but with
        /// IsAlphaReverse set on the image.
        /// </summary>
        public IEnumerator CoBlackIn_R( Texture maskTexture, float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.BlackIn_TR, fadeTime, null, null, null, maskTexture);
        }
        public IEnumerator CoBlackIn_R( Texture maskTexture, string sceneName )
        {
            return _CoRun(Style.BlackIn_TR, SCENE_FIN_TIME, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoBlackIn_R( Texture maskTexture, Action action )
        {
            return _CoRun(Style.BlackIn_TR, SCENE_FIN_TIME, null, action, null, maskTexture);
        }
        public IEnumerator CoBlackIn_R( Texture maskTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.BlackIn_TR, fadeTime, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoBlackIn_R( Texture maskTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.BlackIn_TR, fadeTime, null, action, null, maskTexture);
        }

        /// <summary>
        /// Reversed masked black fade-out.
        /// </summary>
        public IEnumerator CoBlackOut_R( Texture maskTexture, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.BlackOut_TR, fadeTime, null, null, null, maskTexture);
        }
        public IEnumerator CoBlackOut_R( Texture maskTexture, string sceneName )
        {
            return _CoRun(Style.BlackOut_TR, SCENE_FOT_TIME, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoBlackOut_R( Texture maskTexture, Action action )
        {
            return _CoRun(Style.BlackOut_TR, SCENE_FOT_TIME, null, action, null, maskTexture);
        }
        public IEnumerator CoBlackOut_R( Texture maskTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.BlackOut_TR, fadeTime, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoBlackOut_R( Texture maskTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.BlackOut_TR, fadeTime, null, action, null, maskTexture);
        }

        /// <summary>
        /// Reversed masked white fade-in.
        /// </summary>
        public IEnumerator CoWhiteIn_R( Texture maskTexture, float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.WhiteIn_TR, fadeTime, null, null, null, maskTexture);
        }
        public IEnumerator CoWhiteIn_R( Texture maskTexture, string sceneName )
        {
            return _CoRun(Style.WhiteIn_TR, SCENE_FIN_TIME, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoWhiteIn_R( Texture maskTexture, Action action )
        {
            return _CoRun(Style.WhiteIn_TR, SCENE_FIN_TIME, null, action, null, maskTexture);
        }
        public IEnumerator CoWhiteIn_R( Texture maskTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.WhiteIn_TR, fadeTime, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoWhiteIn_R( Texture maskTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.WhiteIn_TR, fadeTime, null, action, null, maskTexture);
        }

        /// <summary>
        /// Reversed masked white fade-out.
        /// </summary>
        public IEnumerator CoWhiteOut_R( Texture maskTexture, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.WhiteOut_TR, fadeTime, null, null, null, maskTexture);
        }
        public IEnumerator CoWhiteOut_R( Texture maskTexture, string sceneName )
        {
            return _CoRun(Style.WhiteOut_TR, SCENE_FOT_TIME, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoWhiteOut_R( Texture maskTexture, Action action )
        {
            return _CoRun(Style.WhiteOut_TR, SCENE_FOT_TIME, null, action, null, maskTexture);
        }
        public IEnumerator CoWhiteOut_R( Texture maskTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.WhiteOut_TR, fadeTime, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoWhiteOut_R( Texture maskTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.WhiteOut_TR, fadeTime, null, action, null, maskTexture);
        }

        /// <summary>
        /// Reversed masked image fade-in. The first Texture is the mask and the second is the base.
        /// </summary>
        public IEnumerator CoImageIn_R( Texture maskTexture, Texture baseTexture, float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.ImageIn_TR, fadeTime, null, null, baseTexture, maskTexture);
        }
        public IEnumerator CoImageIn_R( Texture maskTexture, Texture baseTexture, string sceneName )
        {
            return _CoRun(Style.ImageIn_TR, SCENE_FIN_TIME, sceneName, null, baseTexture, maskTexture);
        }
        public IEnumerator CoImageIn_R( Texture maskTexture, Texture baseTexture, Action action )
        {
            return _CoRun(Style.ImageIn_TR, SCENE_FIN_TIME, null, action, baseTexture, maskTexture);
        }
        public IEnumerator CoImageIn_R( Texture maskTexture, Texture baseTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.ImageIn_TR, fadeTime, sceneName, null, baseTexture, maskTexture);
        }
        public IEnumerator CoImageIn_R( Texture maskTexture, Texture baseTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.ImageIn_TR, fadeTime, null, action, baseTexture, maskTexture);
        }

        /// <summary>
        /// Reversed masked image fade-out.
        /// </summary>
        public IEnumerator CoImageOut_R( Texture maskTexture, Texture baseTexture, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.ImageOut_TR, fadeTime, null, null, baseTexture, maskTexture);
        }
        public IEnumerator CoImageOut_R( Texture maskTexture, Texture baseTexture, string sceneName )
        {
            return _CoRun(Style.ImageOut_TR, SCENE_FOT_TIME, sceneName, null, baseTexture, maskTexture);
        }
        public IEnumerator CoImageOut_R( Texture maskTexture, Texture baseTexture, Action action )
        {
            return _CoRun(Style.ImageOut_TR, SCENE_FOT_TIME, null, action, baseTexture, maskTexture);
        }
        public IEnumerator CoImageOut_R( Texture maskTexture, Texture baseTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.ImageOut_TR, fadeTime, sceneName, null, baseTexture, maskTexture);
        }
        public IEnumerator CoImageOut_R( Texture maskTexture, Texture baseTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.ImageOut_TR, fadeTime, null, action, baseTexture, maskTexture);
        }

        /// <summary>
        /// The C overloads map to the _C styles: a mask with IsUseAlpha false and no reversal.
        /// </summary>
        public IEnumerator CoBlackInC( Texture maskTexture, float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.BlackIn_C, fadeTime, null, null, null, maskTexture);
        }
        public IEnumerator CoBlackInC( Texture maskTexture, string sceneName )
        {
            return _CoRun(Style.BlackIn_C, SCENE_FIN_TIME, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoBlackInC( Texture maskTexture, Action action )
        {
            return _CoRun(Style.BlackIn_C, SCENE_FIN_TIME, null, action, null, maskTexture);
        }
        public IEnumerator CoBlackInC( Texture maskTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.BlackIn_C, fadeTime, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoBlackInC( Texture maskTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.BlackIn_C, fadeTime, null, action, null, maskTexture);
        }

        /// <summary>
        /// _C black fade-out.
        /// </summary>
        public IEnumerator CoBlackOutC( Texture maskTexture, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.BlackOut_C, fadeTime, null, null, null, maskTexture);
        }
        public IEnumerator CoBlackOutC( Texture maskTexture, string sceneName )
        {
            return _CoRun(Style.BlackOut_C, SCENE_FOT_TIME, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoBlackOutC( Texture maskTexture, Action action )
        {
            return _CoRun(Style.BlackOut_C, SCENE_FOT_TIME, null, action, null, maskTexture);
        }
        public IEnumerator CoBlackOutC( Texture maskTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.BlackOut_C, fadeTime, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoBlackOutC( Texture maskTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.BlackOut_C, fadeTime, null, action, null, maskTexture);
        }

        /// <summary>
        /// _C white fade-in.
        /// </summary>
        public IEnumerator CoWhiteInC( Texture maskTexture, float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.WhiteIn_C, fadeTime, null, null, null, maskTexture);
        }
        public IEnumerator CoWhiteInC( Texture maskTexture, string sceneName )
        {
            return _CoRun(Style.WhiteIn_C, SCENE_FIN_TIME, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoWhiteInC( Texture maskTexture, Action action )
        {
            return _CoRun(Style.WhiteIn_C, SCENE_FIN_TIME, null, action, null, maskTexture);
        }
        public IEnumerator CoWhiteInC( Texture maskTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.WhiteIn_C, fadeTime, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoWhiteInC( Texture maskTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.WhiteIn_C, fadeTime, null, action, null, maskTexture);
        }

        /// <summary>
        /// _C white fade-out.
        /// </summary>
        public IEnumerator CoWhiteOutC( Texture maskTexture, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.WhiteOut_C, fadeTime, null, null, null, maskTexture);
        }
        public IEnumerator CoWhiteOutC( Texture maskTexture, string sceneName )
        {
            return _CoRun(Style.WhiteOut_C, SCENE_FOT_TIME, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoWhiteOutC( Texture maskTexture, Action action )
        {
            return _CoRun(Style.WhiteOut_C, SCENE_FOT_TIME, null, action, null, maskTexture);
        }
        public IEnumerator CoWhiteOutC( Texture maskTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.WhiteOut_C, fadeTime, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoWhiteOutC( Texture maskTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.WhiteOut_C, fadeTime, null, action, null, maskTexture);
        }

        /// <summary>
        /// _C image fade-in, with the mask first and the base texture second.
        /// </summary>
        public IEnumerator CoImageInC( Texture maskTexture, Texture baseTexture, float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.ImageIn_C, fadeTime, null, null, baseTexture, maskTexture);
        }
        public IEnumerator CoImageInC( Texture maskTexture, Texture baseTexture, string sceneName )
        {
            return _CoRun(Style.ImageIn_C, SCENE_FIN_TIME, sceneName, null, baseTexture, maskTexture);
        }
        public IEnumerator CoImageInC( Texture maskTexture, Texture baseTexture, Action action )
        {
            return _CoRun(Style.ImageIn_C, SCENE_FIN_TIME, null, action, baseTexture, maskTexture);
        }
        public IEnumerator CoImageInC( Texture maskTexture, Texture baseTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.ImageIn_C, fadeTime, sceneName, null, baseTexture, maskTexture);
        }
        public IEnumerator CoImageInC( Texture maskTexture, Texture baseTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.ImageIn_C, fadeTime, null, action, baseTexture, maskTexture);
        }

        /// <summary>
        /// _C image fade-out.
        /// </summary>
        public IEnumerator CoImageOutC( Texture maskTexture, Texture baseTexture, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.ImageOut_C, fadeTime, null, null, baseTexture, maskTexture);
        }
        public IEnumerator CoImageOutC( Texture maskTexture, Texture baseTexture, string sceneName )
        {
            return _CoRun(Style.ImageOut_C, SCENE_FOT_TIME, sceneName, null, baseTexture, maskTexture);
        }
        public IEnumerator CoImageOutC( Texture maskTexture, Texture baseTexture, Action action )
        {
            return _CoRun(Style.ImageOut_C, SCENE_FOT_TIME, null, action, baseTexture, maskTexture);
        }
        public IEnumerator CoImageOutC( Texture maskTexture, Texture baseTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.ImageOut_C, fadeTime, sceneName, null, baseTexture, maskTexture);
        }
        public IEnumerator CoImageOutC( Texture maskTexture, Texture baseTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.ImageOut_C, fadeTime, null, action, baseTexture, maskTexture);
        }

        /// <summary>
        /// The C_R overloads map to the _CR styles: IsUseAlpha false and IsAlphaReverse true.
        /// </summary>
        public IEnumerator CoBlackInC_R( Texture maskTexture, float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.BlackIn_CR, fadeTime, null, null, null, maskTexture);
        }
        public IEnumerator CoBlackInC_R( Texture maskTexture, string sceneName )
        {
            return _CoRun(Style.BlackIn_CR, SCENE_FIN_TIME, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoBlackInC_R( Texture maskTexture, Action action )
        {
            return _CoRun(Style.BlackIn_CR, SCENE_FIN_TIME, null, action, null, maskTexture);
        }
        public IEnumerator CoBlackInC_R( Texture maskTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.BlackIn_CR, fadeTime, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoBlackInC_R( Texture maskTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.BlackIn_CR, fadeTime, null, action, null, maskTexture);
        }

        /// <summary>
        /// _CR black fade-out.
        /// </summary>
        public IEnumerator CoBlackOutC_R( Texture maskTexture, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.BlackOut_CR, fadeTime, null, null, null, maskTexture);
        }
        public IEnumerator CoBlackOutC_R( Texture maskTexture, string sceneName )
        {
            return _CoRun(Style.BlackOut_CR, SCENE_FOT_TIME, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoBlackOutC_R( Texture maskTexture, Action action )
        {
            return _CoRun(Style.BlackOut_CR, SCENE_FOT_TIME, null, action, null, maskTexture);
        }
        public IEnumerator CoBlackOutC_R( Texture maskTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.BlackOut_CR, fadeTime, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoBlackOutC_R( Texture maskTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.BlackOut_CR, fadeTime, null, action, null, maskTexture);
        }

        /// <summary>
        /// _CR white fade-in.
        /// </summary>
        public IEnumerator CoWhiteInC_R( Texture maskTexture, float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.WhiteIn_CR, fadeTime, null, null, null, maskTexture);
        }
        public IEnumerator CoWhiteInC_R( Texture maskTexture, string sceneName )
        {
            return _CoRun(Style.WhiteIn_CR, SCENE_FIN_TIME, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoWhiteInC_R( Texture maskTexture, Action action )
        {
            return _CoRun(Style.WhiteIn_CR, SCENE_FIN_TIME, null, action, null, maskTexture);
        }
        public IEnumerator CoWhiteInC_R( Texture maskTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.WhiteIn_CR, fadeTime, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoWhiteInC_R( Texture maskTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.WhiteIn_CR, fadeTime, null, action, null, maskTexture);
        }

        /// <summary>
        /// _CR white fade-out.
        /// </summary>
        public IEnumerator CoWhiteOutC_R( Texture maskTexture, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.WhiteOut_CR, fadeTime, null, null, null, maskTexture);
        }
        public IEnumerator CoWhiteOutC_R( Texture maskTexture, string sceneName )
        {
            return _CoRun(Style.WhiteOut_CR, SCENE_FOT_TIME, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoWhiteOutC_R( Texture maskTexture, Action action )
        {
            return _CoRun(Style.WhiteOut_CR, SCENE_FOT_TIME, null, action, null, maskTexture);
        }
        public IEnumerator CoWhiteOutC_R( Texture maskTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.WhiteOut_CR, fadeTime, sceneName, null, null, maskTexture);
        }
        public IEnumerator CoWhiteOutC_R( Texture maskTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.WhiteOut_CR, fadeTime, null, action, null, maskTexture);
        }

        /// <summary>
        /// _CR image fade-in, with the mask first and the base texture second.
        /// </summary>
        public IEnumerator CoImageInC_R( Texture maskTexture, Texture baseTexture, float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.ImageIn_CR, fadeTime, null, null, baseTexture, maskTexture);
        }
        public IEnumerator CoImageInC_R( Texture maskTexture, Texture baseTexture, string sceneName )
        {
            return _CoRun(Style.ImageIn_CR, SCENE_FIN_TIME, sceneName, null, baseTexture, maskTexture);
        }
        public IEnumerator CoImageInC_R( Texture maskTexture, Texture baseTexture, Action action )
        {
            return _CoRun(Style.ImageIn_CR, SCENE_FIN_TIME, null, action, baseTexture, maskTexture);
        }
        public IEnumerator CoImageInC_R( Texture maskTexture, Texture baseTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.ImageIn_CR, fadeTime, sceneName, null, baseTexture, maskTexture);
        }
        public IEnumerator CoImageInC_R( Texture maskTexture, Texture baseTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.ImageIn_CR, fadeTime, null, action, baseTexture, maskTexture);
        }

        /// <summary>
        /// _CR image fade-out.
        /// </summary>
        public IEnumerator CoImageOutC_R( Texture maskTexture, Texture baseTexture, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.ImageOut_CR, fadeTime, null, null, baseTexture, maskTexture);
        }
        public IEnumerator CoImageOutC_R( Texture maskTexture, Texture baseTexture, string sceneName )
        {
            return _CoRun(Style.ImageOut_CR, SCENE_FOT_TIME, sceneName, null, baseTexture, maskTexture);
        }
        public IEnumerator CoImageOutC_R( Texture maskTexture, Texture baseTexture, Action action )
        {
            return _CoRun(Style.ImageOut_CR, SCENE_FOT_TIME, null, action, baseTexture, maskTexture);
        }
        public IEnumerator CoImageOutC_R( Texture maskTexture, Texture baseTexture, float fadeTime, string sceneName )
        {
            return _CoRun(Style.ImageOut_CR, fadeTime, sceneName, null, baseTexture, maskTexture);
        }
        public IEnumerator CoImageOutC_R( Texture maskTexture, Texture baseTexture, float fadeTime, Action action )
        {
            return _CoRun(Style.ImageOut_CR, fadeTime, null, action, baseTexture, maskTexture);
        }

        /////////////////////////////////////

        ///////////// Baseテクスチャは事前定義するバージョン

        public IEnumerator CoImageIn( BaseTexture eBaseTex, float fadeTime = SCENE_FIN_TIME )
        {
            // Enum overloads look up the base texture in baseTexLst by index, at call time and
            // before the coroutine exists. BaseTexture.None reads slot 0. An empty list throws
            // ArgumentOutOfRangeException here, and no fade state has changed at that point.
            return _CoRun(Style.ImageIn, fadeTime, null, null, baseTexLst[(int)eBaseTex], null);
        }
        public IEnumerator CoImageIn( BaseTexture eBaseTex, string sceneName )
        {
            return _CoRun(Style.ImageIn, SCENE_FIN_TIME, sceneName, null, baseTexLst[(int)eBaseTex], null);
        }
        public IEnumerator CoImageIn( BaseTexture eBaseTex, Action action )
        {
            return _CoRun(Style.ImageIn, SCENE_FIN_TIME, null, action, baseTexLst[(int)eBaseTex], null);
        }
        public IEnumerator CoImageIn( BaseTexture eBaseTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.ImageIn, fadeTime, sceneName, null, baseTexLst[(int)eBaseTex], null);
        }
        public IEnumerator CoImageIn( BaseTexture eBaseTex, float fadeTime, Action action )
        {
            return _CoRun(Style.ImageIn, fadeTime, null, action, baseTexLst[(int)eBaseTex], null);
        }

        /// <summary>
        /// Enum-based image fade-out, with the same list lookup as the fade-in above.
        /// </summary>
        public IEnumerator CoImageOut( BaseTexture eBaseTex, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.ImageOut, fadeTime, null, null, baseTexLst[(int)eBaseTex], null);
        }
        public IEnumerator CoImageOut( BaseTexture eBaseTex, string sceneName )
        {
            return _CoRun(Style.ImageOut, SCENE_FOT_TIME, sceneName, null, baseTexLst[(int)eBaseTex], null);
        }
        public IEnumerator CoImageOut( BaseTexture eBaseTex, Action action )
        {
            return _CoRun(Style.ImageOut, SCENE_FOT_TIME, null, action, baseTexLst[(int)eBaseTex], null);
        }
        public IEnumerator CoImageOut( BaseTexture eBaseTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.ImageOut, fadeTime, sceneName, null, baseTexLst[(int)eBaseTex], null);
        }
        public IEnumerator CoImageOut( BaseTexture eBaseTex, float fadeTime, Action action )
        {
            return _CoRun(Style.ImageOut, fadeTime, null, action, baseTexLst[(int)eBaseTex], null);
        }

        /////////////////////////////////////

        public IEnumerator CoBlackIn( MaskTexture eMaskTex, float fadeTime = SCENE_FIN_TIME )
        {
            // MaskTexture overloads resolve the mask from maskTexLst by enum index when called.
            // For example, MaskTexture.Square reads slot 2. A null slot gives an unmasked fade
            // because the parameter setup turns the mask off.
            return _CoRun(Style.BlackIn_T, fadeTime, null, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackIn( MaskTexture eMaskTex, string sceneName )
        {
            return _CoRun(Style.BlackIn_T, SCENE_FIN_TIME, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackIn( MaskTexture eMaskTex, Action action)
        {
            return _CoRun(Style.BlackIn_T, SCENE_FIN_TIME, null, action, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackIn( MaskTexture eMaskTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.BlackIn_T, fadeTime, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackIn( MaskTexture eMaskTex, float fadeTime, Action action )
        {
            return _CoRun(Style.BlackIn_T, fadeTime, null, action, null, maskTexLst[(int)eMaskTex]);
        }

        /// <summary>
        /// Enum-masked black fade-out.
        /// </summary>
        public IEnumerator CoBlackOut( MaskTexture eMaskTex, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.BlackOut_T, fadeTime, null, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackOut( MaskTexture eMaskTex, string sceneName )
        {
            return _CoRun(Style.BlackOut_T, SCENE_FOT_TIME, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackOut( MaskTexture eMaskTex, Action action )
        {
            return _CoRun(Style.BlackOut_T, SCENE_FOT_TIME, null, action, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackOut( MaskTexture eMaskTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.BlackOut_T, fadeTime, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackOut( MaskTexture eMaskTex, float fadeTime, Action action )
        {
            return _CoRun(Style.BlackOut_T, fadeTime, null, action, null, maskTexLst[(int)eMaskTex]);
        }

        /// <summary>
        /// Enum-masked white fade-in.
        /// </summary>
        public IEnumerator CoWhiteIn( MaskTexture eMaskTex, float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.WhiteIn_T, fadeTime, null, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteIn( MaskTexture eMaskTex, string sceneName )
        {
            return _CoRun(Style.WhiteIn_T, SCENE_FIN_TIME, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteIn( MaskTexture eMaskTex, Action action )
        {
            return _CoRun(Style.WhiteIn_T, SCENE_FIN_TIME, null, action, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteIn( MaskTexture eMaskTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.WhiteIn_T, fadeTime, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteIn( MaskTexture eMaskTex, float fadeTime, Action action )
        {
            return _CoRun(Style.WhiteIn_T, fadeTime, null, action, null, maskTexLst[(int)eMaskTex]);
        }

        /// <summary>
        /// Enum-masked white fade-out.
        /// </summary>
        public IEnumerator CoWhiteOut( MaskTexture eMaskTex, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.WhiteOut_T, fadeTime, null, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteOut( MaskTexture eMaskTex, string sceneName )
        {
            return _CoRun(Style.WhiteOut_T, SCENE_FOT_TIME, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteOut( MaskTexture eMaskTex, Action action )
        {
            return _CoRun(Style.WhiteOut_T, SCENE_FOT_TIME, null, action, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteOut( MaskTexture eMaskTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.WhiteOut_T, fadeTime, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteOut( MaskTexture eMaskTex, float fadeTime, Action action )
        {
            return _CoRun(Style.WhiteOut_T, fadeTime, null, action, null, maskTexLst[(int)eMaskTex]);
        }

        /// <summary>
        /// Arguments are the mask enum, then the base enum, the same order as the Texture
        /// overloads. Both lists are indexed at call time.
        /// </summary>
        public IEnumerator CoImageIn( MaskTexture eMaskTex, BaseTexture eBaseTex, float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.ImageIn_T, fadeTime, null, null, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageIn( MaskTexture eMaskTex, BaseTexture eBaseTex, string sceneName )
        {
            return _CoRun(Style.ImageIn_T, SCENE_FIN_TIME, sceneName, null, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageIn( MaskTexture eMaskTex, BaseTexture eBaseTex, Action action )
        {
            return _CoRun(Style.ImageIn_T, SCENE_FIN_TIME, null, action, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageIn( MaskTexture eMaskTex, BaseTexture eBaseTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.ImageIn_T, fadeTime, sceneName, null, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageIn( MaskTexture eMaskTex, BaseTexture eBaseTex, float fadeTime, Action action )
        {
            return _CoRun(Style.ImageIn_T, fadeTime, null, action, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }

        /// <summary>
        /// Enum-masked image fade-out.
        /// </summary>
        public IEnumerator CoImageOut( MaskTexture eMaskTex, BaseTexture eBaseTex, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.ImageOut_T, fadeTime, null, null, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageOut( MaskTexture eMaskTex, BaseTexture eBaseTex, string sceneName )
        {
            return _CoRun(Style.ImageOut_T, SCENE_FOT_TIME, sceneName, null, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageOut( MaskTexture eMaskTex, BaseTexture eBaseTex, Action action )
        {
            return _CoRun(Style.ImageOut_T, SCENE_FOT_TIME, null, action, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageOut( MaskTexture eMaskTex, BaseTexture eBaseTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.ImageOut_T, fadeTime, sceneName, null, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageOut( MaskTexture eMaskTex, BaseTexture eBaseTex, float fadeTime, Action action )
        {
            return _CoRun(Style.ImageOut_T, fadeTime, null, action, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }

        /// <summary>
        /// Enum forms of the _TR styles: the reversal flag is set on the image.
        /// </summary>
        public IEnumerator CoBlackIn_R( MaskTexture eMaskTex, float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.BlackIn_TR, fadeTime, null, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackIn_R( MaskTexture eMaskTex, string sceneName )
        {
            return _CoRun(Style.BlackIn_TR, SCENE_FIN_TIME, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackIn_R( MaskTexture eMaskTex, Action action )
        {
            return _CoRun(Style.BlackIn_TR, SCENE_FIN_TIME, null, action, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackIn_R( MaskTexture eMaskTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.BlackIn_TR, fadeTime, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackIn_R( MaskTexture eMaskTex, float fadeTime, Action action )
        {
            return _CoRun(Style.BlackIn_TR, fadeTime, null, action, null, maskTexLst[(int)eMaskTex]);
        }

        /// <summary>
        /// Enum _TR black fade-out.
        /// </summary>
        public IEnumerator CoBlackOut_R( MaskTexture eMaskTex, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.BlackOut_TR, fadeTime, null, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackOut_R( MaskTexture eMaskTex, string sceneName )
        {
            return _CoRun(Style.BlackOut_TR, SCENE_FOT_TIME, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackOut_R( MaskTexture eMaskTex, Action action )
        {
            return _CoRun(Style.BlackOut_TR, SCENE_FOT_TIME, null, action, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackOut_R( MaskTexture eMaskTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.BlackOut_TR, fadeTime, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackOut_R( MaskTexture eMaskTex, float fadeTime, Action action )
        {
            return _CoRun(Style.BlackOut_TR, fadeTime, null, action, null, maskTexLst[(int)eMaskTex]);
        }

        /// <summary>
        /// Enum _TR white fade-in.
        /// </summary>
        public IEnumerator CoWhiteIn_R( MaskTexture eMaskTex, float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.WhiteIn_TR, fadeTime, null, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteIn_R( MaskTexture eMaskTex, string sceneName )
        {
            return _CoRun(Style.WhiteIn_TR, SCENE_FIN_TIME, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteIn_R( MaskTexture eMaskTex, Action action )
        {
            return _CoRun(Style.WhiteIn_TR, SCENE_FIN_TIME, null, action, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteIn_R( MaskTexture eMaskTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.WhiteIn_TR, fadeTime, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteIn_R( MaskTexture eMaskTex, float fadeTime, Action action )
        {
            return _CoRun(Style.WhiteIn_TR, fadeTime, null, action, null, maskTexLst[(int)eMaskTex]);
        }

        /// <summary>
        /// Enum _TR white fade-out.
        /// </summary>
        public IEnumerator CoWhiteOut_R( MaskTexture eMaskTex, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.WhiteOut_TR, fadeTime, null, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteOut_R( MaskTexture eMaskTex, string sceneName )
        {
            return _CoRun(Style.WhiteOut_TR, SCENE_FOT_TIME, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteOut_R( MaskTexture eMaskTex, Action action )
        {
            return _CoRun(Style.WhiteOut_TR, SCENE_FOT_TIME, null, action, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteOut_R( MaskTexture eMaskTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.WhiteOut_TR, fadeTime, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteOut_R( MaskTexture eMaskTex, float fadeTime, Action action )
        {
            return _CoRun(Style.WhiteOut_TR, fadeTime, null, action, null, maskTexLst[(int)eMaskTex]);
        }

        /// <summary>
        /// Enum _TR image fade-in, with the mask enum first and the base enum second.
        /// </summary>
        public IEnumerator CoImageIn_R( MaskTexture eMaskTex, BaseTexture eBaseTex, float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.ImageIn_TR, fadeTime, null, null, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageIn_R( MaskTexture eMaskTex, BaseTexture eBaseTex, string sceneName )
        {
            return _CoRun(Style.ImageIn_TR, SCENE_FIN_TIME, sceneName, null, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageIn_R( MaskTexture eMaskTex, BaseTexture eBaseTex, Action action )
        {
            return _CoRun(Style.ImageIn_TR, SCENE_FIN_TIME, null, action, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageIn_R( MaskTexture eMaskTex, BaseTexture eBaseTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.ImageIn_TR, fadeTime, sceneName, null, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageIn_R( MaskTexture eMaskTex, BaseTexture eBaseTex, float fadeTime, Action action )
        {
            return _CoRun(Style.ImageIn_TR, fadeTime, null, action, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }

        /// <summary>
        /// Enum _TR image fade-out.
        /// </summary>
        public IEnumerator CoImageOut_R( MaskTexture eMaskTex, BaseTexture eBaseTex, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.ImageOut_TR, fadeTime, null, null, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageOut_R( MaskTexture eMaskTex, BaseTexture eBaseTex, string sceneName )
        {
            return _CoRun(Style.ImageOut_TR, SCENE_FOT_TIME, sceneName, null, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageOut_R( MaskTexture eMaskTex, BaseTexture eBaseTex, Action action )
        {
            return _CoRun(Style.ImageOut_TR, SCENE_FOT_TIME, null, action, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageOut_R( MaskTexture eMaskTex, BaseTexture eBaseTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.ImageOut_TR, fadeTime, sceneName, null, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageOut_R( MaskTexture eMaskTex, BaseTexture eBaseTex, float fadeTime, Action action )
        {
            return _CoRun(Style.ImageOut_TR, fadeTime, null, action, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }

        /// <summary>
        /// Enum forms of the _C styles: a mask with IsUseAlpha false.
        /// </summary>
        public IEnumerator CoBlackInC( MaskTexture eMaskTex, float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.BlackIn_C, fadeTime, null, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackInC( MaskTexture eMaskTex, string sceneName )
        {
            return _CoRun(Style.BlackIn_C, SCENE_FIN_TIME, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackInC( MaskTexture eMaskTex, Action action )
        {
            return _CoRun(Style.BlackIn_C, SCENE_FIN_TIME, null, action, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackInC( MaskTexture eMaskTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.BlackIn_C, fadeTime, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackInC( MaskTexture eMaskTex, float fadeTime, Action action )
        {
            return _CoRun(Style.BlackIn_C, fadeTime, null, action, null, maskTexLst[(int)eMaskTex]);
        }

        /// <summary>
        /// Enum _C black fade-out.
        /// </summary>
        public IEnumerator CoBlackOutC( MaskTexture eMaskTex, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.BlackOut_C, fadeTime, null, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackOutC( MaskTexture eMaskTex, string sceneName )
        {
            return _CoRun(Style.BlackOut_C, SCENE_FOT_TIME, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackOutC( MaskTexture eMaskTex, Action action )
        {
            return _CoRun(Style.BlackOut_C, SCENE_FOT_TIME, null, action, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackOutC( MaskTexture eMaskTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.BlackOut_C, fadeTime, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackOutC( MaskTexture eMaskTex, float fadeTime, Action action )
        {
            return _CoRun(Style.BlackOut_C, fadeTime, null, action, null, maskTexLst[(int)eMaskTex]);
        }

        /// <summary>
        /// Enum _C white fade-in.
        /// </summary>
        public IEnumerator CoWhiteInC( MaskTexture eMaskTex, float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.WhiteIn_C, fadeTime, null, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteInC( MaskTexture eMaskTex, string sceneName )
        {
            return _CoRun(Style.WhiteIn_C, SCENE_FIN_TIME, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteInC( MaskTexture eMaskTex, Action action )
        {
            return _CoRun(Style.WhiteIn_C, SCENE_FIN_TIME, null, action, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteInC( MaskTexture eMaskTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.WhiteIn_C, fadeTime, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteInC( MaskTexture eMaskTex, float fadeTime, Action action )
        {
            return _CoRun(Style.WhiteIn_C, fadeTime, null, action, null, maskTexLst[(int)eMaskTex]);
        }

        /// <summary>
        /// Enum _C white fade-out.
        /// </summary>
        public IEnumerator CoWhiteOutC( MaskTexture eMaskTex, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.WhiteOut_C, fadeTime, null, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteOutC( MaskTexture eMaskTex, string sceneName )
        {
            return _CoRun(Style.WhiteOut_C, SCENE_FOT_TIME, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteOutC( MaskTexture eMaskTex, Action action )
        {
            return _CoRun(Style.WhiteOut_C, SCENE_FOT_TIME, null, action, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteOutC( MaskTexture eMaskTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.WhiteOut_C, fadeTime, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteOutC( MaskTexture eMaskTex, float fadeTime, Action action )
        {
            return _CoRun(Style.WhiteOut_C, fadeTime, null, action, null, maskTexLst[(int)eMaskTex]);
        }

        /// <summary>
        /// Enum _C image fade-in, with both lists read when called.
        /// </summary>
        public IEnumerator CoImageInC( MaskTexture eMaskTex, BaseTexture eBaseTex, float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.ImageIn_C, fadeTime, null, null, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageInC( MaskTexture eMaskTex, BaseTexture eBaseTex, string sceneName )
        {
            return _CoRun(Style.ImageIn_C, SCENE_FIN_TIME, sceneName, null, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageInC( MaskTexture eMaskTex, BaseTexture eBaseTex, Action action )
        {
            return _CoRun(Style.ImageIn_C, SCENE_FIN_TIME, null, action, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageInC( MaskTexture eMaskTex, BaseTexture eBaseTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.ImageIn_C, fadeTime, sceneName, null, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageInC( MaskTexture eMaskTex, BaseTexture eBaseTex, float fadeTime, Action action )
        {
            return _CoRun(Style.ImageIn_C, fadeTime, null, action, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }

        /// <summary>
        /// Enum _C image fade-out.
        /// </summary>
        public IEnumerator CoImageOutC( MaskTexture eMaskTex, BaseTexture eBaseTex, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.ImageOut_C, fadeTime, null, null, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageOutC( MaskTexture eMaskTex, BaseTexture eBaseTex, string sceneName )
        {
            return _CoRun(Style.ImageOut_C, SCENE_FOT_TIME, sceneName, null, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageOutC( MaskTexture eMaskTex, BaseTexture eBaseTex, Action action )
        {
            return _CoRun(Style.ImageOut_C, SCENE_FOT_TIME, null, action, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageOutC( MaskTexture eMaskTex, BaseTexture eBaseTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.ImageOut_C, fadeTime, sceneName, null, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageOutC( MaskTexture eMaskTex, BaseTexture eBaseTex, float fadeTime, Action action )
        {
            return _CoRun(Style.ImageOut_C, fadeTime, null, action, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }

        /// <summary>
        /// Enum forms of the _CR styles: IsUseAlpha false with reversal on.
        /// </summary>
        public IEnumerator CoBlackInC_R( MaskTexture eMaskTex, float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.BlackIn_CR, fadeTime, null, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackInC_R( MaskTexture eMaskTex, string sceneName )
        {
            return _CoRun(Style.BlackIn_CR, SCENE_FIN_TIME, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackInC_R( MaskTexture eMaskTex, Action action )
        {
            return _CoRun(Style.BlackIn_CR, SCENE_FIN_TIME, null, action, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackInC_R( MaskTexture eMaskTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.BlackIn_CR, fadeTime, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackInC_R( MaskTexture eMaskTex, float fadeTime, Action action )
        {
            return _CoRun(Style.BlackIn_CR, fadeTime, null, action, null, maskTexLst[(int)eMaskTex]);
        }

        /// <summary>
        /// Enum _CR black fade-out.
        /// </summary>
        public IEnumerator CoBlackOutC_R( MaskTexture eMaskTex, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.BlackOut_CR, fadeTime, null, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackOutC_R( MaskTexture eMaskTex, string sceneName )
        {
            return _CoRun(Style.BlackOut_CR, SCENE_FOT_TIME, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackOutC_R( MaskTexture eMaskTex, Action action )
        {
            return _CoRun(Style.BlackOut_CR, SCENE_FOT_TIME, null, action, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackOutC_R( MaskTexture eMaskTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.BlackOut_CR, fadeTime, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoBlackOutC_R( MaskTexture eMaskTex, float fadeTime, Action action )
        {
            return _CoRun(Style.BlackOut_CR, fadeTime, null, action, null, maskTexLst[(int)eMaskTex]);
        }

        /// <summary>
        /// Enum _CR white fade-in.
        /// </summary>
        public IEnumerator CoWhiteInC_R( MaskTexture eMaskTex, float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.WhiteIn_CR, fadeTime, null, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteInC_R( MaskTexture eMaskTex, string sceneName )
        {
            return _CoRun(Style.WhiteIn_CR, SCENE_FIN_TIME, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteInC_R( MaskTexture eMaskTex, Action action )
        {
            return _CoRun(Style.WhiteIn_CR, SCENE_FIN_TIME, null, action, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteInC_R( MaskTexture eMaskTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.WhiteIn_CR, fadeTime, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteInC_R( MaskTexture eMaskTex, float fadeTime, Action action )
        {
            return _CoRun(Style.WhiteIn_CR, fadeTime, null, action, null, maskTexLst[(int)eMaskTex]);
        }

        /// <summary>
        /// Enum _CR white fade-out.
        /// </summary>
        public IEnumerator CoWhiteOutC_R( MaskTexture eMaskTex, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.WhiteOut_CR, fadeTime, null, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteOutC_R( MaskTexture eMaskTex, string sceneName )
        {
            return _CoRun(Style.WhiteOut_CR, SCENE_FOT_TIME, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteOutC_R( MaskTexture eMaskTex, Action action )
        {
            return _CoRun(Style.WhiteOut_CR, SCENE_FOT_TIME, null, action, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteOutC_R( MaskTexture eMaskTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.WhiteOut_CR, fadeTime, sceneName, null, null, maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoWhiteOutC_R( MaskTexture eMaskTex, float fadeTime, Action action )
        {
            return _CoRun(Style.WhiteOut_CR, fadeTime, null, action, null, maskTexLst[(int)eMaskTex]);
        }

        /// <summary>
        /// Enum _CR image fade-in.
        /// </summary>
        public IEnumerator CoImageInC_R( MaskTexture eMaskTex, BaseTexture eBaseTex, float fadeTime = SCENE_FIN_TIME )
        {
            return _CoRun(Style.ImageIn_CR, fadeTime, null, null, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageInC_R( MaskTexture eMaskTex, BaseTexture eBaseTex, string sceneName )
        {
            return _CoRun(Style.ImageIn_CR, SCENE_FIN_TIME, sceneName, null, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageInC_R( MaskTexture eMaskTex, BaseTexture eBaseTex, Action action )
        {
            return _CoRun(Style.ImageIn_CR, SCENE_FIN_TIME, null, action, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageInC_R( MaskTexture eMaskTex, BaseTexture eBaseTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.ImageIn_CR, fadeTime, sceneName, null, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageInC_R( MaskTexture eMaskTex, BaseTexture eBaseTex, float fadeTime, Action action )
        {
            return _CoRun(Style.ImageIn_CR, fadeTime, null, action, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }

        /// <summary>
        /// Last enum group. Like all the overloads above, it returns the iterator without running
        /// it, so the list lookup and image setup have already happened by the time it returns.
        /// </summary>
        public IEnumerator CoImageOutC_R( MaskTexture eMaskTex, BaseTexture eBaseTex, float fadeTime = SCENE_FOT_TIME )
        {
            return _CoRun(Style.ImageOut_CR, fadeTime, null, null, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageOutC_R( MaskTexture eMaskTex, BaseTexture eBaseTex, string sceneName )
        {
            return _CoRun(Style.ImageOut_CR, SCENE_FOT_TIME, sceneName, null, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageOutC_R( MaskTexture eMaskTex, BaseTexture eBaseTex, Action action )
        {
            return _CoRun(Style.ImageOut_CR, SCENE_FOT_TIME, null, action, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageOutC_R( MaskTexture eMaskTex, BaseTexture eBaseTex, float fadeTime, string sceneName )
        {
            return _CoRun(Style.ImageOut_CR, fadeTime, sceneName, null, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }
        public IEnumerator CoImageOutC_R( MaskTexture eMaskTex, BaseTexture eBaseTex, float fadeTime, Action action )
        {
            return _CoRun(Style.ImageOut_CR, fadeTime, null, action, baseTexLst[(int)eBaseTex], maskTexLst[(int)eMaskTex]);
        }

        /// <summary>
        /// Sets the overlay directly, with no animation. It clears the pending scene so that
        /// _Finish can only run the callback, then puts the alpha at 1 for In styles or at 0 for
        /// Out styles. Only the six unmasked styles are handled, and any other style leaves
        /// fadeAlpha and the image as they were. minValue and maxValue are not touched, and neither
        /// are the base and mask flags, which the public callers set first.
        /// </summary>
        private void SetFading(Style eStyle, Action callback, Texture baseTexture)
        {
            // An empty string rather than null. _Finish treats both the same way, so no scene is
            // loaded.
            nextSceneName = "";
            callbackFunc = callback;

            switch (eStyle)
            {
                // In styles set the alpha to 1, so the screen is covered. That is also the state
                // an animated in-fade needs before it will run.
                case Style.BlackIn:
                    fadeAlpha = 1.0f;
                    fadeImg.UpdateColor(Color.black);
                    break;

                // Out styles set the alpha to 0, so the overlay is clear. That is the state an
                // animated out-fade needs before it will run.
                case Style.BlackOut:
                    fadeAlpha = 0.0f;
                    fadeImg.UpdateColor(Color.black);
                    break;

                case Style.WhiteIn:
                    fadeAlpha = 1.0f;
                    fadeImg.UpdateColor(Color.white);
                    break;

                case Style.WhiteOut:
                    fadeAlpha = 0.0f;
                    fadeImg.UpdateColor(Color.white);
                    break;

                // Unlike _InParameter, this passes the base texture through even when it is null.
                case Style.ImageIn:
                    fadeAlpha = 1.0f;
                    fadeImg.UpdateBaseTexture(baseTexture);
                    break;

                case Style.ImageOut:
                    fadeAlpha = 0.0f;
                    fadeImg.UpdateBaseTexture(baseTexture);
                    break;
            }

            // Same rule as in _Finish: the image is drawn only while the alpha is above 0.
            IsFading = (fadeAlpha > 0.0f ? true : false);
            fadeImg.enabled = IsFading;
            // Pushes the new alpha to the image at once, so the change shows on the current frame.
            fadeImg.Range = fadeAlpha;
        }

        /// <summary>
        /// This is an iterator, so SetFading runs when the enumerator is first advanced, not when
        /// CoBlackOn or the others return it. One frame then passes before _Finish runs the
        /// callback.
        /// </summary>
        private IEnumerator CoSetFading(Style eStyle, Action callback, Texture baseTexture)
        {
            SetFading(eStyle, callback, baseTexture);
            yield return null;

            // _Finish derives IsFading from the alpha again and, when the alpha is 0, resets
            // textures and alpha flags. With the scene name cleared, it then calls the callback if
            // there is one.
            _Finish();
        }

        /// <summary>
        /// Switches base and mask off immediately at call time. The black cover itself is applied
        /// only when the returned coroutine first runs.
        /// </summary>
        public IEnumerator CoBlackOn(Action action = null)
        {
            fadeImg.UpdateIsUseBase(false);
            fadeImg.UpdateIsUseMask(false);

            return CoSetFading(Style.BlackIn, action, null);
        }

        /// <summary>
        /// Switches base and mask off now, and clears the overlay when the coroutine runs. Because
        /// the alpha then ends at 0, _Finish also resets the textures.
        /// </summary>
        public IEnumerator CoBlackOff(Action action = null)
        {
            fadeImg.UpdateIsUseBase(false);
            fadeImg.UpdateIsUseMask(false);

            return CoSetFading(Style.BlackOut, action, null);
        }

        /// <summary>
        /// Unlike the black versions, the action has no default, so callers pass null explicitly
        /// when they want no callback.
        /// </summary>
        public IEnumerator CoWhiteOn(Action action)
        {
            fadeImg.UpdateIsUseBase(false);
            fadeImg.UpdateIsUseMask(false);

            return CoSetFading(Style.WhiteIn, action, null);
        }

        /// <summary>
        /// White clear. The colour set here is white, but since the alpha ends at 0 the overlay is
        /// disabled anyway.
        /// </summary>
        public IEnumerator CoWhiteOff(Action action)
        {
            fadeImg.UpdateIsUseBase(false);
            fadeImg.UpdateIsUseMask(false);

            return CoSetFading(Style.WhiteOut, action, null);
        }

        /// <summary>
        /// Base mode on and mask off. The texture is applied as given, including null.
        /// </summary>
        public IEnumerator CoImageOn(Texture baseTexture, Action action)
        {
            fadeImg.UpdateIsUseBase(true);
            fadeImg.UpdateIsUseMask(false);

            return CoSetFading(Style.ImageIn, action, baseTexture);
        }

        /// <summary>
        /// Image clear. The overlay ends disabled at alpha 0.
        /// </summary>
        public IEnumerator CoImageOff(Texture baseTexture, Action action)
        {
            fadeImg.UpdateIsUseBase(true);
            fadeImg.UpdateIsUseMask(false);

            return CoSetFading(Style.ImageOut, action, baseTexture);
        }

        /// <summary>
        /// The baseTexLst lookup happens at call time, as in the animated enum overloads, while the
        /// cover is applied when the coroutine first runs.
        /// </summary>
        public IEnumerator CoImageOn(BaseTexture eBaseTex, Action action)
        {
            fadeImg.UpdateIsUseBase(true);
            fadeImg.UpdateIsUseMask(false);

            return CoSetFading(Style.ImageIn, action, baseTexLst[(int)eBaseTex]);
        }

        /// <summary>
        /// Enum form of the instant image clear. An index out of range throws at call time.
        /// </summary>
        public IEnumerator CoImageOff(BaseTexture eBaseTex, Action action)
        {
            fadeImg.UpdateIsUseBase(true);
            fadeImg.UpdateIsUseMask(false);

            return CoSetFading(Style.ImageOut, action, baseTexLst[(int)eBaseTex]);
        }

        /// <summary>
        /// Non-coroutine version: it covers the screen black and invokes the callback within this
        /// call, with no yield.
        /// </summary>
        public void BlackOn(Action action = null)
        {
            fadeImg.UpdateIsUseBase(false);
            fadeImg.UpdateIsUseMask(false);

            SetFading(Style.BlackIn, action, null);
            // Called directly after SetFading, so IsFading stays true with the overlay enabled at
            // alpha 1 before the callback runs.
            _Finish();
        }

        /// <summary>
        /// Clears the overlay within this call. Base and mask are switched off first so the image
        /// is left in plain colour mode.
        /// </summary>
        public void BlackOff(Action action = null)
        {
            fadeImg.UpdateIsUseBase(false);
            fadeImg.UpdateIsUseMask(false);

            SetFading(Style.BlackOut, action, null);
            // With the alpha at 0, this also resets the textures and alpha flags before invoking
            // the callback.
            _Finish();
        }
    }
}
