/*
 * Runs the dictionary screen: a row of tabs above a scrollable word list with a detail pane.
 * CoOpen blocks input, fills the data through Init, fades in, then yields on Input, which polls
 * buttons each frame until Back; finally it fades out and deactivates the object. Tabs 0 to 9 list
 * words from dictTabData, and an extra tab 10 appears only when the caller passes words, which
 * Init resolves into advDictList. Tab and word changes funnel through DataDrawUpdate into
 * WordListUpdate and TabDrawUpdate, which share selectWord, selectTab, wordMax and tabMax.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using NaughtyAttributes;
using Qualalin.Game;

namespace Qualalin {

    public class DictionaryUi : MonoBehaviour{
        /// <summary>
        /// With the extra tab shown, tabMax is 11 and index 10 is that tab; without it tabMax is
        /// 10, so cycling and TabDrawUpdate never reach index 10. dictionaryTabs needs at least 11
        /// entries either way, because Init always touches index 10.
        /// </summary>
        private const int TAB_DISP_ENABLE_MAX       = 11; // UI上段のタブの数
        private const int TAB_DISP_ENABLE_DISP_TAB  = 10; // 表示されてるタブの数
        private const int TAB_DISP_DISABLE_MAX      = 10; // UI上段のタブ数（フル）
        /// <summary>
        /// Rows that fit in the viewport; with 8 or fewer words the list is pinned to the top
        /// instead of scrolled.
        /// </summary>
        private const int LIST_DISP_MAX = 8;              // 表示中の辞書リストの個数
        /// <summary>
        /// Row height in units, used to turn selectWord into a content offset in InputKey.
        /// </summary>
        private const int LIST_OBJ_HEIGHT = 96;       // 辞書リストのオブジェクト高さ
        /// <summary>
        /// Initial size of advDictList; Init grows the list past this when more distinct words are
        /// passed.
        /// </summary>
        private const int ADV_DICT_LIST_MAX = 10;

        public const float SHORTCUT_FADE_TIME = 0.125f;   // ショートカットでの切り替え時間

        [SerializeField] private bool dispTabEnable;  // TabIdx:10 が表示
        
        [SerializeField] private bool started;
        [SerializeField] private WordDetail wordDetail;          // 詳細表示欄
        [SerializeField, Header("Word")] private List<WordText> wordTexts;  // 単語リストオブジェクト

        [SerializeField] private int selectWord;        // 単語リストの選択中インデックス
        [SerializeField, ReadOnly] private int wordMax; // 全単語総数
        [SerializeField] private DictionaryScrollRect wordScrollRect;
        /// <summary>
        /// Dictionary indexes of the passed words; slots at and after advDictMax hold -1.
        /// </summary>
        [SerializeField] List<int> advDictList; // フィクションで利用された単語
        /// <summary>
        /// Number of valid leading entries in advDictList, used as wordMax on tab 10.
        /// </summary>
        [SerializeField] int advDictMax;



        [SerializeField, Header("Tab")] private List<DictionaryTab> dictionaryTabs; // UI上段タブオブジェクト
        [SerializeField] private int selectTab;
        [SerializeField, ReadOnly] private int tabMax;

        [SerializeField, Header("Arrow")] private ArrowAnim leftArrowAnim;
        [SerializeField] private ArrowAnim rightArrowAnim;
        [SerializeField] private ButtonHelp buttonHelp;
        [SerializeField, Header("Arrow")] private Language language;

        private void OnEnable()
        {
            // started is true only between the end of CoOpen's fade-in and the end of input
            // polling, so re-enabling the object resets it.
            started = false;
        }
        public IEnumerator CoOpen(Action cancelCallback = null, string[] aszAdvDict = null, float fFadeTime = 0.5f)
        {
            // Input and touch stay off while the data loads and the screen fades in, so no press
            // lands on a half-built list; both are turned back on just before Input starts
            // polling.
            Lib.Joycon.enabled = false;
            SingletonMonoBehaviour<Util.TouchRejecter>.Instance.Touch(false);

            language?.Change();

            // Init runs before SetActive, so rows and tabs are already filled on the first visible
            // frame.
            Init(aszAdvDict);
            gameObject.SetActive(true);
            yield return SingletonMonoBehaviour<Util.Fade>.Instance.CoBlackIn(fFadeTime);

            started = true;

            SingletonMonoBehaviour<Util.TouchRejecter>.Instance.Touch(true);
            Lib.Joycon.enabled = true;
            yield return Input();

            started = false;

            yield return SingletonMonoBehaviour<Util.Fade>.Instance.CoBlackOut(fFadeTime);

            // フェード中にキャンセルが押されたら、キャンセルのコールバックを呼び出す。
            cancelCallback?.Invoke();

            // Deactivated last, after the fade-out and after the cancel callback, which is invoked
            // whenever one was passed.
            gameObject.SetActive(false);
        }

        private IEnumerator Input() {
            Lib.Joycon.ValidName = "DictionaryUi";

            // Drops a click left over from before the screen opened, which
            // GetHelpTypeAndRightClicked would otherwise report on the first frame.
            buttonHelp?.ClearClicked();

            // exitflag stays true while the loop should keep running and is set to false to leave
            // it.
            bool exitflag = true;
            while (exitflag)
            {
                _ = wordScrollRect.content.rect.height;

                Lib.Joycon.InputName = "DictionaryUi";
                // Read every frame, even when a gamepad button fires, because the call also
                // consumes the pending click.
                var buttonEvt = buttonHelp == null ? ButtonHelp.Type.None : buttonHelp.GetHelpTypeAndRightClicked();

                /// ゲームパッドの戻るボタン または　ボタンヘルプのBack
                if (Lib.Joycon.Button.GetTrigger(0, 2u) ||   /// ゲームパットの戻るボタン
                    (buttonEvt == ButtonHelp.Type.Back) )    /// ボタンヘルプ　"Back"
                {
                    exitflag = false;
                    Util.SoundUtil.Sse.Play("SSE_002");
                }
                else if (Lib.Joycon.Button.GetDirect(0, 8192u))
                {
                    // Direction -1 selects the previous word. If the first attempt finds the
                    // selection already at the end (Already), a wrapping retry happens only on the
                    // first frame of the press. Holding the key therefore stops at word 0, while a
                    // fresh press wraps to the last word.
                    if (Lib.Joycon.Button.GetSequence(0, 8192u))
                    {
                        if (InputKey(-1) == Lib.Joycon.InputLimit.Already)
                        {
                            if (!Lib.Joycon.Button.GetOldDirect(0, 8192u))
                            {
                                InputKey(-1, true);
                            }
                        }
                    }
                }
                else if (Lib.Joycon.Button.GetDirect(0, 32768u))
                {
                    // Same pattern in the +1 direction, using the value MainMenuUi names
                    // SELECT_KEY_NEXT (the -1 branch uses SELECT_KEY_PREV): a fresh press at the
                    // last word wraps to word 0.
                    if (Lib.Joycon.Button.GetSequence(0, 32768u))
                    {
                        if(InputKey(+1) == Lib.Joycon.InputLimit.Already)
                        {
                            if(!Lib.Joycon.Button.GetOldDirect(0, 32768u))
                            {
                                InputKey(+1, true);
                            }
                        }
                    }
                }
                else if (Lib.Joycon.Button.GetDirect(0, 64u))
                {
                    // These two branches step the tab left or right with wrapping, through the
                    // same handlers as the on-screen arrows, so the arrow animations also play.
                    if (Lib.Joycon.Button.GetSequence(0, 64u))
                    {
                        OnClickArrowL();
                    }
                }
                else if (Lib.Joycon.Button.GetDirect(0, 128u))
                {
                    if (Lib.Joycon.Button.GetSequence(0, 128u))
                    {
                        OnClickArrowR();
                    }
                }
                yield return null;

                // Runs after the yield, once the frame has laid out. Negative scrollbar values are
                // clamped to 0, and the handle size is the visible fraction of the content: a
                // 768-unit viewport over 1536 units gives 0.5, capped at 1 when the content is
                // shorter.
                if (wordScrollRect.verticalScrollbar.value < 0.0f)
                {
                    wordScrollRect.verticalScrollbar.value = 0.0f;
                }
                wordScrollRect.verticalScrollbar.size = wordScrollRect.viewport.rect.height / wordScrollRect.content.rect.height;
                if (wordScrollRect.verticalScrollbar.size > 1.0f)
                {
                    wordScrollRect.verticalScrollbar.size = 1.0f;
                }
            }
        }

        /// <summary>
        /// Moves selectWord by iDir and scrolls the new row into view. Past either end it clamps,
        /// or wraps by wordMax when bOver is true. It returns None for an ordinary move, Already
        /// when clamping left the selection unchanged, and Reached when the end handling still
        /// moved it. Example: wordMax 5, selectWord 4, iDir +1 clamps to 4 and returns Already;
        /// with bOver it wraps to 0 and returns Reached.
        /// </summary>
        private Lib.Joycon.InputLimit InputKey(int iDir, bool bOver = false) {
            var entryState = selectWord;
            var selState = selectWord;
            var eState = Lib.Joycon.InputLimit.None;
            selState += iDir;
            if (selState < 0) {
                if (bOver == true) {
                    selState += wordMax;
                }
                else {
                    selState = 0;
                }
                eState = selState == entryState ? Lib.Joycon.InputLimit.Already : Lib.Joycon.InputLimit.Reached;
            }
            else if (selState >= wordMax) {
                if (bOver == true) {
                    selState -= wordMax;
                }
                else {
                    selState = wordMax - 1;
                }
                eState = (selState == entryState) ? Lib.Joycon.InputLimit.Already : Lib.Joycon.InputLimit.Reached;
            }
            // Selection goes through OnClickWordText so the detail pane and sound follow; an
            // unchanged index returns early there, so a clamped move stays silent.
            OnClickWordText(selState);

            if (wordMax <= LIST_DISP_MAX) {
                // 表示スペースが 8以下 なら、調整しなくてもよい。
                wordScrollRect.verticalNormalizedPosition = 1.0f;
            }
            else {
                // wordPos is the selected row's top relative to the viewport top: selectWord 10
                // with the content scrolled 96 units gives 10 * 96 - 96 = 864.
                int disp = (int)wordScrollRect.viewport.rect.height;
                int wordPos = Mathf.RoundToInt(selectWord * LIST_OBJ_HEIGHT - wordScrollRect.content.anchoredPosition.y);
                // The target puts the selected row last in view: with wordMax 20 and selectWord 10
                // it is 1 - (10 - 8 + 1) / 12 = 0.75.
                if (wordPos + LIST_OBJ_HEIGHT >= disp) {
                    // 選択中の単語が全表示だったら、下に調整
                    wordScrollRect.verticalNormalizedPosition = 1.0f - (float)(selectWord - LIST_DISP_MAX + 1) / (wordMax - LIST_DISP_MAX);
                }
                else if (wordPos < 0) {
                    // 選択中の単語が全表示ではなかったら、上に調整
                    wordScrollRect.verticalNormalizedPosition = 1.0f - (float)(selectWord) / (wordMax - LIST_DISP_MAX);
                }

                // Neither formula is bounded by itself, so the result is clamped to the 0 to 1
                // range ScrollRect uses.
                if (wordScrollRect.verticalNormalizedPosition < 0) {
                    wordScrollRect.verticalNormalizedPosition = 0;
                }
                else if (wordScrollRect.verticalNormalizedPosition > 1) {
                    wordScrollRect.verticalNormalizedPosition = 1;
                }
            }
            return eState;
        }

        /// <summary>
        /// Resets the selection and rebuilds advDictList from the passed words, then picks the
        /// starting tab: tab 10 when any word was added, tab 0 otherwise.
        /// </summary>
        public void Init(string[] aszAdvDict) {

            selectWord = 0;

            if (advDictList == null) {
                advDictList = new List<int>(ADV_DICT_LIST_MAX);
            }


            // When the list holds fewer than ADV_DICT_LIST_MAX entries, ten -1 entries are
            // appended, so an empty list becomes 10 long; then every slot is set to -1.
            if (advDictList.Count < ADV_DICT_LIST_MAX) {
                for (int i = 0; i < ADV_DICT_LIST_MAX; i++) {
                    advDictList.Add(-1);
                }
            }

            int iLen = advDictList.Count;
            for (int i = 0; i < iLen; i++) {
                advDictList[i] = -1;
            }
            advDictMax = 0;

            if (aszAdvDict != null) {
                int iCnt = aszAdvDict.Length;
                for (int i = 0; i < iCnt; i++) {
                    // Duplicates are skipped by Contains; because free slots hold -1, an index of
                    // -1 also matches and is never added.
                    int iIdx = SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.dictSame.GetDataIdx(aszAdvDict[i]);
                    if (!advDictList.Contains(iIdx)) {
                        // 同じ単語が中にはいっていなかったら
                        if (advDictMax >= advDictList.Count) {
                            // 最大個数を超えたら広げる
                            advDictList.Add(iIdx);
                            // Once every slot is used, the list grows by Add and advDictMax
                            // follows its Count: 12 distinct words fill 10 slots and append 2,
                            // giving advDictMax 12.
                            advDictMax = advDictList.Count;
                        }
                        else {
                            advDictList[advDictMax++] = iIdx;
                        }
                    }
                }
            }

            dispTabEnable = advDictMax > 0 ? true : false;




            // Tab 10's object is shown or hidden only here; TabDrawUpdate loops only to tabMax and
            // never touches it while it is hidden.
            if (dispTabEnable == true) {
                tabMax = TAB_DISP_ENABLE_MAX;
                selectTab = TAB_DISP_ENABLE_DISP_TAB;
                dictionaryTabs[TAB_DISP_ENABLE_DISP_TAB].gameObject.SetActive(true);
            }
            else {
                tabMax = TAB_DISP_DISABLE_MAX;
                selectTab = 0;
                dictionaryTabs[TAB_DISP_ENABLE_DISP_TAB].gameObject.SetActive(false);
            }

            // Starts at the top of the list; DataDrawUpdate(false) then fills rows and tabs
            // without the change sound.
            wordScrollRect.verticalNormalizedPosition = 1.0f;
            DataDrawUpdate(false);
        }

        /// <summary>
        /// True only while the extra tab exists and is selected; WordListUpdate uses it to read
        /// from advDictList instead of dictTabData.
        /// </summary>
        private bool IsAdvDictTab()
        {
            if (dispTabEnable == false)
            {
                return false;
            }
            else if (selectTab != TAB_DISP_ENABLE_DISP_TAB)
            {
                return false;
            }
            return true;
        }

        // 単語リストの更新
        private void WordListUpdate()
        {
            // Fills the fixed pool of wordTexts rows: the first wordMax rows get words and the
            // rest are blanked and hidden, so a tab shows at most wordTexts.Count words. It also
            // clamps selectWord to the new tab's range and refreshes the detail pane for the
            // selected row.
            int iCnt = wordTexts.Count;
            if (IsAdvDictTab() == false)
            {
                wordMax = SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.dictTabData.GetTabDataCnt(selectTab);
            }
            else
            {
                wordMax = advDictMax;
            }

            if (wordMax <= LIST_DISP_MAX)
            {
                //１画面に収まるので、スクロールバーを末端には↓についていて欲しい。
                wordScrollRect.verticalNormalizedPosition = 1.0f;
            }

            // Example: moving from a 30-word tab with word 25 selected to a 12-word tab selects
            // word 11. With an empty tab this gives -1, so no row is selected and the detail pane
            // keeps its previous text.
            if (selectWord >= wordMax) //現在の選択位置が、単語数を超えてしまっているなら
            {
                selectWord = wordMax - 1;//一番最後に設定する
            }
            else if (selectWord < 0 && wordMax > 0)
            {
                selectWord = 0;
            }
            for (int i = 0; i < iCnt; i++)
            {
                if (i < wordMax)
                {
                    int iDatIdx;
                    if (IsAdvDictTab() == false)
                    {
                        iDatIdx = SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.dictTabData.GetTabDataIdx(selectTab, i);
                    }
                    else
                    {
                        iDatIdx = advDictList[i];
                    }

                    string szWord = SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.dictData.GetWord(iDatIdx);

                    //単語設定
                    wordTexts[i].SetText(szWord);

                    if (i == selectWord)
                    {
                        wordTexts[i].SetSelect(true);

                        wordDetail.SetDetail(szWord, SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.dictData.GetExplanation(iDatIdx));
                    }
                    else
                    {
                        wordTexts[i].SetSelect(false);
                    }
                    wordTexts[i].gameObject.SetActive(true);
                }
                else
                {
                    wordTexts[i].SetText("");
                    wordTexts[i].SetSelect(false);
                    wordTexts[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary> データ更新 </summary>
        private void DataDrawUpdate(bool bSePlay = true) {
            wordScrollRect.elasticity = 0.0f;
            WordListUpdate();
            TabDrawUpdate();

            // Init passes false so opening the screen is silent; tab changes through
            // DataTabChangeAdd and OnClickTab play SSE_005.
            if (bSePlay) {
                Util.SoundUtil.Sse.Play("SSE_005");
            }
        }

        /// <summary> データタブの変更をしたい時にコールを呼ぶ </summary>
        private void DataTabChangeAdd(int iAdd) {
            // Wraps around: with tabMax 11, stepping left from tab 0 gives 10 and right from 10
            // gives 0. selectWord carries over and WordListUpdate clamps it.
            var selState = selectTab;
            selState += iAdd;
            if (selState < 0) {
                selState = tabMax - 1;
            }
            else if (selState >= tabMax) {
                selState = 0;
            }
            selectTab = selState;
            DataDrawUpdate();
        }

        /// <summary> 単語ボタンが押された時 </summary>
        public void OnClickWordText(int iIndex)
        {
            // Clicking the word that is already selected, or a row past the tab's words (an empty
            // tab has none), does nothing, not even the sound.
            if(iIndex == selectWord || iIndex >= wordMax)
            {
                return;
            }
            // Only the old and new rows are restyled, not the whole list.
            wordTexts[selectWord].SetSelect(false);
            selectWord = iIndex;
            wordTexts[selectWord].SetSelect(true);

            int iDatIdx = -1;
            // Tab 10 reads from advDictList and every other tab from dictTabData, matching
            // WordListUpdate.
            if (selectTab == TAB_DISP_ENABLE_DISP_TAB)
            {
                iDatIdx = advDictList[selectWord];
            }
            else
            {
                iDatIdx = SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.dictTabData.GetTabDataIdx(selectTab, selectWord);
            }
            wordDetail.SetDetail(SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.dictData.GetWord(iDatIdx), SingletonMonoBehaviour<QualalinGame>.Instance.appGameData.dictData.GetExplanation(iDatIdx));
            Util.SoundUtil.Sse.Play("SSE_004");
        }

        /// <summary> タブが押された時 </summary>
        public void OnClickTab(int iTabIndex)
        {
            // The index is used as given; the word selection carries over and is clamped by
            // WordListUpdate.
            selectTab = iTabIndex;
            DataDrawUpdate();
        }

        /// <summary> タブ表示の更新 </summary>
        private void TabDrawUpdate()
        {
            // Only indexes below tabMax are restyled, so dictionaryTabs needs at least tabMax
            // entries and a hidden tab 10 keeps whatever state it last had.
            for (int i = 0; i < tabMax; i++)
            {
                dictionaryTabs[i].SetStat(i == selectTab);
            }
        }

        /// <summary> 左ボタンが押された時 </summary>
        public void OnClickArrowL()
        {
            // Changes the tab first, then plays the arrow animation; both the on-screen arrows and
            // the gamepad branch in Input use this path.
            DataTabChangeAdd(-1);
            leftArrowAnim.Play();
        }

        /// <summary> 右ボタンが押された時 </summary>
        public void OnClickArrowR()
        {
            DataTabChangeAdd(+1);
            rightArrowAnim.Play();
        }
    }
}
