/*
 * Reads and writes a property by reflection, with type and category taken once from PropertyType;
 * a property that lacks the needed getter or setter makes the call throw ArgumentException.
 */
using System;
using System.Reflection;

namespace Qualalin.Game.DebugMenu.Member
{
	public class DebugMenuMemberTypeStrategyProperty : IDebugMenuMemberTypeStrategy
	{
		public MemberInfo Info { get; }

		public Type Type { get; }

		public DebugMenuItemCategory ItemCategory { get; }

		public DebugMenuMemberTypeStrategyProperty(MemberInfo info)
		{
			Info = info;
			Type = ((PropertyInfo) info).PropertyType;
			ItemCategory = DebugMenuUtil.GetItemCategory(Type);
		}

		public object GetValue(object instance)
		{
			return ((PropertyInfo) Info).GetValue(instance);
		}

		public void SetValue(object instance, object value)
		{
			((PropertyInfo) Info).SetValue(instance, value);
		}
	}
}
