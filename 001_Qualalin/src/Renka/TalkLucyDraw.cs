/*
 * Draws the talk screen's character image with two alternating slots, so a new image slides in
 * while the previous one fades out. SetTexture flips current between 0 and 1, flags both the
 * outgoing and the incoming slot, and places the incoming one at FIN_BEG_X with full alpha. Update
 * then slides each visible, flagged slot toward FIN_END_X over FIN_DURATION. The current slot
 * clears its flag on arrival, while the other slot fades through FadeAlpha and is then hidden and
 * emptied. Init, also run on disable, resets both slots and sets current to 1, so the first
 * SetTexture uses slot 0.
 */
using Qualalin;
using Qualalin.Common;
using Qualalin.Game;
using Qualalin.Util;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using static Qualalin.Game.PrjAssign;

namespace Qualalin.Renka
{
    // 恋華お話部分のトーク画面（の人物表示を含む）

    public class TalkLucyDraw : MonoBehaviour{
        // 左から消えていくための左方向移動パラメータ
        private const float FIN_END_X = 0f;

        // 透過/不透過のための完了時のパラメータ(透過0、不透過1)
        private const float FIN_BEG_A = 0f;    //入ってくるとき
        private const float FIN_END_A = 1f;    //入ってくるとき
        private const float FOT_BEG_A = 1f;    //消えていくとき
        private const float FOT_END_A = 0f;    //消えていくとき

        // 時間
        [SerializeField]
        private float FIN_DURATION = 0.15f;             //入ってくるとき
        [SerializeField]
        private float FOT_DURATION = 0.02f;             //消えていくとき

        // 左から消えていくための開始パラメータ
        [SerializeField]
        private float FIN_BEG_X = 640f;

        // 人物ｘｙ座標情報定義
        [System.Serializable]
        public class TalkLucyInfo
        {
            // RectTransformを介してRawImageのｘｙ位置を移動させる
            public RectTransform rawImgRectTrns;

            // RawImageは背景差分情報画像
            public RawImage rawImage;

            // PatiPaku
            public PatiPaku pakuti;

            // 透過/不透過のためにはCanvasGroupを使う
            public CanvasGroup canvasGrp;

            // 話者文字列
            public Text nameText;

            // 話者名画像
            public Image nameImg;

            // ｘｙ値
            public Vector2 posxy;

            // アニメーション時間群
            public float timeMove;
            /// <summary>
            /// timeAlpha is the value FadeAlpha steps by deltaTime over its duration, and timeMove
            /// above is the 0 to 1 slide progress that Update advances.
            /// </summary>
            public float timeAlpha;

            // アニメーション中フラグ
            public bool flag;
        }

        // 0右側、1左側の人物表示に対しての情報定義
        [SerializeField]
        private List<TalkLucyInfo> lucyInfos;

        // 0右側、1左側の人物表示
        [SerializeField]
        private int current;

        // 0右側、1左側の人物名画像
        [SerializeField]
        private List<Sprite> nameJpSprts;
        [SerializeField]
        private List<Sprite> nameEnSprts;
        [SerializeField]
        private List<Sprite> nameTwSprts;

        public int Current { get { return current; } }

        void Awake()
        {
        }

        /// <summary>
        /// Clears both slots: no texture, hidden, alpha 0, flag off, and timeMove at 1 so no slide
        /// is pending; the loop needs lucyInfos to hold at least two entries.
        /// </summary>
        public void Init()
        {
            for (int i = 0; i < 2; ++i)
            {
                lucyInfos[i].rawImage.texture = null;
				lucyInfos[i].pakuti.RgbColorType = RgbColor.Type.None;
				lucyInfos[i].pakuti.RgbColorDeg = 0;
                lucyInfos[i].pakuti.UseFaceMask(false);
                lucyInfos[i].pakuti.Setup();
                lucyInfos[i].pakuti.PakuPlay = false;

                lucyInfos[i].canvasGrp.alpha = 0;

                lucyInfos[i].posxy.x = 0;
                lucyInfos[i].posxy.y = 0;

                lucyInfos[i].timeMove = 1;
                lucyInfos[i].timeAlpha = 0;
                lucyInfos[i].flag = false;

                lucyInfos[i].rawImage.gameObject.SetActive(false);
                if(lucyInfos[i].nameImg != null)
                {
                    lucyInfos[i].nameImg.sprite = null;
                }
            }
            // Starting at 1 makes the first SetTexture flip to slot 0.
            current = 1;
        }

