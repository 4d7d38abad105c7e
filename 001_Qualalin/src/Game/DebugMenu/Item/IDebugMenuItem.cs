using System;
using Qualalin.Game.DebugMenu.Member;

namespace Qualalin.Game.DebugMenu.Item
{
	//メンバを持つアイテム
	public interface IDebugMenuItemEntity
	{
		object DeclareInstance { get; }

		DebugMenuMemberMetadata Member { get; }

		DebugMenuItemAttributeOption Option { get; }
	}

	public interface IDebugMenuItemSimple
	{
		Type Type { get; }
	}

	public interface IDebugMenuItemValue
	{
		object GetValue();

		void SetValue(object value);
	}

	public interface IDebugMenuItemMethod
	{
		object Invoke(object[] arg);
	}
}
