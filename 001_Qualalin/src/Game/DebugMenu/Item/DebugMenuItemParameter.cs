/*
 * Holds a value for one method parameter, not for a member of a live object: name and type come
 * from the ParameterInfo, the category from that type, and the value sits in this item's own
 * field, null until set.
 */
using System;
using System.Reflection;

namespace Qualalin.Game.DebugMenu.Item
{
	//serviceから作成した虚無メンバ
	public class DebugMenuItemParameter : DebugMenuItem,
										  IDebugMenuItemSimple,
	                                      IDebugMenuItemValue
	{
		public override Type Type { get; protected set; }

		private object value;

		public override object GetValue()
		{
			return value;
		}

		public override void SetValue(object value)
		{
			this.value = value;
		}

		public void SetCaption(string caption)
		{
			Caption = caption;
		}

		//====================
		public DebugMenuItemParameter(string caption, ParameterInfo info)
		{
			Caption = caption;
			Name = info.Name;
			Type = info.ParameterType;
			ItemCategory = DebugMenuUtil.GetItemCategory(Type);
		}
	}
}
