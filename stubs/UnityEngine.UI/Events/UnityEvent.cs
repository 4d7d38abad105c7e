// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent, UnityEvent<T0>; plain: keeps listeners and invokes them in order).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase<TAction> where TAction : Delegate
    {
        /// <summary>
        /// Unlike Unity, listeners set in the inspector never run.
        /// </summary>
        [NonSerialized] readonly List<TAction> calls = new List<TAction>();
        public void AddListener(TAction call) { calls.Add(call); }
        protected TAction[] Calls() { return calls.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() { foreach (var c in Calls()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) { foreach (var c in Calls()) c(arg0); }
    }
}
