/*
 * Adds write-back on top of the read-only inspector value. Set copies the serialized value into
 * the bound item.
 */
using UnityEngine;
using NaughtyAttributes;

namespace Qualalin.Game.DebugMenu
{
    /// <summary>
    /// The item reference must be assigned before Set runs. Typical use is Get on Start, an edit in
    /// the inspector, then Set.
    /// </summary>
    public class DebugMenuInspectorEdit<T> : DebugMenuInspectorValue<T>
    {
        [Button]
        public virtual void Set()
        {
            item.SetValue(this.value);
        }
    }
}
