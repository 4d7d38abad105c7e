/*
 * Sets up and runs one adventure or extra-mode session. Start waits until the game, Process and
 * Adv2Engine singletons have started, then hands this manager's UI and effect objects to the
 * engine. ModeIni prepares the help bar and the engine. ModeFin restores a saved scene when
 * needed, then chains through ModeRun, ModeFot and ModeExt, which moves to the script's next mode.
 * It also provides auto-advance timing, game and system flag lookup, language refresh, and icon
 * updates that go to both the message window and the digest view.
 */
using Qualalin.Game;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Qualalin.Util;
using Qualalin.Common;
using System.Linq;

namespace Qualalin.Adv2
{
    /// <summary>
    /// アドベンチャー・オマケ共通マネージャベース（各モードベース）
    /// </summary>
    public class Adv2MgrBase : ManagerBase
    {
        #region 能力設定

        /// <summary>
        /// Wired in the inspector and passed to Adv2Engine in Start.
        /// </summary>
        [Header("BaseMgr"), SerializeField] protected Adv2UiBranch uiBranch;
        [SerializeField] protected Adv2UiWindow uiWindow;
        [SerializeField] protected Adv2UiBacklog uiBacklog;
        [SerializeField] public Adv2UiDigest uiDigest;
        [SerializeField] protected GameObject movieScreenImageObj;

        /// <summary>
        /// Exposed read-only through ParentObjs, but the list itself can still be changed by
        /// callers.
        /// </summary>
        [SerializeField] protected List<GameObject> parentObjs;

        public List<GameObject> ParentObjs { get { return this.parentObjs; } }

        [SerializeField] protected Adv2Effect effect;

        /// <summary>
        /// ButtonHelpModeIni uses this list only when it holds exactly two non-null entries: the
        /// first for normal play and the second for extra mode.
        /// </summary>
        [SerializeField] protected List<ButtonHelp> buttonHelps;
        /// <summary>
        /// Each text here is set to the skip-mode label in LanguageChange.
        /// </summary>
        [SerializeField] protected List<Text> buttonHelpMsgSkipTexts;
        [SerializeField] protected bool buttonHelpActive = true;
        public bool ButtonHelpActive
        {
            get { return this.buttonHelpActive; }

            set
            {
                this.buttonHelpActive = value;
                // Until ButtonHelpModeIni chooses a help bar, buttonHelp may be null and the
                // setter only stores the flag.
                this.buttonHelp?.gameObject.SetActive(this.buttonHelpActive);
            }
        }

        /// <summary>
        /// GetOnObjClass searches these objects by name, and CoRestore restores each one.
        /// </summary>
        [SerializeField] public List<GameObject> onObjs;

        /// <summary>
        /// オート時の基本待ち時間
        /// </summary>
        public virtual float MsgAutoTimeBase()
        {
            // Fixed delay added to every auto wait, whatever the text length.
            return 0.5f;
        }

        public virtual float MsgAutoTimePer1Word()
        {
            // Example: with MsgAutoPlaySpeed 0.5 this gives 0.075 s per character, or 0.045 s in
            // English mode.
            float fBaseTime = 0.15f * (1.0f - QualalinGame.Instance.penv.options.MsgAutoPlaySpeed);
            if (QualalinGame.Instance.penv.options.LanguageMode == Language.Mode.En)
            {
                fBaseTime *= 0.6f;
            }
            return fBaseTime;
        }

        public virtual float MsgAutoTimeFromText(string szText)
        {
            // Example: 20 characters at 0.075 s each give 0.5 + 1.5 = 2.0 s. A null string would
            // throw here.
            return (MsgAutoTimeBase() + (szText.Length * MsgAutoTimePer1Word()));
        }
        #endregion

