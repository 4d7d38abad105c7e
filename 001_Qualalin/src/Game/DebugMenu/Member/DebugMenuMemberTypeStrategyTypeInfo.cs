/*
 * Strategy for a type itself: Type is the info cast back to Type and the category derives from it;
 * there is no value, so reads return null and writes do nothing.
 */
using System;
using System.Reflection;

namespace Qualalin.Game.DebugMenu.Member
{
	public class DebugMenuMemberTypeStrategyTypeInfo : IDebugMenuMemberTypeStrategy
	{
		public MemberInfo Info { get; }

		public Type Type { get; }

		public DebugMenuItemCategory ItemCategory { get; }

		public DebugMenuMemberTypeStrategyTypeInfo(MemberInfo info)
		{
			Info = info;
			Type = (Type) info;
			ItemCategory = DebugMenuUtil.GetItemCategory(Type);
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
