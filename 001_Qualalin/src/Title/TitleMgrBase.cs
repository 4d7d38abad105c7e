/*
 * Drives the title screen as a chain of coroutines. Initialization picks a return mode from the
 * previous process mode, and an intro movie plays unless that mode calls for skipping. A
 * press-start prompt then loops until input, or until a replay timeout plays the movie again. The
 * main menu loop waits for TitleMenu to report a next mode: load and option run another manager
 * inline and return to the menu, credit and app exit run their submodes and return, extras switch
 * to the extra menu, title goes back to press start, and any other mode ends the title through
 * ModeFot. The fields runSkip, returnMode and the runMode flags carry state between these steps,
 * and TouchRejecter is toggled around each input phase. VoicePlay and TransitionInit are empty
 * hooks for subclasses.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Qualalin.Util;
using Qualalin.Game;
using static Qualalin.Game.Process;
using Qualalin.Lib;

namespace Qualalin.Title {
    public class TitleMgrBase : ManagerBase {
        // 映像キャンセルボタン
        public const uint MOVIE_CANCEL_BTN = 1025;

        /* flow setting member
         * pressStartMode
         *  └ PressStart : ○
         *  └ Menu       : ○
         * EXMenu : Mode.Omake, Mode.OmkXXX
         *  └ ExMenu     : ○
         */
        [SerializeField, Header("BaseMgr")]
        protected CanvasGroup pressStartCvsGrp;
        [SerializeField]
        protected Sequence pressStartSeq;
        [SerializeField]
        protected TitleMenu titleMenu;
        [SerializeField]
        protected TitleMenu titleExMenu;

        // 映像
        [SerializeField]
        protected GameObject movieBackImageObj;
        [SerializeField]
        protected GameObject movieScreenImageObj;
        /// <summary>
        /// Movie played by ModeMovie on each intro pass, both on first entry and after every
        /// press-start timeout.
        /// </summary>
        [SerializeField]
        protected string MOVIE_NAME = "logo_test.usm";
        /// <summary>
        /// Seconds of press-start idling before the movie replays. With 30, the prompt loops until
        /// ftime reaches 30 and then goes back to ModeMovie.
        /// </summary>
        [SerializeField]
        protected float MOVIE_REPLAY_TIME = 30f;

        // 遷移関連情報
        // skip：遷移後スキップするかどうか
        // return mode：遷移後に復帰するモードはなんだったか
        [SerializeField]
        protected bool runSkip = false;
        /// <summary>
        /// Mode.Max means there is no mode to return to, so the full intro with the movie runs.
        /// </summary>
        [SerializeField]
        protected Mode returnMode;

        // 更新モード
        [SerializeField]
        protected bool runModePressStart = false;
        /// <summary>
        /// Loop flag for the main menu wait in ModeRun; it clears once TitleMenu reports a mode.
        /// </summary>
        [SerializeField]
        protected bool runModeMenu = false;
        /// <summary>
        /// Loop flag for the extra menu wait in ModeExMenuRun.
        /// </summary>
        [SerializeField]
        protected bool runModeExMenu = false;

        // ボイス：0=TitleCall,1=GameStart,2=NewGame,3Continue,4=Extra,5=Option
        protected enum VoiceType {
            /// <summary>
            /// Values passed to VoicePlay at each menu step; the base VoicePlay does nothing with
            /// them.
            /// </summary>
            Title = 0, GameStart, NewGame, Continue, Extra, Option
        };

        // メニュー：クレジット
        [SerializeField, Header("Credit")]
        protected TitleMenuModeCredit menuModeCredit;

        // メニュー：ゲーム終了

        // App Exit
        [SerializeField, Header("AppExit")]
        protected TitleMenuModeAppExit menuModeAppExit;

        // タイトルコール再生
        [SerializeField]
        protected bool titleCallPly = false;
        [SerializeField, Header("TitleCall")]
        protected int titleCallIdx = -1;

        /// <summary>
        /// The TitleUI layer is added to the camera mask on wake. ModeMovie removes it for
        /// playback, and ModeFin adds it back.
        /// </summary>
        protected override void Awake() {
            base.Awake();
            mainCamera.cullingMask |= (1 << LayerMask.NameToLayer("TitleUI"));  // あらかじめタイトルの方、追加する
            movieBackImageObj.SetActive(true);
        }

        /// <summary>
        /// 起動
        /// </summary>
        public override System.Collections.IEnumerator CoStart() {
            // Resets the flow state before the base start runs, so each entry to the title starts
            // from the same flags.
            runSkip = false;
            returnMode = Process.Mode.Max;
            runModePressStart = false;
            runModeMenu = false;
            titleCallIdx = -1;
            titleCallPly = false;
            return base.CoStart();
        }

        /// <summary>
        /// 遷移初期化
        /// </summary>
        protected virtual void TransitionInit() {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        protected override System.Collections.IEnumerator ModeIni() {
            runmode = "ini";
            // GetReturnMode yields Mode.Max unless the last mode was load, option or an extras
            // mode. For example, returning from Option gives Option, which sets runSkip and skips
            // the movie.
            returnMode = GetReturnMode();       // 遷移後に復帰するモード

            // Init chooses which of the prompt, main menu and extra menu is visible for that mode.
            Init(returnMode);                   // 初期化

            // スキップ判定
            if(returnMode != Process.Mode.Max)
                runSkip = true;
            else
                runSkip = false;
            
            yield return ModeMovie();
        }

        /// <summary>
        /// 映像遷移
        /// </summary>
        protected virtual System.Collections.IEnumerator ModeMovie() {
            runmode = "mve";

            // The TransitionInit hook runs on every pass, whether or not the movie plays.
            TransitionInit();
            if(!runSkip) {
                // 映像再生
                movieBackImageObj.SetActive(true);
                mainCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("TitleUI"));  // 映像再生中はそもそも存在しない
                // Joycon input and touch are turned on only for playback and are turned off again
                // after it.
                Joycon.InputName = joyconName;
                Joycon.enabled = true;
                TouchRejecter.Instance.Touch(true);
                
                // 映像再生
                bool playing = true;
                // Play receives the cancel button and a callback that clears playing. The loop
                // below yields each frame until that callback fires.
                QualalinLib.Instance.mwsfd.Play(MOVIE_NAME, MOVIE_CANCEL_BTN, () => playing = false, movieScreenImageObj);
                // The black cover is lifted once playback starts and restored after it ends, so
                // ModeFin can fade in from black.
                Fade.Instance.BlackOff();

                while(playing == true) { yield return null; }

                Joycon.enabled = false;
                TouchRejecter.Instance.Touch(false);
                Fade.Instance.BlackOn();
            }

            movieBackImageObj.SetActive(false);
            yield return ModeFin();
        }

        /// <summary>
        /// 完了判定
        /// </summary>
        protected override System.Collections.IEnumerator ModeFin() {
            runmode = "fin";

            mainCamera.cullingMask |= (1 << LayerMask.NameToLayer("TitleUI"));  // 映像再生が終われば存在する
            
            // BGMが関連付けられていればそれを再生する
            if(bgmName != "" && UsrDef.EnumIsDefine("BGM", bgmName) == true) {
                // Reached only when bgmName is non-empty and names a defined BGM value; otherwise
                // no BGM starts here.
                SoundUtil.Bgm.Play(bgmName);
            }

            // Touch is released after the fade-in. The branch below re-enables it in whichever
            // input phase comes next.
            yield return Fade.Instance.CoBlackIn(0.5f);
            TouchRejecter.Instance.Touch(false);

            // A skipped intro goes straight to the menu the player came from: the extra menu for
            // an extras mode, the main menu otherwise. The title call flag is set only on the
            // normal path.
            if(runSkip == true) {
                titleCallPly = false;
                runSkip = false;
                if(titleMenu.IsExMenu(returnMode) == true)
                    yield return ModeExMenuRun();
                else
                    yield return ModeRun();
            }
            else {
                titleCallPly = true;
                yield return ModePressStart();
            }
        }

        /// <summary>
        /// モードStart
        /// </summary>
        protected virtual System.Collections.IEnumerator ModePressStart() {
            float ftime = 0;
            bool next_movie = false;

            runmode = "press-start";
            pressStartCvsGrp.gameObject.SetActive(true);
            // The prompt fades to full alpha over one second and yoyos forever, so the tweener
            // must be killed when the loop ends.
            var tweener = pressStartCvsGrp.DOFade(1, 1).SetEase(Ease.OutCubic).SetLoops(-1, LoopType.Yoyo);
            TouchRejecter.Instance.Touch(true);
            
            runModePressStart = true;
            while(runModePressStart == true) {
                // Any key or a left click ends the loop and zeroes the timer. That frame's delta
                // is still added, so a replay time of zero or less would still choose the movie.
                if(Input.anyKeyDown || Joycon.Mouse.IsLeftClick() == true) {
                    // 押されたらループ終了
                    runModePressStart = false;
                    ftime = 0;
                }

                ftime += Time.deltaTime;
                // Timeout check: at 60 frames per second and 30 seconds, about 1800 idle frames
                // set next_movie.
                if(MOVIE_REPLAY_TIME <= ftime) {
                    next_movie = true;          // 次に映像を開始する
                    runModePressStart = false;
                }

                yield return null;
            }

            tweener.Kill();

            // 初期化に戻る
            if(next_movie == true) {
                yield return Fade.Instance.CoBlackOut();
                QualalinLib.Instance.adxcs.BGM.Stop();
                PressStartInit(false);
                yield return ModeMovie();
            }
            // Startを押された
            else {
                // Start was pressed: a system sound plays, the prompt is hidden, and the main menu
                // opens.
                SoundUtil.Sse.Play("SSE_000");
                PressStartInit(false);
                yield return ModeMenuFin();
            }
        }

        /// <summary>
        /// モードMenu
        /// </summary>
        protected virtual System.Collections.IEnumerator ModeMenuFin() {
            runmode = "mfin";
            titleMenu.gameObject.SetActive(true);
            yield return ModeRun();
        }
        protected override System.Collections.IEnumerator ModeRun() {
            // nextMode stays Max until the loop below exits with a choice that leaves the title.
            nextMode = Process.Mode.Max;
            runmode = "run";
            
            TouchRejecter.Instance.Touch(true);
            // Each pass waits for one menu choice. Submodes that come back use continue, and a
            // choice that leaves the title breaks or yields out.
            while(true) {
                runModeMenu = true;
                while(runModeMenu == true) {
                    titleMenu.InputUpdate();
                    // TitleMenu reports its choice through NextMode; Mode.Max means nothing has
                    // been chosen yet.
                    if(titleMenu.NextMode != Process.Mode.Max)
                        runModeMenu = false;
                    yield return null;
                }

                // モード移行がload or optionの場合、本Mgrを抜けて、別のModeMgrを起動する
                if(titleMenu.NextMode == Process.Mode.Load || titleMenu.NextMode == Process.Mode.Option) {
                    TouchRejecter.Instance.Touch(false);

                    // Load and option run inline through the manager fetched from Process.
                    // NextMode is reset before the null check, so with no manager the code below
                    // sees the reset value.
                    ManagerBase mgr = SingletonMonoBehaviour<Process>.Instance.GetSetActiveMgr(titleMenu.NextMode);

                    titleMenu.NextModeReset();
                    // The voice is chosen by manager name: LoadMgr plays Continue, and any other
                    // manager plays Option.
                    if(mgr != null) {
                        // 新モード初期化
                        VoicePlay(mgr.name == "LoadMgr" ? VoiceType.Continue : VoiceType.Option);
                        yield return SoundUtil.CoSysVoiWait(3);
                        yield return Fade.Instance.CoBlackOut();
                        TouchRejecter.Instance.Touch(false);

                        // ロードの場合だけ、ニューゲームからロードしてくるケースを想定する
                        if(mgr.name == "LoadMgr")
                            QualalinGame.Instance.NewGameProcess();

                        // ゲーム時の設定初期化
                        mgr.gameObject.SetActive(true);
                        // The sub-manager runs with TransitFlag false. After its CoStart finishes,
                        // the flag is set back to true, the manager is deactivated, and this
                        // manager's hook runs before the fade-in.
                        mgr.TransitFlag = false;
                        yield return mgr.CoStart();
                        mgr.TransitFlag = true;
                        mgr.gameObject.SetActive(false);
                        TransitionInit();

                        // タイトルに戻ってきたならば言語でコールをやっちゃう
                        if(mgr.name == "OptionMgr") {
                            // The language change runs only after returning from OptionMgr, not
                            // from LoadMgr.
                            LanguageChange();
                        }

                        yield return Fade.Instance.CoBlackIn();

                        // Input goes back to this manager's joycon name before the menu loop
                        // resumes; credit and app exit below do the same.
                        Joycon.ValidName = joyconName;
                        TouchRejecter.Instance.Touch(true);
                        continue;   // 継続する
                    }
                }

                // モード移行がneworomkなら、本Mgrを抜ける。
                TouchRejecter.Instance.Touch(false);
                // Extras leaves this loop for the extra menu chain, which ends the title or
                // returns through ModeExMenuFot, so yield break skips the rest of ModeRun.
                if(titleMenu.NextMode == Process.Mode.Omake) {
                    VoicePlay(VoiceType.Extra);

                    titleMenu.NextModeReset();
                    yield return ModeExMenuFin();
                    yield break;
                }
                else if(titleMenu.NextMode == Process.Mode.Title) {
                    // Title returns to press start through ModeMenuFot; yield break keeps the
                    // new-game steps below from running.
                    yield return ModeMenuFot();
                    yield break;
                }
                else if(titleMenu.NextMode == Process.Mode.Credit) {
                    yield return menuModeCredit.CoRun();

                    titleMenu.NextModeReset();
                    Joycon.ValidName = joyconName;
                    TouchRejecter.Instance.Touch(true);
                    continue;
                }
                else if(titleMenu.NextMode == Process.Mode.AppExit) {
                    // 定型による終了処理
                    yield return menuModeAppExit.CoRun();

                    titleMenu.NextModeReset();
                    Joycon.ValidName = joyconName;
                    TouchRejecter.Instance.Touch(true);
                    continue;
                }

                // Any other choice leaves the loop with NextMode still set and continues to the
                // exit steps.
                break;
            };

            // Proceed starts a new game before leaving, as the load path does before running
            // LoadMgr.
            if(titleMenu.NextMode == Process.Mode.Proceed)      // プロシートの場合、事前に初期化しておく
                QualalinGame.Instance.NewGameProcess();
            nextMode = titleMenu.NextMode;
            // The NewGame voice plays for every choice that exits here, and the wait completes
            // before ModeFot runs.
            VoicePlay(VoiceType.NewGame);
            yield return SoundUtil.CoSysVoiWait(3);
            yield return ModeFot();
        }

        /// <summary>
        /// モードMenu終了
        /// </summary>
        protected virtual System.Collections.IEnumerator ModeMenuFot() {
            runmode = "mfot";

            titleMenu.gameObject.SetActive(false);
            // The menu is reinitialized from the name of its current menuMode before the prompt
            // returns.
            titleMenu.Init(((TitleMenu.MenuMode)titleMenu.menuMode).ToString());
            yield return ModePressStart();
        }

        /// <summary>
        /// モードFin
        /// </summary>
        protected override System.Collections.IEnumerator ModeFot() {
            return base.ModeFot();
        }

        /// <summary>
        /// モード以外の更新処理
        /// </summary>
        protected override void ModeExt() {
            // After the clear and push, Title is the only entry on the process stack when the base
            // ModeExt runs.
            Process.StackClear();
            Process.Push(Mode.Title);
            base.ModeExt();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        protected virtual void Init(Process.Mode eMode) {
            // An extras mode shows only the extra menu, any other mode except Max shows only the
            // main menu, and Max shows only the prompt. For example, returning from Load shows the
            // main menu.
            bool pressStartActive = false, menuActive = false, exMenuActive = false;
            if(titleMenu.IsExMenu(eMode) == true) {
                pressStartActive = false;
                menuActive = false;
                exMenuActive = true;
            }
            else if(eMode != Mode.Max) {
                pressStartActive = false;
                menuActive = true;
                exMenuActive = false;
            }
            else {
                pressStartActive = true;
                menuActive = false;
                exMenuActive = false;
            }

            PressStartInit(pressStartActive);           // PressStart初期化

            // Both menus are initialized with the mode name even when they stay hidden.
            titleMenu.Init(eMode.ToString());           // タイトルメニュー初期化
            titleMenu.gameObject.SetActive(menuActive);

            titleExMenu.Init(eMode.ToString());         // Exメニュー初期化
            titleExMenu.gameObject.SetActive(exMenuActive);
        }

        /// <summary>
        /// PressStart初期化
        /// </summary>
        /// <param name="bActive">アクティブ状態</param>
        protected virtual void PressStartInit(bool bActive) {
            // Hiding the prompt also kills its tweens. Alpha is always reset to 0, so the next
            // fade starts from transparent.
            pressStartCvsGrp.gameObject.SetActive(bActive);
            if(bActive == false)
                pressStartCvsGrp.DOKill();
            pressStartCvsGrp.alpha = 0;
        }

        /// <summary>
        /// 帰還するモードを取得
        /// </summary>
        protected virtual Process.Mode GetReturnMode() {
            // Only these last modes map to a return target; any other last mode yields Max and the
            // full intro.
            if(Process.lastMode == Process.Mode.Load ||
               Process.lastMode == Process.Mode.Option ||
               Process.lastMode == Process.Mode.Omake || 
               Process.lastMode == Process.Mode.OmkAlb || 
               Process.lastMode == Process.Mode.OmkEve || 
               Process.lastMode == Process.Mode.OmkChr || 
               Process.lastMode == Process.Mode.OmkSnd)
                return Process.lastMode;

            return Process.Mode.Max;
        }

        /// <summary>
        /// モードModeExMenu
        /// </summary>
        protected virtual System.Collections.IEnumerator ModeExMenuFin() {
            runmode = "ex_menu_fin";
            titleMenu.gameObject.SetActive(false);
            // The main menu is hidden and the extra menu shown before the extra menu's input loop
            // starts.
            titleExMenu.gameObject.SetActive(true);
            yield return ModeExMenuRun();
        }

        /// <summary>
        /// モードExMenu実行
        /// </summary>
        protected virtual System.Collections.IEnumerator ModeExMenuRun() {
            runmode = "ex_menu_run";
            
            TouchRejecter.Instance.Touch(true);
            runModeExMenu = true;
            while(runModeExMenu == true) {
                titleExMenu.InputUpdate();
                if(titleExMenu.NextMode != Process.Mode.Max)
                    runModeExMenu = false;
                yield return null;
            }

            TouchRejecter.Instance.Touch(false);
            // Title from the extra menu goes back to the main menu loop; any other choice ends the
            // title with that mode through ModeFot.
            if(titleExMenu.NextMode == Process.Mode.Title) {
                titleExMenu.NextModeReset();
                yield return ModeExMenuFot();
            }
            else {
                nextMode = titleExMenu.NextMode;
                yield return ModeFot();
            }
        }

        /// <summary>
        /// モードExMenu終了
        /// </summary>
        protected virtual System.Collections.IEnumerator ModeExMenuFot() {
            runmode = "ex_menu_fot";
            titleMenu.gameObject.SetActive(true);
            titleExMenu.gameObject.SetActive(false);

            // The extra menu is reinitialized from its current menuMode before control returns to
            // the main menu loop.
            titleExMenu.Init(((TitleMenu.ExMenuMode)titleExMenu.menuMode).ToString());
            yield return ModeRun();
        }

        /// <summary>
        /// ボイス再生
        /// </summary>
        /// <param name="eVoiceType">VoiceType</param>
        protected virtual void VoicePlay(VoiceType eVoiceType) {
        }
    }
}
