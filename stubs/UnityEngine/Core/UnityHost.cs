// Host side of the Unity engine stand-in (not a Unity type): the frame loop, object lifecycle, coroutines, Instantiate and the scene registry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class UnityHost
    {
        internal class SceneInfo { public string name; public int handle; public bool loaded; }

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Component> behaviours = new List<Component>();
        static readonly List<Component> startPending = new List<Component>();
        static readonly List<Component> awakePending = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> sceneLoads = new List<(string, LoadSceneMode, AsyncOperation)>();
        internal static readonly List<Scene> loadedScenes = new List<Scene>();
        static int suspend, sceneHandles = 1;
        internal static Scene activeScene, DontDestroyScene, PrefabScene, buildingScene;

        public static float FrameStep = 1f / 60f;
        public static bool QuitRequested { get; internal set; }
        public static event Action<int> FrameEnded;

        static UnityHost() { Reset(); }

        /// <summary>Forgets every object, scene, coroutine, input and time value (for a fresh run or test).</summary>
        public static void Reset()
        {
            foreach (var go in AllObjects().ToList()) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            roots.Clear(); behaviours.Clear(); startPending.Clear(); awakePending.Clear(); coroutines.Clear();
            destroyQueue.Clear(); sceneLoads.Clear(); loadedScenes.Clear(); guiClicks.Clear(); suspend = 0;
            DontDestroyScene = NewScene("DontDestroyOnLoad"); PrefabScene = NewScene("Prefabs");
            activeScene = NewScene("Untitled"); loadedScenes.Add(activeScene); buildingScene = default;
            QuitRequested = false; FrameEnded = null;
            Time.Reset(); Input.Reset(); Application.Reset(); SceneManager.ResetEvents(); PlayerPrefs.Reset();
            ResetParts?.Invoke();
        }
        /// <summary>Other stand-in parts register here to be cleared by Reset.</summary>
        public static event Action ResetParts;

        static Scene NewScene(string name) { return new Scene(new SceneInfo { name = name, handle = sceneHandles++, loaded = true }); }
        internal static Scene CreationScene { get { return buildingScene.IsValid() ? buildingScene : activeScene; } }
        internal static bool IsSceneLive(Scene s) { return s.info != null && s.info.loaded && s.info != PrefabScene.info; }

        // ---- scenes ----
        /// <summary>Registers a scene: its builder creates the scene's objects as the scene file would.</summary>
        public static void RegisterScene(string name, Action build)
        {
            sceneBuilders[name] = build;
        }
        /// <summary>Builds a GameObject that is a prefab asset: never awake, not in any live scene; Instantiate makes live copies.</summary>
        public static GameObject NewPrefab(string name, params Type[] types)
        {
            var keep = buildingScene; buildingScene = PrefabScene;
            try { return new GameObject(name, types); } finally { buildingScene = keep; }
        }
        internal static AsyncOperation QueueSceneLoad(string name, LoadSceneMode mode, bool async)
        {
            if (!sceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var op = async ? new AsyncOperation() : null;
            sceneLoads.Add((name, mode, op));
            return op;
        }
        static void RunSceneLoads()
        {
            foreach (var load in sceneLoads.ToArray())
            {
                if (load.op != null && !load.op.allowSceneActivation) continue;
                sceneLoads.Remove(load);
                LoadNow(load.name, load.mode);
                load.op?.SetDone();
            }
        }
        /// <summary>Loads a registered scene at once (the start's first scene).</summary>
        public static Scene LoadNow(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var s in loadedScenes.ToArray())
                {
                    foreach (var go in roots.Where(g => g.sceneRef.info == s.info).ToArray()) DestroyNow(go);
                    s.info.loaded = false;
                }
                loadedScenes.Clear();
            }
            var scene = NewScene(name);
            loadedScenes.Add(scene);
            if (mode == LoadSceneMode.Single) activeScene = scene;
            var keep = buildingScene; buildingScene = scene;
            suspend++;
            try { sceneBuilders[name](); }
            catch (Exception e) { Debug.LogException(e); }
            finally { buildingScene = keep; Resume(); }
            SceneManager.RaiseLoaded(scene, mode);
            return scene;
        }

        // ---- registry ----
        internal static void Register(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void Unroot(GameObject go) { roots.Remove(go); }
        internal static int RootIndex(GameObject go) { return roots.Where(g => g.sceneRef.info == go.sceneRef.info).ToList().IndexOf(go); }
        internal static IEnumerable<GameObject> AllObjects()
        {
            foreach (var r in roots.ToArray())
                if (!r.destroyed && r.sceneRef.info != PrefabScene.info)
                    foreach (var t in r.transform.SelfAndDescendants()) yield return t.gameObject;
        }

        // ---- lifecycle ----
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(Component) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }
        internal static object Invoke(Component c, string name, object arg = null)
        {
            var m = FindMethod(c.GetType(), name);
            if (m == null) return null;
            try
            {
                var ps = m.GetParameters();
                var r = m.Invoke(c, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
                if (r is IEnumerator e && c is MonoBehaviour mb) return mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        internal static void Added(Component c)
        {
            if (c is Behaviour) behaviours.Add(c);
            if (suspend > 0) awakePending.Add(c);
            else if (c.gameObject.activeInHierarchy) Wake(c);
        }
        static void Resume()
        {
            if (--suspend > 0) return;
            var list = awakePending.ToArray(); awakePending.Clear();
            foreach (var c in list) if (!c.destroyed && !c.awoken && c.gameObject.activeInHierarchy) Wake(c);
        }
        static void Wake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            if (c is MonoBehaviour) startPending.Add(c); else c.started = true;
            Invoke(c, "Awake");
            if (!c.destroyed && c is Behaviour b && b.enabledValue && c.gameObject.activeInHierarchy) Enable(c);
        }
        static void Enable(Component c) { c.enabledOn = true; Invoke(c, "OnEnable"); }
        static void Disable(Component c) { c.enabledOn = false; Invoke(c, "OnDisable"); }

        internal static void Activate(GameObject go)
        {
            foreach (var t in go.transform.SelfAndDescendants().ToArray())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (var c in t.gameObject.components.ToArray())
                {
                    if (c.destroyed) continue;
                    if (!c.awoken) { if (suspend > 0) { if (!awakePending.Contains(c)) awakePending.Add(c); } else Wake(c); }
                    else if (c is Behaviour b && b.enabledValue && !c.enabledOn) Enable(c);
                }
            }
        }
        internal static void Deactivate(GameObject go)
        {
            foreach (var t in go.transform.SelfAndDescendants().Where(x => x.gameObject.activeInHierarchy).ToArray())
                foreach (var c in t.gameObject.components.ToArray())
                {
                    if (c.enabledOn) Disable(c);
                    if (c is MonoBehaviour mb) StopAllCoroutines(mb);
                }
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken) { if (b.enabledValue && suspend == 0) Wake(b); return; }
            if (b.enabledValue && !b.enabledOn) Enable(b);
            else if (!b.enabledValue && b.enabledOn) Disable(b);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            destroyQueue.Add((obj, Time.time + t));
        }
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = go.transform.SelfAndDescendants().ToArray();
                foreach (var t in all)
                    foreach (var c in t.gameObject.components.ToArray()) if (c.enabledOn) Disable(c);
                foreach (var t in all)
                    foreach (var c in t.gameObject.components.ToArray()) DestroyComponent(c, false);
                foreach (var t in all) t.gameObject.destroyed = true;
                if (go.transform.parentRef != null) go.transform.parentRef.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                DestroyComponent(c, true);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void DestroyComponent(Component c, bool disable)
        {
            if (c.destroyed) return;
            if (disable && c.enabledOn) Disable(c);
            if (c.awoken) Invoke(c, "OnDestroy");
            if (c is MonoBehaviour mb) StopAllCoroutines(mb);
            c.destroyed = true;
            behaviours.Remove(c); startPending.Remove(c);
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) return original.ShallowCopy();
            var map = new Dictionary<object, object>();
            suspend++;
            GameObject copy;
            try
            {
                var keep = buildingScene;
                buildingScene = parent != null ? parent.gameObject.scene : CreationScene;
                try { copy = CloneTree(srcGo, map); } finally { buildingScene = keep; }
                copy.name = srcGo.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, pair.Value, sc.GetType(), map, 0);
                if (parent != null) copy.transform.SetParent(parent, worldStays);
                if (pos.HasValue) copy.transform.position = pos.Value;
                if (rot.HasValue) copy.transform.rotation = rot.Value;
            }
            finally { Resume(); }
            return original is GameObject ? copy : (Object)map[original];
        }
        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name);
            dst.tag = src.tag; dst.layer = src.layer; dst.activeSelfValue = src.activeSelfValue;
            if (src.transform is RectTransform srt)
            {
                var drt = dst.AddComponent<RectTransform>();
                drt.anchorMin = srt.anchorMin; drt.anchorMax = srt.anchorMax; drt.pivot = srt.pivot; drt.sizeDelta = srt.sizeDelta;
            }
            var dt = dst.transform;
            dt.localPosition = src.transform.localPosition; dt.localRotation = src.transform.localRotation; dt.localScale = src.transform.localScale;
            map[src] = dst; map[src.transform] = dt;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.Attach(dst);
                if (c is Behaviour b) ((Behaviour)n).enabledValue = b.enabledValue;
                dst.components.Add(n);
                map[c] = n;
            }
            foreach (var child in src.transform.children.ToArray())
            {
                if (child.gameObject.destroyed) continue;
                var cc = CloneTree(child.gameObject, map);
                roots.Remove(cc);
                cc.transform.parentRef = dt; dt.children.Add(cc.transform);
            }
            foreach (var n in dst.components) if (!(n is Transform)) Added(n);
            return dst;
        }
        static bool IsStandInType(Type t) { var a = t.Assembly.GetName().Name; return a == "UnityEngine" || a == "UnityEngine.UI" || a == "DOTween" || a == "CriMw"; }
        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                bool all = IsStandInType(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral || (f.IsInitOnly && !all) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    bool ser = (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized;
                    if (!ser && !all) continue;
                    object v = f.GetValue(src);
                    if (!all && !Serializable(f.FieldType)) continue;
                    f.SetValue(dst, CopyValue(v, map, depth, all));
                }
            }
        }
        static bool Serializable(Type t)
        {
            // Unity copies a custom struct field only when the struct is marked serializable or is
            // a built-in engine struct. This check accepts every value type, so Instantiate copies
            // any struct field that passes the field test.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType || IsStandInType(t);
        }
        static object CopyValue(object v, Dictionary<object, object> map, int depth, bool all)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v.GetType().IsValueType) return v;
            if (depth > 10) return null;
            if (v is Array arr)
            {
                var na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map, depth + 1, all), i);
                return na;
            }
            var vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                if (typeof(Delegate).IsAssignableFrom(vt.GetGenericArguments()[0])) return Activator.CreateInstance(vt);
                var nl = (IList)Activator.CreateInstance(vt);
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map, depth + 1, all));
                return nl;
            }
            if (vt.IsSerializable && !vt.IsGenericType || IsStandInType(vt))
            {
                object n;
                try { n = Activator.CreateInstance(vt, true); } catch { return v; }
                CopyFields(v, n, vt, map, depth + 1);
                return n;
            }
            if (all && v is IEnumerable && vt.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(vt);
            return all ? v : null;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }
        static void Step(Coroutine co)
        {
            co.wait = null;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) Finish(co);
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested && !(y is Coroutine)) { co.stack.Push(nested); continue; }
                if (y is Coroutine c2 && (c2.done)) continue;
                if (y is WaitForSeconds w) { co.wait = w; co.until = Time.time + w.seconds; return; }
                co.wait = y ?? Coroutine.NextFrame;
                return;
            }
        }
        static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }
        static bool Ready(Coroutine co, bool endOfFrame)
        {
            var w = co.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= co.until - 1e-5f;
            if (w is Coroutine c) return c.done;
            if (w is AsyncOperation op) return op.isDone;
            return true;
        }
        static void ResumeCoroutines(bool endOfFrame, int frame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.startFrame == frame && !endOfFrame && !(co.wait is WaitForSeconds)) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { Finish(co); continue; }
                if (Ready(co, endOfFrame)) Step(co);
            }
        }
        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co, IEnumerator routine)
        {
            foreach (var c in coroutines.ToArray())
                if (c.owner == owner && (c == co || (routine != null && c.root == routine)))
                    Finish(c);
        }
        internal static void StopAllCoroutines(MonoBehaviour owner) { foreach (var c in coroutines.ToArray()) if (c.owner == owner) Finish(c); }

        // ---- the frame loop ----
        /// <summary>Runs one frame: scene loads, input, Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, end of frame, destroys.</summary>
        public static void Frame()
        {
            // Unity measures deltaTime from the real clock, but here every frame advances by a
            // fixed step. The step is 1/targetFrameRate when that is positive (60 gives about
            // 0.0167 s) and FrameStep otherwise, however long the frame took.
            Time.Advance(Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : FrameStep);
            int frame = Time.frameCount;
            RunSceneLoads();
            Input.BeginFrame();
            RunStarts();
            // Unity runs FixedUpdate zero or more times per frame on its fixed timestep, but this
            // stub calls it exactly once per frame, before Update, whatever the step.
            foreach (var c in behaviours.ToArray()) if (Live(c)) Invoke(c, "FixedUpdate");
            foreach (var c in behaviours.ToArray()) if (Live(c)) Invoke(c, "Update");
            ResumeCoroutines(false, frame);
            foreach (var c in behaviours.ToArray()) if (Live(c)) Invoke(c, "LateUpdate");
            // Unity may call OnGUI several times per frame, once per GUI event, but here it runs
            // at most once per behaviour per frame.
            foreach (var c in behaviours.ToArray()) if (Live(c) && FindMethod(c.GetType(), "OnGUI") != null) Invoke(c, "OnGUI");
            ResumeCoroutines(true, frame);
            foreach (var d in destroyQueue.ToArray())
                if (Time.time >= d.time) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            Input.EndFrame();
            FrameEnded?.Invoke(frame);
        }
        static bool Live(Component c) { return c.started && !c.destroyed && ((Behaviour)c).isActiveAndEnabled; }
        static void RunStarts()
        {
            foreach (var c in startPending.ToArray())
            {
                if (c.destroyed) { startPending.Remove(c); continue; }
                if (!((Behaviour)c).isActiveAndEnabled) continue;
                startPending.Remove(c);
                c.started = true;
                Invoke(c, "Start");
            }
        }
        public static void RunFrames(int n) { for (int i = 0; i < n && !QuitRequested; i++) Frame(); }
        /// <summary>Runs frames until the condition holds (checked before each frame); false if the cap came first.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 10000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                if (QuitRequested) return false;
                Frame();
            }
            return condition();
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly object NextFrame = new object();
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal bool done;
        internal int startFrame = Time.frameCount;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// Unity resumes a coroutine waiting on this right after FixedUpdate. The stub's Ready has no
    /// case for it, so it falls to the final return true and resumes in the pass after Update, like
    /// a plain yield null.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public sealed class WaitWhile : CustomYieldInstruction { readonly Func<bool> p; public WaitWhile(Func<bool> predicate) { p = predicate; } public override bool keepWaiting { get { return p(); } } }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public bool allowSceneActivation = true;
        /// <summary>
        /// Unity calls a completed handler at once when it is added after the operation has
        /// finished, but here a handler added after SetDone is never called.
        /// </summary>
        public event Action<AsyncOperation> completed;
        /// <summary>Marks the operation finished (used by the stand-in's loaders).</summary>
        public void SetDone() { isDone = true; completed?.Invoke(this); }
    }
}
