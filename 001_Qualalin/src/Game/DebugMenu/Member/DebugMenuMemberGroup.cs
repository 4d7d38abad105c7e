/*
 * A member-tree node of category Group whose caption comes from its option. The first non-null
 * option assigned is kept, and later assignments only lower its order.
 */
namespace Qualalin.Game.DebugMenu.Member
{
    public class DebugMenuMemberGroup : DebugMenuMember {
        //オプション
        private DebugMenuItemAttributeOption _option;

        public override DebugMenuItemCategory ItemCategory {
            get {
                return DebugMenuItemCategory.Group;
            }
        }
        public override DebugMenuItemAttributeOption Option {
            get => this._option;
            set {
                if (value == null) {
                    return;
                }
                if (this._option == null) {
                    this._option = value;
                } else {
                    // Keeps the smaller order. For example, a stored order of 5 followed by an
                    // assigned 2 becomes 2, while the caption is unchanged.
                    this._option.order = this._option.order < value.order ? this._option.order : value.order;
                }
            }
        }

        /// <summary>
        /// Throws NullReferenceException if no option has been set.
        /// </summary>
        public override string Caption { get { return this.Option.caption; } }
    }
}
