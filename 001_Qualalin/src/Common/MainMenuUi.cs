/*
 * Drives the main menu list: MainMenuUiBase owns the open, select and run loop, MainMenuUiItemBase
 * draws one entry in its normal, highlighted or disabled look, and MainMenuUiItemInfoBase sets the
 * text of that look. CoOpen resets and fades in, then repeats a selection by Joycon or click
 * followed by either the chosen MainMenuItemBase.CoRun or a fade-out on cancel, looping while
 * ReSelect is set. uiItems and items are parallel lists indexed by the same selectIndex, and in
 * extra-event mode an entry is disabled by casting its index to MainMenuUi.MenuType, so the list
 * order must match that enum. Input is routed by Joycon channel name, and the earlier channel is
 * restored on exit when no cancel callback is given.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Common;
using Qualalin.Lib;
using Qualalin.Util;
using NaughtyAttributes;

namespace Qualalin.Common
{
    //!=============================================================================
    //! 名	前：MainMenuUiBase
    //! 説	明：メインメニューの基本処理
    //!=============================================================================
    public class MainMenuUiBase : MonoBehaviour
    {
        /// <summary>
        /// Channel name written to Joycon.ValidName and Joycon.InputName while the menu waits for a
        /// choice.
        /// </summary>
        private const string JOYCON_NAME = "MainMenuUi";

        /// <summary>
        /// Overwritten at each CoOpen with the Joycon channel that was active before the menu, and
        /// given back by Exit when there is no cancel callback.
        /// </summary>
        [SerializeField]
        [Header ("UiBase")]
        protected string restoreValueName;
        [SerializeField]
        protected GameObject uiBackObj;                                         //  背景オブジェクト
        [SerializeField]
        protected GameObject uiObj;                                             //  全体オブジェクト
        [SerializeField]
        protected GameObject cursorObj;                                         //  Cursorオブジェクト
        [SerializeField]
        protected GameObject cursorParentObj;                                   //  カーソルを戻す親
        [SerializeField]
        protected MainMenuUiWindow uiWindow;                                    //  フレーム枠Window

        /// <summary>
        /// Visual entries; index i here pairs with items[i] below and, in OmkEve mode, with
        /// MenuType value i.
        /// </summary>
        [SerializeField]
        [ReorderableList]
        protected List<MainMenuUiItem> uiItems;                                 //  項目Itemリスト
        [SerializeField]
        [ReorderableList]
        protected List<MainMenuItemBase> items;                                 //  項目ItemClerk処理リスト
        /// <summary>
        /// Copy of uiItems.Count taken in Awake; the loops and the cursor wrap use it, so changes
        /// to uiItems after Awake are not seen by them.
        /// </summary>
        [SerializeField]
        [ReadOnly]
        protected int uicnt;                                                    //  Item存在数

        /// <summary>
        /// Parsed in Awake; a string that does not name a MenuType member is dropped silently.
        /// </summary>
        [SerializeField]
        [InfoBox ("おまけの時に選択不可にするMenuType", EInfoBoxType.Normal)]
        protected List<string> disableOmkMenuTypeStr;                           //  Text版
        [SerializeField]
        [InfoBox ("触るな！disableOmkMenuTypeStrの結果", EInfoBoxType.Warning)]
        protected List<MainMenuUi.MenuType> disableOmkMenuType;                 //  おまけの時に無効にするもの

        /// <summary>
        /// Index of the highlighted entry, shared by uiItems and items.
        /// </summary>
        [SerializeField]
        protected int selectIndex;                                              //  選択番号
        [SerializeField]
        protected bool selected;                                                //  決定判定
        [SerializeField]
        protected bool canceled;                                                //  Cancel時の判定
        /// <summary>
        /// Set by menu actions to loop CoOpen back to selection, and cleared before each selection.
        /// </summary>
        [SerializeField]
        protected bool reselect;                                                //  キー連打対策

        [SerializeField]
        protected CanvasGroup inCanvasGrp;                                      //  インCanvasGrp
        [SerializeField]
        protected CanvasGroup outCanvasGrp;                                     //  アウトCanvasGrp
        protected System.Action cancelCallback;                                 //  キャンセルイベント


        //Property
        public bool ReSelect { get { return this.reselect; } set { this.reselect = value; } }
        public MainMenu.UiType uiType;



        protected virtual void Awake ()
        {
            this.uicnt = this.uiItems.Count;

            // Rebuilt from the text list at every Awake, so any serialized content is replaced.
            this.disableOmkMenuType = new List<MainMenuUi.MenuType> ();

            int cnt = this.disableOmkMenuTypeStr.Count;
            for (int i = 0; i < cnt; i++) {
                MainMenuUi.MenuType menutype;
                if (System.Enum.TryParse (this.disableOmkMenuTypeStr [i], out menutype)) {
                    this.disableOmkMenuType.Add (menutype);
                }
            }

            Init ();
        }



        protected virtual void Init ()
        {
            // Hides the back and the list; CoIn shows the list again once its fade passes the
            // halfway point.
            SetUiActive(false);
            this.uiWindow.Init ();
            this.uiWindow.SetAnimator (false);

            this.selectIndex = 0;
            this.selected = false;
            this.canceled = false;

            // The in group starts transparent for the CoIn fade, and the out group starts opaque
            // for the CoOut fade.
            this.inCanvasGrp.alpha = 0f;
            this.outCanvasGrp.alpha = 1f;

            //  副項目非表示系
            switch (this.uiType)
            {
            default:
                break;

            case MainMenu.UiType.Adv:
            case MainMenu.UiType.Talk:
                // Adv and Talk show entry 7 and hide entry 8, and OmkEve does the reverse, so
                // uiItems needs at least nine entries.
                this.uiItems [7].gameObject.SetActive (true);
                this.uiItems [8].gameObject.SetActive (false);

                // Every entry becomes selectable and unhighlighted; selectIndex was just set to 0,
                // so the minimum check never changes it.
                for (int i = 0; i < this.uicnt; i++)
                {
                    this.uiItems[i].Init (false, true);
                    if (i < this.selectIndex)
                    {
                        this.selectIndex = i;
                    }
                }
                break;

            case MainMenu.UiType.OmkEve:
                this.uiItems [7].gameObject.SetActive (false);
                this.uiItems [8].gameObject.SetActive (true);

				// Starts above any index so the loop lowers it to the first enabled entry; for
				// example, with entries 0 and 1 disabled it becomes 2. If every entry is disabled
				// it stays 999.
				this.selectIndex = 999;
                for (int i = 0; i < this.uicnt; i++)
                {
                    // Casts the list index to MenuType, so the menu order must follow that enum's
                    // values.
                    if (this.disableOmkMenuType.Contains ((MainMenuUi.MenuType)i))
                    {
                        this.uiItems [i].Init (false, false);
                    }
                    else
                    {
                        this.uiItems [i].Init (false, true);
                        if (i < selectIndex)
                        {
                            selectIndex = i;
                        }
                    }
                }
                break;
            }
        }



        public virtual void SetUiActive(bool bActive)
        {
            this.uiBackObj.SetActive(bActive);
            this.uiObj.SetActive(bActive);
        }

        public virtual IEnumerator CoOpen(System.Action transitCallback, System.Action cancelCallback)
        {
            //  ここからというのは、一周目に初期化するのが怖いから
            Init();

            // Kept for Exit, which calls it after a cancel in place of restoring Joycon.
            this.cancelCallback = cancelCallback;

            Joycon.enabled = false;
            // Remembers the caller's Joycon channel so that Exit can restore it.
            this.restoreValueName = Joycon.ValidName;

            SingletonMonoBehaviour<TouchRejecter>.Instance.Touch (false);       // 全体タッチ防止

            //	選択番号を設定する
            this._InputMoveCursor (this.selectIndex);


            //  演出待ち
            yield return CoIn();


            // Each pass unlocks pad and touch input, waits for a choice, locks input, then runs
            // the choice. An action that sets ReSelect true repeats the pass; a cancel ends it,
            // because reselect was cleared before CoSelect and nothing sets it on that path.
            do
            {
                //! 入力設定
                Joycon.ValidName = JOYCON_NAME;
                Joycon.enabled = true;

                SingletonMonoBehaviour<TouchRejecter>.Instance.Touch (true);

                // Buttons are enabled only while waiting; _InputSelected and _InputCanceled
                // disable them again so a second click cannot register.
                ButtonInteractable (true);

                //  終了処理に行く
                this.reselect = false;
                this.selected = false;
                this.canceled = false;
                yield return CoSelect();

                //!	入力設定
                Joycon.ValidName = "";
                Joycon.enabled = false;

                //  選択に従った処理を行う
                yield return CoRun();
            }
            while (this.reselect);
        }


        //! 説	明：選択変更処理
        protected virtual void ItemSelect (int iIndex)
        {
            // Highlights only iIndex; an index outside the list, such as 999, leaves every entry
            // unhighlighted and the cursor where it is.
            for (int i = 0; i < this.uicnt; i++)
            {
                this.uiItems [i].Select (i == iIndex);
            }

            this.CursorSetSelecting(iIndex);
        }

        //! 説	明：ボタン操作切り替え
        protected virtual void ButtonInteractable (bool bInteractable)
        {
            for (int i = 0; i < this.uicnt; i++)
            {
                this.uiItems [i].ButtonInteractable (bInteractable);
            }
        }


        //! 説	明：メインメニュー入場コルーチン
        protected virtual IEnumerator CoIn()
        {
            // Fades inCanvasGrp up to 1 over 0.25 seconds; the first frame at or past alpha 0.5
            // shows the list and starts the window animation, and the activeSelf check keeps that
            // to one time.
            this.inCanvasGrp.gameObject.SetActive (true);
			yield return StaticLib.CoAlphaIn(0.25f, (float x) => {
                this.inCanvasGrp.alpha = x;
                if (this.inCanvasGrp.alpha >= 0.5f && false == this.uiObj.activeSelf) {
                    this.uiWindow.SetAnimator (true);
                    this.uiObj.SetActive (true);
                }
			});

            // Waits for the window animation to report FinFlag, plus one frame, before it freezes
            // the animator.
            while (false == this.uiWindow.FinFlag) {
                yield return null;
            }
            //演出対策で少し待機
            yield return null;

            this.uiWindow.SetAnimator (false);
        }

        //! 説	明：選択処理コルーチン
        protected virtual IEnumerator CoSelect()
        {
            while (!this.selected)
            {
                // Set every frame so that Joycon reads this menu's channel.
                Joycon.InputName = JOYCON_NAME;

                //  マウス右クリックの回転防止
                bool inputRightClick = Joycon.Mouse.IsRightClick ();

                //  マウス左クリック時の回転防止
                if (Joycon.Button.IsInput (0)) {
                    // While Joycon.Button.IsInput(0) holds, a right click is ignored and cannot
                    // cancel.
                    inputRightClick = false;
                }

                // The checks run in order, so a select trigger in the same frame wins over cancel
                // and over cursor moves.
                if (Joycon.Button.GetTrigger (0, 1u))
                {
                    //! 査定を決然とへ移行
                    this._InputSelected ();
                }
                else if (Joycon.Button.GetTrigger (0, 2u) || inputRightClick)
                {
                    //! 査定をキャンセルへ移行
                    this._InputCanceled ();
                }
                else if (Joycon.Button.GetDirect (0, 8192u)
                && Joycon.Button.GetSequence (0, 8192u)
                ) {
                    //! 矢印キー上移動
                    do {
                        // Steps up with wraparound, skipping entries that are not Selectable or
                        // are hidden; with nine entries and entry 8 hidden, moving up from 0 lands
                        // on 7. It needs at least one selectable, active entry to stop.
                        this.selectIndex -= 1;
                        if (this.selectIndex < 0) {
                            this.selectIndex = this.uicnt - 1;
                        }
                    } while (!this.uiItems[this.selectIndex].Selectable || !this.uiItems[this.selectIndex].gameObject.activeSelf);
                    _InputMoveCursor (this.selectIndex);
                }
                else if (Joycon.Button.GetDirect (0, 32768u)
                && Joycon.Button.GetSequence (0, 32768u)
                ) {
                    //! 矢印キー下移動
                    do {
                        // Same as the upward move, but wraps from the last entry back to 0.
                        this.selectIndex += 1;
                        if (this.selectIndex >= this.uicnt) {
                            this.selectIndex = 0;
                        }
                    } while (!this.uiItems[this.selectIndex].Selectable || !this.uiItems[this.selectIndex].gameObject.activeSelf);
                    _InputMoveCursor (this.selectIndex);
                }

                yield return null;
            }
        }
        
        //! 説	明：実行処理コルーチン
        protected virtual IEnumerator CoRun()
        {
            //! 査定結果で処理分け
            if (this.canceled)
            {
                //! キャンセルへ移行処理
                yield return CoOut();
            }
            else
            {
                //! 査定処理へ移行処理
                yield return this.items[this.selectIndex].CoRun();
            }
        }

        //! 説	明：メインメニュー退場コルーチン
        protected virtual IEnumerator CoOut()
        {
            // Fades the out group to 0 over 0.25 seconds, then Exit resets the menu and hands
            // control back.
            yield return StaticLib.CoAlphaOut(0.25f, (float x) => this.outCanvasGrp.alpha = x);
            Exit ();
        }

        //! 説	明：シーン抜け出し
        protected virtual void Exit ()
        {
            // Init hides the menu and restores the start-of-open state for the next CoOpen.
            Init ();

            if (null != this.cancelCallback) {
                this.cancelCallback ();
            } else {
                // With no cancel callback, Joycon is re-enabled on the channel saved in CoOpen;
                // with one, input is left to that callback.
                Joycon.enabled = true;
                Joycon.ValidName = this.restoreValueName;
            }
        }



        //! 説	明：クリック用
        public virtual void OnClicked (int iIndex)
        {
            // A first click on another entry only moves the cursor; clicking the highlighted entry
            // selects it.
            if (iIndex == this.selectIndex) {
                this._InputSelected ();
            } else {
                this._InputMoveCursor (iIndex);
            }
        }

        //! 説	明：選択処理
        protected virtual void _InputSelected()
        {
            // selected ends the CoSelect loop, and canceled tells CoRun which branch to take.
            this.selected = true;
            this.canceled = false;
            SoundUtil.Sse.Play("SSE_000");

            ButtonInteractable (false);
        }

        //! 説	明：未選択にする
        protected virtual void _InputCanceled ()
        {
            this.selected = true;
            this.canceled = true;
            SoundUtil.Sse.Play("SSE_002");

            ButtonInteractable (false);
        }


        //! 説	明：選択変更
        protected virtual void _InputMoveCursor (int iIndex, bool bSePlay = true)
        {
            // By default the move sound plays, including for the first placement from CoOpen.
            this.selectIndex = iIndex;
            ItemSelect (selectIndex);

            if (bSePlay) {
                SoundUtil.Sse.Play ("SSE_004");
            }
        }


        //! 説	明：カーソルの親に戻す
        protected virtual void CursorRestore ()
        {
            if (null != this.cursorObj && null != this.cursorParentObj) {
                // Passing false keeps the cursor's local position, rotation and scale under the
                // original parent.
                this.cursorObj.transform.SetParent (this.cursorParentObj.transform, false);
            }
        }

        //! 説	明：処理種別の親に接続
        protected virtual void CursorSetSelecting (int iIndex)
        {
            // Reparents the cursor under the chosen entry as its first child, so it draws behind
            // the entry's other children; indices at or past uicnt are ignored.
            if (null != this.cursorObj && null != this.cursorParentObj && iIndex < this.uicnt) {
                this.cursorObj.transform.SetParent (this.uiItems [iIndex].transform, false);
                this.cursorObj.transform.SetSiblingIndex (0);
            }
        }
    }


    //!=============================================================================
    //! 名	前：MainMenuUiItemBase
    //! 説	明：メインメニューの項目基本処理
    //!=============================================================================
    public class MainMenuUiItemBase : MonoBehaviour
    {
        //Private
        [SerializeField]
        protected bool selectable = true;               //  選択可能

        [SerializeField]
        protected string menuName;                      //  表示用Text
        [SerializeField]
        protected MainMenuUiItemInfo nonactiveItem;     //  非アクティブ時の表示
        [SerializeField]
        protected MainMenuUiItemInfo activeItem;        //  アクティブ時の表示
        [SerializeField]
        protected MainMenuUiItemInfo disableItem;

        [SerializeField]
        protected Button button;                        //  クリックボタン


        /// <summary>
        /// CoSelect reads this to skip entries while moving; only Init changes it.
        /// </summary>
        public bool Selectable { get { return this.selectable; } }


        //! 説	明：各自実行
        public virtual IEnumerator CoRun()
        {
            yield return null;
        }

        //! 説	明：初期化
        public virtual void Init (bool bSelected = false, bool bSelectable = true)
        {
            // Looks up the label through the MainMenu on this object's root, so each entry must
            // sit under that root.
            string mojiretsu = this.transform.root.GetComponent<MainMenu>().LanguageGetWord (this.menuName);
            // A selectable entry shows its active or non-active look according to bSelected; an
            // unselectable one shows only the disabled look.
            Set (this.nonactiveItem, mojiretsu, bSelectable ? !bSelected : false);
            Set (this.activeItem, mojiretsu, bSelectable ? bSelected : false);
            Set (this.disableItem, mojiretsu, bSelectable ? false : true);

            this.selectable = bSelectable;

            // Buttons start disabled; CoOpen enables them when it waits for a choice.
            ButtonInteractable (false);
        }

        //! 説	明：表示切替
        protected virtual void Set (MainMenuUiItemInfo c, string szText, bool bObjActive)
        {
            if (null != c) {
                c.SetText (szText);
                c.gameObject.SetActive (bObjActive);
            }
        }

        //! 説	明：クリック判定可能か
        public virtual void ButtonInteractable (bool bInteractable = false)
        {
            // An unselectable entry is never clickable, whatever is passed.
            this.button.interactable = this.selectable ? bInteractable : false;
        }

        //! 説	明：アクティブ状態変更
        public virtual void Select (bool bSelect = true)
        {
            // For an unselectable entry both looks stay hidden, which leaves the disabled look
            // that Init set.
            if (null != this.nonactiveItem) {
                this.nonactiveItem.gameObject.SetActive (this.selectable && !bSelect);
            }
            if (null != this.activeItem) {
                this.activeItem.gameObject.SetActive (this.selectable && bSelect);
            }
        }
    }


    //!=============================================================================
    //! 名	前：MainMenuUiItemInfoBase
    //! 説	明：メインメニューの項目基本情報
    //!=============================================================================
    public class MainMenuUiItemInfoBase : MonoBehaviour
    {
        [SerializeField]
        protected Text text;          //  表示用Text


        public virtual void SetText (string szText) {
            // Writes the label into the look's Text component; Set calls this for each of the
            // three looks.
            this.text.text = szText;
        }
    }
}
