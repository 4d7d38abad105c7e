/*
 * Calls the wrapped method by reflection on the stored instance, with arg as its arguments, and
 * returns the method's result.
 */
using System.Reflection;
using Qualalin.Game.DebugMenu.Member;

namespace Qualalin.Game.DebugMenu.Item
{
	public class DebugMenuItemMethod : DebugMenuItemEntity,
									   IDebugMenuItemMethod
	{
		public override object Invoke(object[] arg)
		{
			return (Member.Info as MethodInfo).Invoke(DeclareInstance, arg);
		}

		public DebugMenuItemMethod(object instance, DebugMenuMemberMetadata member)
			: base(instance, member)
		{
		}
	}
}
