/*
 * Runs an on-screen choice menu as a coroutine. CoStart blanks every UI slot, fills the first
 * itemcnt slots with the given items (optionally shuffled), activates the object and waits for
 * started. It then runs the fade-in (CoFin), the input loop (CoRun), the fade-out of unchosen
 * items plus a pause (CoWai), the fade-out of the chosen one (CoFot) and finally Exit. Input comes
 * from Joycon polling inside CoRun or from OnClicked, and both paths end in _InputMoveCursor or
 * _InputSelected. The result is left in selectedItemIndex, and the cursor object follows the
 * highlighted slot and returns to cursorParentObj on enable and disable.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using NaughtyAttributes;
using Qualalin.Game;
using Qualalin.Util;
using Qualalin.Lib;
using static Qualalin.Adv2.Adv2Enum;


namespace Qualalin.Adv2
{
    public class Adv2UiBranchBase : Adv2UiMainBase
    {
        [SerializeField, Header("UiBranchBase")]
        protected GameObject cursorObj;
        [SerializeField]
        protected GameObject cursorParentObj;
        [SerializeField]
        protected List<Adv2UiBranchItem> uiItems;
        /// <summary>
        /// uicnt is the number of UI slots, and itemcnt is the number of items shown, which fill
        /// slots 0 to itemcnt-1.
        /// </summary>
        [SerializeField, ReadOnly]
        protected int uicnt;
        [SerializeField, ReadOnly]
        protected int itemcnt;
        /// <summary>
        /// Index of the highlighted UI slot, not a position in the item list.
        /// </summary>
        [SerializeField]
        protected int selectIndex;
        [SerializeField]
        protected bool firstInput;
        [SerializeField]
        protected bool selected;
        /// <summary>
        /// Maps an item's position to its UI slot; Clear resets it to the identity.
        /// </summary>
        [SerializeField]
        protected int[] randidx;
        /// <summary>
        /// Written by CoRun once a choice is confirmed; the branch command reads it to index its
        /// item list.
        /// </summary>
        public int selectedItemIndex;

        // config 
        [SerializeField]
        protected bool configIsRandom;
        public bool ConfigIsRandom { set { configIsRandom = value; } }

        // Tween Pram
        [SerializeField, Header ("Tween Pram")]
        float FIN_TWEEN_TIME = 0.3f;
        [SerializeField]
        protected float FIN_DELAY_TIME = 0.1f;
        [SerializeField]
        protected float FIN_ALPHA_DELAY_TIME = 0.1f;
        [SerializeField]
        protected float WAI_TWEEN_TIME = 0.3f;
        [SerializeField]
        protected float WAI_SECOND_TIME = 1.5f;
        [SerializeField]
        protected float FOT_TWEEN_TIME = 0.3f;

        // SE
        [SerializeField]
        protected string SE_OPEN = "SSE_008";
        [SerializeField]
        protected string SE_FIRST = "SSE_004";
        [SerializeField]
        protected string SE_OK = "SSE_001";
        [SerializeField]
        protected string SE_CURSOR = "SSE_004";


        /// <summary>
        /// While started, the menu's alpha follows the input's UI alpha every frame.
        /// </summary>
        protected virtual void Update()
        {
            if (started)
                canvasGrp.alpha = engine.Input.UiAlpha;
        }
        protected virtual void OnEnable()
        {
            CursorRestore();
        }
        protected virtual void OnDisable()
        {
            CursorRestore();
        }
        /// <summary>
        /// Resets the selection flags and index, rebuilds randidx as 0..uicnt-1 and blanks every
        /// slot before running the base Clear.
        /// </summary>
        public override void Clear()
        {
            firstInput = false;
            selected = false;
            selectIndex = 0;
            uicnt = uiItems.Count;
            itemcnt = 0;
            randidx = new int[uicnt];
            for (int i = 0; i < uicnt; i++)
            {
                uiItems[i].Init(new Adv2BranchBase.SelectionItem(), false);
                randidx[i] = i;
            }
            ButtonInteractable(false);
            base.Clear();
        }
        /// <summary>
        /// The defaults match the field initializers, so a call with no arguments restores the
        /// standard sounds.
        /// </summary>
        public void SetSystemSe(string szOPEN = "SSE_008", string szFIRST = "SSE_004", string szOK = "SSE_001", string szCURSOR = "SSE_004")
        {
            SE_OPEN = szOPEN;
            SE_FIRST = szFIRST;
            SE_OK = szOK;
            SE_CURSOR = szCURSOR;
        }


        /// <summary>
        /// Controls and touch stay disabled through setup and fade-in; CoRun enables them again.
        /// </summary>
        public virtual IEnumerator CoStart(string szScrpt, int iBranchIndx, List<Adv2BranchBase.SelectionItem> itemList)
        {
            Joycon.enabled = false;
            TouchRejecter.Instance.Touch(false);
            // reset
            Clear();
            // itemList を反映
            itemcnt = itemList.Count;
            if (configIsRandom)
            {
                // Fisher–Yates shuffle over the first itemcnt entries only, so shuffled items
                // still land in slots 0..itemcnt-1, which the other loops rely on. Random.Range
                // excludes its upper bound, hence i + 1. With three items, i = 2 swaps with one of
                // 0 to 2, then i = 1 swaps with 0 or 1.
                for (int i = itemcnt - 1; i > 0; i--)
                {
                    int j = UnityEngine.Random.Range(0, i + 1);
                    int tmp = randidx[i];
                    randidx[i] = randidx[j];
                    randidx[j] = tmp;
                }
            }
            for (int i = 0; i < itemcnt; i++)
            {
                // Each slot also receives the value penv.branchs returns for this script, branch
                // index and item index.
                int rdx = randidx[i];
                uiItems[rdx].Init(itemList[i], SingletonMonoBehaviour<QualalinGame>.Instance.penv.branchs.Get(szScrpt, iBranchIndx, itemList[i].index));
            }
            gameObject.SetActive(true);
            while (!started) yield return null;
            // Fin
            yield return CoFin();
            // Run
            yield return CoRun();
            // Wai
            yield return CoWai();
            // Fot
            yield return CoFot();
            Exit();
        }
        /// <summary>
        /// Highlights only the slot at iIndex among the shown slots, then moves the cursor under
        /// it.
        /// </summary>
        protected virtual void ItemSelect(int iIndex)
        {
            for (int i = 0; i < itemcnt; i++)
            {
                uiItems[i].Select(i == iIndex);
            }
            CursorSetSelecting(iIndex);
        }
        protected virtual void ButtonInteractable(bool bInteractable)
        {
            for (int i = 0; i < itemcnt; i++)
            {
                uiItems[i].ButtonInteractable(bInteractable);
            }
        }

        /// <summary>
        /// Fade in
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerator CoFin()
        {
            // The first slot's move is appended and all other steps are joined, so everything
            // starts together and is staggered only by delays. With both delays at 0.1, slots 0
            // and 1 move at once, slot 2 after 0.1 and slot 3 after 0.2, and every alpha fade
            // starts after 0.1. The coroutine then waits for the completion flag.
            SoundUtil.Sse.Play(SE_OPEN);
            var seq = DOTween.Sequence();
            var play = true;
            var init = false;
            // tween
            for (int i = 0; i < itemcnt; i++)
            {
                uiItems[i].DOTweenInit();
                if (!init)
                {
                    seq.Append(uiItems[i].DOTweenAnchorPos(Vector2.zero, FIN_TWEEN_TIME, true));
                    seq.Join(uiItems[i].DOTweenCanvasAlpha(1f, FIN_TWEEN_TIME, false).SetDelay(FIN_ALPHA_DELAY_TIME));
                    init = true;
                }
                else
                {
                    seq.Join(uiItems[i].DOTweenAnchorPos(Vector2.zero, FIN_TWEEN_TIME, true).SetDelay(i * FIN_DELAY_TIME - FIN_ALPHA_DELAY_TIME));
                    seq.Join(uiItems[i].DOTweenCanvasAlpha(1f, FIN_TWEEN_TIME, false).SetDelay(FIN_ALPHA_DELAY_TIME));
                }
            }
            seq.OnComplete(() =>
            {
                play = false;
            });
            // wait
            while (play) yield return null;
        }
        /// <summary>
        /// selection task
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerator CoRun()
        {
            // Buttons become clickable here, after the fade-in, together with Joycon and touch.
            engine.Input.ChangeState(Adv2Input.State.Branch);
            Joycon.enabled = true;
            TouchRejecter.Instance.Touch(true);
            ButtonInteractable(true);
            // Phase one: nothing is highlighted until a press in mask 0xF001U or any OnClicked
            // call sets firstInput. Joycon input is polled only in Cmnd run mode and only while
            // _InputCheck passes.
            while (!firstInput)
            {
                if (engine.RunMode == RunMode.Cmnd)
                {
                    Joycon.InputName = engine.joyconName;
                    if (_InputCheck())
                        if (Joycon.Button.GetTrigger(0, 0xF001U))
                        {
                            firstInput = true;
                            SoundUtil.Sse.Play(SE_FIRST);
                        }
                }
                yield return null;
            }
            // select
            ItemSelect(selectIndex);
            // Phase two loops until _InputSelected sets selected. The highlight starts at
            // selectIndex, which is 0 unless a click moved it.
            while (!selected)
            {
                if (engine.RunMode == RunMode.Cmnd)
                {
                    Joycon.InputName = engine.joyconName;
                    if (_InputCheck())
                    {
                        // 0x1U confirms, while repeats of 0x2000U and 0x8000U step the index down
                        // and up with wrap-around; with three items, stepping down from 0 gives 2
                        // and stepping up from 2 gives 0.
                        if (Joycon.Button.GetTrigger(0, 0x1U))
                        {
                            _InputSelected();
                        }
                        else
                        {
                            if (Joycon.Button.GetSequence(0, 0x2000U))
                            {
                                if (--selectIndex < 0)
                                    selectIndex = itemcnt - 1;
                                _InputMoveCursor(selectIndex);
                            }
                            else if (Joycon.Button.GetSequence(0, 0x8000U))
                            {
                                if (++selectIndex >= itemcnt)
                                    selectIndex = 0;
                                _InputMoveCursor(selectIndex);
                            }
                        }
                    }
                }
                yield return null;
            }
            engine.Input.ChangeState(Adv2Input.State.None);

            // Reading the slot's ItemIndex rather than selectIndex itself keeps the result
            // independent of how items were shuffled into slots.
            selectedItemIndex = uiItems[selectIndex].ItemIndex;
        }
        /// <summary>
        /// wait
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerator CoWai()
        {
            // Fades every shown slot except the chosen one in parallel, then holds for
            // WAI_SECOND_TIME (1.5 s by default).
            var seq = DOTween.Sequence();
            var play = true;
            var init = false;
            for (int i = 0; i < itemcnt; i++)
            if (i != selectIndex)
            {
                if (!init)
                {
                    seq.Append(uiItems[i].DOTweenCanvasAlpha(0, WAI_TWEEN_TIME, false));
                    init = true;
                }
                else
                {
                    seq.Join(uiItems[i].DOTweenCanvasAlpha(0, WAI_TWEEN_TIME, false));
                }
            }
            seq.OnComplete(() =>
            {
                play = false;
            });
            // wait
            while (play) yield return null;
            yield return new WaitForSeconds(WAI_SECOND_TIME);
        }
        /// <summary>
        /// Fade out
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerator CoFot()
        {
            var seq = DOTween.Sequence();
            var play = true;
            seq.Append(uiItems[selectIndex].DOTweenCanvasAlpha(0, FOT_TWEEN_TIME, false));
            seq.OnComplete(() =>
            {
                play = false;
            });
            // wait
            while (play) yield return null;
        }
        /// <summary>
        /// Exit
        /// </summary>
        public virtual void Exit()
        {
            // Deactivating triggers OnDisable, which returns the cursor. Every slot, shown or not,
            // is then blanked.
            gameObject.SetActive(false);
            for (int i = 0; i < uicnt; i++)
                uiItems[i].Init(new Adv2BranchBase.SelectionItem(), false);
        }

        /// <summary>
        /// A Button Input
        /// </summary>
        /// <param name="iIndex"></param>
        public virtual void OnClicked(int iIndex)
        {
            // A click on the slot that is already highlighted confirms it, but only once
            // firstInput is set; any other click moves the highlight there. Either way firstInput
            // is set, which also ends CoRun's first phase, so two clicks on the same slot select
            // it.
            if (firstInput && (selectIndex == iIndex))
            {
                _InputSelected();
            }
            else
            {
                _InputMoveCursor(iIndex);
            }
            firstInput = true;
        }
        /// <summary>
        /// Button 入力チェック
        /// </summary>
        /// <returns></returns>
        protected virtual bool _InputCheck()
        {
            bool ok = true;
            // Every input is refused while 0x20000000U is held down.
            if (Joycon.Button.GetDirect(0, 0x20000000U))
                ok = false;
            return ok;
        }
        /// <summary>
        /// 決定キー入力共通処理
        /// </summary>
        protected virtual void _InputSelected()
        {
            selected = true;
            SoundUtil.Sse.Play(SE_OK);
            ButtonInteractable(false);
        }
        /// <summary>
        /// カーソル移動キー共通処理
        /// </summary>
        /// <param name="iIndex"></param>
        protected virtual void _InputMoveCursor(int iIndex)
        {
            selectIndex = iIndex;
            ItemSelect(selectIndex);
            SoundUtil.Sse.Play(SE_CURSOR);
        }


        /// <summary>
        /// カーソルのGameObjectを元に戻す
        /// </summary>
        protected virtual void CursorRestore()
        {
            if (cursorObj != null && cursorParentObj != null)
            {
                // worldPositionStays is false, so the cursor keeps its local placement under the
                // new parent.
                cursorObj.transform.SetParent(cursorParentObj.transform, false);
            }
        }
        /// <summary>
        /// カーソルをitemの子にする
        /// </summary>
        /// <param name="iIndex"></param>
        protected virtual void CursorSetSelecting(int iIndex)
        {
            // Skips the move when either object is unassigned or the index is not a shown slot.
            if (cursorObj != null && cursorParentObj != null &&
                iIndex < itemcnt)
            {
                cursorObj.transform.SetParent(uiItems[iIndex].transform, false);
            }
        }

        /// <summary>
        /// 言語切替通知
        /// </summary>
        public void LanguageChange()
        {
            // Acts only while the menu is active, and then notifies every slot, including unused
            // ones.
            if (gameObject.activeSelf)
            {
                var cnt = uiItems.Count;
                for (int i = 0; i < cnt; i++)
                    uiItems[i].LanguageChange();
            }
        }
    }
}