        #region 初期化
        /// <summary>
        /// 開始処理
        /// </summary>
        protected override IEnumerator Start()
        {
            // Waits in order for the game, Process and the engine to report Started, so the engine
            // exists before its fields are assigned.
            while (!QualalinGame.Instance.Started)
            {
                yield return null;
            }
            while (!Process.Instance.Started)
            {
                yield return null;
            }
            while (!Adv2Engine.Instance.Started)
            {
                yield return null;
            }

            Adv2Engine.Instance.Effect = effect;
            Adv2Engine.Instance.uiWindow = uiWindow;
            Adv2Engine.Instance.uiBranch = uiBranch;
            Adv2Engine.Instance.uiBacklog = uiBacklog;
            Adv2Engine.Instance.movieScreenImageObj = movieScreenImageObj;
            // A blank name makes Adv2Input.Update return early, unless it matches
            // Joycon.ValidName. ModeRun assigns this manager's joyconName before the scenario
            // starts.
            Adv2Engine.Instance.joyconName = "";

            yield return base.Start();
        }

        /// <summary>
        /// Empty override, so this base does nothing per frame.
        /// </summary>
        public override void Update()
        {
        }
        #endregion

        #region 状態遷移
        /// <summary>
        /// 操作方法アイコン表示の初期化処理
        /// </summary>
        protected virtual void ButtonHelpModeIni()
        {
            // Turns on the first help bar outside extra mode and the second one otherwise. The
            // visible one becomes buttonHelp.
            if (this.buttonHelps.Count == 2 && this.buttonHelps[0] != null && this.buttonHelps[1] != null)
            {
                this.buttonHelps[0].gameObject.SetActive(!Adv2Engine.IsOmake(false));
                this.buttonHelps[1].gameObject.SetActive(!this.buttonHelps[0].gameObject.activeSelf);

                this.buttonHelp = this.buttonHelps[0].gameObject.activeSelf? this.buttonHelps[0] : this.buttonHelps[1];
            }
            // Reassigning the property applies the stored visibility to the help bar just chosen.
            this.ButtonHelpActive = buttonHelpActive;
        }

        protected override IEnumerator ModeIni()
        {
            // 操作説明アイコンの表示設定
            this.ButtonHelpModeIni();

            // 演出準備
            Adv2Engine.Initialized(Adv2Enum.ExecType.Adventure, mainCamera);

            // The help bar and engine setup run before the base initialization continues.
            yield return base.ModeIni();
        }

        protected override IEnumerator ModeFin()
        {
            // runmode records the current phase: fin, run, fot, then ext.
            runmode = "fin";

            // A saved scene is rebuilt only when the engine reports that the current script info
            // needs restoring.
            if (Adv2Engine.IsRestore(QualalinGame.Instance.gbal.adv2.scriptInf))
            {
                yield return this.CoRestore();
            }

            // ModeFin starts the scenario itself, so the run phase always follows restore.
            yield return this.ModeRun();
        }

        protected override IEnumerator ModeRun()
        {
            runmode = "run";
            Adv2Engine.Instance.joyconName = this.joyconName;
            // Control returns here only after the scenario coroutine finishes. Then the stop and
            // exit phases run.
            yield return Adv2Engine.CoStartScenario(QualalinGame.Instance.gbal.adv2.scriptInf, null);
            yield return this.ModeFot();
        }

        protected override IEnumerator ModeFot()
        {
            runmode = "fot";
            // The scenario is stopped and one frame passes before the mode exits.
            Adv2Engine.StopScenario();
            yield return null;

            this.ModeExt();
        }

        protected override void ModeExt()
        {
            this.runmode = "ext";
            // The next mode comes from the script environment, so the script decides where Process
            // transitions to.
            this.nextMode = QualalinGame.Instance.gbal.adv2.scriptEnv.nextMode;
            Process.Instance.Transit(nextMode);
        }

