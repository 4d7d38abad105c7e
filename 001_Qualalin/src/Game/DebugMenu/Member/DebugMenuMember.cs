/*
 * Base node of the reflected member tree, with lazily created children plus a category, option and
 * caption. Getter-only properties that are not overridden return their default values.
 */
using System.Collections.Generic;

namespace Qualalin.Game.DebugMenu.Member {
    using static DebugMenu.DebugMenuUtil;

    public abstract class DebugMenuMember {
        // メンバー一覧を格納するコンテナ
        protected List<DebugMenuMember> _member;
        public List<DebugMenuMember> Member {
            get {
                // The list is created on first access, so reading Member never returns null.
                return this._member ?? (this._member = new List<DebugMenuMember>());
            }
        }

        // メンバー種類
        public virtual DebugMenuItemCategory ItemCategory {
            get;
        }

        // メンバーの属性
        public virtual DebugMenuItemAttributeOption Option {
            get;
            set;
        }

        // コマンドに表示する文字列
        public virtual string Caption {
            get;
        }
    }

}
