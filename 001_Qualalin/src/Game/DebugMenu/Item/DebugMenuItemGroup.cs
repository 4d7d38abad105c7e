/*
 * Builds a group item whose name and caption are both the given text.
 */
namespace Qualalin.Game.DebugMenu.Item
{
	//仮想アイテム用
	public class DebugMenuItemGroup : DebugMenuItem
	{
		public DebugMenuItemGroup(string caption)
		{
			Name = caption;
			Caption = caption;
			ItemCategory = DebugMenuItemCategory.Group;
		}
	}
}