        private IEnumerator CoRestore()
        {
            Lucy.Type lcyType = Lucy.Type.NONE;
            // 立ち絵
            string[] szObjIDs = new string[9];

            // Collects the saved portrait command for each of the nine slots, indexed by the
            // Lucy.Type value cast to int.
            for (lcyType = Lucy.Type.NONE; (int)lcyType < szObjIDs.Length; lcyType++)
            {
                szObjIDs[(int)lcyType] = QualalinGame.Instance.gbal.adv2.scriptCmd.GetLcyCmdSame(lcyType);
            }

            // Portraits are recreated first, and only then are their saved anchor positions and
            // colours applied.
            yield return QualalinGame.Instance.lucy.CoRestore(szObjIDs);

            for (lcyType = Lucy.Type.NONE; (int)lcyType < szObjIDs.Length; lcyType++)
            {
                QualalinGame.Instance.lucy.SetInfoAnchorPos(lcyType, QualalinGame.Instance.gbal.adv2.scriptCmd.GetLcyIntrAnchorPos(lcyType));
                QualalinGame.Instance.lucy.SetImageRGBA(lcyType, QualalinGame.Instance.gbal.adv2.scriptCmd.GetLcyIntrImageRGBA(lcyType));
            }

            // tween
            for (int i = 0; i < 2; i++)
            {
                // Replays each of the two saved tween sequences from its saved position.
                Adv2Engine.Instance.Tween.TweenSequence(QualalinGame.Instance.gbal.adv2.scriptCmd.GetTweenCmd(i),
                                                        QualalinGame.Instance.gbal.adv2.scriptCmd.GetTweenPos(i),
                                                        true);
            }

            // 演出
            InstanceMonoBehaviour<CameraPlaySystem>.Instance.SceneSkip = false;
            InstanceMonoBehaviour<CameraPlaySystem>.Instance.MsgSkip = false;
            // IsRestore stays true while saved effects are replayed and is cleared once the
            // on-objects are restored.
            InstanceMonoBehaviour<CameraPlaySystem>.Instance.IsRestore = true;

            // Replays saved effects in list order. Only camera-play and XEOB entries are handled,
            // and any other function name is skipped.
            for (int effcnt = QualalinGame.Instance.gbal.adv2.scriptCmd.EffLst.Count, i = 0; i < effcnt; i++)
            {
                switch (QualalinGame.Instance.gbal.adv2.scriptCmd.EffLst[i].function)
                {
                    case "XCAMERAPLAY_BEG":
                        uint uiHnd = 0;
                        InstanceMonoBehaviour<CameraPlaySystem>.Instance.SetCurrentCamera(null);
                        InstanceMonoBehaviour<CameraPlaySystem>.Instance.Play(QualalinGame.Instance.gbal.adv2.scriptCmd.EffLst[i].argument.ToArray(), ref uiHnd, true);
                        break;
                    case "XEOB":
                        yield return this.effect.CoBegin(QualalinGame.Instance.gbal.adv2.scriptCmd.EffLst[i].argument.ToArray(), false);
                        break;
                }
            }

            // OnObj
            for (int onObjCnt = this.onObjs.Count, i = 0; i < onObjCnt; i++)
            {
                // Objects without an Adv2OnBase component are skipped.
                this.onObjs[i].GetComponent<Adv2OnBase>()?.Restore();
            }

            // 演出停止
            InstanceMonoBehaviour<CameraPlaySystem>.Instance.SceneSkip = false;
            InstanceMonoBehaviour<CameraPlaySystem>.Instance.MsgSkip = false;
            InstanceMonoBehaviour<CameraPlaySystem>.Instance.IsRestore = false;

            // BGM, ESE
            var bgmCmd = (QualalinGame.Instance.gbal.adv2.scriptCmd.BgmCmd.same != "" ? QualalinGame.Instance.gbal.adv2.scriptCmd.BgmCmd.same : "BGM_NON");
            // An empty saved command is replaced by BGM_NON or ESE_NON, so the music and the
            // ambient sound always get a play call.
            var eseCmd = (QualalinGame.Instance.gbal.adv2.scriptCmd.EseCmd.same != "" ? QualalinGame.Instance.gbal.adv2.scriptCmd.EseCmd.same : "ESE_NON");
            Adv2CmdSBGM.Play(bgmCmd);
            Adv2CmdSESE.Play(eseCmd);
        }

