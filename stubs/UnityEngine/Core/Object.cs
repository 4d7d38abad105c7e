// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour and ScriptableObject (plain, run by UnityHost).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [Flags] public enum HideFlags { HideAndDontSave = 61 }

    public class Object
    {
        static int nextId = 1;
        int id = nextId++;
        internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.id = nextId++; return o; }
        internal bool destroyed;
        string objName = "";
        public HideFlags hideFlags;

        public virtual string name { get { return objName; } set { objName = value; } }
        public int GetInstanceID() { return id; }
        public override int GetHashCode() { return id; }
        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) && IsNull(b)) return true;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void Destroy(Object obj, float t = 0f) { UnityHost.Destroy(obj, t); }
        /// <summary>
        /// The allowDestroyingAssets argument is ignored in this stub. In Unity it guards against
        /// destroying assets.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { UnityHost.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Any object in a hierarchy moves its whole root hierarchy to the kept scene here.
            // Unity applies DontDestroyOnLoad only to root GameObjects, or components on them, and
            // warns for others.
            if (go != null) go.transform.root.gameObject.MoveToScene(UnityHost.DontDestroyScene);
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)UnityHost.Clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)UnityHost.Clone(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)UnityHost.Clone(original, parent, worldPositionStays, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return UnityHost.Clone(original, null, false, position, rotation); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (var go in UnityHost.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (var c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed && (!(c is Behaviour b) || b.enabled)) list.Add(c);
            }
            return list.ToArray();
        }
    }

    /// <summary>
    /// This stub's ScriptableObject is empty, while Unity's has CreateInstance and its own message
    /// handling.
    /// </summary>
    public class ScriptableObject : Object
    {
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformRef;
        internal Scene sceneRef;
        internal bool activeSelfValue = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            sceneRef = UnityHost.CreationScene;
            UnityHost.Register(this);
            bool rect = types.Any(t => typeof(RectTransform).IsAssignableFrom(t));
            transformRef = rect ? new RectTransform() : new Transform();
            transformRef.Attach(this);
            components.Add(transformRef);
            foreach (var t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public override string name { get { return base.name; } set { base.name = value; } }
        public Transform transform { get { return transformRef; } }
        public GameObject gameObject { get { return this; } }
        public Scene scene { get { return sceneRef; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelfValue) return false;
                var p = transformRef.parent;
                return p == null ? UnityHost.IsSceneLive(sceneRef) : p.gameObject.activeInHierarchy;
            }
        }

        internal void MoveToScene(Scene s)
        {
            foreach (var t in transformRef.SelfAndDescendants()) t.gameObject.sceneRef = s;
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            if (was && !value) UnityHost.Deactivate(this);
            activeSelfValue = value;
            if (!was && activeInHierarchy) UnityHost.Activate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transformRef is RectTransform))
                {
                    var rt = new RectTransform();
                    rt.CopyFrom(transformRef);
                    components[components.IndexOf(transformRef)] = rt;
                    transformRef = rt;
                    rt.Attach(this);
                }
                return transformRef;
            }
            // Only the first type of each RequireComponent is added here. Unity adds each of the
            // up to three types the attribute names.
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            UnityHost.Added(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            foreach (var t in transformRef.SelfAndDescendants())
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                list.AddRange(t.gameObject.GetComponents(type));
            }
            return list.ToArray();
        }
        public T GetComponentInParent<T>() { return GetComponentsInParent<T>().FirstOrDefault(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (var t = transformRef; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        /// <summary>
        /// The options argument is ignored, and a missing receiver raises nothing. Unity logs an
        /// error under RequireReceiver and also offers DontRequireReceiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (var c in components.ToArray()) UnityHost.Invoke(c, methodName, value);
        }

        public static GameObject Find(string name)
        {
            foreach (var go in UnityHost.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (name.Contains("/"))
                {
                    var path = name.TrimStart('/');
                    var first = path.Split('/')[0];
                    if (go.transform.parent == null && go.name == first)
                    {
                        var f = path.Length == first.Length ? go.transform : go.transform.Find(path.Substring(first.Length + 1));
                        if (f != null && f.gameObject.activeInHierarchy) return f.gameObject;
                    }
                }
                else if (go.name == name) return go;
            }
            return null;
        }
    }

    public enum SendMessageOptions { RequireReceiver }

    public class Component : Object
    {
        GameObject owner;
        internal bool awoken, started, enabledOn;
        internal void Attach(GameObject go) { owner = go; }
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public bool CompareTag(string t) { return owner.tag == t; }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return owner.GetComponentsInParent<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { owner.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                UnityHost.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled { get { return enabledValue && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return UnityHost.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { UnityHost.StopCoroutine(this, routine, null); }
        public void StopCoroutine(IEnumerator routine) { UnityHost.StopCoroutine(this, null, routine); }
    }
}
