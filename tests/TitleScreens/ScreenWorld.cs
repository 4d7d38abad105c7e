using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Qualalin.AssetBundles;
using Qualalin.Game;
using Qualalin.Lib;
using Qualalin.Switch;

namespace Qualalin.Tests.TitleScreens
{
    /// <summary>
    /// The objects the screen managers reach, wired as the ManagerScene and Main scenes wire them (plain, no art):
    /// QualalinGame (with empty data tables), QualalinLib (sound, files, movies), Fade, TouchRejecter,
    /// ExitConfirmManager, CmnDialog with its dialog prefab, AssetBundleManager, Main Camera, CameraPlaySystem,
    /// EventSystem, the scenario engine's backlog and Process. Process's own boot (fonts and data bundles) is not run: its component stays
    /// disabled, so Transit and the manager lists work as they do after start-up.
    /// </summary>
    public static class ScreenWorld
    {
        public static Process Proc { get; private set; }
        public static QualalinGame QGame { get { return QualalinGame.Instance; } }
        /// <summary>Everything the game logged since Boot.</summary>
        public static StringWriter Log { get; private set; }

        /// <summary>Builds the world and runs frames until the game and its sound library have started.</summary>
        public static void Boot(Language.Mode language = Language.Mode.Jp)
        {
            UnityEngine.Debug.output = Log = new StringWriter();
            Application.logMessageReceived += (message, stack, type) => { if (type == LogType.Exception) Log.WriteLine(stack); };
            Qualalin.Start.Scenes.ShipMasterData();

            Make<QualalinGame>("QualalinGame", g =>
            {
                Qualalin.Start.Scenes.SaveSizes(g);
                g.switchNativeCall = (SwitchNativeCall)Fill(g.gameObject.AddComponent<SwitchNativeCall>());
                g.gamedata = Node("QualalinGameData", g, typeof(QualalinGameData)).GetComponent<QualalinGameData>();
                g.appGameData = Node("AppGameData", g, typeof(AppGameData)).GetComponent<AppGameData>();
                g.appGameData.proceedChap = (AppGameDataChapProg)Fill(g.appGameData.gameObject.AddComponent<AppGameDataChapProg>());
                Set(g.appGameData.proceedChap, "datas", new List<AppGameDataChapProg.Data> { new AppGameDataChapProg.Data() });
                g.lucy = Node("Lucy", g, typeof(RectTransform), typeof(Lucy)).GetComponent<Lucy>();
                Set(g.lucy, "backText", Node<Text>("BackText", g.lucy));
            });
            Joycon.ValidName = ""; Joycon.enabled = false;
            // The library, overlays and dialogs as the ManagerScene builds them: they wake once all are wired.
            UnityHost.RegisterScene("ScreenWorldManagers", () =>
            {
                Qualalin.Start.Scenes.Library();
                Qualalin.Start.Scenes.Overlays();
                Qualalin.Start.Scenes.Dialogs<DialogBase>();
            });
            UnityHost.LoadNow("ScreenWorldManagers", UnityEngine.SceneManagement.LoadSceneMode.Additive);
            Make<AssetBundleManager>("AssetBundleManager", null);

            new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
            Make<CameraPlaySystem>("CameraPlaySystem", null);
            new GameObject("EventSystem", typeof(EventSystem));
            // The scenario engine as far as new game and return reach it (its backlog); its start, which waits for
            // the command runner, is not run.
            Make<global::Qualalin.Adv2.Adv2Engine>("Adv2Engine", e =>
            {
                e.enabled = false;
                e.Backlog = Node("Adv2Backlog", e, typeof(global::Qualalin.Adv2.Adv2Backlog)).GetComponent<global::Qualalin.Adv2.Adv2Backlog>();
            });
            Process.thisMode = Process.lastMode = Process.Mode.Max;
            Proc = Make<Process>("Process", p =>
            {
                p.enabled = false;
                p.setActiveMgrList = new List<ManagerBase>();
                p.instantiateMgrList = new List<ManagerBase>();
                p.topCameraCanvasList = new List<Canvas>();
                p.fonts = (PrjFonts)Fill(p.gameObject.AddComponent<PrjFonts>());
                Set(p.fonts, "fonts", new List<Font> { new Font() });
            });
            Proc.ModeAndStackClear();

            if (!UnityHost.RunUntil(() => QGame.Started && QualalinLib.Instance.adxcs.started && QualalinLib.Instance.crifs.started, 600))
                throw new InvalidOperationException("the game did not start:\n" + Log);
            QGame.penv.options.LanguageMode = language;
        }

