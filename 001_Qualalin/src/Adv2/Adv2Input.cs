/*
 * Handles per-frame player input for the adventure engine while it runs script commands
 * (RunMode.Cmnd). Update reads gamepad buttons, the mouse and the ButtonHelp bar. It opens the
 * backlog, menu, dictionary, quick load or quick save, toggles skip and auto mode, and fades
 * uiAlpha. Each of those screens runs as a coroutine, and its callback puts the engine back in
 * Cmnd and turns touch back on. The state field is set through ChangeState, and the wait
 * coroutines and IsClickedBtnWait read it. They only accept a click while state matches the
 * expected wait state, so the wait state must be set before clicks are polled.
 */
using Qualalin.Game;           // QualalinGame
using Qualalin.Lib;
using Qualalin.Common;
using Qualalin.Util;

namespace Qualalin.Adv2
{
    /// <summary>
    /// アドベンチャー入力クラス
    /// </summary>
    public class Adv2Input : Adv2ClassBase
    {
        /// <summary>
        /// Opacity factor for the message UI, kept between 0 and 1. Update moves it by 0.1 per
        /// frame, and Init resets it to 1.
        /// </summary>
        [UnityEngine.SerializeField] private float uiAlpha = 1.0f;
        public float UiAlpha { get { return uiAlpha; } }

        /// <summary>
        /// Input-wait state of this component. It is changed through ChangeState, and
        /// IsClickedBtnWait refuses clicks unless it equals the expected state.
        /// </summary>
        public enum State
        {
            None,                   // 特に無し
            CmdMess,                // Messモードからの入力待ち
            CmdWait,                // Waitモードからの入力待ち
            BtnWait,                // 入力待ち
            Branch,                 // 選択肢状態
            BackLog,                // バックログ中
            SysMenu,                // システムメニュー
        }

        [UnityEngine.SerializeField] private State state;

        [UnityEngine.SerializeField] private bool msgSkipFlag;
        [UnityEngine.SerializeField] private bool msgAutoFlag;
        /// <summary>
        /// Seconds left before auto mode advances. IsClickedBtnWait and CoBtnWaitDontMainMenu count
        /// it down by frame time, and SetMsgAuto resets it to 0.
        /// </summary>
        [UnityEngine.SerializeField] private float msgAutoTime;
        public bool MsgSkipFlag { get { return msgSkipFlag; } set { this.msgSkipFlag = value; } }
        public bool MsgAutoFlag { get { return msgAutoFlag; } set { this.msgAutoFlag = value; } }
        public float MsgAutoTime { get { return msgAutoTime; } set { this.msgAutoTime = value; } }

        /// <summary>
        /// 初期化開始（Awake時）
        /// </summary>
        protected override void InitAwake()
        {
            base.InitAwake();
        }

