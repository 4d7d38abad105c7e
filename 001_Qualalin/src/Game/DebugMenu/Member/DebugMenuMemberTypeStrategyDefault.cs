/*
 * Fallback strategy for unsupported member kinds: Type stays null, ItemCategory keeps its enum
 * default, reads return null and writes are ignored.
 */
using System;
using System.Reflection;

namespace Qualalin.Game.DebugMenu.Member
{
	public class DebugMenuMemberTypeStrategyDefault : IDebugMenuMemberTypeStrategy
	{
		public MemberInfo Info { get; }

		public Type Type { get; }

		public DebugMenuItemCategory ItemCategory { get; }

		public DebugMenuMemberTypeStrategyDefault(MemberInfo info)
		{
			Info = info;
			Type = null;
		}

		public object GetValue(object instance)
		{
			return null;
		}

		public void SetValue(object instance, object value)
		{
		}
	}
}
