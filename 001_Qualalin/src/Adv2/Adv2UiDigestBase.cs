/*
 * Shows a slide-in digest of up to three recent script messages in a ScrollRect whose content
 * children are the text windows. CoOpen and CoClose slide the panel horizontally with DOTween and
 * reset it. CoNext scrolls down and moves the top window to the bottom. Restore and LanguageChange
 * refill the texts from the message list or the backlog, and the digest state, including
 * dgstMsgIdxCnt, is read from the script environment.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Game;
using Qualalin.Util;

namespace Qualalin.Adv2 {
    public class Adv2UiDigestBase : Adv2UiWindow {
        public const int XDGST_MSG_MAX = 3;
        [SerializeField, Header("DigestBase")]
        protected Ease inEase = Ease.OutExpo;           //開始時easeタイプ
        [SerializeField]
        protected Ease outEase = Ease.OutExpo;          //終了時easeタイプ
        [SerializeField]
        private GameObject currentObject;
        [SerializeField]
        private RectTransform rectTransform;
        [SerializeField]
        private ScrollRect scrollRect;
        [SerializeField]
        private List<Adv2UiDigestWindow> uiWindows;
        [SerializeField]
        private GameObject cursorDefaultParentObj;
        [SerializeField]
        private GameObject cursorObj;
        [SerializeField]
        private List<GameObject> uiCursorWindowObjs;

        [SerializeField]
        private Adv2UiDigestWindow currentWindow;       //現在のウィンドウ

        /// <summary>
        /// Picks the window for the newest digest message, child dgstMsgIdxCnt - 1, and puts the
        /// cursor on the matching slot; bNext selects child 0 but keeps the cursor slot. A count of
        /// 3 gives child 2 and slot 2, or child 0 and slot 2 with bNext.
        /// </summary>
        public virtual Adv2UiDigestWindow GetCurrentWindow(bool bNext = false) {
            int iSearchIndex = Qualalin.Game.QualalinGame.Instance.gbal.adv2.scriptEnv.dgstMsgIdxCnt - 1;//最大インデックスをサーチする事を前提
            int iCsrIdx = iSearchIndex;
            // A count of 0 gives -1 here; the window index and the cursor index are both clamped
            // to 0.
            if (iSearchIndex < 0) { iSearchIndex = 0; iCsrIdx = 0; }//常時３が入っているので、XDGSTを書いていないと０が入ってしまう
            if (bNext == true) { iSearchIndex = 0; }
            SetCurrentWindow(iSearchIndex, iCsrIdx);
            return currentWindow;
        }

        protected virtual void SetCurrentWindow(int iSearchIndex, int iCsrIdx = 0) {
            currentWindow = scrollRect.content.GetChild(iSearchIndex).GetComponent<Adv2UiDigestWindow>();
            // worldPositionStays is false, so the cursor keeps its local layout under the new
            // parent.
            cursorObj.transform.SetParent(uiCursorWindowObjs[iCsrIdx].transform, false);
        }

        protected virtual void Init() {
            // 1 is the top of the vertical scroll range.
            scrollRect.verticalNormalizedPosition = 1f;
            SetCurrentWindow(0);
            TextInit();
        }

        protected virtual void TextInit() {
            int iMax = uiWindows.Count;
            for (int i = 0; i < iMax; i++) {
                uiWindows[i].Init();
            }
            // Setting each window to sibling 0, from last to first, restores list order as child
            // order and undoes rotations made by CoNext. Moving w2, then w1, then w0 to the front
            // leaves w0, w1, w2.
            for (int i = iMax - 1; i > -1; i--) {
                uiWindows[i].transform.SetSiblingIndex(0);
            }
        }

        public virtual void Restore(Adv.AdvScript.Data data) {
            if (QualalinGame.Instance.gbal.adv2.scriptEnv.dgstEnable) {
                TextInit();
                // Only children below dgstMsgIdxCnt - 1 are filled from the message list, and each
                // message is also handed to the backlog. With a count of 3, children 0 and 1 get
                // text and child 2 is cleared.
                int iMax = QualalinGame.Instance.gbal.adv2.scriptEnv.dgstMsgIdxCnt - 1;//最大インデックスをサーチする事を前提
                for (int i = 0; i < XDGST_MSG_MAX; i++) {
                    Adv2UiDigestWindow w = scrollRect.content.GetChild(i).GetComponent<Adv2UiDigestWindow>();
                    if (i < iMax) {
                        var msg = data.message.Find(x => x.msgidx == QualalinGame.Instance.gbal.adv2.scriptEnv.dgstMsgIdxList[i]);
                        w.Text.text = String.Join("\n", Adv2CmdXMESS.ConvMessStr(msg.GetMess()));
                        engine.Backlog.SetData(msg);
                    } else {
                        w.Text.text = "";
                    }
                }
                currentObject.SetActive(true);
            } else {
                currentObject.SetActive(false);
            }
            // Runs in both branches and puts the panel at its shown position, x = 0.
            rectTransform.anchoredPosition = Vector2.zero;
        }

        protected virtual IEnumerator CoMove(bool bIn, float fFadeTime) {
            Ease ease;
            float outpos, inpos;
            //表示開始位置と終了位置を決定
            if (bIn == true) {
                ease = inEase;
                outpos = 0.0f;
                inpos = -rectTransform.sizeDelta.x;
            } else {
                ease = outEase;
                outpos = -rectTransform.sizeDelta.x;
                inpos = 0.0f;
            }
            // During a screen fade, or with no time, the panel snaps to its end position.
            // Otherwise it starts at the far side and tweens, polled each frame until OnComplete.
            // With a width of 400, opening starts at x -400 and ends at 0.
            if (Fade.Instance.IsFading == true || fFadeTime <= 0.0f) {
                rectTransform.anchoredPosition = new Vector2(outpos, rectTransform.anchoredPosition.y);
            } else {
                rectTransform.anchoredPosition = new Vector2(inpos, rectTransform.anchoredPosition.y);
                var running = true;
                rectTransform.DOAnchorPosX(outpos, fFadeTime).SetEase(ease).OnComplete(() => { running = false; });
                while (running == true) {
                    yield return null;
                }
            }
        }

        public virtual IEnumerator CoOpen(float fFadeTime = 0.0f) {
            QualalinGame.Instance.gbal.adv2.scriptEnv.DigestStart();
            Init();
            currentObject.SetActive(true);
            yield return CoMove(true, fFadeTime);
        }

        public virtual IEnumerator CoClose(float fFadeTime = 0.0f) {
            QualalinGame.Instance.gbal.adv2.scriptEnv.DigestEnd();
            yield return CoMove(false, fFadeTime);
            currentObject.SetActive(false);
            // Resets the windows and the scroll after the panel is hidden, so the hidden panel is
            // left cleared.
            Init();
        }

        /// <summary>
        /// Scrolls from top to bottom over fFadeTime seconds, then jumps back to the top. The first
        /// child then moves to index 2, the last of three, and is cleared for the next message.
        /// </summary>
        public virtual IEnumerator CoNext(float fFadeTime = 1.0f) {
            if (fFadeTime > 0.0f) {
                do {
                    scrollRect.verticalNormalizedPosition -= Time.deltaTime / fFadeTime;
                    if (scrollRect.verticalNormalizedPosition < 0.0f) { scrollRect.verticalNormalizedPosition = 0.0f; }
                    yield return null;
                } while (scrollRect.verticalNormalizedPosition > 0.0f);
            }
            scrollRect.verticalNormalizedPosition = 1f;
            Adv2UiDigestWindow go = scrollRect.content.GetChild(0).GetComponent<Adv2UiDigestWindow>();//電卓式にTopに追加
            go.transform.SetSiblingIndex(2);
            go.Init();
        }

        public virtual void LanguageChange(int iBacklogDataIdx) {
            int iNowIdx = QualalinGame.Instance.gbal.adv2.scriptEnv.dgstMsgIdxCnt;
            if (iNowIdx < 0) { return; }
            // The index is stepped back over the dgstMsgIdxCnt - 1 earlier messages in a 200-entry
            // ring. Count 3 with index 1 gives 199, so the windows read entries 199, 0 and 1. A
            // count of 0 changes no text.
            if (iNowIdx > 0) {
                iBacklogDataIdx = iBacklogDataIdx - (iNowIdx - 1);
                if (iBacklogDataIdx < 0) {
                    iBacklogDataIdx += 200;
                } else if (iBacklogDataIdx >= 200) {
                    iBacklogDataIdx -= 200;
                }
            }
            for (int i = 0; i < XDGST_MSG_MAX; i++) {
                Adv2UiDigestWindow w = scrollRect.content.GetChild(i).GetComponent<Adv2UiDigestWindow>();
                if (i < iNowIdx) {
                    w.Text.text = Adv2CmdXMESS.ConvMessStr(String.Join("\n", Adv2Engine.Instance.Backlog.Datas[iBacklogDataIdx].GetMess()));
                    if (++iBacklogDataIdx >= 200) { iBacklogDataIdx = 0; }
                }
            }
        }
    }
}
