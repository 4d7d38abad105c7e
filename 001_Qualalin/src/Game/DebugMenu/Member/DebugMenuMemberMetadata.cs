/*
 * Describes one reflected member for the debug menu by pairing its attribute option with a
 * strategy picked from the member's kind. Category, info and type all come from that strategy, and
 * GetValue and SetValue forward to it. Field, property, method and type members therefore differ
 * only in the strategy chosen at construction.
 */
using System;
using UnityEngine;
using System.Reflection;
using System.Reflection.Emit;

namespace Qualalin.Game.DebugMenu.Member
{
	public class DebugMenuMemberMetadata : DebugMenuMember
	{
		//主にstrategyから参照する
		private IDebugMenuMemberTypeStrategy MemberTypeStrategy;

		//====================
		//変更したくない
		public override DebugMenuItemCategory ItemCategory => MemberTypeStrategy.ItemCategory;

		public override string Caption => Option.caption;

		//====================
		public MemberInfo Info => MemberTypeStrategy.Info;

		public string Name => Info.Name;

		public Type Type => MemberTypeStrategy.Type;

		public DebugMenuMemberMetadata(MemberInfo info, DebugMenuItemAttributeOption option)
		{
			Option = option;

			MemberTypeStrategy = GetMemberTypeState(info);
		}

		//対応している型に応じて適してるStrategyを返す
		public IDebugMenuMemberTypeStrategy GetMemberTypeState(MemberInfo info)
		{
			// A nested type reports NestedType, and events and constructors report their own
			// kinds; these fall through to the logged error and get a default strategy whose Type
			// is null.
			switch (info.MemberType)
			{
				case MemberTypes.Field:
					return new DebugMenuMemberTypeStrategyField(info);

				case MemberTypes.Property:
					return new DebugMenuMemberTypeStrategyProperty(info);

				case MemberTypes.Method:
					return new DebugMenuMemberTypeStrategyMethod(info);

				case MemberTypes.TypeInfo:
					return new DebugMenuMemberTypeStrategyTypeInfo(info);
			}

			Debug.LogError($"[DebugMenu] : {info.Name} : MemberTypeが不明");
			return new DebugMenuMemberTypeStrategyDefault(info);
		}

		public object GetValue(object instance)
		{
			return MemberTypeStrategy.GetValue(instance);
		}

		public void SetValue(object instance, object value)
		{
			MemberTypeStrategy.SetValue(instance, value);
		}
	}
}