        /// <summary>A "&lt;mode&gt;Mgr_" template (a prefab) in Process's instantiate list; Transit clones it. Wire it before the transit.</summary>
        public static T Template<T>(Process.Mode mode) where T : ManagerBase
        {
            var mgr = (T)Fill(UnityHost.NewPrefab(mode + "Mgr_").AddComponent<T>());
            Proc.instantiateMgrList.Add(mgr);
            return mgr;
        }

        /// <summary>An inactive "&lt;mode&gt;Mgr" in Process's set-active list, not yet awake. Wire it before it is activated.</summary>
        public static T SetActive<T>(Process.Mode mode) where T : ManagerBase
        {
            var go = new GameObject(mode + "Mgr");
            go.SetActive(false);
            var mgr = (T)Fill(go.AddComponent<T>());
            Proc.setActiveMgrList.Add(mgr);
            return mgr;
        }

        /// <summary>A set-active plain ManagerBase that does nothing when entered (transit flag off): where a transit lands.</summary>
        public static ManagerBase Target(Process.Mode mode)
        {
            var mgr = SetActive<ManagerBase>(mode);
            mgr.TransitFlag = false;
            return mgr;
        }

        /// <summary>A root object whose components wake only after wire has set their fields, as in a loaded scene.</summary>
        public static T Make<T>(string name, Action<T> wire, params Type[] more) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            foreach (var t in more) Fill(go.AddComponent(t));
            var c = (T)Fill(go.AddComponent<T>());
            wire?.Invoke(c);
            go.SetActive(true);
            return c;
        }

        /// <summary>A child object with these components; under a prefab or an inactive parent they stay asleep.</summary>
        public static GameObject Node(string name, Component parent, params Type[] types) { return Node(name, parent.gameObject, types); }
        public static GameObject Node(string name, GameObject parent, params Type[] types)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            foreach (var t in types) Fill(go.AddComponent(t));
            return go;
        }
        public static T Node<T>(string name, Component parent) where T : Component { return Node(name, parent, typeof(T)).GetComponent<T>(); }

        /// <summary>
        /// Gives the serialized fields that Unity's serializer never leaves null (strings, lists, arrays and the
        /// game's own serializable classes) their empty values, as a component in a scene or prefab has them.
        /// </summary>
        public static Component Fill(Component c) { Fill(c, c.GetType(), 0); return c; }
        static void Fill(object o, Type type, int depth)
        {
            for (var t = type; t != null && t.Assembly == typeof(ManagerBase).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.GetValue(o) != null) continue;
                    var ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(o, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                    else if (depth < 4 && ft.IsClass && !ft.IsAbstract && !ft.IsGenericType && ft.IsSerializable && ft.Assembly == typeof(ManagerBase).Assembly
                        && !typeof(UnityEngine.Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        var v = Activator.CreateInstance(ft);
                        Fill(v, ft, depth + 1);
                        f.SetValue(o, v);
                    }
                }
        }

        /// <summary>Sets a serialized field, private or inherited, as the inspector would.</summary>
        public static void Set(object target, string field, object value) { Qualalin.Start.Scenes.Set(target, field, value); }
        public static T Get<T>(object target, string field) { return Qualalin.Start.Scenes.Get<T>(target, field); }

        /// <summary>Presses a key for one frame, then runs the given number of frames in all.</summary>
        public static void Press(KeyCode key, int frames = 2)
        {
            Input.HostPressKey(key);
            UnityHost.RunFrames(frames);
        }

        public static bool Until(Func<bool> condition, int maxFrames = 1200) { return UnityHost.RunUntil(condition, maxFrames); }

        /// <summary>The newest dialog that is up and not closing, or null.</summary>
        public static DialogBase Dialog
        {
            get
            {
                var all = CmnDialog.Instance.GetComponentsInChildren<DialogBase>();
                for (int i = all.Length - 1; i >= 0; i--) if (!all[i].isClosing) return all[i];
                return null;
            }
        }
        public static string DialogText(DialogBase d) { return d.GetComponentInChildren<Text>().text; }

        /// <summary>Waits for a dialog to take input, moves to its first (yes) or last (no) button, confirms, and waits until it has closed.</summary>
        public static string Answer(bool yes)
        {
            DialogBase d = null;
            if (!Until(() => (d = Dialog) != null && Joycon.enabled && !Get<bool>(d, "is_anim_open"), 600))
                throw new InvalidOperationException("no dialog took input:\n" + Log);
            UnityHost.RunFrames(2);
            string text = DialogText(d);
            int max = Get<int>(d, "itemMax");
            while (d.itemId != (yes ? 0 : max - 1)) Press(yes ? KeyCode.LeftArrow : KeyCode.RightArrow);
            Press(KeyCode.Return);
            if (!Until(() => CmnDialog.Instance.GetCount() == 0, 600)) throw new InvalidOperationException("the dialog did not close");
            return text;
        }

    }
}
