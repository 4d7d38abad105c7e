/*
 * Asks the user to confirm before the application quits. A quit request made while the dialog is
 * closed is cancelled and opens the Yes/No dialog instead. Choosing Yes sets isFinish and calls
 * Application.Quit again. That second call finds the dialog background still active, so
 * WantsToQuit lets the quit go ahead. Choosing No or closing the dialog hides the background and
 * turns touch input back on.
 */
using System.Collections;
using UnityEngine;
using Qualalin.Util;

namespace Qualalin.Game
{
    public class ExitConfirmManager : SingletonMonoBehaviour<ExitConfirmManager>
    {
        string _dialogName;
        public string dialogName { get { return _dialogName;} }
        /// <summary>
        /// The dialog counts as open whenever its background object is active.
        /// </summary>
        public bool opened { get { return exitDialogBg.activeSelf; } }
        public bool isFinish = false;
        public bool isInput = false;

        [SerializeField]
        GameObject exitDialogBg;

        /// <summary>
        /// Awake時の初期化
        /// </summary>
        protected override void InitAwake()
        {
            base.InitAwake();
            // Every quit request from now on goes through WantsToQuit.
            Application.wantsToQuit += WantsToQuit;
            exitDialogBg.SetActive(false);
            isFinish = false;
            isInput = false;
        }

        /// <summary>
        /// Returning false cancels the quit. Because the Yes path keeps the background active, the
        /// second Quit call returns true here.
        /// </summary>
        public bool WantsToQuit()
        {
            if (!opened)
            {
                StartCoroutine(OpenExitConfirmWindow());
                return false;
            }
            return true;
        }

        /// <summary>
        /// アプリケーション終了ボタンを押した時の処理
        /// </summary>
        public void pushButton()
        {
            StartCoroutine(OpenExitConfirmWindow());
        }

        /// <summary>
        /// 終了確認ウィンドウ処理用コルーチンメソッド
        /// ダイアログ実行中はtrueを返し、実行が終わりflaseを返す
        /// </summary>
        /// <returns>IEnumerator</returns>
        public IEnumerator OpenExitConfirmWindow()
        {
            // The dialog name is cleared first and then filled in by the CoShownOverlay callback,
            // so the busy check below follows this dialog.
            _dialogName = "";

            //overlay上の制御に必要なのでダイアログの背景を表示する
            exitDialogBg.SetActive(true);

            yield return CmnDialog.CoShownOverlay((string x) => { _dialogName = x; }
                                    , PrjDialog.Msg.ApplicationQuit, CmnDialog.ButtonType.YesNo, () =>
                                        {
                                            isFinish = true;
                                            Application.Quit();
                                        }, () =>
                                        {
                                            // Once Yes has set isFinish, the background stays up
                                            // so that the Quit call still sees the dialog as open.
                                            if (!isFinish)
                                            {
                                                TouchRejecter.Instance.Touch(true);
                                                exitDialogBg.SetActive(false);
                                            }
                                        }, () =>
                                        {
                                            if (!isFinish)
                                            {
                                                TouchRejecter.Instance.Touch(true);
                                                exitDialogBg.SetActive(false);
                                            }
                                        }
                                        );

            // ウィンドウが開いている間は待つ
            while (opened)
            {
                yield return null;
            }

            // 終了処理をしている間待つ
            while (CmnDialog.IsBusy(dialogName))
            {
                yield return null;
            }

            _dialogName = "";
        }
    }
}
