/*
 * Reads and writes the wrapped member's value on the stored instance by delegating to the
 * metadata, which routes the call to its field, property or other strategy.
 */
using Qualalin.Game.DebugMenu.Member;

namespace Qualalin.Game.DebugMenu.Item
{
	//値を編集するアイテム系の無印
	//プリミティブ型か配列
    public class DebugMenuItemValue : DebugMenuItemEntity, IDebugMenuItemValue
    {
	    public override object GetValue()
	    {
		    return Member.GetValue(DeclareInstance);
	    }

	    public override void SetValue(object value)
	    {
		    Member.SetValue(DeclareInstance, value);
	    }

	    public void SetCaption(string caption)
	    {
		    Caption = caption;
	    }
	    
	    //====================
	    public DebugMenuItemValue(object instance, DebugMenuMemberMetadata member) 
			: base(instance, member)
	    {
		}
    }
}
