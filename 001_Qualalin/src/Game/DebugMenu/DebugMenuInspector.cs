/*
 * Gives debug-menu inspector components their shared reference to the DebugMenuItem they read and
 * write.
 */
using UnityEngine;
using NaughtyAttributes;

namespace Qualalin.Game.DebugMenu
{
    public class DebugMenuInspector : MonoBehaviour
{
    public DebugMenuItem item;
}

}
