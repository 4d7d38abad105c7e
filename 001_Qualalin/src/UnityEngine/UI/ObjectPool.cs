using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// Pool of reusable objects: Get hands out a released one or a new one, Release takes it back.
    /// </summary>
    internal class ObjectPool<T> where T : new()
    {
        private readonly Stack<T> m_Stack = new Stack<T>();
        private readonly Action<T> m_ActionOnGet;
        private readonly Action<T> m_ActionOnRelease;

        public ObjectPool(Action<T> actionOnGet, Action<T> actionOnRelease)
        {
            m_ActionOnGet = actionOnGet;
            m_ActionOnRelease = actionOnRelease;
        }

        public T Get()
        {
            T element = m_Stack.Count == 0 ? new T() : m_Stack.Pop();
            m_ActionOnGet?.Invoke(element);
            return element;
        }

        public void Release(T element)
        {
            m_ActionOnRelease?.Invoke(element);
            m_Stack.Push(element);
        }
    }
}
