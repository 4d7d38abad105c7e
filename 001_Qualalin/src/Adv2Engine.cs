/*
 * Runs the scenario engine as a singleton component that loads script data, picks the line to
 * start at, and hands the message and label lists to the command runner, which plays them inside a
 * coroutine. Initialized resets the sub-components before a run. CoStartScenario builds the run
 * and keeps its enumerator so StopScenario can cancel it. Finished drops cached script data and
 * resets the modes. A run starts either from a label or, when IsRestore says the ScriptInf carries
 * a saved position, from a matching message after the window is redrawn. Parsed scripts are cached
 * by name, so a repeated load only rebinds their assets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Qualalin.Adv;
using Qualalin.Game;
using Qualalin.Util;
using Qualalin.Lib;
using Qualalin.Common;

namespace Qualalin
{
    namespace Adv2
    {
        public class Adv2Engine : SingletonMonoBehaviour<Adv2Engine>
        {
            public Language language;

            [SerializeField] private Adv2Mgr mgr;
            public Adv2Mgr Mgr { get { return mgr; } set { mgr = value; } }

            [SerializeField] private string scriptName;
            public string ScriptName { get { return scriptName; } }

            [SerializeField] private int scriptIndx;
            public int ScriptIndx { get { return scriptIndx; } }

            /// <summary>
            /// Set from inf.startLabel on a label start and by CoLoadSceneario; the restore path
            /// leaves it unchanged.
            /// </summary>
            [SerializeField] private string labelName;

            [SerializeField] private Adv2Command command;
            public Adv2Command Command { get { return command; } }

            [SerializeField] private Adv2Branch branch;
            public Adv2Branch Branch { get { return branch; } set { branch = value; } }

            [SerializeField] private Adv2Backlog backlog;
            public Adv2Backlog Backlog { get { return backlog; } set { backlog = value; } }

            [SerializeField] private Adv2Input input;
            public Adv2Input Input { get { return input; } }

            [SerializeField] private Adv2Effect effect;
            public Adv2Effect Effect { get { return effect; } set { effect = value; } }

            [SerializeField] private Adv2Tween tween;
            public Adv2Tween Tween { get { return tween; } }

            /// <summary>
            /// Cache of parsed script data keyed by script name, filled by _CoLoadScript and
            /// emptied by _Finished; every dataLst[inf.scriptName] lookup in this class relies on
            /// that script having been loaded first.
            /// </summary>
            [SerializeField] private Dictionary<string, Adv.AdvScript.Data> dataLst;
            public Dictionary<string, Adv.AdvScript.Data> DataLst { get { return dataLst; } }
            /// <summary>
            /// Names of the loaded scripts in load order, cleared together with dataLst.
            /// </summary>
            [SerializeField] private List<string> scrptLst;

            [SerializeField] private Adv2Enum.ExecType execType;
            public Adv2Enum.ExecType ExecType { get { return execType; } set { execType = value; } }
            [SerializeField] private Adv2Enum.RunMode runMode;
            public Adv2Enum.RunMode RunMode { get { return runMode; } set { runMode = value; } }

            /// <summary>
            /// Set to true only on the restore path of _CoStartScenario and to false on a label
            /// start.
            /// </summary>
            [SerializeField] private bool restoreFlag; //ゲームに戻ったときにメッセージを表示したか否か

            public Adv2UiWindow uiWindow;
            public Adv2UiBranch uiBranch;
            public Adv2UiBacklog uiBacklog;
            public GameObject movieScreenImageObj;

            /// <summary>
            /// Enumerator built by CoStartScenario; StopScenario stops it by this reference, which
            /// in Unity works only if it was started through this component's StartCoroutine.
            /// </summary>
            private IEnumerator engineEnumerator;
            public Coroutine menuCoroutine;
            public Coroutine logCoroutine;

            public string joyconName = "";

            // +++ Restore 用
            public IEnumerator EngineEnumerator { get { return engineEnumerator; } }
            /// <summary>
            /// Start line found by CoLoadSceneario, kept because that coroutine prepares the
            /// command runner but does not run it.
            /// </summary>
            [SerializeField] private int coLoadScenarioStartLine;
            public int CoLoadScenarioStartLine { get { return coLoadScenarioStartLine; } }
            // --- Restore 用

            public static bool IsOmake(bool bBacklog = false)
            {
                // The result comes only from the game's flag; the argument does not change it.
                return QualalinGame.Instance.rdev.omk.enable;
            }

            /// <summary>
            /// Creates empty containers and clears the coroutine handles, so later Clear calls and
            /// cache lookups find non-null collections.
            /// </summary>
            protected override void InitAwake()
            {
                Instance.dataLst = new Dictionary<string, Adv.AdvScript.Data>();
                Instance.scrptLst = new List<string>();
                Instance.engineEnumerator = null;
                Instance.menuCoroutine = null;
                Instance.logCoroutine = null;
            }

            /// <summary>
            /// Polls once per frame until the command component and then the game singleton report
            /// Started, and only then marks the engine started.
            /// </summary>
            private IEnumerator Start()
            {
                while(false == command.Started)
                {
                    yield return null;
                }
                while(false == QualalinGame.Instance.Started)
                {
                    yield return null;
                }
                started = true;
            }

            public static void BacklogInit()
            {
                Instance.backlog.Init();
            }

            /// <summary>
            /// Records the exec type, fills in default player names, reinitializes lucy with false
            /// and then initializes command, branch, input, effect and tween in that order.
            /// </summary>
            private void _Initialized(Adv2Enum.ExecType eExecType, Camera camera)
            {
                execType = eExecType;
                // A default name is written only when the stored one is null or empty, so a name
                // the player already set is kept.
                if(string.IsNullOrEmpty(QualalinGame.Instance.gbal.note.lname))
                {
                    QualalinGame.Instance.gbal.note.lname = "桜庭";
                }
                if(string.IsNullOrEmpty(QualalinGame.Instance.gbal.note.fname))
                {
                    QualalinGame.Instance.gbal.note.fname = "鈴花";
                }


                QualalinGame.Instance.lucy.Initialize(false);


                command.Init();
                branch.Init();
                input.Init();
                effect.Init();
                tween.Init();
            }
            public static void Initialized(Adv2Enum.ExecType eExecType, Camera camera)
            {
                Instance._Initialized(eExecType, camera);
            }

            /// <summary>
            /// Unbinds the bound textures and empties both script caches, so the next load reads
            /// scripts from the archive again, then puts the modes back to Adventure and None.
            /// </summary>
            private void _Finished()
            {
                Adv2Bind.UnbindTexCpk();
                Instance.dataLst.Clear();
                Instance.scrptLst.Clear();
                // The lucy cleanup is skipped when the game singleton no longer exists, while the
                // cache clearing above still runs.
                if(null != QualalinGame.Instance)
                {
                    QualalinGame.Instance.lucy.CacheClear();
                    QualalinGame.Instance.lucy.Initialize(true);
                }

                execType = Adv2Enum.ExecType.Adventure;
                runMode = Adv2Enum.RunMode.None;
            }
            public static void Finished()
            {
                // Safe to call when no engine instance exists; it then does nothing.
                if(null != Instance)
                {
                    Instance._Finished();
                }
            }
            
            /// <summary>
            /// Leaves without calling the callback when the script name is not defined in the SC
            /// enum. A label start that names an unknown label calls the callback with an empty
            /// ResultData and stops before running any command.
            /// </summary>
            private IEnumerator _CoStartScenario(ScriptInf inf, System.Action<ResultData> callback = null)
            {
                if(false == UsrDef.EnumIsDefine("SC", inf.scriptName))
                {
                    yield break;
                }
                yield return _CoLoadScript(inf);

                runMode = Adv2Enum.RunMode.Cmnd;
                int startline = 0;
                if(false == IsRestore(inf))
                {
                    startline = _GetLabelIndex(inf);
                    if(startline < 0)
                    {
                        callback.Call(new ResultData());
                        yield break;
                    }
                    labelName = inf.startLabel;
                    restoreFlag = false;
                }
                else
                {
                    // The restore cases pick startline from the message list; a case that finds no
                    // match leaves it at 0.
                    int lines = Instance.dataLst[inf.scriptName].message.Count;
                    switch(inf.function)
                    {
                        // An autosave position always resumes at the first line of the script.
                        case "XAUOSAVE_SCENE":
                            {
                                startline = 0;
                            }
                            break;

                        // Resumes at the first line whose msgidx equals the saved msgIdx, then
                        // lets the digest UI restore itself from the same script data.
                        case "XMESS":
                            {
                                //-------- 中心のメッセージを探す --------
                                for(int i = 0; i < lines; i++)
                                {
                                    if(Instance.dataLst[inf.scriptName].message[i].msgidx == inf.msgIdx)
                                    {
                                        startline = i;
                                        break;
                                    }
                                }

                                mgr.uiDigest.Restore(Instance.dataLst[inf.scriptName]);
                            }
                            break;

                        case "MSTD":
                        case "MRND":
                            {
                                //-------- 中心のメッセージを探す --------
                                //一致するメッセージを探す
                                int iMsgTarg = 0;
                                bool bFindMsgIdx = false;
                                bool bFindMess = false;
                                for(int i = 0; i < lines; i++)
                                {
                                    if(false == bFindMsgIdx &&
                                       Instance.dataLst[inf.scriptName].message[i].msgidx == inf.msgIdx)
                                    {
                                        iMsgTarg = i;
                                        bFindMsgIdx = true;
                                    }

                                    if(false == bFindMess &&
                                       Instance.dataLst[inf.scriptName].message[i].function == inf.function &&
                                       Instance.dataLst[inf.scriptName].message[i].argument[0] == inf.value)
                                    {
                                        startline = i;
                                        bFindMess = true;
                                    }

                                    if(bFindMsgIdx && bFindMess)
                                    {
                                        break;
                                    }
                                }
                                //---- 中心のメッセージを表示
                                uiWindow.MessWindow.Text.text = string.Join("\n", Adv2CmdXMESS.ConvMessStr(Instance.dataLst[inf.scriptName].message[iMsgTarg].GetMess()));
                                uiWindow.NameWindow.Text.text = Adv2CmdXMESS.ConvNameStr(Instance.dataLst[inf.scriptName].message[iMsgTarg].GetName());
                                // The name window is shown only when the converted name is not
                                // empty.
                                uiWindow.NameWindow.OnFlag = (uiWindow.NameWindow.Text.text != "")? true: false;
                                Backlog.SetData(Instance.dataLst[inf.scriptName].message[iMsgTarg]);
                                // Stores the shown message as an XMESS position, so a later
                                // restore from this info goes through the XMESS case.
                                QualalinGame.Instance.gbal.adv2.scriptInf.Set(Instance.dataLst[inf.scriptName].message[iMsgTarg].msgidx, "XMESS", Instance.dataLst[inf.scriptName].message[iMsgTarg].argument[0]);
                            }
                            break;
                    }
                    // Fades in over 0.5 s, plays tween sequence -1 and opens the message window
                    // over 0.2 s before any command runs.
                    restoreFlag = true;
                    yield return Fade.Instance.CoBlackIn(0.5f);
                    tween.PlaySequence(-1);
                    yield return uiWindow.MessWindow.CoOn(0.2f);
                    // The voice is taken from startline, not from the message shown in the window,
                    // and is played only when the voice string is not empty.
                    if("" != Instance.dataLst[inf.scriptName].message[startline].voice)
                    {
                        SoundUtil.AdvVoiPlay(Instance.dataLst[inf.scriptName].message[startline].vid, Instance.dataLst[inf.scriptName].message[startline].voice);
                    }
                }
                // Enables touch input and passes the message and label lists to the command runner
                // before running from startline with the callback.
                TouchRejecter.Instance.Touch(true);
                Instance.command.SetMessage(Instance.dataLst[inf.scriptName].message);
                command.SetLabel(Instance.dataLst[inf.scriptName].label);
                yield return command.Run(startline, callback); 
            }
            /// <summary>
            /// Does not start the run: the caller must start the returned enumerator. The menu and
            /// log handles are cleared here so StopScenario does not stop handles left from an
            /// earlier run.
            /// </summary>
            public static IEnumerator CoStartScenario(ScriptInf inf, System.Action<ResultData> callback = null)
            {
                Instance.engineEnumerator = Instance._CoStartScenario(inf, callback);
                Instance.menuCoroutine = null;
                Instance.logCoroutine = null;
                return Instance.engineEnumerator;
            }

            // スクリプトの読み込みのみを行うコルーチン
            public static IEnumerator CoLoadSceneario(ScriptInf inf)
            {
                yield return Instance._CoLoadScript(inf);
                int startline = Instance._GetLabelIndex(inf);
                if(startline < 0) startline = 0;
                Instance.labelName = inf.startLabel;
                Instance.command.SetMessage(Instance.dataLst[inf.scriptName].message);
                Instance.command.SetLabel(Instance.dataLst[inf.scriptName].label);

                Instance.coLoadScenarioStartLine = startline;
            }

            // SceneInfoが通常のシナリオではなく、Omakeからのスクリプト起動かメニュー情報ならtrue
            public static bool IsRestore(ScriptInf inf)
            {
                // A negative msgIdx means no saved message and is a restore only for an MSTD or
                // MRND entry whose value starts with "SCR_MENU_". A msgIdx of 0 or more is a
                // restore whenever function is not empty. For example, msgIdx -1 with function
                // "XMESS" gives false, and msgIdx 5 with function "XMESS" gives true.
                if(inf.msgIdx < 0)
                {
                    if(inf.function == "MSTD" || inf.function == "MRND")
                    {
                        if(inf.value.StartsWith("SCR_MENU_"))
                        {
                            return true;
                        }
                    }
                    return false;
                }
                if("" == inf.function) return false;
                return true;
            }

            /// <summary>
            /// Saves lucy first, then the command runner's global data, then the tween state.
            /// </summary>
            public void GbalSave()
            {
                QualalinGame.Instance.lucy.Save();
                command.GbalSave();
                tween.Save();
            }

            /// <summary>
            /// Stops the scenario run, the main menu and the menu and log coroutines, clears their
            /// handles so a later stop does not reuse them, and then runs Finished.
            /// </summary>
            public static void StopScenario()
            {
                if(null != Instance.engineEnumerator)
                {
                    Instance.StopCoroutine(Instance.engineEnumerator);
                }
                Instance.engineEnumerator = null;

                MainMenu.Instance.MenuStop();
                if(null != Instance.menuCoroutine)
                {
                    Instance.StopCoroutine(Instance.menuCoroutine);
                }
                Instance.menuCoroutine = null;
                if(null != Instance.logCoroutine)
                {
                    Instance.StopCoroutine(Instance.logCoroutine);
                }
                Instance.logCoroutine = null;
                Finished();
            }
            

            /// <summary>
            /// ADV2スクリプトデータ読み込み
            /// </summary>
            private IEnumerator _CoLoadScript(string szScrpt)
            {
                // Only the first load of a name binds the scripts archive, loads the file and
                // caches the parsed data; the data is taken right after the load completes and is
                // recorded under the same name in both caches.
                if(false == Instance.dataLst.ContainsKey(szScrpt))
                {
                    yield return QualalinLib.Instance.crifs.CoBindCpk(Crifs.BindType.Scripts, "scrpt", 0, false);
                    yield return QualalinLib.Instance.crifs.CoLoadAsync(Crifs.BindType.Scripts, szScrpt);
                    Instance.dataLst.Add(szScrpt, AdvScript.GetScriptData());
                    Instance.scrptLst.Add(szScrpt);
                }

                // Binding runs on every call, including cache hits, so assets unbound by _Finished
                // are bound again.
                yield return Adv2Bind.CoBindCpk(szScrpt, Instance.dataLst[szScrpt]);
            }

            private IEnumerator _CoLoadScript(ScriptInf inf)
            {
                // Records the current script name and its SC enum index, and marks that index in
                // both penv and gbal before loading the data.
                Instance.scriptName = inf.scriptName;
                UsrDef.EnumTryParse("SC", inf.scriptName, out Instance.scriptIndx);
                QualalinGame.Instance.penv.scripts.Set(Instance.ScriptIndx);
                QualalinGame.Instance.gbal.scripts.Set(Instance.ScriptIndx);
                // +++ スクリーンブロック対策(headerとdataを分ける)
                Adv2.SetScrblks(Instance.ScriptIndx, 0); // ←データロード前に設定しておくとデータロードの中からでも使用できる
                // --- スクリーンブロック対策(headerとdataを分ける)

                yield return _CoLoadScript(inf.scriptName);
            }


            /// <summary>
            /// ラベル名から、スクリプトの開始行を検索
            /// </summary>
            /// <param name="inf">検索対象のラベル名を持つスクリプト情報</param>
            private int _GetLabelIndex(ScriptInf inf)
            {
                if(false == string.IsNullOrEmpty(inf.startLabel))
                {
                    AdvScript.Data.Label label = Instance.dataLst[inf.scriptName].label.Find(x => x.name == inf.startLabel);
                    if(null == label)
                    {
                        return -1;
                    }
                    return label.line;
                }
                return 0;
            }

            /// <summary>
            /// ゲームモードの設定
            /// </summary>
            /// <param name="bInputEnabled">入力有効実行モードならtrue</param>
            public void SetRunMode(Adv2Enum.RunMode eRunMode, bool bInputEnabled = false)
            {
                // Touch input stays enabled only when bInputEnabled is true. Only Cmnd mode sets
                // Joycon.ValidName back to joyconName; the other modes leave it as it is.
                runMode = eRunMode;
                TouchRejecter.Instance.Touch(bInputEnabled);

                switch(eRunMode)
                {
                    case Adv2Enum.RunMode.Cmnd:
                        Joycon.ValidName = joyconName;
                        break;

                    case Adv2Enum.RunMode.Log:
                    case Adv2Enum.RunMode.Menu:
                    case Adv2Enum.RunMode.QLoad:
                        break;
                }
            }


            /// <summary>
            /// The default constructor gives empty strings and a new list. The three-argument
            /// constructor keeps the caller's list reference, so Clear also empties the caller's
            /// list.
            /// </summary>
            [System.Serializable]
            public class ResultData
            {
                public string name;
                public string message;
                public List<string> branchs;

                public ResultData()
                {
                    name = "";
                    message = "";
                    branchs = new List<string>();
                }
                public ResultData(string szName, string szMessage, List<string> branchList)
                {
                    name = szName;
                    message = szMessage;
                    branchs = branchList;
                }
                public void Clear()
                {
                    name = "";
                    message = "";
                    branchs.Clear();
                }
            }

            /// <summary>
            /// A msgIdx of -1 together with an empty function marks a plain label start; IsRestore
            /// reads these fields to choose between a label start and a restore.
            /// </summary>
            [System.Serializable]
            public class ScriptInf
            {
                public string scriptName;
                public string startLabel;

                public int msgIdx;
                public string function;
                public string value;

                public ScriptInf()
                {
                    InitData();
                }
                public void InitData()
                {
                    scriptName = "";
                    startLabel = "";

                    msgIdx = -1;
                    function = "";
                    value = "";
                }
                /// <summary>
                /// Copies all five fields; the strings share the source's references.
                /// </summary>
                public void ValueCopy(ScriptInf cSrcInf)
                {
                    scriptName = cSrcInf.scriptName;
                    startLabel = cSrcInf.startLabel;

                    msgIdx = cSrcInf.msgIdx;
                    function = cSrcInf.function;
                    value  = cSrcInf.value;
                }
                /// <summary>
                /// This overload also sets msgIdx, while the overload below changes only function
                /// and value.
                /// </summary>
                public void Set(int iMsgIdx, string szFunction, string szValue = "")
                {
                    msgIdx = iMsgIdx;
                    function = szFunction;
                    value = szValue;
                }
                public void Set(string szFunction, string szValue = "")
                {
                    function = szFunction;
                    value = szValue;
                }
            }
        }
    }
}
