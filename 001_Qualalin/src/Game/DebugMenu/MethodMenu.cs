/*
 * A debug-menu inspector component whose inspector button runs an empty method.
 */
using NaughtyAttributes;

namespace Qualalin.Game.DebugMenu
{
    public class MethodMenu : DebugMenuInspector
    {
        [Button]
        void Method()
        {
        }
    }
}
