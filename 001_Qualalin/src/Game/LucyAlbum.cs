/*
 * Sizes a scrollable background view. SetSize sets the scroll directions, returns the view to the
 * top, gives the content its height and makes every image rect the given size at the origin.
 * SetScroll and SetDefaultSize derive these sizes from bgWidth and bgHeight, and OnEnable restores
 * 1920 by 1080 with no scrolling. The remaining methods toggle the help buttons, forward the
 * background close button to a stored callback and trigger the language refresh.
 */
using UnityEngine;
using Qualalin.Util;
using static Qualalin.Lib.Crifs;
using System;
using System.Collections.Generic;
using Qualalin.Game;
using Qualalin.Common;

namespace Qualalin.Game
{
    /// <summary>
    /// 蘭フレーム管理
    /// </summary>
    public class LucyAlbum : MonoBehaviour
    {
        private System.Action bgCloseCallback;

        [SerializeField] private Canvas canvas;　

        public float bgWidth;
        public float bgHeight;
        [SerializeField] private GameObject gameObjects;

        public GameObject GameObjects
        {
            get
            {
                return gameObjects;
            }
        }

        [Header("Help")]
        [SerializeField] private ButtonHelp buttonHelp;//ヘルプボタン.
        [SerializeField] private List<GameObject> helpMinorObjs;

        [Header("Language")]
        [SerializeField] private Language language;//表示言語(UI言語変更時は一旦ゲーム画面に戻る処理があるので基本使用しない.

        [Header("Draw")]
        [SerializeField] private UnityEngine.UI.ScrollRect scrollRect;
        [SerializeField] private RectTransform contentRect;
        [SerializeField] private List<RectTransform> rawImageRects;

        private void OnEnable()
        {
            SetSize();
        }

        public void SetSize(float fWidth = 1920f, float fHeight = 1080f, bool bHorizone = false, bool bVertical = false)
        {
            scrollRect.horizontal = bHorizone;
            scrollRect.vertical = bVertical;
            // A verticalNormalizedPosition of 1 is the top of a ScrollRect.
            scrollRect.verticalNormalizedPosition = 1f;
            // Only the content height is set; an x of zero leaves the content's width to its
            // anchors.
            contentRect.sizeDelta = new Vector2(0f, fHeight);
            for(int i = 0; i < rawImageRects.Count; ++i)
            {
                rawImageRects[i].sizeDelta = new Vector2(fWidth, fHeight);
                rawImageRects[i].anchoredPosition = new Vector3(0f, 0f, 0f);
            }
        }

        /// <summary>
        /// Called with no argument, it clears the callback, so the close button then does nothing.
        /// </summary>
        public void SetBgCloseCallback(Action callback = null)
        {
            bgCloseCallback = callback;
        }

        public void OnClickBgCloseButton()
        {
            if (bgCloseCallback != null)
            {
                bgCloseCallback();
            }
        }

        /// <summary>
        /// 移動範囲計算.
        /// </summary>
        public void SetScroll(TexInfo.ScrollInfo si)
        {
            // An inactive object always falls back to the plain background size.
            if (gameObject.activeSelf)
            {
                // A zero height would divide by zero below, so the plain size is used.
                if (si.h == 0f)
                {
                    SetSize(bgWidth, bgHeight);
                    return;
                }

                // The height becomes bgHeight divided by si.h, and vertical scrolling is on only
                // when its integer part differs from bgHeight's. With bgHeight 1080, si.h 0.5
                // gives 2160 with scrolling, and si.h 1 gives 1080 with none.
                float fRatio = bgHeight / si.h;
                SetSize(bgWidth, fRatio, false, (int)bgHeight == (int)fRatio ? false : true);
            }
            else
            {
                SetSize(bgWidth, bgHeight);
            }
        }

        public void SetDefaultSize()
        {
            SetSize(bgWidth, bgHeight);
        }

        public void ButtonHelpSetActive(bool bActive)
        {
            buttonHelp.gameObject.SetActive(bActive);
        }

        public void ButtonHelpSetActiveMinor(bool bActive)
        {
            int iMax = helpMinorObjs.Count;
            for (int i = 0; i < iMax; ++i)
            {
                helpMinorObjs[i].SetActive(bActive);
            }
        }


        public ButtonHelp ButtonHelpGet()
        {
            return buttonHelp;
        }

        public void ChangeLanguage()
        {
            // Does nothing when no Language component is set.
            if (language != null)
            {
                language.Change();
            }
        }
    }
}
