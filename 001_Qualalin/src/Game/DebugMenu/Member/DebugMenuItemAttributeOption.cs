/*
 * Carries a menu entry's caption, sort order, expand flag and parsed command key/value table.
 */
using System.Collections.Generic;

namespace Qualalin.Game.DebugMenu.Member
{
    public class DebugMenuItemAttributeOption {
        public string caption;
        /// <summary>
        /// Members of a tree level are sorted ascending by this value.
        /// </summary>
        public int order;
        public bool expand;
        public Dictionary<string, object> command;
    }
}
