/*
 * Strategy for methods: the category is always Method, Type stays null, and any value read or
 * write throws NotSupportedException, so methods are called through their MethodInfo instead.
 */
using System;
using System.Reflection;

namespace Qualalin.Game.DebugMenu.Member
{
	public class DebugMenuMemberTypeStrategyMethod : IDebugMenuMemberTypeStrategy
	{
		public MemberInfo Info { get; }

		public Type Type { get; }

		public DebugMenuItemCategory ItemCategory { get; }

		public DebugMenuMemberTypeStrategyMethod(MemberInfo info)
		{
			Info = info;
			ItemCategory = DebugMenuItemCategory.Method;
		}

		public object GetValue(object instance)
		{
			throw new NotSupportedException();
		}

		public void SetValue(object instance, object value)
		{
			throw new NotSupportedException();
		}
	}
}
