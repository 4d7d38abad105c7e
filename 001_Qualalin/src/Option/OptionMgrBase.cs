/*
 * Runs the option screen: category panels with lit and unlit tab objects, per-frame input routing,
 * reset-to-default dialogs, and a save of system data when settings changed. The static
 * GetOptionValue and SetOptionValue convert between the integer steps shown by option items and
 * the stored options; volumes and speeds are floats stored as the step times 0.1. Awake builds a
 * default Options snapshot, ModeIni selects the first tab and copies the live options into it, and
 * ModeRun raises updateFlag so Update polls input until Back clears it, then saves only if the
 * snapshot and live options differ. ctgIndex indexes categorys, tabOnObj and tabOffObj together,
 * so the three lists need matching lengths.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Common;
using Qualalin.Game;
using Qualalin.Lib;
using static Qualalin.Lib.Joycon;
using Qualalin.Util;
using Button = Qualalin.Lib.Joycon.Button;

namespace Qualalin.Option
{
    /// <summary>
    /// オプションモード管理
    /// </summary>
    public class OptionMgrBase : ManagerBase
    {
        /// <summary>
        /// コンフィグ遷移カテゴリ
        /// </summary>
        public enum Category
        {
            /// <summary>サウンド</summary>
            Sound,
            /// <summary>メッセージ</summary>
            Message,
            /// <summary>システム</summary>
            System,
            /// <summary>音声出力</summary>
            VoiOut,
            /// <summary>ボイス</summary>
            Voice,
            /// <summary>キーコンフィグ</summary>
            KeyCfg,
        }

        /// <summary>
        /// 値取得
        /// </summary>
        /// <param name="eItemType">アイテムタイプ</param>
        /// <param name="iCid">キャラクターID</param>
        /// <returns>値</returns>
        public static int GetOptionValue(OptionItemBase.ItemType eItemType, int iCid)
        {
            // fValue collects float settings, and iIntVal starts at the sentinel -999; a case that
            // only sets fValue leaves the sentinel below -1, which selects the float path after
            // the switch.
            float fValue = 0;
            int iIntVal = -999;
            switch (eItemType)
            {
                // BGM音量
                case OptionItemBase.ItemType.BgmVol: fValue = QualalinGame.Instance.penv.options.BgmVolume * 10; break;
                // NSE音量
                case OptionItemBase.ItemType.NseVol: fValue = QualalinGame.Instance.penv.options.NseVolume * 10; break;
                // SSE音量
                case OptionItemBase.ItemType.SseVol: fValue = QualalinGame.Instance.penv.options.SseVolume * 10; break;
                // VOI音量
                case OptionItemBase.ItemType.VoiVol: fValue = QualalinGame.Instance.penv.options.VoiVolume * 10; break;
                //メッセージ表示速度
                case OptionItemBase.ItemType.MsgSpd: fValue = QualalinGame.Instance.penv.options.MsgSpeed * 10; break;
                // 改ページ
                case OptionItemBase.ItemType.MsgAutoSpd: fValue = QualalinGame.Instance.penv.options.MsgAutoPlaySpeed * 10; break;
                // スキップモード
                case OptionItemBase.ItemType.SkipMode: iIntVal = (int)QualalinGame.Instance.penv.options.MsgSkipMode; break;
                // オートセーブ
                case OptionItemBase.ItemType.AutoSave: iIntVal = (int)QualalinGame.Instance.penv.options.AutoSaveMode; break;
                // 切り替え
                case OptionItemBase.ItemType.ChrVoiOut: iIntVal = QualalinGame.Instance.penv.options.ChrOutput[iCid] ? 1 : 0; break;
                //ボイス音量
                case OptionItemBase.ItemType.ChrVoiVol: iIntVal = (int)(QualalinGame.Instance.penv.options.ChrVolume[iCid] * 10); break;
                // 言語モード
                case OptionItemBase.ItemType.Language: iIntVal = (int)QualalinGame.Instance.penv.options.LanguageMode; break;
                // 画面モード
                case OptionItemBase.ItemType.ScreenMode:
                    // After a system reset sets isDefaultScreenMode, full screen (1) is reported
                    // whatever Screen.fullScreen says, until a ScreenMode set clears the flag.
                    if (!isDefaultScreenMode)
                    {
                        iIntVal = Screen.fullScreen ? 1 : 0;
                    }
                    else
                    {
                        iIntVal = 1;
                    }
                    break;
                // エラー
                default: iIntVal = -1; break;
            }

            // Example: a BgmVolume of 0.7 gives fValue 7 with iIntVal still -999, so 7 is
            // returned; the cast truncates, so 0.69 would give 6. Unknown types set -1, which is
            // not below -1 and so is returned as is.
            if (iIntVal < -1)
            {
                iIntVal = (int)fValue;
            }

            return iIntVal;
        }

        /// <summary>
        /// 値設定
        /// </summary>
        /// <param name="eItemType">アイテムタイプ</param>
        /// <param name="iCid">キャラクターID</param>
        /// <param name="iValue">値</param>
        public static void SetOptionValue(OptionItemBase.ItemType eItemType, int iCid, int iValue)
        {
            // Inverse of GetOptionValue: float settings store the step times 0.1, so step 7
            // becomes 0.7, while enum settings are cast straight from the integer. iCid indexes
            // ChrOutput and ChrVolume with no range check.
            switch (eItemType)
            {
                // BGM音量
                case OptionItemBase.ItemType.BgmVol:
                    // 旧値
                    float fVolumeOld = QualalinGame.Instance.penv.options.BgmVolume;
                    // 値設定
                    QualalinGame.Instance.penv.options.BgmVolume = (iValue * 0.1f);
                    // EseVolume and MovVolume are copied from the new BgmVolume, so one BGM step
                    // drives all three. The old BGM volume, read before the write, lets
                    // BgmEsePlayAndStop see a change from silent to audible.
                    QualalinGame.Instance.penv.options.EseVolume = QualalinGame.Instance.penv.options.BgmVolume;
                    QualalinGame.Instance.penv.options.MovVolume = QualalinGame.Instance.penv.options.BgmVolume;
                    // BGM再生確認
                    BgmEsePlayAndStop(iValue, fVolumeOld);
                    break;
                // NSE音量
                case OptionItemBase.ItemType.NseVol:
                    // NSE, SSE and VOI volumes are stored on their own and trigger no playback
                    // change here.
                    QualalinGame.Instance.penv.options.NseVolume = (iValue * 0.1f);
                    break;
                // SSE音量
                case OptionItemBase.ItemType.SseVol:
                    QualalinGame.Instance.penv.options.SseVolume = (iValue * 0.1f);
                    break;
                // VOI音量
                case OptionItemBase.ItemType.VoiVol:
                    QualalinGame.Instance.penv.options.VoiVolume = (iValue * 0.1f);
                    break;
                // メッセージ表示速度
                case OptionItemBase.ItemType.MsgSpd:
                    QualalinGame.Instance.penv.options.MsgSpeed = (iValue * 0.1f);
                    break;
                // 改ページ
                case OptionItemBase.ItemType.MsgAutoSpd:
                    QualalinGame.Instance.penv.options.MsgAutoPlaySpeed = (iValue * 0.1f);
                    break;
                // スキップモード
                case OptionItemBase.ItemType.SkipMode:
                    // The integer is cast to the enum unchecked, so it must match a value of the
                    // enum as returned by GetOptionValue.
                    QualalinGame.Instance.penv.options.MsgSkipMode = (Options.OP_SKIP_MODE)iValue;
                    break;
                // オートセーブ
                case OptionItemBase.ItemType.AutoSave:
                    QualalinGame.Instance.penv.options.AutoSaveMode = (Options.OP_AUTO_SAVE_MODE)iValue;
                    break;
                // 切り替え
                case OptionItemBase.ItemType.ChrVoiOut:
                    // Only exactly 1 turns a character's voice output on; any other integer turns
                    // it off.
                    QualalinGame.Instance.penv.options.ChrOutput[iCid] = iValue == 1 ? true : false;
                    break;
                // ボイス音量
                case OptionItemBase.ItemType.ChrVoiVol:
                    QualalinGame.Instance.penv.options.ChrVolume[iCid] = (iValue * 0.1f);
                    break;
                // 言語モード
                case OptionItemBase.ItemType.Language:
                    // Only the stored mode changes here; the dictionary lookups read it on their
                    // next call.
                    QualalinGame.Instance.penv.options.LanguageMode = (Language.Mode)iValue;
                    break;
                // 画面モード
                case OptionItemBase.ItemType.ScreenMode:
                    // The flag set by a system reset skips this one Screen.fullScreen write and is
                    // then cleared, so the following screen-mode change applies normally.
                    if (!isDefaultScreenMode)
                    {
                        Screen.fullScreen = iValue == 1 ? true : false;
                    }
                    isDefaultScreenMode = false;
                    break;
                // Unknown item types leave every option unchanged.
                default: return;
            }
        }

        /// <summary>
        /// BGM・環境音の再生と停止
        /// </summary>
        /// <param name="iNowVal">今の値</param>
        /// <param name="fOldVal">古い値</param>
        public static void BgmEsePlayAndStop(int iNowVal, float fOldVal)
        {
            // A step of zero or below stops both BGM and ESE. Going from a silent old volume (0 or
            // less) to a positive step replays the last requested cues; a change between two
            // audible levels leaves playback alone. Example: old 0 and new 3 replays; old 0.5 and
            // new 3 does nothing.
            if (iNowVal <= 0)
            {
                SoundUtil.Bgm.Stop(false);
                SoundUtil.Ese.Stop(false);
            }
            else
            {
                if (fOldVal <= 0)
                {
                    // A null or empty requested cue name means no cue is waiting, so Play is not
                    // called for that channel.
                    if (!string.IsNullOrEmpty(QualalinLib.Instance.adxcs.BGM.CueNameReauest))
                    {
                        SoundUtil.Bgm.Play(QualalinLib.Instance.adxcs.BGM.CueNameReauest);
                    }
                    if (!string.IsNullOrEmpty(QualalinLib.Instance.adxcs.ESE.CueNameReauest))
                    {
                        SoundUtil.Ese.Play(QualalinLib.Instance.adxcs.ESE.CueNameReauest);
                    }
                }
            }
        }

        // 旧オプションデータ
        [SerializeField]
        [Header("BaseMgr")]
        protected Options oldOptions;
        // コンフィグ遷移カテゴリ
        [SerializeField] protected List<OptionCategoryBase> categorys;
        // カテゴリーボタンオブジェクトリスト(点灯)
        [SerializeField] protected List<GameObject> tabOnObj;
        // カテゴリーボタンオブジェクトリスト(消灯)
        [SerializeField] protected List<GameObject> tabOffObj;
        // カテゴリーインデックス
        [SerializeField] protected int ctgIndex = 0;
        // アップデートフラグ
        [SerializeField] protected bool updateFlag;
        // 全画面判定
        private static bool isDefaultScreenMode = false;
        // 全画面
        private static bool oldFullScreen;

        /// <summary>
        /// 非同期初期化前処理
        /// </summary>
        protected override void Awake()
        {
            // 旧オプションデータ取得
            oldOptions = new Options(true);
            // Each default group is applied to the snapshot before base.Awake runs, so it holds
            // values before ParameterMemory copies the live options into it.
            oldOptions.SetDefaultVolume();
            oldOptions.SetDefaultMessage();
            oldOptions.SetDefaultSystem();
            oldOptions.SetDefaultVoice();
            oldOptions.SetDefaultControls();

            // 親の処理
            base.Awake();
        }

        /// <summary>
        /// フレーム更新
        /// </summary>
        public override void Update()
        {
            base.Update();

            // Input polling and full-screen tracking run only while ModeRun holds updateFlag on;
            // Back in InputUpdate clears it and ends ModeRun's wait loop.
            if (updateFlag)
            {
                // 入力更新
                InputUpdate();
                // Comparing with the last seen state means ChangeDefaultStyle runs once per switch
                // to windowed mode, not on every frame.
                if (Screen.fullScreen != oldFullScreen)
                {
                    if (!Screen.fullScreen)
                    {
                        //全画面から戻した時にウィンドウスタイルを戻す。
                        WindowControl.ChangeDefaultStyle();
                    }
                    oldFullScreen = Screen.fullScreen;
                }
            }
        }

        #region ManagerBaseの実装

        /// <summary>
        /// 開始
        /// </summary>
        /// <returns>なし</returns>
        protected override IEnumerator ModeIni()
        {
            // カテゴリー初期化
            ctgIndex = 0;
            // Index 0's tab is lit and its buttonHelp adopted, and each category panel is
            // initialized with only the selected one flagged true.
            TabInit(ctgIndex);
            for (int i = 0, count = categorys.Count; i < count; i++)
            {
                categorys[i].Init(i == ctgIndex, false);
            }

            // The snapshot is taken after the panels are set up; CompareMemory later checks the
            // live options against it to decide whether to save.
            ParameterMemory();

            return base.ModeIni();
        }

        /// <summary>
        /// 終了
        /// </summary>
        /// <returns>なし</returns>
        protected override IEnumerator ModeFin()
        {
            return base.ModeFin();
        }

        /// <summary>
        /// 実行
        /// </summary>
        /// <returns>なし</returns>
        protected override IEnumerator ModeRun()
        {
            runmode = "run";

            // Pending help-button clicks are cleared before polling starts, if a buttonHelp is
            // set.
            buttonHelp?.ClearClicked();

            // モード開始フラグON
            TouchRejecter.Instance.Touch(true);
            // Touch input is enabled and updateFlag raised; the loop below yields each frame until
            // InputUpdate handles Back.
            updateFlag = true;

            // モード開始フラグ待機
            while (updateFlag) { yield return null; }

            TouchRejecter.Instance.Touch(false);

            // System data is saved only when Options.Compare returns false for the snapshot and
            // the live options, then the mode moves on to ModeFot.
            if (!this.CompareMemory())
            {
                yield return QualalinGame.Instance.saveMain.CoSaveSystemData();
            }
            yield return ModeFot();
        }

        /// <summary>
        /// 終了
        /// </summary>
        /// <returns>なし</returns>
        protected override IEnumerator ModeFot()
        {
            return base.ModeFot();
        }

        /// <summary>
        /// 外部制御復帰
        /// </summary>
        protected override void ModeExt()
        {
            base.ModeExt();
        }

        #endregion

        #region 強化

        /// <summary>
        /// 確認ダイアログ表示
        /// </summary>
        protected virtual void ParameterInitDialog()
        {
            // 決定音再生
            SoundUtil.Sse.Play("SSE_000");
            // The sound plays at once; the dialog itself runs in CoParameterInitDialog across
            // later frames.
            StartCoroutine(CoParameterInitDialog());
        }

        /// <summary>
        /// 確認ダイアログ表示
        /// </summary>
        /// <returns>なし</returns>
        protected virtual IEnumerator CoParameterInitDialog()
        {
            string dialog_name = "";
            PrjDialog.Msg msg;

            // The confirmation message follows the current category; VoiOut and Voice share one
            // message, and KeyCfg or any other category uses the system message.
            switch (categorys[this.ctgIndex].category)
            {
                case Category.Sound:
                    msg = PrjDialog.Msg.OptionVolumeSettingConfirm;
                    break;

                case Category.Message:
                    msg = PrjDialog.Msg.OptionMessageSettingConfirm;
                    break;

                case Category.System:
                    msg = PrjDialog.Msg.OptionSystemSettingConfirm;
                    break;

                case Category.VoiOut:
                case Category.Voice:
                    msg = PrjDialog.Msg.OptionCharacterSettingConfirm;
                    break;

                default:
                    msg = PrjDialog.Msg.OptionSystemSettingConfirm;
                    break;
            }

            // The dialog reports its name through the callback, which is then polled with IsBusy
            // until it closes; Yes runs ParameterInitOk, and both other callbacks run the empty
            // ParameterInitCansel.
            yield return CmnDialog.CoShown(x => { dialog_name = x; }, msg,
                CmnDialog.ButtonType.YesNo,
                ParameterInitOk, ParameterInitCansel, ParameterInitCansel
                );

            while (CmnDialog.IsBusy(dialog_name))
            {
                yield return null;
            }

            // Touch input is enabled again once the dialog closes, whatever was chosen.
            TouchRejecter.Instance.Touch(true);
        }

        /// <summary>
        /// パラメタ初期化
        /// </summary>
        protected virtual void ParameterInitOk()
        {
            // Only the current category's group is reset to defaults, and that panel is then
            // reinitialized so its items show the new values; KeyCfg and unknown categories return
            // before that refresh.
            Category category = this.categorys[ctgIndex].category;

            switch (category)
            {
                case Category.Sound:
                    // The old BGM volume is kept so playback can resume if the defaults make a
                    // muted BGM audible; the new float is scaled by ten to the same step form
                    // SetOptionValue passes.
                    float fVolumeOld = QualalinGame.Instance.penv.options.BgmVolume;
                    QualalinGame.Instance.penv.options.SetDefaultVolume();
                    BgmEsePlayAndStop((int)(QualalinGame.Instance.penv.options.BgmVolume * 10), fVolumeOld);
                    break;

                case Category.Message:
                    QualalinGame.Instance.penv.options.SetDefaultMessage();
                    break;

                case Category.System:
                    QualalinGame.Instance.penv.options.SetDefaultSystem();
                    // isDefaultScreenMode makes GetOptionValue report full screen and lets the
                    // next ScreenMode set skip its Screen.fullScreen write once.
                    isDefaultScreenMode = true;
                    Screen.fullScreen = true;
                    LanguageChange(false);
                    break;

                case Category.VoiOut:
                case Category.Voice:
                    // Both voice categories reset the same voice settings.
                    QualalinGame.Instance.penv.options.InitDefaultVoice();
                    break;

                default:
                    return;
            }

            categorys[ctgIndex].Init(true, false);
        }

        /// <summary>
        /// パラメタ初期化
        /// </summary>
        protected virtual void ParameterInitCansel()
        {
        }

        /// <summary>
        /// パラメタメモリ
        /// </summary>
        protected virtual void ParameterMemory()
        {
            // Copies the live options into the snapshot and records the full-screen state, which
            // also resets the change check in Update.
            oldOptions.CopyValue(QualalinGame.Instance.penv.options);
            oldFullScreen = Screen.fullScreen;
        }

        /// <summary>
        /// パラメタ比較
        /// </summary>
        /// <returns>保存判定</returns>
        protected virtual bool CompareMemory()
        {
            return oldOptions.Compare(QualalinGame.Instance.penv.options);
        }

        /// <summary>
        /// タブ初期化
        /// </summary>
        /// <param name="iCategory">カテゴリーインデックス</param>
        protected virtual void TabInit(int iCategory)
        {
            // Each tab is drawn lit or unlit, and buttonHelp switches to the selected category's
            // own help buttons, which InputUpdate reads for Back and reset clicks.
            for (int i = 0, count = categorys.Count; i < count; i++)
            {
                TabDraw(i, i == iCategory);
            }
            buttonHelp = categorys[iCategory].buttonHelp;
        }

        /// <summary>
        /// タブ設定
        /// </summary>
        /// <param name="iCategory">カテゴリーインデックス</param>
        /// <param name="bActive">有効フラグ</param>
        protected virtual void TabDraw(int iCategory, bool bActive)
        {
            // Exactly one of the lit and unlit objects is active for each tab.
            if (bActive)
            {
                tabOnObj[iCategory].SetActive(true);
                tabOffObj[iCategory].SetActive(false);
            }
            else
            {
                tabOnObj[iCategory].SetActive(false);
                tabOffObj[iCategory].SetActive(true);
            }
        }

        /// <summary>
        /// タブ設定
        /// </summary>
        protected virtual void TabChange()
        {
            // Only the selected category panel stays active; TabInit then redraws the tabs and
            // rebinds the help buttons.
            for (int i = 0, count = categorys.Count; i < count; i++)
            {
                categorys[i].gameObject.SetActive(i == ctgIndex);
            }

            TabInit(ctgIndex);
            // カーソル音再生
            SoundUtil.Sse.Play("SSE_005");
        }

        /// <summary>
        /// アイテム切り替え
        /// </summary>
        /// <param name="iDir">-1～1の方向</param>
        protected virtual void ItemChange(int iDir)
        {
            // The direction is a signed step; VoiOut navigation passes whole row or column counts
            // instead of 1.
            categorys[ctgIndex].ChangeItemIndex(iDir);
        }

        /// <summary>
        /// アイテム値切り替え
        /// </summary>
        /// <param name="iDir">-1～1の方向</param>
        protected virtual void ItemValueChange(int iDir)
        {
            categorys[ctgIndex].ChangeItemValue(iDir);
        }
        #endregion

        #region メッソド

        /// <summary>
        /// 入力更新
        /// </summary>
        /// <returns>入力判定</returns>
        protected virtual bool InputUpdateDefault()
        {
            // 有効以外でリターン
            if (categorys[ctgIndex].category != Category.Sound && categorys[ctgIndex].category != Category.Message && categorys[ctgIndex].category != Category.System)
            {
                return false;
            }
            // Sound, Message and System panels with more than one item use masks 8192 and 32768 to
            // move the selection by -1 and +1, and 4096 and 16384 to change the value by -1 and
            // +1. A held button counts as used even on frames where GetSequence does not fire, so
            // later handlers never see it.
            if (1 < categorys[ctgIndex].ItemsCount)
            {
                if (Button.GetDirect(0, 8192u))
                {
                    if (Button.GetSequence(0, 8192u))
                    {
                        ItemChange(-1);
                    }
                    return true;
                }
                else if (Button.GetDirect(0, 32768u))
                {
                    if (Button.GetSequence(0, 32768u))
                    {
                        ItemChange(1);
                    }
                    return true;
                }
                else if (Button.GetDirect(0, 4096u))
                {
                    if (Button.GetSequence(0, 4096u))
                    {
                        ItemValueChange(-1);
                    }
                    return true;
                }
                else if (Button.GetDirect(0, 16384u))
                {
                    if (Button.GetSequence(0, 16384u))
                    {
                        ItemValueChange(1);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 入力更新
        /// </summary>
        /// <returns>入力判定</returns>
        protected virtual bool InputUpdateVoiOut()
        {
            // 有効以外でリターン
            if (categorys[ctgIndex].category != Category.VoiOut)
                return false;

            // A trigger on mask 1 lowers the selected item's value by one step, before any
            // navigation is checked.
            if (Button.GetTrigger(0, 1u))
            {
                ItemValueChange(-1);
            }
            else if (categorys[ctgIndex].LayoutConstraint == GridLayoutGroup.Constraint.FixedColumnCount)
            {
                // With a fixed column count, masks 8192 and 32768 jump by LayoutColCount and 4096
                // and 16384 step by one; with 3 columns a jump shifts the index by 3.
                if (1 < categorys[ctgIndex].LayoutRowCount)
                {
                    if (Button.GetDirect(0, 8192u))
                    {
                        if (Button.GetSequence(0, 8192u))
                        {
                            ItemChange(-categorys[ctgIndex].LayoutColCount);
                        }
                        return true;
                    }
                    else if (Button.GetDirect(0, 32768u))
                    {
                        if (Button.GetSequence(0, 32768u))
                        {
                            ItemChange(categorys[ctgIndex].LayoutColCount);
                        }
                        return true;
                    }
                }
                if (1 < categorys[ctgIndex].LayoutColCount)
                {
                    if (Button.GetDirect(0, 4096u))
                    {
                        if (Button.GetSequence(0, 4096u))
                        {
                            ItemChange(-1);
                        }
                        return true;
                    }
                    else if (Button.GetDirect(0, 16384u))
                    {
                        if (Button.GetSequence(0, 16384u))
                        {
                            ItemChange(1);
                        }
                        return true;
                    }
                }
            }
            else if (categorys[ctgIndex].LayoutConstraint == GridLayoutGroup.Constraint.FixedRowCount)
            {
                // With a fixed row count the roles swap: 8192 and 32768 step by one, and 4096 and
                // 16384 jump by LayoutRowCount.
                if (1 < categorys[ctgIndex].LayoutRowCount)
                {
                    if (Button.GetDirect(0, 8192u))
                    {
                        if (Button.GetSequence(0, 8192u))
                        {
                            ItemChange(-1);
                        }
                        return true;
                    }
                    else if (Button.GetDirect(0, 32768u))
                    {
                        if (Button.GetSequence(0, 32768u))
                        {
                            ItemChange(1);
                        }
                        return true;
                    }
                }
                if (1 < categorys[ctgIndex].LayoutColCount)
                {
                    if (Button.GetDirect(0, 4096u))
                    {
                        if (Button.GetSequence(0, 4096u))
                        {
                            ItemChange(-categorys[ctgIndex].LayoutRowCount);
                        }
                        return true;
                    }
                    else if (Button.GetDirect(0, 16384u))
                    {
                        if (Button.GetSequence(0, 16384u))
                        {
                            ItemChange(categorys[ctgIndex].LayoutRowCount);
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 入力更新
        /// </summary>
        /// <returns>入力判定</returns>
        protected virtual bool InputUpdateVoice()
        {
            // 有効以外でリターン
            if (categorys[ctgIndex].category != Category.Voice)
                return false;

            return false;
        }

        /// <summary>
        /// 入力更新
        /// </summary>
        /// <returns>入力判定</returns>
        protected virtual bool InputUpdateKeyCfg()
        {
            // 有効以外でリターン
            if (categorys[ctgIndex].category != Category.KeyCfg)
                return false;

            return false;
        }

        /// <summary>
        /// 入力更新
        /// </summary>
        /// <returns>入力判定</returns>
        protected virtual bool InputUpdate()
        {
            // Handlers are tried in a fixed order and the first that takes the input wins: Back,
            // reset, the four category handlers, then tab moves on masks 64 and 128. The result
            // tells whether anything was used this frame.
            bool bUse = false;

            // ヘルプボタンタイプ取得
            ButtonHelp.Type eHelpType = buttonHelp ? buttonHelp.GetHelpTypeAndRightClicked() : ButtonHelp.Type.None;

            //「戻る」
            if (Button.GetTrigger(0, 2u) || eHelpType == ButtonHelp.Type.Back)
            {
                // Clearing updateFlag ends the wait loop in ModeRun, which then saves if needed
                // and leaves the mode.
                updateFlag = false;

                // キャンセル音再生
                SoundUtil.Sse.Play("SSE_002");

                bUse = true;
            }
            // 初期化
            else if (Button.GetTrigger(0, 4u) || eHelpType == ButtonHelp.Type.Temp2)
            {
                // The dialog opens at once; the reset happens only if Yes is chosen.
                ParameterInitDialog();

                bUse = true;
            }
            //通常時のオプション状態入力
            else if (InputUpdateDefault())
            {
                bUse = true;
            }
            //ボイス出力の入力
            else if (InputUpdateVoiOut())
            {
                bUse = true;
            }
            //ボイス試聴の入力
            else if (InputUpdateVoice())
            {
                bUse = true;
            }
            //キーコンフグの操作時の入力処理
            else if (InputUpdateKeyCfg())
            {
                bUse = true;
            }
            //左側おｎタグ移動
            else if (Button.GetDirect(0, 64u))
            {
                if (Button.GetSequence(0, 64u))
                {
                    OnClickTagLeft();
                }
                bUse = true;
            }
            //右側おｎタグ移動
            else if (Button.GetSequence(0, 128u))
            {
                if (Button.GetSequence(0, 128u))
                {
                    OnClickTagRight();
                }
                bUse = true;
            }

            return bUse;
        }

        /// <summary>
        /// タグクリック
        /// </summary>
        /// <param name="iCategory">カテゴリーインデックス</param>
        public virtual void OnClickTag(int iCategory)
        {
            // TabChange uses the index unchecked, so it must be within categorys and both tab
            // lists.
            ctgIndex = iCategory;
            TabChange();
        }

        /// <summary>
        /// タグクリック左
        /// </summary>
        public virtual void OnClickTagLeft()
        {
            // Wraps around: from index 0 it goes to the last category, e.g. 5 with six categories.
            ctgIndex--;
            if (ctgIndex < 0)
            {
                ctgIndex = categorys.Count - 1;
            }
            TabChange();
        }

        /// <summary>
        /// タグクリック右
        /// </summary>
        public virtual void OnClickTagRight()
        {
            // Wraps from the last category back to index 0.
            ctgIndex++;
            if (ctgIndex >= categorys.Count)
            {
                ctgIndex = 0;
            }
            TabChange();
        }
        #endregion

        /// <summary>
        /// Passes the index straight to language.GetTextJp.
        /// </summary>
        public string LanguageGetTextJp(int iIndex)
        {
            return language.GetTextJp(iIndex);
        }
    }
}
