/*
 * A debug-menu inspector component that holds a float, which it reads from and writes back to its
 * bound menu item.
 */
namespace Qualalin.Game.DebugMenu
{
    public class FloatBox : DebugMenuInspectorEdit<float>
    {
    }
}