        /// <summary>
        /// Reset on disable also empties the texture cache, guarded because QualalinGame may already
        /// be gone at shutdown.
        /// </summary>
        void OnDisable()
        {
            Init();
            if(QualalinGame.Instance != null)
            {
                QualalinGame.Instance.lucy.CacheClear();
            }
        }

        /// <summary>
        /// Writes the name into the current slot's text and picks its name sprite by language mode,
        /// using the En or Tw list or the Jp list for any other mode; a negative index clears the
        /// sprite, and any other index must lie within the chosen list.
        /// </summary>
        public void ChangeCurrentCharaName(string szChrName = "", int iChrIndx = -1)
        {
            if(lucyInfos[current].nameText != null)
            {
                lucyInfos[current].nameText.text = szChrName;
            }
            if(lucyInfos[current].nameImg != null)
            {
                if(iChrIndx < 0)
                {
                    lucyInfos[current].nameImg.sprite = null;
                }
                else
                {
                    switch(QualalinGame.Instance.penv.options.LanguageMode)
                    {
                        case Language.Mode.En:
                            lucyInfos[current].nameImg.sprite = nameEnSprts[iChrIndx];
                            break;
                        case Language.Mode.Tw:
                            lucyInfos[current].nameImg.sprite = nameTwSprts[iChrIndx];
                            break;
                        default:
                            lucyInfos[current].nameImg.sprite = nameJpSprts[iChrIndx];
                            break;
                    }
                }
            }
        }

        // 人物指定の元になる本体
        public void SetTexture(int iLookDef, string szLookDef, string szFileName, string szChrName = "", int iChrIndx = -1)
        {
            lucyInfos[current].flag = true;  //１枚前のほうを消えさせるフラグ

            current ^= 1;  //次に表示する情報

            lucyInfos[current].flag = true;  //今から表示させるフラグ

            int iNext = current;  //これ以降は今から表示させる情報で実行

            // 人物表示する場合
            if (iLookDef > -1)
            {
                // Both branches restart the slide from FIN_BEG_X at full alpha; with FIN_BEG_X at
                // 640 the image begins 640 units right of its resting x of 0.
                lucyInfos[iNext].posxy.x = FIN_BEG_X;

                // The texture comes from the shared cache, which OnDisable empties.
                lucyInfos[iNext].rawImage.texture = SingletonMonoBehaviour<QualalinGame>.Instance.lucy.CacheGetTexture(szFileName);
                lucyInfos[iNext].pakuti.Setup(iLookDef, szLookDef);
                lucyInfos[iNext].rawImgRectTrns.anchoredPosition = lucyInfos[iNext].posxy;

                // Called after the flip, so the name goes to the incoming slot.
                ChangeCurrentCharaName(szChrName, iChrIndx);

                lucyInfos[iNext].canvasGrp.alpha = 1;

                lucyInfos[iNext].rawImage.gameObject.SetActive(true);

                // A timeMove of 0 restarts the slide in Update.
                lucyInfos[iNext].timeMove = 0;
                lucyInfos[iNext].timeAlpha = 0;
            }
            else
            // 人物表示しない場合
            {
                lucyInfos[iNext].posxy.x = FIN_BEG_X;

                lucyInfos[iNext].rawImage.texture = null;
                lucyInfos[iNext].pakuti.Setup();
                lucyInfos[iNext].rawImgRectTrns.anchoredPosition = lucyInfos[iNext].posxy;

                // The default arguments clear both the name text and the name sprite.
                ChangeCurrentCharaName();

                lucyInfos[iNext].canvasGrp.alpha = 1;

                // With no character the incoming slot stays hidden, so Update skips it; it still
                // becomes current, and the old slot still fades out.
                lucyInfos[iNext].rawImage.gameObject.SetActive(false);

                lucyInfos[iNext].timeMove = 0;
                lucyInfos[iNext].timeAlpha = 0;
            }
        }

