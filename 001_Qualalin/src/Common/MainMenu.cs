/*
 * Hosts the in-game menu layer as a singleton: it shows or hides the shared UI root, hands the
 * selectable list to MainMenuUi, and keeps the coroutine that runs it so MenuStop can cut it off.
 * It also opens the dictionary and the manual behind fades to black, and runs quick save, auto
 * save and quick load. Saves share one sliding alert routine guarded by isSaving, so a quick save
 * that arrives mid-save is skipped, while an auto save waits its turn. Quick load asks through a
 * dialog whose name is kept in qloadDialogName so callers can wait for it, then loads and transits
 * the process.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Qualalin.Game;
using Qualalin.Lib;
using Qualalin.Util;

namespace Qualalin.Common
{
    //!=============================================================================
    //! 名	前：MainMenu
    //! 説	明：タイトルメニューの表示
    //!=============================================================================
    public class MainMenu : SingletonMonoBehaviour<MainMenu>
    {
        //Inspector

        [SerializeField]
        [Header("Language")]
        private Game.Language language;

        /// <summary>
        /// Shared root for the menu and the dictionary; InitAwake and MenuStop hide it, and each
        /// opening routine shows it first.
        /// </summary>
        [SerializeField]
        [Header("Base")]
        private GameObject uiObj;

        [SerializeField]
        private MainMenuUi mainMenuUi;

        /// <summary>
        /// Holds the running MainMenuUi.CoOpen enumerator so MenuStop can stop it; null when no
        /// menu is open.
        /// </summary>
        [SerializeField]
        private IEnumerator menuEnumerator;

        /// <summary>
        /// True from the start of CoQuickAndAutoSave until after its end callback; CoAutoSave waits
        /// on it and CoQuickSave skips while it is set.
        /// </summary>
        [SerializeField]
        private bool isSaving;

        public enum UiType
        {
            Adv = 0,           //  アドベント
            OmkEve,            //  イベント
            Talk,              //  トーク
        }

        /// <summary>
        /// Copied into MainMenuUi by CoMenuStart; it decides which entries Init shows and which it
        /// disables.
        /// </summary>
        public UiType uiType;


        [SerializeField]
        private ScreenPageScroll manual;


        /// <summary>
        /// Alert panels for quick save, auto save and quick load without data; each slides on X
        /// only, between alertDefPos.x and alertEndPos.x, taking alertDuration seconds each way.
        /// </summary>
        [SerializeField]
        [Header("Alert")]
        private RectTransform quickAlertRectTs;
        [SerializeField]
        private RectTransform autoAlertRectTs;
        [SerializeField]
        private RectTransform nodataAlertRectTs;
        [SerializeField]
        private Vector2 alertDefPos;
        [SerializeField]
        private Vector2 alertEndPos;
        [SerializeField]
        private float alertDuration;


        /// <summary>
        /// Name reported by CmnDialog for the quick load confirmation; cleared at each CoQuickLoad
        /// and polled by MainMenuItemQLoad until that dialog ends.
        /// </summary>
        [SerializeField]
        [Header("Quick Load")]
        private string qloadDialogName = "";


        /// <summary>
        /// Indexed by UiType value in CoMenuStart, so it needs at least one entry per UiType member
        /// (three).
        /// </summary>
        [SerializeField]
        [Header("Help")]
        private List<GameObject> helpObjs;


        [SerializeField]
        [Header("Project")]
        private DictionaryUi dictionaryUi;


        //Property

        public bool IsSaving { get { return this.isSaving; } }
        public string QLoadDialogName { get { return this.qloadDialogName; } }



        //! 説	明：辞書UIの開始
        public IEnumerator CoDictionaryStart (
            System.Action cancelCallback,
            string[] aszAdvDict
        )
        {
            // Clears any EventSystem selection so a stale UI selection does not take input while
            // the dictionary opens.
            if (null != EventSystem.current) {
                EventSystem.current.SetSelectedGameObject (null);
            }

            this.uiObj.SetActive (true);

            // Fades to black, opens the dictionary behind the black, then fades back in, with
            // 0.125 seconds for each step.
            yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackOut(0.125f);
            yield return this.dictionaryUi.CoOpen(cancelCallback, aszAdvDict, 0.125f);
            yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackIn(0.125f);
        }

        //! 説	明：辞書UIを開くかどうか
        public IEnumerator CoDictionaryStart()
        {
            if (null != EventSystem.current)
            {
                EventSystem.current.SetSelectedGameObject(null);
            }

            this.uiObj.SetActive(true);

            // Same sequence as the overload above, but with 0.5 second steps and no cancel
            // callback or word list.
            yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackOut(0.5f);
            yield return this.dictionaryUi.CoOpen(null, null, 0.5f);
            yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackIn(0.5f);
        }



        //! 説	明：言語変更アクション
        public void LanguageChange ()
        {
            this.language.Change ();
        }

        //! 説	明：言語に合わせた名称取得
        public string LanguageGetWord (string szJpWord)
        {
            return this.language.GetWord (szJpWord);
        }


        protected override void InitAwake ()
        {
            // Hides the menu before the singleton setup in base.InitAwake runs, so nothing shows
            // until CoMenuStart.
            this.uiObj.SetActive (false);
            this.mainMenuUi.gameObject.SetActive (false);

            this.menuEnumerator = null;
            this.isSaving = false;

            base.InitAwake ();
        }


        //! 説	明：開始処理
        public IEnumerator CoMenuStart (System.Action cancelCallback)
        {
            if (null != EventSystem.current) {
                EventSystem.current.SetSelectedGameObject (null);
            }

            // Must come before CoOpen, whose Init branches on uiType to pick the shown and
            // disabled entries.
            this.mainMenuUi.uiType = this.uiType;

            // Hides one help object per UiType member; with three members that is helpObjs[0] to
            // helpObjs[2].
            int maxCnt = System.Enum.GetNames (typeof (UiType)).Length;
            for (int i = 0; i < maxCnt; i++) {
                this.helpObjs [i].SetActive (false);
            }

            this.uiObj.SetActive (true);
            this.mainMenuUi.gameObject.SetActive (true);

            this.language?.Change ();
            // Kept in menuEnumerator so MenuStop can halt the loop; otherwise this coroutine ends
            // when CoOpen finishes, after a cancel or after an action that leaves ReSelect false.
            this.menuEnumerator = this.mainMenuUi.CoOpen (null, cancelCallback);
            yield return this.menuEnumerator;
        }

        //! 説	明：終了処理
        public void MenuStop ()
        {
            // Stops the stored menu coroutine if one is running, then drops the reference so a
            // second call only hides the UI again.
            if (null != this.menuEnumerator) {
                StopCoroutine (this.menuEnumerator);
            }
            this.menuEnumerator = null;

            this.uiObj.SetActive (false);
            this.mainMenuUi.SetUiActive(false);
            this.mainMenuUi.gameObject.SetActive (false);
        }


        //! 説	明：マニュアル開始
        public IEnumerator CoManualStart ()
        {
            this.manual.gameObject.SetActive (true);
            // Loads the manual pages from the given bundle path and asset name; CoManualRun then
            // shows them and hides the manual when they are done.
            yield return this.manual.CoStart ("Data/Manual/Manual.unity3d", "ManualImageDatas");
        }

        //! 説	明：マニュアル開始
        public IEnumerator CoManualRun ()
        {
            yield return this.manual.CoRun ();
            this.manual.gameObject.SetActive (false);
        }

        //! 説	明：クイック＆オート保存アクション
        private IEnumerator CoQuickAndAutoSave (
            RectTransform rectTs,
            SaveMain.QuickAutoType eQuickAutoType,
            System.Action endCallback
        )
        {
            this.language?.Change ();

            this.isSaving = true;

            // Starts the alert at its rest position and moves it to sibling index 1, so it draws
            // over the first sibling.
            rectTs.anchoredPosition = this.alertDefPos;
            rectTs.gameObject.SetActive (true);
            rectTs.SetSiblingIndex (1);

            // The tween's OnComplete clears play, and this loop waits frame by frame until the
            // slide-in finishes.
            bool play = true;
            DOTween.Sequence ()
            .Append (rectTs.DOAnchorPosX (this.alertEndPos.x, this.alertDuration))
            .OnComplete (() => {
                play = false;
            });
            while (play) {
                yield return null;
            }

            // Only Quick writes save data here; Auto and NoData just hold the alert on screen for
            // 0.5 seconds.
            if (eQuickAutoType == SaveMain.QuickAutoType.Quick) {
                yield return QualalinGame.Instance.saveMain.CoQuickAndAutoSave (eQuickAutoType);
            } else if (eQuickAutoType == SaveMain.QuickAutoType.Auto) {
                yield return new WaitForSeconds (0.5f);
            } else {
                yield return new WaitForSeconds (0.5f);
            }

            // Slides the alert back to alertDefPos.x the same way before it is hidden.
            play = true;
            DOTween.Sequence ()
            .Append (rectTs.DOAnchorPosX (this.alertDefPos.x, this.alertDuration))
            .OnComplete (() => {
                play = false;
            });
            while (play) {
                yield return null;
            }

            rectTs.anchoredPosition = this.alertDefPos;
            rectTs.gameObject.SetActive (false);

            // endCallback runs while isSaving is still true, so a save started from it either
            // waits (auto) or is skipped (quick).
            if (null != endCallback) {
                endCallback ();
            }

            this.isSaving = false;
        }


        //! 説	明：オート保存
        public void AutoSave (
            Options.OP_AUTO_SAVE_MODE eMode,
            System.Action preCallback,
            System.Action endCallback
        )
        {
            // Auto save runs when the option is BOTH or matches the requested mode, and preCallback
            // fires only in that case.
            if (Options.OP_AUTO_SAVE_MODE.BOTH == QualalinGame.Instance.penv.options.AutoSaveMode
            || eMode == QualalinGame.Instance.penv.options.AutoSaveMode
            ) {
                if (null != preCallback) {
                    preCallback ();
                }
                // Started as a coroutine on the singleton, so this call returns at once and the
                // alert plays on later frames.
                StartCoroutine (SingletonMonoBehaviour<MainMenu>.Instance.CoAutoSave (endCallback));
            }
        }

        /// <summary>
        /// Waits frame by frame while another save alert is running, then plays the auto save alert
        /// with its 0.5 second hold; the wrapping lambda only guards endCallback against null.
        /// </summary>
        public IEnumerator CoAutoSave (
            System.Action endCallback
        )
        {
            //クイック＆オート保存重複防止
            while (this.isSaving) {
                yield return null;
            }

            yield return CoQuickAndAutoSave (this.autoAlertRectTs, SaveMain.QuickAutoType.Auto, () => {
                if (null != endCallback) {
                    endCallback ();
                }
            });
        }

        //! 説	明：クイック保存
        public IEnumerator CoQuickSave (System.Action endCallback)
        {
            //クイック＆オート保存重複防止
            if (false == this.isSaving) {
                yield return CoQuickAndAutoSave (
                    this.quickAlertRectTs,
                    SaveMain.QuickAutoType.Quick,
                    endCallback
                );
            } else {
                // While another save is running, no alert plays and endCallback runs at once.
                endCallback ();
            }
        }



        //! 説	明：クイックロード
        public IEnumerator CoQuickLoad (System.Action cancelCallback)
        {
            this.qloadDialogName = "";

            // With quick data present, asks for confirmation: Yes starts CoQuickLoadDataLoad on
            // this object, and the other two outcomes call cancelCallback. Without data, the
            // no-data alert slides in and out and then calls cancelCallback.
            if (true == QualalinGame.Instance.saveMain.ExistLastedQuickData ()) {
                yield return CmnDialog.CoShown (
                    (string x) => this.qloadDialogName = x,
                    PrjDialog.Msg.QuickLoadConfirm,
                    CmnDialog.ButtonType.YesNo,
                    () => StartCoroutine (CoQuickLoadDataLoad ()),
                    () => {
                        if (null != cancelCallback) {
                            cancelCallback ();
                        }
                    },
                    () => {
                        if (null != cancelCallback) {
                            cancelCallback ();
                        }
                    }
                );
            } else {
                yield return CoQuickAndAutoSave (
                    this.nodataAlertRectTs,
                    SaveMain.QuickAutoType.NoData,
                    cancelCallback
                );
            }
        }


        //! 説	明：クイックロードデータ読み込み
        private IEnumerator CoQuickLoadDataLoad ()
        {
            // Stops all sound before the fade so nothing from the menu carries over into the
            // loaded scene.
            SoundUtil.StopAll ();

            yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackOut (0.5f);

            // The data is loaded and post-processed while the screen is black, and the menu is
            // closed before the transit to Quick mode.
            QualalinGame.Instance.saveMain.LoadLastedQuickData ();

            QualalinGame.Instance.LoadPostprocess ();

            // This coroutine was started separately by StartCoroutine, so stopping the menu
            // coroutine here does not end it.
            MenuStop ();

            SingletonMonoBehaviour<Process>.Instance.Transit (Process.Mode.Quick);
        }
    }
}
