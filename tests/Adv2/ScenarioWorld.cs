/*
 * Builds, in code, the object graph that a scenario test drives. Build creates the cameras, the
 * library and game singletons, the overlay scene, the main menu, a disabled Process flagged as
 * started, and the Adv2Engine with its parts. It then calls BuildMgr to fill an inactive Adv2Mgr
 * prefab with the windows, digest, choice and backlog UI that Process clones on each transit to
 * Adv2. Private fields throughout are wired by name through Set and Get, which hand the field
 * names to Scenes. After Build, a test adds table rows with Rows, then starts a script with Play
 * and drives or reads it through ClickItem, MessText, NameText and Playing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Adv2;
using Qualalin.Common;
using Qualalin.Game;
using Qualalin.Lib;
using Qualalin.Util;
using Qualalin.Start;
using Enums = Qualalin.Game.UsrDef.Enums;

namespace Qualalin.Tests.Adv2
{
    /// <summary>
    /// The objects a scenario reaches, built as ManagerScene and the Adv2 prefab hold them: the game and library
    /// singletons, fade and touch panels, the main menu, Process (taken as already booted: its Start loads the
    /// bundles, which no scenario test needs) with the Adv2Mgr and QuickMgr prefabs in its instantiate list, and the
    /// engine with its child parts. Scripts are the test's own: WriteScripts puts them, encoded with the code's
    /// own key, into StreamingAssets/scrpt.cpk; Rows gives the game-data tables (SC, GF, VID...).
    /// </summary>
    public sealed class ScenarioWorld
    {
        public QualalinGame Game;
        public QualalinLib Lib;
        public Process Process;
        public MainMenu Menu;
        public Adv2Engine Engine;
        /// <summary>The Adv2 manager prefab: Process clones it (as "Adv2Mgr") on each transit to Adv2.</summary>
        public Adv2Mgr MgrPrefab;
        /// <summary>The live manager and its windows as the running manager handed them to the engine; before a
        /// manager runs (or after it is gone), the prefab's, so that setting them then reaches every clone.</summary>
        public Adv2Mgr Mgr { get { return Engine.Mgr != null ? Engine.Mgr : MgrPrefab; } }
        /// <summary>
        /// Like Mgr, this returns the engine's reference once a running manager has handed one
        /// over. Before that, it reads the prefab's private uiWindow field, which BuildMgr set.
        /// UiBranch and UiBacklog below follow the same rule for their own fields.
        /// </summary>
        public Adv2UiWindow Window { get { return Engine.uiWindow != null ? Engine.uiWindow : (Adv2UiWindow)Get(MgrPrefab, "uiWindow"); } }
        public Adv2UiBranch UiBranch { get { return Engine.uiBranch != null ? Engine.uiBranch : (Adv2UiBranch)Get(MgrPrefab, "uiBranch"); } }
        public Adv2UiBacklog UiBacklog { get { return Engine.uiBacklog != null ? Engine.uiBacklog : (Adv2UiBacklog)Get(MgrPrefab, "uiBacklog"); } }
        public CameraPlaySystem CameraPlay;
        /// <summary>Errors and exceptions logged while the world runs, with their stacks (for failure messages).</summary>
        public readonly System.Text.StringBuilder Log = new System.Text.StringBuilder();

        /// <summary>The key Crifs decodes script entries with.</summary>
        public const string ScriptKey = "hogehoge66";

        /// <summary>
        /// Most objects are created inactive, wired, and only then activated. Unity runs Awake on
        /// activation, so each component wakes with its fields already set. At the end, frames run
        /// until the game, the library's crifs and the engine all report Started, with a limit of
        /// 600. Build throws only if the engine's flag is still false.
        /// </summary>
        public static ScenarioWorld Build()
        {
            var w = new ScenarioWorld();
            // Subscribed before anything else is created, so errors raised while the objects below
            // wake are captured too. Only Error and Exception entries are kept; warnings and plain
            // logs are ignored.
            Application.logMessageReceived += (msg, stack, type) => { if (type == LogType.Exception || type == LogType.Error) w.Log.AppendLine(msg + "\n" + stack); };
            // Camera.main looks up the MainCamera tag, so this camera is what it returns.
            // TopCamera is created untagged.
            new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
            new GameObject("TopCamera", typeof(Camera));

            w.Lib = Scenes.Library();

            // Created inactive so that its Awake waits until the SetActive(true) below, after
            // Scenes.SaveSizes has run on it.
            w.Game = Inactive("QualalinGame", typeof(QualalinGame)).GetComponent<QualalinGame>();
            Scenes.SaveSizes(w.Game);
            w.Game.gameObject.SetActive(true);
            w.Game.switchNativeCall = w.Game.gameObject.AddComponent<Qualalin.Switch.SwitchNativeCall>();
            w.Game.gamedata = Child<QualalinGameData>(w.Game, "QualalinGameData");
            // Each public field of type List<Enums> gets a new, empty list, so no table field is
            // null. Fields of any other type are left as they are.
            foreach (var f in typeof(QualalinGameData).GetFields())
                if (f.FieldType == typeof(List<Enums>)) f.SetValue(w.Game.gamedata, new List<Enums>());
            w.Game.lucy = Child<Lucy>(w.Game, "Lucy");
            w.Game.appGameData = Child<AppGameData>(w.Game, "AppGameData");
            w.Game.appGameData.scInf = Child<AppGameDataScInf>(w.Game.appGameData, "ScInf");
            // datas is private, so it is set by name. It starts empty, and Rows appends one entry
            // to it for each SC row.
            Set(w.Game.appGameData.scInf, "datas", new List<AppGameDataScInf.Data>());

            // Fade, TouchRejecter and ExitConfirmManager as the ManagerScene builds them: they wake once wired.
            UnityHost.RegisterScene("ScenarioWorldOverlays", Scenes.Overlays);
            // Loaded additively, so the overlay objects join the current scene instead of
            // unloading the objects built above.
            UnityHost.LoadNow("ScenarioWorldOverlays", UnityEngine.SceneManagement.LoadSceneMode.Additive);
            w.CameraPlay = Make<CameraPlaySystem>("CameraPlaySystem");
            Make<SteamManagerQualalin>("SteamManagerQualalin");
            Scenes.ShipMasterData();
            Make<Qualalin.AssetBundles.AssetBundleManager>("AssetBundleManager");
            Scenes.Dialogs<DialogBase>();
            Make<UnityEngine.EventSystems.EventSystem>("EventSystem");

            // The menu stays inactive while its UI nodes, help objects and alert rects are set. It
            // is activated at the end, so MainMenu and MainMenuUi wake fully wired.
            var menuGo = Inactive("MainMenu");
            w.Menu = menuGo.AddComponent<MainMenu>();
            Set(w.Menu, "uiObj", Node("Ui", menuGo));
            var menuUi = Node("MainMenuUi", menuGo, typeof(MainMenuUi)).GetComponent<MainMenuUi>();
            Set(menuUi, "uiBackObj", Node("UiBack", menuUi.gameObject));
            Set(menuUi, "uiObj", Node("Ui", menuUi.gameObject));
            Set(w.Menu, "mainMenuUi", menuUi);
            Set(w.Menu, "helpObjs", new List<GameObject> { Node("Help0", menuGo), Node("Help1", menuGo), Node("Help2", menuGo) });
            foreach (var alert in new[] { "quickAlertRectTs", "autoAlertRectTs", "nodataAlertRectTs" })
                Set(w.Menu, alert, (RectTransform)Node(alert, menuGo, typeof(RectTransform)).transform);
            Set(w.Menu, "alertDuration", 0.1f);
            menuGo.SetActive(true);

            // thisMode and lastMode are static, so values left by an earlier world would otherwise
            // carry over into this one. Both are reset to Mode.Max before the new Process exists.
            Process.thisMode = Process.lastMode = Process.Mode.Max;
            var processGo = new GameObject("Process");
            w.Process = processGo.AddComponent<Process>();
            // Disabled immediately, so Unity calls neither its Start nor its Update while it stays
            // disabled. Its methods, such as Transit, can still be called directly.
            w.Process.enabled = false;
            Set(w.Process, "started", true);
            w.Process.topCameraCanvasList = new List<Canvas>();

            // The engine stays inactive while its parts are attached, and is activated only after
            // BuildMgr and the Process manager lists exist.
            var engineGo = Inactive("Adv2Engine");
            w.Engine = engineGo.AddComponent<Adv2Engine>();
            Set(w.Engine, "command", Part<Adv2Command>(w.Engine, "Command"));
            Set(w.Engine, "branch", Part<Adv2Branch>(w.Engine, "Branch"));
            var backlog = Part<Adv2Backlog>(w.Engine, "Backlog");
            // The backlog's private scriptInf and tmpGbal are given fresh objects before the
            // engine wakes.
            Set(backlog, "scriptInf", new Adv2Engine.ScriptInf());
            Set(backlog, "tmpGbal", new PrjGlobalSaveData());
            Set(w.Engine, "backlog", backlog);
            Set(w.Engine, "input", Part<Adv2Input>(w.Engine, "Input"));
            var effect = Part<Adv2Effect>(w.Engine, "Effect");
            effect.effLists = new List<Adv2EffBase>();
            Set(w.Engine, "effect", effect);
            Set(w.Engine, "tween", Part<Adv2Tween>(w.Engine, "Tween"));

            // BuildMgr copies Engine.Effect into the manager, so it must run after the effect part
            // has been assigned above.
            w.BuildMgr();
            // A second, bare manager prefab holding only a QuickMgrBase. It is kept inactive like
            // the Adv2 prefab.
            var quick = UnityHost.NewPrefab("QuickMgr_");
            quick.SetActive(false);
            quick.AddComponent<QuickMgrBase>();
            w.Process.setActiveMgrList = new List<ManagerBase>();
            // The list Process clones managers from: the Adv2 prefab first, then the quick
            // manager.
            w.Process.instantiateMgrList = new List<ManagerBase> { w.MgrPrefab, quick.GetComponent<QuickMgrBase>() };
            engineGo.SetActive(true);

            // Only the engine's flag is checked afterwards. A game or crifs that never starts
            // therefore shows up later, in the test, not here.
            UnityHost.RunUntil(() => w.Game.Started && w.Lib.crifs.started && w.Engine.Started, 600);
            if (!w.Engine.Started) throw new InvalidOperationException("the scenario world did not start");
            return w;
        }

        /// <summary>
        /// Inside this method, the locals Mgr, Window, UiBranch and UiBacklog hide the properties
        /// of the same names. Because the root go stays inactive, no component added below wakes
        /// here; each wakes only in a clone that Process makes and activates.
        /// </summary>
        void BuildMgr()
        {
            var go = UnityHost.NewPrefab("Adv2Mgr_");
            go.SetActive(false);
            // From this point, Mgr and the window properties fall back to this prefab until a
            // manager runs.
            var Mgr = MgrPrefab = go.AddComponent<Adv2Mgr>();
            Set(Mgr, "dictWords", new List<string>());
            Set(Mgr, "joyconName", "Adv2Mgr");
            Set(Mgr, "onObjs", new List<GameObject>());
            var helps = new List<ButtonHelp>();
            for (int i = 0; i < 2; i++)
            {
                // Each help is switched off while its ButtonHelp gets an empty buttonLst, then
                // switched back on. Under the inactive root, it still wakes only in a clone.
                var help = Node("ButtonHelp" + i, go);
                help.SetActive(false);
                Set(help.AddComponent<ButtonHelp>(), "buttonLst", new List<Button>());
                help.SetActive(true);
                helps.Add(help.GetComponent<ButtonHelp>());
            }
            Set(Mgr, "buttonHelps", helps);
            Set(Mgr, "dictionaryHelpObjs", new List<GameObject> { Node("DictHelp0", go), Node("DictHelp1", go) });
            Set(Mgr, "cameraCanvasList", new List<Canvas>());
            Set(Mgr, "parentObjs", new List<GameObject>());
            Set(Mgr, "lucyFcObj", Node("LucyFc", go));
            // The manager shares the engine's Adv2Effect part rather than having its own.
            Set(Mgr, "effect", Engine.Effect);

            var win = Node("Window", go);
            var Window = win.AddComponent<Adv2UiWindow>();
            Set(Window, "messWindow", TextWindow(win, "MessWindow"));
            Set(Window, "nameWindow", TextWindow(win, "NameWindow"));
            Set(Window, "faceWindow", TextWindow(win, "FaceWindow"));
            Set(Window, "lucyFc", TextWindow(win, "LucyFcWindow"));
            // The message window gets its four cursor icons as children, each assigned to the
            // field of the same name.
            Icons(Window, win);
            Set(Mgr, "uiWindow", Window);

            // The digest holds XDGST_MSG_MAX windows inside a scroll view, with one cursor object
            // per window placed directly under the digest.
            var dgstGo = Node("Digest", go, typeof(RectTransform));
            var digest = dgstGo.AddComponent<Adv2UiDigest>();
            Icons(digest, dgstGo);
            Set(digest, "currentObject", Node("Current", dgstGo));
            Set(digest, "rectTransform", (RectTransform)dgstGo.transform);
            var dview = Node("View", dgstGo, typeof(RectTransform));
            var dscroll = dview.AddComponent<ScrollRect>();
            var dcontent = Node("Content", dview, typeof(RectTransform));
            dscroll.viewport = (RectTransform)dview.transform;
            dscroll.content = (RectTransform)dcontent.transform;
            var dwins = new List<Adv2UiDigestWindow>(); var cursors = new List<GameObject>();
            for (int i = 0; i < Adv2UiDigestBase.XDGST_MSG_MAX; i++)
            {
                var dw = Node("Window" + i, dcontent, typeof(CanvasGroup)).AddComponent<Adv2UiDigestWindow>();
                Set(dw, "canvasGrp", dw.GetComponent<CanvasGroup>());
                Set(dw, "digestBase", digest);
                // Text is assigned through the public member. The other fields of the digest
                // window are private and set by name.
                dw.Text = Node("Text", dw.gameObject, typeof(Text)).GetComponent<Text>();
                dwins.Add(dw);
                cursors.Add(Node("Cursor" + i, dgstGo));
            }
            Set(digest, "scrollRect", dscroll);
            Set(digest, "uiWindows", dwins);
            Set(digest, "uiCursorWindowObjs", cursors);
            Set(digest, "cursorDefaultParentObj", Node("CursorParent", dgstGo));
            Set(digest, "cursorObj", Node("Cursor", dgstGo));
            Set(Mgr, "uiDigest", digest);

            // The choice panel starts inactive. Its four items, indices 0 to 3, are placed by
            // ItemY at y = 300, 100, -100 and -300.
            var branchGo = Node("Branch", go, typeof(Canvas), typeof(CanvasGroup));
            branchGo.SetActive(false);
            var UiBranch = branchGo.AddComponent<Adv2UiBranch>();
            Set(UiBranch, "canvasGrp", branchGo.GetComponent<CanvasGroup>());
            var items = new List<Adv2UiBranchItem>();
            for (int i = 0; i < 4; i++) items.Add(BranchItem(branchGo, i));
            Set(UiBranch, "uiItems", items);
            Set(Mgr, "uiBranch", UiBranch);

            // The backlog gets Adv2BacklogBase.DataMax rows in a QualalinScrollRect. Each row has
            // message and name texts and four images, all set by name.
            var logGo = Node("Backlog", go, typeof(RectTransform), typeof(CanvasGroup));
            logGo.SetActive(false);
            var UiBacklog = logGo.AddComponent<Adv2UiBacklog>();
            Set(UiBacklog, "canvasGrp", logGo.GetComponent<CanvasGroup>());
            var view = Node("View", logGo, typeof(RectTransform));
            var scroll = view.AddComponent<QualalinScrollRect>();
            var content = Node("Content", view, typeof(RectTransform));
            scroll.viewport = (RectTransform)view.transform;
            scroll.content = (RectTransform)content.transform;
            for (int i = 0; i < Adv2BacklogBase.DataMax; i++)
            {
                var row = Node("Log" + i, content, typeof(RectTransform));
                var lw = row.AddComponent<Adv2UiLogWindow>();
                Set(lw, "uiBacklog", UiBacklog);
                Set(lw, "messTxt", Node("Mess", row, typeof(Text)).GetComponent<Text>());
                Set(lw, "nameTxt", Node("Name", row, typeof(Text)).GetComponent<Text>());
                foreach (var img in new[] { "mwndImg", "nwndImg", "jumpImg", "voisImg" })
                    Set(lw, img, Node(img, row, typeof(Image)).GetComponent<Image>());
            }
            Set(UiBacklog, "scrollRect", scroll);
            Set(UiBacklog, "contentTransform", content.transform);
            // The header, footer and two arrow rects are plain RectTransform children of the
            // backlog root.
            foreach (var r in new[] { "headerRect", "footerRect", "yajiRectU", "yajiRectD" })
                Set(UiBacklog, r, (RectTransform)Node(r, logGo, typeof(RectTransform)).transform);
            Set(UiBacklog, "buttonHelps", new List<ButtonHelp>());
            Set(Mgr, "uiBacklog", UiBacklog);
        }

        /// <summary>A choice item: a button of 800x100 at (0, 300 - 200i) from the screen centre, with its normal
        /// and selected boards each holding the text.</summary>
        Adv2UiBranchItem BranchItem(GameObject parent, int index)
        {
            var go = Node("Item" + index, parent, typeof(RectTransform), typeof(CanvasGroup));
            var item = go.AddComponent<Adv2UiBranchItem>();
            Set(item, "canvasGrp", go.GetComponent<CanvasGroup>());
            var button = Node("Button", go, typeof(RectTransform), typeof(Image), typeof(Button));
            var rt = (RectTransform)button.transform;
            rt.sizeDelta = new Vector2(800, 100);
            // For index 3, ItemY gives 300 - 200·3 = -300. ClickItem uses the same function, so a
            // click lands at the button's centre.
            rt.anchoredPosition = new Vector2(0, ItemY(index));
            // BranchClick registers its listener in Awake, so the listener exists only once a
            // clone of this item wakes.
            button.AddComponent<BranchClick>().index = index;
            Set(item, "button", button.GetComponent<Button>());
            var boards = new List<RectTransform>();
            var texts = new List<Text>();
            // Two boards, each with its own text. The texts do not take raycasts, so a click
            // passes through them to the button.
            for (int b = 0; b < 2; b++)
            {
                var board = Node("Board" + b, go, typeof(RectTransform));
                boards.Add((RectTransform)board.transform);
                var t = Node("Text", board, typeof(Text)).GetComponent<Text>();
                t.raycastTarget = false;
                texts.Add(t);
            }
            Set(item, "boadRects", boards);
            Set(item, "texts", texts);
            var sel = Node("Selected", go, typeof(Image)).GetComponent<Image>();
            sel.raycastTarget = false;
            Set(item, "selectedImgs", new List<Image> { sel });
            return item;
        }

        /// <summary>
        /// Shared by BranchItem and ClickItem, so button placement and click position always agree.
        /// Index 0 gives 300, index 1 gives 100, index 2 gives -100.
        /// </summary>
        public static float ItemY(int index) { return 300 - 200 * index; }

        /// <summary>Clicks choice item i with the mouse, through the event system, as a player does.</summary>
        public void ClickItem(int index)
        {
            // The pointer goes to the item's centre, for example (960, 640) for item 1 on a
            // 1920x1080 screen. The left button is pressed, then two frames run so the event
            // system can deliver the click.
            Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f + ItemY(index), 0);
            Input.HostPressKey(KeyCode.Mouse0);
            UnityHost.RunFrames(2);
        }

        /// <summary>
        /// Also called with the Adv2UiDigest, so the digest must be an Adv2UiWindow for this to
        /// compile. Each icon is a child holding an Adv2UiCursorIconBase.
        /// </summary>
        static void Icons(Adv2UiWindow window, GameObject parent)
        {
            foreach (var icon in new[] { "nextIcon", "autoIcon", "skipIcon", "dictIcon" })
                Set(window, icon, Node(icon, parent, typeof(Adv2UiCursorIconBase)).GetComponent<Adv2UiCursorIconBase>());
        }

        /// <summary>
        /// A child with a CanvasGroup and an Adv2UiTextWindow. canvasGrp is set by name, and a Text
        /// child is assigned as the window's public Text.
        /// </summary>
        static Adv2UiTextWindow TextWindow(GameObject parent, string name)
        {
            var go = Node(name, parent, typeof(CanvasGroup));
            var tw = go.AddComponent<Adv2UiTextWindow>();
            Set(tw, "canvasGrp", go.GetComponent<CanvasGroup>());
            tw.Text = Node("Text", go, typeof(Text)).GetComponent<Text>();
            return tw;
        }

        /// <summary>Adds rows to a game-data table; each name's value is its place in the table. An SC row also
        /// gets its scInf row: script i owns read-mark blocks [BlockSpan*i, +BlockSpan) and messages
        /// [MessageSpan*i, +MessageSpan).</summary>
        public ScenarioWorld Rows(string key, params string[] names)
        {
            // Each new row's value is the list's current count, so repeated calls keep numbering
            // on, and a repeated name gets a new value. Example: Rows("SC", "A", "B") on an empty
            // table gives A = 0 with blocks [0,10), messages [0,100) and branches [0,10), and B =
            // 1 with blocks [10,20), messages [100,200) and branches [10,20).
            var list = UsrDef.GetEnums(key);
            foreach (var n in names)
            {
                int i = list.Count;
                list.Add(new Enums(n, i));
                if (key != "SC") continue;
                var d = new AppGameDataScInf.Data { scrpt = n };
                d.scrblk.ofs = BlockSpan * i; d.scrblk.max = BlockSpan;
                d.txtmsg.ofs = MessageSpan * i; d.txtmsg.max = MessageSpan;
                d.branch.ofs = 10 * i; d.branch.max = 10;
                ((List<AppGameDataScInf.Data>)Get(Game.appGameData.scInf, "datas")).Add(d);
            }
            return this;
        }
        /// <summary>
        /// Per-script sizes used by Rows; branches use a fixed span of 10.
        /// </summary>
        public const int BlockSpan = 10, MessageSpan = 100;

        /// <summary>Writes StreamingAssets/scrpt.cpk holding each script, encoded as Crifs reads it.</summary>
        public static void WriteScripts(params (string name, string json)[] scripts)
        {
            string path = Path.Combine(Application.streamingAssetsPath, "scrpt.cpk");
            // ZipArchiveMode.Create throws if the file already exists, and deleting first also
            // drops entries left by an earlier test. Each entry is named exactly as the script
            // name passed in.
            if (File.Exists(path)) File.Delete(path);
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
                foreach (var (name, json) in scripts)
                    using (var s = zip.CreateEntry(name).Open())
                    {
                        var bytes = Crypt.Xor.EncryptStr(json, ScriptKey);
                        s.Write(bytes, 0, bytes.Length);
                    }
        }

        /// <summary>Writes PC/sound.cpk (snd.acb for BGM_/ESE_/NSE_ cues, sse.acb for SSE_) and voice.cpk (voi.acb
        /// for every other name) as cue lists, to be read when the world is built. Cues last lengthMs.</summary>
        public static void WriteSounds(int lengthMs, params string[] cues)
        {
            var snd = new System.Text.StringBuilder(); var sse = new System.Text.StringBuilder(); var voi = new System.Text.StringBuilder();
            // Each category keeps its own counter: BGM from 0, ESE from 200 and NSE from 400, all
            // in snd.acb, plus SSE from 0 and voices from 0. Matching is by case-sensitive prefix.
            // For cues BGM_A, ESE_B, BGM_C, V1, snd.acb gets rows 0, 200 and 1, and voi.acb gets
            // row 0 for V1. Each row is tab-separated as id, name, category (empty for SSE and
            // voices), length.
            int bgm = 0, ese = 200, nse = 400, se = 0, vo = 0;
            foreach (var c in cues)
            {
                if (c.StartsWith("BGM_")) snd.Append($"{bgm++}\t{c}\tBGM\t{lengthMs}\n");
                else if (c.StartsWith("ESE_")) snd.Append($"{ese++}\t{c}\tESE\t{lengthMs}\n");
                else if (c.StartsWith("NSE_")) snd.Append($"{nse++}\t{c}\tNSE\t{lengthMs}\n");
                else if (c.StartsWith("SSE_")) sse.Append($"{se++}\t{c}\t\t{lengthMs}\n");
                else voi.Append($"{vo++}\t{c}\t\t{lengthMs}\n");
            }
            // The .awb entries are written empty, so only the cue lists carry content. Zip creates
            // the PC folder if it is missing.
            Zip(Path.Combine(Application.streamingAssetsPath, "PC", "sound.cpk"), ("snd.acb", snd.ToString()), ("snd.awb", ""), ("sse.acb", sse.ToString()));
            Zip(Path.Combine(Application.streamingAssetsPath, "voice.cpk"), ("voi.acb", voi.ToString()), ("voi.awb", ""));
        }
        static void Zip(string path, params (string name, string text)[] entries)
        {
            // Creates any missing folders, deletes an existing archive, then writes each entry as
            // UTF-8 text.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            if (File.Exists(path)) File.Delete(path);
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
                foreach (var (name, text) in entries)
                    using (var s = zip.CreateEntry(name).Open()) { var b = System.Text.Encoding.UTF8.GetBytes(text); s.Write(b, 0, b.Length); }
        }

        /// <summary>The cue a sound source plays now ("" when none).</summary>
        public string Playing(AdxcsPlayer.SourceType source)
        {
            // HN is indexed by the source's enum value. The cue name is returned only while that
            // handle reports playing.
            var hn = Lib.adxcs.HN[(int)source];
            return hn.IsPlaying() ? hn.GetCueName() : "";
        }

        // ---- script JSON, as AdvScript.Data reads it ----
        static string Q(string v) { return "\"" + v.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""; }
        /// <summary>
        /// Quotes each argument with Q and joins them, so Arr(new[] {"A", "B"}) gives ["A","B"].
        /// </summary>
        static string Arr(string[] v) { return "[" + string.Join(",", Array.ConvertAll(v, Q)) + "]"; }
        /// <summary>A command line with its arguments.</summary>
        public static string Cmd(string function, params string[] args) { return "{\"function\":" + Q(function) + ",\"argument\":" + Arr(args) + "}"; }
        /// <summary>An XMESS line; extra fields (e.g. "\"voice\":\"X\"") may follow in more.</summary>
        public static string Mess(int msgidx, string name, string text, string more = "")
        {
            // Mess(3, "N", "Hi") gives
            // {"function":"XMESS","name":"N","msgidx":3,"argument":["Hi"]}. Any text in more is
            // appended after a comma exactly as given, not quoted.
            return "{\"function\":\"XMESS\",\"name\":" + Q(name) + ",\"msgidx\":" + msgidx + ",\"argument\":[" + Q(text) + "]" + (more == "" ? "" : "," + more) + "}";
        }
        /// <summary>A script: items starting with '*' are labels on the next line, the others are lines.</summary>
        public static string Script(params string[] items)
        {
            // A label's line is the number of lines seen before it. Script("*start", A, B, "*end",
            // C) gives start at 0, end at 2 and message [A,B,C]; a trailing label gets the full
            // line count. Items that are not labels are inserted raw, so they must already be
            // JSON, as Cmd and Mess return.
            var labels = new List<string>(); var lines = new List<string>();
            foreach (var it in items)
                if (it.StartsWith("*")) labels.Add("{\"name\":" + Q(it.Substring(1)) + ",\"line\":" + lines.Count + "}");
                else lines.Add(it);
            return "{\"label\":[" + string.Join(",", labels) + "],\"message\":[" + string.Join(",", lines) + "]}";
        }

        /// <summary>Points gbal.adv2 at a script and label and has Process transit to Adv2, as a new scene does.</summary>
        public void Play(string script, string label = "")
        {
            // InitData resets the saved position before the name and label are set. Play only
            // requests the transit and returns; the test must run frames before the script
            // advances.
            Game.gbal.adv2.scriptInf.InitData();
            Game.gbal.adv2.scriptInf.scriptName = script;
            Game.gbal.adv2.scriptInf.startLabel = label;
            Process.Transit(Process.Mode.Adv2);
        }

        /// <summary>
        /// Both read through Window, so before a manager runs they return the prefab's text rather
        /// than a live one.
        /// </summary>
        public string MessText { get { return Window.MessWindow.Text.text; } }
        public string NameText { get { return Window.NameWindow.Text.text; } }

        // ---- building helpers ----
        public static T Make<T>(string name, params Type[] more) where T : Component { return Scenes.Make<T>(name, more); }
        public static T Child<T>(Component parent, string name) where T : Component { return Scenes.Child<T>(parent, name); }
        /// <summary>
        /// Adds a named child under the engine holding T and sets its private engine field before
        /// the engine wakes.
        /// </summary>
        static T Part<T>(Adv2Engine engine, string name) where T : Adv2ClassBase
        {
            var go = Node(name, engine.gameObject);
            var part = go.AddComponent<T>();
            Set(part, "engine", engine);
            return part;
        }
        public static GameObject Inactive(string name, params Type[] types)
        {
            // Components are added while the object is inactive, so none of them wakes until a
            // later SetActive(true).
            var go = new GameObject(name);
            go.SetActive(false);
            foreach (var t in types) go.AddComponent(t);
            return go;
        }
        public static GameObject Node(string name, GameObject parent, params Type[] types)
        {
            var go = new GameObject(name);
            // worldPositionStays is false, so the child keeps default local values. Sizes and
            // positions set later are relative to the parent.
            go.transform.SetParent(parent.transform, false);
            foreach (var t in types) go.AddComponent(t);
            return go;
        }
        public static void Set(object target, string field, object value) { Scenes.Set(target, field, value); }
        /// <summary>
        /// Returns the field as object; callers cast it to the type they expect.
        /// </summary>
        public static object Get(object target, string field) { return Scenes.Get<object>(target, field); }
    }

    /// <summary>A choice button's click, as the prefab wires it to its branch UI.</summary>
    public class BranchClick : MonoBehaviour
    {
        public int index;
        /// <summary>
        /// The Adv2UiBranch is looked up among the parents at click time, not when Awake runs, and
        /// receives this item's stored index.
        /// </summary>
        void Awake() { GetComponent<Button>().onClick.AddListener(() => GetComponentInParent<Adv2UiBranch>().OnClicked(index)); }
    }
}