        /// <summary>
        /// フラグ情報取得
        /// </summary>
        public static bool GetFlag(string szKey, string szDefName)
        {
            int iValue = -1;

            // szDefName is resolved to an index under szKey. GF reads the game's flags and SF
            // reads the system flags. A failed lookup or any other key returns false.
            if (UsrDef.EnumTryParse(szKey, szDefName, out iValue))
            {
                switch (szKey)
                {
                    case "GF":
                        if (QualalinGame.Instance.gbal.gflag.Get(iValue))
                        {
                            return true;
                        }
                        break;

                    case "SF":
                        if (QualalinGame.Instance.penv.sysflag.Get(iValue))
                        {
                            return true;
                        }
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// 言語切り替え
        /// </summary>
        /// <param name="bInitFlag">初期化行わない場合はfalse</param>
        public override void LanguageChange(bool bInitFlag = true)
        {
            base.LanguageChange(bInitFlag);
            // The skip label reads 強制スキップ in FORCE skip mode and 既読スキップ otherwise, translated
            // through the language table.
            if(this.buttonHelpMsgSkipTexts != null)
            {
                string szSkipMessage = language.GetWord(QualalinGame.Instance.penv.options.MsgSkipMode == Options.OP_SKIP_MODE.FORCE ? "強制スキップ" : "既読スキップ");
                for(int cnt = this.buttonHelpMsgSkipTexts.Count, i = 0; i < cnt; i++)
                {
                    this.buttonHelpMsgSkipTexts[i].text = szSkipMessage;
                }
            }

            // Without a full re-initialization, the text already on screen is redrawn from the
            // current backlog entry in the new language.
            if (!bInitFlag)
            {
                if (Adv2Engine.Instance.Backlog.Datas.Count > 0)
                {
                    int index = Adv2Engine.Instance.Backlog.DataIndex;
                    // In digest mode, the digest view redraws itself. Otherwise the name and the
                    // lines of the message, joined with newlines, are reconverted into the window.
                    if (QualalinGame.Instance.gbal.adv2.scriptEnv.dgstEnable)
                    {
                        this.uiDigest.LanguageChange(index);
                    }
                    else
                    {
                        this.uiWindow.NameWindow.Text.text = Adv2CmdXMESS.ConvNameStr(Adv2Engine.Instance.Backlog.Datas[index].GetName());
                        this.uiWindow.MessWindow.Text.text = Adv2CmdXMESS.ConvMessStr(string.Join("\n", Adv2Engine.Instance.Backlog.Datas[index].GetMess()));
                    }
                }

                // Choice labels are refreshed as well.
                this.uiBranch.LanguageChange();
            }
        }
        #endregion

        #region 便利関数
        /// <summary>
        /// 指定のObjクラスを取得する
        /// </summary>
        /// <param name="szObjName">取得したいObj名</param>
        public T GetOnObjClass<T>(string szObjName)
        {
            // Returns the component from the first on-object with a matching name, or default(T)
            // when no name matches.
            GameObject goTarget = this.onObjs.Find(x => x.name == szObjName);
            if (goTarget == null)
            {
                return default(T);
            }

            return goTarget.GetComponent<T>();
        }

        /// <summary>
        /// クリック待ちアイコンの表示を行う
        /// </summary>
        public void SetNextIcon(bool bActive)
        {
            // Each icon setter forwards to both the message window and the digest view, skipping
            // any that is null.
            this.uiWindow?.SetNextIcon(bActive);
            this.uiDigest?.SetNextIcon(bActive);
        }

        /// <summary>
        /// オートアイコンの表示を行う
        /// </summary>
        public void SetAutoIcon(bool bActive)
        {
            this.uiWindow?.SetAutoIcon(bActive);
            this.uiDigest?.SetAutoIcon(bActive);
        }

        /// <summary>
        /// スキップアイコンの表示を行う
        /// </summary>
        public void SetSkipIcon(bool bActive)
        {
            this.uiWindow?.SetSkipIcon(bActive);
            this.uiDigest?.SetSkipIcon(bActive);
        }

        #endregion
    }
}
