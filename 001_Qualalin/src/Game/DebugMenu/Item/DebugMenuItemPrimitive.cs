/*
 * Edits one element of an indexable container through dynamic indexing. The metadata supplies
 * name, category and type, while SetDeclareInstance supplies the container and the index. It must
 * run before GetValue, SetValue or SetByte, because a null container makes the dynamic index throw
 * at runtime.
 */
using Qualalin.Game.DebugMenu.Member;

namespace Qualalin.Game.DebugMenu.Item
{
	//プリミティブ型か配列
	//ローカル変数なので参照・アクセスできない
    public class DebugMenuItemPrimitive : DebugMenuItem,
                                          IDebugMenuItemSimple, 
                                          IDebugMenuItemValue
    {
	    /// <summary>
	    /// Held as dynamic so that any index type the container accepts can be used.
	    /// </summary>
	    private dynamic DeclareIndex;
	    
	    public override string Name
	    {
		    get => Member.Info.Name;
		    protected set { }
	    }

	    public override DebugMenuItemCategory ItemCategory
	    {
		    get => Member.ItemCategory;
		    protected set { }
	    }

	    public override System.Type Type => Member.Type;

	    //====================
	    public override object DeclareInstance { get; protected set; }

	    public override DebugMenuMemberMetadata Member { get; }

	    public override DebugMenuItemAttributeOption Option => Member.Option;
	    
	    public override object GetValue()
	    {
		    //int[]
		    return ((dynamic)DeclareInstance)[DeclareIndex];
	    }

	    public override void SetValue(object value)
	    {
		    ((dynamic)DeclareInstance)[DeclareIndex] = (dynamic)value;
	    }

	    /// <summary>
	    /// BitConverter gives the int's bytes in machine order, so bytes[0] is the low byte on
	    /// little-endian hardware: 300 (0x12C) stores 44 (0x2C).
	    /// </summary>
	    public override void SetByte(int value)
	    {
		    byte[] bytes = System.BitConverter.GetBytes(value);
		    ((dynamic)DeclareInstance)[DeclareIndex] = bytes[0];
	    }

	    //====================
	    public DebugMenuItemPrimitive(DebugMenuMemberMetadata member)
	    {
		    Member = member;
		}

	    public void SetCaption(string caption)
	    {
		    Caption = caption;
	    }

	    public void SetDeclareInstance(object instance, object index)
	    {
		    DeclareInstance = instance;
		    DeclareIndex = index;
	    }
    }
}
