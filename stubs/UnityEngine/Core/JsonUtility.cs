// Stand-in for Unity's UnityEngine.JsonUtility on System.Text.Json, with Unity's field rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// This stub only reads JSON into objects; Unity's JsonUtility also has ToJson for writing
    /// objects out.
    /// </summary>
    public static class JsonUtility
    {
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var chain = new List<Type>();
            for (var b = t; b != null && b != typeof(object) && b != typeof(Object) && b != typeof(Component) && b != typeof(Behaviour) && b != typeof(MonoBehaviour); b = b.BaseType) chain.Insert(0, b);
            foreach (var b in chain)
                foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized && !f.IsInitOnly && Supported(f.FieldType))
                        yield return f;
        }
        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
        static Type Elem(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }
        static bool Supported(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (t.IsArray || IsList(t)) { var e = Elem(t); return !e.IsArray && !IsList(e) && Supported(e); }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType || t.IsAbstract || t.IsInterface) return false;
            return t.IsSerializable || t.Namespace == "UnityEngine";
        }

        static object Create(Type t) { return t == typeof(string) ? "" : Activator.CreateInstance(t, true); }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            // A type derived from MonoBehaviour or ScriptableObject is created here through its
            // constructor, unlike Unity, whose FromJson throws ArgumentException for such types
            // and allows them only through FromJsonOverwrite.
            var obj = Create(type);
            Overwrite(json, obj);
            return obj;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite) { Overwrite(json, objectToOverwrite); }
        static void Overwrite(string json, object obj)
        {
            using (var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                Fill(doc.RootElement, obj);
            }
        }
        static void Fill(JsonElement e, object obj)
        {
            foreach (var f in Fields(obj.GetType()))
                if (e.TryGetProperty(f.Name, out var v))
                {
                    var cur = f.GetValue(obj);
                    var nv = Read(v, f.FieldType, cur);
                    if (nv != null || !f.FieldType.IsValueType) f.SetValue(obj, nv);
                }
        }
        static object Read(JsonElement v, Type t, object cur)
        {
            try
            {
                if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Null ? null : v.GetRawText();
                if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
                if (t.IsEnum) return v.ValueKind == JsonValueKind.Number ? Enum.ToObject(t, v.GetInt64()) : Enum.Parse(t, v.GetString());
                if (t.IsPrimitive)
                {
                    if (v.ValueKind != JsonValueKind.Number) return v.ValueKind == JsonValueKind.String ? Convert.ChangeType(v.GetString(), t, CultureInfo.InvariantCulture) : cur;
                    return t == typeof(float) || t == typeof(double) ? Convert.ChangeType(v.GetDouble(), t) : Convert.ChangeType(v.GetDecimal(), t);
                }
                if (t.IsArray || IsList(t))
                {
                    if (v.ValueKind != JsonValueKind.Array) return cur;
                    var et = Elem(t);
                    var items = v.EnumerateArray().Select(x => Read(x, et, et.IsValueType ? Activator.CreateInstance(et) : null)).ToList();
                    if (t.IsArray) { var a = Array.CreateInstance(et, items.Count); for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i); return a; }
                    var l = (IList)Activator.CreateInstance(t);
                    foreach (var x in items) l.Add(x);
                    return l;
                }
                if (typeof(Object).IsAssignableFrom(t)) return cur;
                if (v.ValueKind != JsonValueKind.Object) return cur;
                var o = cur ?? Create(t);
                Fill(v, o);
                return o;
            }
            catch (Exception) { return cur; }
        }
    }
}
