namespace Qualalin.Game.DebugMenu
{
	public enum DebugMenuItemCategory
	{
		None,
		Value,
		Enum,
		Class,
		List,
		Array,
		Dictionary,
		Enumerable,
		Group,
		Method,
	}
}
