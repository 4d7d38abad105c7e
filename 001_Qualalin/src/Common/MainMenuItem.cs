/*
 * Defines the actions behind each main menu entry; MainMenuUi picks one by the selected index,
 * runs its CoRun, and then reads ReSelect to decide whether the menu loops back to selection or
 * closes. The base class supplies fade-out and fade-in steps that lock Joycon and touch input and
 * hide or show the menu, with an optional stop or restore of music. Manager-backed entries (load,
 * option, save) fade out, run a Process manager, and then either leave the menu when a transit is
 * pending or fade back in. Other entries use MainMenu for the manual, quick save and quick load,
 * or ask a yes/no dialog before leaving for the title or ending an extra event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Qualalin.Game;
using Qualalin.Lib;
using Qualalin.Util;

namespace Qualalin.Common
{
    //!=============================================================================
    //! 名	前：MainMenuItemBase
    //! 説	明：メインメニュー項目処理の基底
    //!=============================================================================
    public class MainMenuItemBase : MonoBehaviour
    {
        [SerializeField]
        protected MainMenuUi mainMenuUi;                //  メインメニューUIオブジェクト
        [SerializeField]
        protected bool isCancel;                        //  キャンセル後に戻るか否か

        /// <summary>
        /// Cue names captured in OnEnable so that CoFin can resume the same music and ambience
        /// after a menu action.
        /// </summary>
        [SerializeField]
        protected string bgm;                           //  背景音
        [SerializeField]
        protected string ese;                           //  環境音


        private void OnEnable()
        {
            // The cues are read only when the QualalinLib singleton exists; otherwise the
            // serialized names stay as they are.
            if (null != SingletonMonoBehaviour<QualalinLib>.Instance) {
                this.bgm = QualalinLib.Instance.adxcs.BGM.GetCueName ();
                this.ese = QualalinLib.Instance.adxcs.ESE.GetCueName ();
            }
        }


        //! 説	明：簡易起動（遷移用）
        public virtual IEnumerator CoRun()
        {
            // The default action waits one frame and leaves ReSelect unchanged.
            yield return null;
        }

        //! 説	明：終了後（遷移用）
        public virtual IEnumerator CoFin (bool bSndPlay = false)
        {
            // Locks pad and touch input; MainMenuUi.CoOpen unlocks them again when its loop
            // returns to selection.
            Joycon.enabled = false;         //  重複操作防止
            SingletonMonoBehaviour<TouchRejecter>.Instance.Touch (false);       //  全体タッチ防止

            // Shows the menu before the fade-in from black, so the fade reveals it.
            this.mainMenuUi.SetUiActive(true);

            if (bSndPlay)
            {
                SoundUtil.Bgm.Play (this.bgm);
                SoundUtil.Ese.Play (this.ese);
            }

            yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackIn (0.5f);
        }

        //! 説	明：終了前（遷移用）
        public virtual IEnumerator CoFot (bool bSndStop = false)
        {
            // Mirror of CoFin: locks input, fades to black, then hides the menu and, if asked,
            // stops music and ambience behind the black.
            Joycon.enabled = false;
            SingletonMonoBehaviour<TouchRejecter>.Instance.Touch (false);

            yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackOut (0.5f);

            this.mainMenuUi.SetUiActive(false);

            if (bSndStop)
            {
                SoundUtil.Bgm.Stop (false);
                SoundUtil.Ese.Stop (false);
            }
        }
    }


    //!=============================================================================
    //! 名	前：MainMenuItemManual
    //! 説	明：メインメニュー項目処理マニュアル
    //!=============================================================================
    public class MainMenuItemManual : MainMenuItemBase
    {
        public override IEnumerator CoRun ()
        {
            yield return SingletonMonoBehaviour<MainMenu>.Instance.CoManualStart ();
            yield return SingletonMonoBehaviour<MainMenu>.Instance.CoManualRun();

            // Returns the menu to selection once the manual has closed.
            this.mainMenuUi.ReSelect = true;
        }
    }


    //!=============================================================================
    //! 名	前：MainMenuItemMgrBase
    //! 説	明：メインメニュー項目処理Manager起動
    //!=============================================================================
    public class MainMenuItemMgrBase : MainMenuItemBase
    {
        /// <summary>
        /// Set by Pre in each subclass: which Process manager to open, and whether the menu should
        /// stay closed when that manager leaves a transit pending.
        /// </summary>
        [SerializeField]
        protected Process.Mode mgrMode;
        [SerializeField]
        protected bool isExit;


        //! 説	明：動作前確認
        protected virtual void Pre ()
        {
            // Base defaults; the subclasses here override Pre without calling base, so these apply
            // only to an entry with no override.
            this.mgrMode = Process.Mode.Max;
            this.isExit = false;
        }

        //! 説	明：動作後確認
        protected virtual void Ext ()
        {
        }


        public override IEnumerator CoRun ()
        {
            // Fades out without stopping sound; Pre then picks the manager.
            yield return CoFot (false);

            Pre ();

            // Reuses the manager from GetSetActiveMgr and instantiates one only if that returns
            // null; with no manager at all, the run goes straight to CoFin.
            ManagerBase mgr = SingletonMonoBehaviour<Process>.Instance.GetSetActiveMgr (this.mgrMode);
            if (null == mgr) {
                mgr = SingletonMonoBehaviour<Process>.Instance.GetInstantiateMgr (this.mgrMode);
            }
            if (null != mgr) {
                mgr.gameObject.SetActive(true);
                // TransitFlag is false while the manager runs and is set back to true before the
                // manager is hidden.
                mgr.TransitFlag = false;
                yield return mgr.CoStart ();
                mgr.TransitFlag = true;
                mgr.gameObject.SetActive(false);

                Ext ();

                // When the entry allows exit and the manager started a transit, ReSelect stays
                // false, so CoOpen ends and the menu never fades back in.
                if (this.isExit && SingletonMonoBehaviour<Process>.Instance.isTransit)
                {
					this.mainMenuUi.ReSelect = false;
                    yield break;
                }
            }

            // Otherwise fades back in with the music untouched and loops the menu back to
            // selection.
            yield return CoFin ();

			this.mainMenuUi.ReSelect = true;
        }
    }

    //!=============================================================================
    //! 名	前：MainMenuItemLoad
    //! 説	明：メインメニュー項目Loadの起動
    //!=============================================================================
    public class MainMenuItemLoad : MainMenuItemMgrBase
    {
        protected override void Pre ()
        {
            this.mgrMode = Process.Mode.Load;
            // Among these entries only Load leaves the menu on a pending transit.
            this.isExit = true;
        }
    }



    //!=============================================================================
    //! 名	前：MainMenuItemOption
    //! 説	明：メインメニュー項目オプションの起動
    //!=============================================================================
    public class MainMenuItemOption : MainMenuItemMgrBase
    {
        protected override void Pre ()
        {
            this.mgrMode = Process.Mode.Option;
            this.isExit = false;
        }

        protected override void Ext ()
        {
            // Finds the current mode's manager by object name, NowMode followed by Mgr, and
            // refreshes its language; the ?. calls skip a missing object or component. The menu on
            // this root then relabels its own entries.
            GameObject.Find (SingletonMonoBehaviour<Process>.Instance.NowMode + "Mgr")?.GetComponent<ManagerBase>()?.LanguageChange (false); 

            this.transform.root.GetComponent<MainMenu>().LanguageChange ();
        }
    }


    //!=============================================================================
    //! 名	前：MainMenuItemSave
    //! 説	明：メインメニュー項目セーブの起動
    //!=============================================================================
    public class MainMenuItemSave : MainMenuItemMgrBase
    {
        protected override void Pre ()
        {
            this.mgrMode = Process.Mode.Save;
            this.isExit = false;
        }
    }




    //!=============================================================================
    //! 名	前：MainMenuItemQSave
    //! 説	明：メインメニュー項目クイック保存の起動
    //!=============================================================================
    public class MainMenuItemQSave : MainMenuItemBase
    {
        public override IEnumerator CoRun ()
        {
            // ReSelect is set both before the save and in its callback, so the menu returns to
            // selection whether the save ran or was skipped.
            this.mainMenuUi.ReSelect = true;
            yield return SingletonMonoBehaviour<MainMenu>.Instance.CoQuickSave (() => this.mainMenuUi.ReSelect = true);
        }
    }

    //!=============================================================================
    //! 名	前：MainMenuItemQLoad
    //! 説	明：メインメニュー項目クイックロードの起動
    //!=============================================================================
    public class MainMenuItemQLoad : MainMenuItemBase
    {
        public override IEnumerator CoRun ()
        {
            // Stays false on Yes, so the menu loop ends while CoQuickLoadDataLoad transits; the
            // cancel callback sets it true for No, for the third outcome and after the no-data
            // alert.
            this.mainMenuUi.ReSelect = false;

            yield return SingletonMonoBehaviour<MainMenu>.Instance.CoQuickLoad (() => this.mainMenuUi.ReSelect = true);

            // Waits until the dialog named in QLoadDialogName is no longer busy before the menu
            // reads ReSelect.
            while (CmnDialog.IsBusy (SingletonMonoBehaviour<MainMenu>.Instance.QLoadDialogName)) {
                yield return null;
            }
        }
    }



    //!=============================================================================
    //! 名	前：MainMenuItemTitle
    //! 説	明：メインメニュー項目タイトルの起動
    //!=============================================================================
    public class MainMenuItemTitle : MainMenuItemBase
    {
        public override IEnumerator CoRun ()
        {
            this.mainMenuUi.ReSelect = false;

            string dialog_name = "";

            // Yes leaves ReSelect false; the second and third outcomes set it true and send the
            // menu back to selection.
            yield return CmnDialog.CoShown ((string x) => dialog_name = x, PrjDialog.Msg.AdvToTitle, CmnDialog.ButtonType.YesNo,
                () => this.mainMenuUi.ReSelect = false,
                () => this.mainMenuUi.ReSelect = true,
                () => this.mainMenuUi.ReSelect = true
            );
            while (CmnDialog.IsBusy (dialog_name)) {
                yield return null;
            }

            // Still false means the choice was Yes: fade out, stop sound, pop the process stack,
            // run the return post-process and transit to Init.
            if (false == this.mainMenuUi.ReSelect) {
                yield return CoFot ();
                SoundUtil.StopAll ();

                // The popped mode is not used afterwards; the transit below always targets Init.
                Process.Mode mode = Process.Popd ();
                QualalinGame.Instance.ReturnPostprocess ();

                mode = Process.Mode.Init;
                SingletonMonoBehaviour<Process>.Instance.Transit (mode);
            }
        }
    }



    //!=============================================================================
    //! 名	前：MainMenuItemOmkEve
    //! 説	明：メインメニュー項目オマケイベントの起動
    //!=============================================================================
    public class MainMenuItemOmkEve : MainMenuItemBase
    {
        public override IEnumerator CoRun ()
        {
			this.mainMenuUi.ReSelect = false;

            string dialog_name = "";
            yield return CmnDialog.CoShown ((string x) => dialog_name = x, PrjDialog.Msg.SceneReplayExit, CmnDialog.ButtonType.YesNo,
                () => this.mainMenuUi.ReSelect = false,
                () => this.mainMenuUi.ReSelect = true,
                () => this.mainMenuUi.ReSelect = true
            );
            while (CmnDialog.IsBusy (dialog_name)) {
                yield return null;
            }

            if (false == this.mainMenuUi.ReSelect) {
                // Unlike the title entry, this fades through Fade directly, so pad and touch input
                // are left as they are.
                SoundUtil.StopAll ();
                yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackOut (0.5f);

                Process.Mode mode = Process.Popd ();
                QualalinGame.Instance.ReturnPostprocess ();

                // Pushes back the mode just popped, after ReturnPostprocess has run, and then
                // transits to OmkEve.
                Process.Push (mode);

                SingletonMonoBehaviour<Process>.Instance.Transit (Process.Mode.OmkEve);
            }
        }
    }
}
