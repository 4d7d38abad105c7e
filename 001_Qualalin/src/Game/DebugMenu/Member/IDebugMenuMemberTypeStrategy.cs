using System;
using System.Reflection;

namespace Qualalin.Game.DebugMenu.Member
{
	//メンバの種類ごとの参照方法
	public interface IDebugMenuMemberTypeStrategy
	{
		MemberInfo Info { get; }

		Type Type { get; }

		DebugMenuItemCategory ItemCategory { get; }

		object GetValue(object instance);

		void SetValue(object instance, object value);
	}
}
