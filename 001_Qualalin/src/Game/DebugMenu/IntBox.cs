/*
 * A debug-menu inspector component that holds an int, which it reads from and writes back to its
 * bound menu item.
 */
namespace Qualalin.Game.DebugMenu
{
    public class IntBox : DebugMenuInspectorEdit<int>
    {

    }
}
