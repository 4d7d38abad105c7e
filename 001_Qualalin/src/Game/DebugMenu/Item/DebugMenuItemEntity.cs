/*
 * Presents one reflected member of a live object as a debug menu item. Name, caption, category and
 * type are read through the DebugMenuMemberMetadata given at construction, and DeclareInstance
 * keeps the object on which subclasses read, write or invoke the member.
 */
using System;
using Qualalin.Game.DebugMenu.Member;

namespace Qualalin.Game.DebugMenu.Item
{
	//メンバなので、参照・アクセスできる
    public class DebugMenuItemEntity : DebugMenuItem,
                                       IDebugMenuItemEntity,
                                       IDebugMenuItemSimple
    {
	    public override string Name
	    {
		    get => Member.Info.Name;
		    protected set { }
	    }

	    public override string Caption
	    {
		    get => Option.caption;
		    // Writes are discarded, so Caption always reflects Option.caption.
		    protected set { }
	    }

	    public override DebugMenuItemCategory ItemCategory
	    {
		    get => Member.ItemCategory;
		    protected set { }
	    }

	    public override Type Type => Member.Type;

	    //====================
	    public override object DeclareInstance { get; protected set; }

	    public override DebugMenuMemberMetadata Member { get; }

	    public override DebugMenuItemAttributeOption Option => Member.Option;

		public DebugMenuItemEntity(object instance, DebugMenuMemberMetadata member)
	    {
		    DeclareInstance = instance;
		    Member = member;
		}
    }
}