        /// <summary>
        /// 初期化開始（Start時）
        /// </summary>
        protected override System.Collections.IEnumerator InitStart()
        {
            // The reset runs right away, before the base enumerator is handed back.
            this.Init();
            return base.InitStart();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Init()
        {
            this.state = State.None;
            this.uiAlpha = 1.0f;
            this.msgSkipFlag = false;
            this.msgAutoFlag = false;
            this.msgAutoTime = 0.0f;
        }

        /// <summary>
        /// スキップ・オートモードの解除
        /// </summary>
        private bool AutoAndSkipDisable(uint uiKey, bool bAuto = false, bool bSkip = true)
        {
            // Turns off at most one mode per call, checking skip before auto. A true result tells
            // the caller that the press was used up cancelling that mode.
            if (bSkip && MsgSkipFlag)
            {
                this.SetMsgSkip(false);
                return true;
            }

            if (bAuto && MsgAutoFlag)
            {
                this.SetMsgAuto(false);
                return true;
            }
            return false;
        }

        #region Update

        /// <summary>
        /// 毎フレーム毎の処理
        /// </summary>
        private void Update()
        {
            bool leftClick;
            uint clickBtn;

            // Input is ignored until the component has started, the engine has a running
            // enumerator, and the engine's input name matches Joycon.ValidName.
            if (!started)
            {
                return;
            }

            if (null == engine.EngineEnumerator)
            {
                return;
            }

            if (Qualalin.Lib.Joycon.ValidName != engine.joyconName)
            {
                return;
            }

            // Menu shortcuts, skip and auto are handled only in command mode. In every other mode
            // the else branch at the end clears skip.
            if (engine.RunMode == Adv2Enum.RunMode.Cmnd)
            {
                // This local copy hides the state field for the rest of the block.
                State state = GetState();
                Qualalin.Lib.Joycon.InputName = engine.joyconName;

                // Without a ButtonHelp bar, buttonHelpType stays None, so only buttons and the
                // mouse can trigger the actions below.
                ButtonHelp.Type buttonHelpType = (null != engine.Mgr.ButtonHelp) ? engine.Mgr.ButtonHelp.GetHelpTypeAndRightClicked() : ButtonHelp.Type.None;

                // The screen shortcuts, the UI fade and the help toggle apply only while a
                // message, a wait or a choice is waiting for input.
                if (state == State.CmdMess || state == State.CmdWait || state == State.Branch)
                {
                    // No screen can be opened while the main menu reports that a save is in
                    // progress. Each branch below returns right after starting its coroutine, so
                    // only one screen opens per frame.
                    if (!MainMenu.Instance.IsSaving)
                    {
                        Lib.Joycon.Mouse.GetScrollDeltaY();

                        // Scrolling the wheel with a positive delta opens the backlog, the same as
                        // the button or the help-bar entry.
                        if (IsButtonClick(0x00000004u) || buttonHelpType == ButtonHelp.Type.Rsv5 || Lib.Joycon.Mouse.GetScrollDeltaY() > 0)       // バックログ
                        {
                            // Example: with skip on in CmdMess, the first press only turns skip
                            // off and returns. In Branch, skip is cleared and the backlog opens on
                            // the same press.
                            if (AutoAndSkipDisable(0x00000004u, false, true) && state != State.Branch)
                            {
                                return;
                            }
                            else
                            {
                                // Touch stays disabled until the backlog's completion callback
                                // turns it back on.
                                TouchRejecter.Instance.Touch(false);
                                Util.SoundUtil.AdvStopAll();
                                engine.SetRunMode(Adv2Enum.RunMode.Log);
                                Util.SoundUtil.Sse.Play("SSE_000");
                                // The coroutine is stored on the engine as logCoroutine. When it
                                // ends, the callback returns the engine to Cmnd and re-enables
                                // touch.
                                engine.logCoroutine = StartCoroutine(engine.uiBacklog.CoStart(() =>
                                {
                                    engine.SetRunMode(Adv2Enum.RunMode.Cmnd, true);
                                    TouchRejecter.Instance.Touch(true);
                                }));
                                return;
                            }
                        }
                        else if (IsButtonClick(0x40000000u) || buttonHelpType == ButtonHelp.Type.Rsv0 || buttonHelpType == ButtonHelp.Type.Back)       // ゲームに戻る
                        {
                            if (AutoAndSkipDisable(0x40000000u, false, true) && state != State.Branch)
                            {
                                return;
                            }
                            else
                            {
                                TouchRejecter.Instance.Touch(false);
                                Util.SoundUtil.AdvStopAll();
                                engine.SetRunMode(Adv2Enum.RunMode.Menu);
                                Util.SoundUtil.Sse.Play("SSE_006");
                                // Global data is saved before the menu opens.
                                engine.GbalSave();
                                // Picks the OmkEve menu layout when the script's next mode is
                                // OmkEve, and the Adv layout otherwise.
                                MainMenu.Instance.uiType = (MainMenu.UiType)(QualalinGame.Instance.gbal.adv2.scriptEnv.nextMode == Process.Mode.OmkEve? MainMenu.UiType.OmkEve : MainMenu.UiType.Adv);
                                engine.menuCoroutine = StartCoroutine(MainMenu.Instance.CoMenuStart(() =>
                                {
                                    engine.SetRunMode(Adv2Enum.RunMode.Cmnd, true);
                                    TouchRejecter.Instance.Touch(true);
                                }));
                                return;
                            }
                        }
                        else if (engine.Mgr.IsDictionary && (IsButtonClick(0x00000800u) || buttonHelpType == ButtonHelp.Type.Rsv8))       // 辞書モードに戻る
                        {
                            // This branch is reachable only when the manager reports dictionary
                            // mode. The manager's DictWords are passed to the dictionary screen.
                            if (AutoAndSkipDisable(0x40000000u, false, true) && state != State.Branch)
                            {
                                return;
                            }
                            else
                            {
                                TouchRejecter.Instance.Touch(false);
                                engine.SetRunMode(Adv2Enum.RunMode.Menu);
                                Util.SoundUtil.Sse.Play("SSE_006");
                                StartCoroutine(MainMenu.Instance.CoDictionaryStart(() =>
                                {
                                    engine.SetRunMode(Adv2Enum.RunMode.Cmnd, true);
                                    TouchRejecter.Instance.Touch(true);
                                }, engine.Mgr.DictWords));
                                return;
                            }
                        }
                        else if (!Adv2Engine.IsOmake(false) && (IsButtonClick(0x00000080u) || buttonHelpType == ButtonHelp.Type.Rsv2))       // クイックロード
                        {
                            // Quick load, like quick save below, is not offered when
                            // IsOmake(false) is true.
                            if (AutoAndSkipDisable(0x00000080u, false, true) && state != State.Branch)
                            {
                                return;
                            }
                            else
                            {
                                TouchRejecter.Instance.Touch(false);
                                engine.SetRunMode(Adv2Enum.RunMode.QLoad);
                                Util.SoundUtil.Sse.Play("SSE_000");
                                StartCoroutine(MainMenu.Instance.CoQuickLoad(() =>
                                {
                                    engine.SetRunMode(Adv2Enum.RunMode.Cmnd, true);
                                    TouchRejecter.Instance.Touch(true);
                                }));
                                return;
                            }
                        }
                        else if (!Adv2Engine.IsOmake(false) && (IsButtonClick(0x00000040u) || buttonHelpType == ButtonHelp.Type.Rsv1))       // クイックセーブ
                        {
                            bool bClickChk = false;
                            // bClickChk is passed as bAuto, so only skip can be cancelled by this
                            // press and auto mode is left as it is.
                            if (AutoAndSkipDisable(0x00000040u, bClickChk, true) && state != State.Branch)
                            {
                                return;
                            }
                            else
                            {
                                TouchRejecter.Instance.Touch(false);
                                engine.SetRunMode(Adv2Enum.RunMode.Menu);
                                Util.SoundUtil.Sse.Play("SSE_006");
                                // Global data is saved before the quick-save screen opens.
                                engine.GbalSave();
                                StartCoroutine(MainMenu.Instance.CoQuickSave(() =>
                                {
                                    engine.SetRunMode(Adv2Enum.RunMode.Cmnd, true);
                                    TouchRejecter.Instance.Touch(true);
                                }));
                                return;
                            }
                        }
                    }

                    // メッセージ非表示
                    if (IsButtonDirect(0x20000000u) || buttonHelpType == ButtonHelp.Type.Rsv7)
                    {
                        // Holding the button, not just pressing it, fades the UI. Example: from
                        // 1.0 it reaches 0 after about ten frames, and the clamp keeps float
                        // rounding from going below 0.
                        this.uiAlpha -= 0.1f;
                        if (this.uiAlpha <= 0.0f)
                        {
                            this.uiAlpha = 0.0f;
                        }
                    }
                    else
                    {
                        // Once the button is released, the UI fades back in at the same rate and
                        // is clamped to 1.
                        if (this.uiAlpha < 1.0f)
                        {
                            this.uiAlpha += 0.1f;
                            if (this.uiAlpha >= 1.0f)
                            {
                                this.uiAlpha = 1.0f;
                            }
                        }
                    }

                    // A button press, the help-bar entry or a wheel click toggles the help bar's
                    // visibility.
                    if (IsButtonClick(0x00000100u) || buttonHelpType == ButtonHelp.Type.Rsv3 || Lib.Joycon.Mouse.IsWheelClick())
                    {
                        engine.Mgr.ButtonHelpActive = !engine.Mgr.ButtonHelpActive;
                    }
                }

                // The left-click result is read every frame in command mode and may be replaced
                // below when deciding whether to cancel skip or auto.
                leftClick = Qualalin.Lib.Joycon.Mouse.IsLeftClick(true);

                // Skip can only be toggled while the script environment allows it.
                if (QualalinGame.Instance.gbal.adv2.scriptEnv.msgSkipEnable)
                {
                    if (MsgSkipFlag)
                    {
                        // During command selection a narrower button mask is used, and presses on
                        // the Rsv3 or Rsv7 help entries do not cancel skip. Any other help entry
                        // counts as a click.
                        if (engine.Branch.NowCmd)
                        {
                            // コマンド選択時
                            clickBtn = 0xDFFF0EFEu;
                            if (buttonHelpType != ButtonHelp.Type.None)
                            {
                                if (buttonHelpType == ButtonHelp.Type.Rsv3 || buttonHelpType == ButtonHelp.Type.Rsv7)
                                {
                                    leftClick = false;
                                }
                                else
                                {
                                    leftClick = true;
                                }
                            }
                        }
                        else
                        {
                            // Outside command selection, any button in the full mask or any
                            // help-bar press cancels skip.
                            clickBtn = 0xffffffff;
                            if (buttonHelpType != ButtonHelp.Type.None)
                            {
                                leftClick = true;
                            }
                        }

                        // A triggered button in the mask, or a left click or help press, turns
                        // skip off.
                        if (Joycon.Button.GetTrigger(0, clickBtn) || leftClick != false)
                        {
                            this.SetMsgSkip(false);
                        }
                    }
                    else
                    {
                        // When skip is off, the skip button or the Rsv4 help entry turns it on.
                        if (this.IsButtonClick(0x00000200u) || buttonHelpType == ButtonHelp.Type.Rsv4)     // スキップ
                        {
                            this.SetMsgSkip(true);
                        }
                    }
                }

                // Auto mode uses its own masks. leftClick is reassigned from the help bar alone,
                // so a plain mouse left click does not cancel auto. A help press other than Rsv7
                // does.
                if (MsgAutoFlag)
                {
                    if (engine.Branch.NowCmd)
                    {
                        // コマンド選択時
                        clickBtn = 0xDFFF0EFEu;
                    }
                    else
                    {
                        clickBtn = 0xDFFFFEFEu;
                    }

                    if (buttonHelpType != ButtonHelp.Type.None)
                    {
                        if (buttonHelpType == ButtonHelp.Type.Rsv7)
                        {
                            leftClick = false;
                        }
                        else
                        {
                            leftClick = true;
                        }
                    }
                    else
                    {
                        leftClick = false;
                    }

                    if (Joycon.Button.GetTrigger(0, clickBtn) || leftClick != false)
                    {
                        this.SetMsgAuto(false);
                    }
                }
                else
                {
                    // When auto is off, the auto button or the Rsv6 help entry turns it on.
                    if (IsClickedBtnAuto() || buttonHelpType == ButtonHelp.Type.Rsv6)
                    {
                        this.SetMsgAuto(true);
                    }
                }
            } else
            {
                // Outside command mode, skip is always cleared. Auto is cleared only when
                // Joycon.enabled is true.
                this.SetMsgSkip(false);
                if (Qualalin.Lib.Joycon.enabled)
                {
                    this.SetMsgAuto(false);
                }
            }
        }

        /// <summary>
        /// UIの表示・非表示ボタンが押されているか
        /// </summary>
        public bool IsWindowOff()
        {
            // Reports whether the hide-UI button is being held, using the same mask that drives
            // the fade in Update.
            return (this.IsButtonDirect(0x20000000u));
        }
        #endregion

        #region StateCtrl

        /// <summary>
        /// 状態変更処理
        /// </summary>
        public bool ChangeState(State eState)
        {
            // Returns true only when the state actually changed.
            if (state == eState)
            {
                return false;            // 何もしない
            }
            state = eState;
            return true;
        }

        /// <summary>
        /// 状態取得処理
        /// </summary>
        public State GetState()
        {
            return state;
        }

        /// <summary>
        /// メッセージスキップモードの変更
        /// </summary>
        public void SetMsgSkip(bool bState)
        {
            if (bState)
            {
                this.MsgSkipFlag = true;
            }
            else
            {
                this.MsgSkipFlag = false;
            }
            // Keeps the skip icon on the window and the digest in line with the flag.
            engine.Mgr.SetSkipIcon(this.MsgSkipFlag);
        }

        /// <summary>
        /// メッセージオートモードの変更
        /// </summary>
        public void SetMsgAuto(bool bState)
        {
            // The timer is zeroed, so auto waits only after a caller sets msgAutoTime again.
            this.msgAutoTime = 0;
            this.MsgAutoFlag = bState;
            engine.Mgr.SetAutoIcon(this.MsgAutoFlag);
        }
        #endregion

        #region ButtonCtrl

        /// <summary>
        /// ボタンが押されているか
        /// </summary>
        public bool IsButtonDirect(uint uiBtn)
        {
            // GetDirect reports whether a button is held, and GetTrigger below reports whether it
            // was pressed this frame. Both read pad index 0.
            return (Joycon.Button.GetDirect(0, uiBtn));
        }

        /// <summary>
        /// ボタンが押されたか
        /// </summary>
        public bool IsButtonClick(uint uiBtn)
        {
            return (Joycon.Button.GetTrigger(0, uiBtn));
        }
        #endregion

        #region ClickCtrl

        /// <summary>
        /// マウス左クリック確認
        /// </summary>
        public bool IsMouseClick(bool bChkOver = true)
        {
            // With bChkOver true, a click over a UI element (according to the EventSystem) is
            // ignored, so clicks on buttons do not also advance the text.
            if (bChkOver)
            {
                if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
                {
                    if (Qualalin.Lib.Joycon.Mouse.IsLeftClick(false))
                    {
                        return true;
                    }
                }
            }
            else
            {
                if (Qualalin.Lib.Joycon.Mouse.IsLeftClick(false))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// クリックチェック
        /// </summary>
        public bool IsClickedBtnWait(bool bChkOver = true, State eState = State.CmdWait)
        {
            // Counts the reasons to advance. Any count above zero means the wait is over.
            int iClickCount = 0;

            // Outside command mode, or when the component is not in the expected state, no click
            // is reported.
            if (engine.RunMode != Adv2Enum.RunMode.Cmnd)
            {
                return false;           // 状態が異常
            }
            if (this.state != eState)
            {
                return false;           // 状態が異常
            }

            // Skip and auto only count toward advancing for CmdWait. BtnWait and other states rely
            // on the button and mouse alone.
            if (eState == State.CmdWait)
            {
                if (MsgSkipFlag)
                {
                    ++iClickCount;
                }

                if (MsgAutoFlag)
                {
                    // Example: with 0.02 s left and a 0.016 s frame, 0.004 s remains. On the next
                    // frame it drops to -0.012 and counts as a click, unless a voice is playing.
                    this.msgAutoTime -= UnityEngine.Time.deltaTime;
                    if (this.msgAutoTime <= 0.0f)
                    {
                        if (!Util.SoundUtil.Voi.IsPlaying())
                        {
                            ++iClickCount;
                        }
                        else
                        {
                            // While a voice is playing, the timer is held at 0, so auto advances
                            // on the first frame after the voice stops.
                            this.msgAutoTime = 0;
                        }
                    }
                }
            }
            // Adds one for the advance button triggered this frame and one for a left click,
            // filtered by bChkOver.
            iClickCount += IsButtonClick(0x00000001u) ? 1 : 0;     // ボタン入力
            iClickCount += this.IsMouseClick(bChkOver) ? 1 : 0;     // 左クリック
            if (iClickCount <= 0)
            {
                return false;
            }
            return true;
        }
        #endregion

        /// <summary>
        /// 入力待ち処理（メインメニューには遷移しない）
        /// </summary>
        public System.Collections.IEnumerator CoBtnWaitDontMainMenu(float fAutoTime = 0.0f)
        {
            // Sets BtnWait so that IsClickedBtnWait accepts clicks. The wait ends on a click, on
            // skip, or when fAutoTime runs out. With the default of 0, it ends on the first frame
            // in command mode.
            this.ChangeState(State.BtnWait);
            this.msgAutoTime = fAutoTime;
            bool bRet = true;

            while (bRet == true)
            {
                // The timer and input are only checked in command mode, so time spent in the
                // backlog or menu does not count.
                if (engine.RunMode == Adv2Enum.RunMode.Cmnd)
                {
                    if (this.IsClickedBtnWait(true, State.BtnWait))
                    {
                        bRet = false;
                    }

                    if (MsgSkipFlag)
                    {
                        bRet = false;
                    }
                    this.msgAutoTime -= UnityEngine.Time.deltaTime;
                    if (this.msgAutoTime <= 0.0f)
                    {
                        bRet = false;
                    }
                }
                yield return null;
            }
            // Clears the timer and state so that later waits start clean.
            this.msgAutoTime = 0;
            this.ChangeState(State.None);
        }

        /// <summary>
        /// 主に演出を待つときに使います
        /// スキップ、入力があれば即時終了。
        /// </summary>
        public System.Collections.IEnumerator CoTimeWaitWithCancel(float fWaitTime = 0.0f)
        {
            // Waits for a click or for skip. When fWaitTime is 0 or less there is no time limit.
            // Example: with 1.5, it ends on the frame where the accumulated frame time reaches 1.5
            // s, if no click came first.
            this.ChangeState(State.BtnWait);

            float waittime = 0.0f;
            bool bRet = true;
            while (bRet == true)
            {
                if (engine.RunMode == Adv2Enum.RunMode.Cmnd)
                {
                    if (this.IsClickedBtnWait(true, State.BtnWait))
                    {
                        bRet = false;
                    }
                    if (MsgSkipFlag)
                    {
                        bRet = false;
                    }
                    if (fWaitTime > 0.0f)
                    {
                        waittime += UnityEngine.Time.deltaTime;
                        if (waittime >= fWaitTime)
                        {
                            bRet = false;
                        }
                    }
                }
                yield return null;
            }
            // Leaves BtnWait so that later click checks expecting other states work again.
            this.ChangeState(State.None);
        }
        /// <summary>
        /// オートボタンが押されているか
        /// </summary>
        public bool IsClickedBtnAuto()
        {
            // Triggered-this-frame check for the auto button on pad 0. Update uses it to switch
            // auto on.
            return (this.IsButtonClick(0x00000008u));
        }

        /// <summary>
        /// スキップボタンが押されているか
        /// </summary>
        public bool IsClickedBtnSkip()
        {
            // Triggered-this-frame check for the same mask that Update uses inline to start skip.
            return (this.IsButtonClick(0x00000200u));
        }
    }
}
