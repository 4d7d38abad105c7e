/*
 * Reads and writes a field by reflection on the given instance, with type and category taken once
 * from FieldType; the casts throw InvalidCastException if info is not a FieldInfo.
 */
using System;
using System.Reflection;

namespace Qualalin.Game.DebugMenu.Member
{
	public class DebugMenuMemberTypeStrategyField : IDebugMenuMemberTypeStrategy
	{
		public MemberInfo Info { get; }

		public Type Type { get; }

		public DebugMenuItemCategory ItemCategory { get; }

		public DebugMenuMemberTypeStrategyField(MemberInfo info)
		{
			Info = info;
			Type = ((FieldInfo) info).FieldType;
			ItemCategory = DebugMenuUtil.GetItemCategory(Type);
		}

		public object GetValue(object instance)
		{
			return ((FieldInfo) Info).GetValue(instance);
		}

		public void SetValue(object instance, object value)
		{
			((FieldInfo) Info).SetValue(instance, value);
		}
	}
}