        void Update()
        {
            // 再生中
            for (int iCurr = 0; iCurr < 2; ++iCurr)
            {
                // Only visible, flagged slots animate; a hidden slot keeps its flag until Init
                // clears it or SetTexture sets it again.
                if (lucyInfos[iCurr].rawImage.gameObject.activeSelf == true && lucyInfos[iCurr].flag == true)
                {
                    // With FIN_DURATION 0.15 and 0.05-second frames, progress rises by a third
                    // each frame, so x goes 640, about 427, about 213, then 0.
                    lucyInfos[iCurr].timeMove += Time.deltaTime / FIN_DURATION;
                    if (lucyInfos[iCurr].timeMove < 1)
                    {
                        // 移動中
                        lucyInfos[iCurr].posxy.x = Mathf.Lerp(FIN_BEG_X, FIN_END_X, lucyInfos[iCurr].timeMove);
                    }
                    else
                    {
                        // 終了時
                        lucyInfos[iCurr].timeMove = 1;
                        // Clamped so the slot rests exactly at FIN_END_X.
                        lucyInfos[iCurr].posxy.x = FIN_END_X;
                    }

                    lucyInfos[iCurr].rawImgRectTrns.anchoredPosition = lucyInfos[iCurr].posxy;

                    // 終了時 
                    if (iCurr == current)
                    {
                        // フラグを降ろす
                        if (lucyInfos[iCurr].timeMove >= 1)
                        {
                            lucyInfos[iCurr].flag = false;
                        }
                    }
                    else
                    {
                        // 透過が終わったらフラグを降ろす
                        if(FadeAlpha(iCurr, /* 退場方向を指定*/ (int)(-1), FOT_DURATION))
                        {
                            // The flag is cleared only once FadeAlpha reports the fade done, which
                            // also hides the slot, drops its texture and resets its pakuti.
                            lucyInfos[iCurr].flag = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Steps timeAlpha by deltaTime over fDuration, downward when iDir is negative and upward
        /// otherwise. Because the ends are 0 and 1, canvas alpha equals timeAlpha while moving. It
        /// returns true on the frame the end is reached and false while still fading.
        /// </summary>
        private bool FadeAlpha(int iCurr, int iDir, float fDuration)
        {
            if(iDir < 0)
            {
                lucyInfos[iCurr].timeAlpha -= Time.deltaTime / fDuration;
                if (lucyInfos[iCurr].timeAlpha > FOT_END_A)
                {
                    // 開始時
                    lucyInfos[iCurr].canvasGrp.alpha = Mathf.Lerp(FOT_END_A, FOT_BEG_A, lucyInfos[iCurr].timeAlpha);
                }
                else
                {
                    // 終了時
                    lucyInfos[iCurr].timeAlpha = FIN_END_A;
                    // timeAlpha goes back to 1 while alpha drops to 0, so a later fade-out starts
                    // from full.
                    lucyInfos[iCurr].canvasGrp.alpha = FOT_END_A;

                    lucyInfos[iCurr].rawImage.gameObject.SetActive(false);
                    lucyInfos[iCurr].rawImage.texture = null;
                    lucyInfos[iCurr].pakuti.Setup();
                    return true;
                }
            }
            else
            {
                // Fade-in mirror: alpha rises until timeAlpha reaches 1, then both are clamped at
                // 1.
                lucyInfos[iCurr].timeAlpha += Time.deltaTime / fDuration;
                if (lucyInfos[iCurr].timeAlpha < FIN_END_A)
                {
                    // 開始時
                    lucyInfos[iCurr].canvasGrp.alpha = Mathf.Lerp(FIN_BEG_A, FIN_END_A, lucyInfos[iCurr].timeAlpha);
                }
                else
                {
                    // 終了時
                    lucyInfos[iCurr].timeAlpha = FIN_END_A;
                    lucyInfos[iCurr].canvasGrp.alpha = FIN_END_A;
                    return true;
                }
            }
            // Reached only while the fade is still in progress.
            return false;
        }
    }
}
