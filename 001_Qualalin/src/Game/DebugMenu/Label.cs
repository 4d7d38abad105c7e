/*
 * A debug-menu inspector component that shows its bound item's value as a read-only string.
 */
namespace Qualalin.Game.DebugMenu
{
    public class Label : DebugMenuInspectorValue<string>
    {
    }
}
