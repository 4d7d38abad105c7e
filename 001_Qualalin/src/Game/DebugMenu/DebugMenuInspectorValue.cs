/*
 * Mirrors a bound item's value into a serialized field of type T. The field is filled on Start and
 * again from an inspector button.
 */
using NaughtyAttributes;
using UnityEngine;

namespace Qualalin.Game.DebugMenu
{
    public class DebugMenuInspectorValue<T> : DebugMenuInspector
    {
        [SerializeField]
        protected T value;

        [Button]
        public virtual void Get()
        {
            // A null result becomes default(T). Any other value is cast to T, so a boxed value of
            // a different type, such as a boxed int read as float, throws InvalidCastException.
            value = (T)(item.GetValue() ?? default(T));
        }

        /// <summary>
        /// Reading on Start means the field shows the item's value as soon as the component runs.
        /// </summary>
        void Start()
        {
            Get();
        }
    }

}
