/*
 * A debug-menu inspector component that binds to a menu item and adds no behaviour of its own.
 */
namespace Qualalin.Game.DebugMenu
{
    public class ClassMenu : DebugMenuInspector
    {
}
}
