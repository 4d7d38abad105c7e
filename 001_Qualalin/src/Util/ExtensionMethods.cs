/*
 * Extension helpers for Unity objects: child cleanup and visibility on a GameObject's transform,
 * get-or-add component lookup, null-guarded destroy and delegate calls, and per-channel Color
 * flooring and clamping. The child helpers all walk the transform's children by index from last to
 * first.
 */
using System;
using System.ComponentModel;
using UnityEngine;

namespace Qualalin.Util
{
	// 拡張メソッド
	public static class ExtensionMethods
	{
		/// <summary>
		/// Object.Destroy is deferred to the end of the frame, so a caller reading childCount right
		/// after this call still sees the children.
		/// </summary>
		public static void DeleteAllChildren(this GameObject go)
		{
			Transform t = go.transform;
			for (int i = t.childCount - 1; i >= 0; i--)
			{
				UnityEngine.Object.Destroy(t.GetChild(i).gameObject);
			}
		}

		public static void DeleteChildren(this GameObject go, GameObject targetObj)
		{
			Transform t = go.transform;
			for (int i = t.childCount - 1; i >= 0; i--)
			{
				if (targetObj == t.GetChild(i).gameObject)
				{
					UnityEngine.Object.Destroy(t.GetChild(i).gameObject);
				}
			}
		}

		/// <summary>
		/// Keeps only the child equal to targetObj. With a null target or one that is not a child,
		/// every child is destroyed.
		/// </summary>
		public static void DeleteExceptChildren(this GameObject go, GameObject targetObj)
		{
			Transform t = go.transform;
			for (int i = t.childCount - 1; i >= 0; i--)
			{
				if (targetObj != t.GetChild(i).gameObject)
				{
					UnityEngine.Object.Destroy(t.GetChild(i).gameObject);
				}
			}
		}

		/// <summary>
		/// Tests activeSelf, so a child that is active itself but hidden by an inactive parent is
		/// kept.
		/// </summary>
		public static void DeleteActiveFalseChildren(this GameObject go)
		{
			Transform t = go.transform;
			for (int i = t.childCount - 1; i >= 0; i--)
			{
				if (!t.GetChild(i).gameObject.activeSelf)
				{
					UnityEngine.Object.Destroy(t.GetChild(i).gameObject);
				}
			}
		}

		/// <summary>
		/// Works like a radio selection: targetObj is activated and every other child is
		/// deactivated. A target that is not a child leaves all children inactive.
		/// </summary>
		public static void SetActiveChildren(this GameObject go, GameObject targetObj)
		{
			Transform t = go.transform;
			for (int i = t.childCount - 1; i >= 0; i--)
			{
				if (targetObj == t.GetChild(i).gameObject)
				{
					t.GetChild(i).gameObject.SetActive(true);
				}
				else
				{
					t.GetChild(i).gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Returns the existing T or adds one. A first call on an object with no Image adds an
		/// Image, and a second call returns that same Image.
		/// </summary>
		public static T SafeGetComponent<T>(this GameObject go) where T : UnityEngine.Component
		{
			T component = go.GetComponent<T>();
			if (component == null)
				component = go.AddComponent<T>();

			return component;
		}

		public static T SafeGetComponent<T>(this UnityEngine.Component go) where T : UnityEngine.Component
		{
			T component = go.GetComponent<T>();
			if (component == null)
				component = go.gameObject.AddComponent<T>();

			return component;
		}

		public static void SafeDestroySelf(this UnityEngine.Object obj)
		{
			if (obj != null)
			{
				UnityEngine.Object.Destroy(obj);
				obj = null;
			}
		}

		/// <summary>
		/// Floors every channel including alpha, so (1.7, 0.4, 2.0, 0.99) becomes (1, 0, 2, 0).
		/// Color is a struct, so the caller's value is left unchanged.
		/// </summary>
		public static Color FloorEach(this Color c)
		{
			c.r = Mathf.Floor(c.r);
			c.g = Mathf.Floor(c.g);
			c.b = Mathf.Floor(c.b);
			c.a = Mathf.Floor(c.a);
			return c;
		}

		public static Color Clamp01Each(this Color c)
		{
			c.r = Mathf.Clamp01(c.r);
			c.g = Mathf.Clamp01(c.g);
			c.b = Mathf.Clamp01(c.b);
			c.a = Mathf.Clamp01(c.a);
			return c;
		}

		/// <summary>
		/// Invokes the delegate only when it is non-null, so an empty event can be called without a
		/// check.
		/// </summary>
		public static void Call(this System.Action action)
		{
			if (action != null)
			{
				var args = action.Target;
				action();
			}
		}

		public static void Call<T>(this System.Action<T> action, T arg)
		{
			if (action != null)
			{
				action(arg);
			}
		}
	}
}
