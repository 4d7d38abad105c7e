/*
 * Attributes that mark types, members and menu entries for a debug menu. Because each attribute
 * class is marked Conditional("DEBUG"), uses of them are only kept in builds that define DEBUG.
 */
using System;

namespace Qualalin.Game.DebugMenu
{
    [System.Diagnostics.Conditional("DEBUG")]
    [AttributeUsage(
    AttributeTargets.Class
    | AttributeTargets.Struct
    , AllowMultiple = false
    , Inherited = true
    )]
    public class DebugMenuContractAttribute : Attribute
    {
    }

    [System.Diagnostics.Conditional("DEBUG")]
    [AttributeUsage(
    AttributeTargets.Field
    | AttributeTargets.Property
    | AttributeTargets.Method
    , AllowMultiple = false
    , Inherited = true
    )]
    public class DebugMenuGroupAttribute : Attribute
    {
        /// <summary>
        /// Used only through the public constructors, so a group attribute always has its group
        /// name set.
        /// </summary>
        private DebugMenuGroupAttribute()
        {
            group = null;
        }
        public DebugMenuGroupAttribute(string group)
        {
            this.group = group;
        }
        public DebugMenuGroupAttribute(string group, int order = 0, bool expand = false, bool separate = false)
            : this(group)
        {
            this.order = order;
            this.expand = expand;
            this.separate = separate;
        }

        /// <summary>
        /// The group name doubles as the caption shown for the group.
        /// </summary>
        public string caption
        {
            get { return group; }
        }
        public int order
        { get; set; }
        public bool expand
        { get; set; }
        public bool separate
        { get; set; }
        public string group
        { get; set; }
    }

    [System.Diagnostics.Conditional("DEBUG")]
    [AttributeUsage(
        AttributeTargets.Field
  | AttributeTargets.Property
  | AttributeTargets.Method
  , AllowMultiple = false
  , Inherited = true
  )]
    public class DebugMenuItemAttribute : Attribute
    {
        /// <summary>
        /// When order is left out, CallerLineNumber fills it with the source line of the attribute
        /// use, so items without an explicit order sort in the order they are written.
        /// </summary>
        public DebugMenuItemAttribute(string caption, [System.Runtime.CompilerServices.CallerLineNumber] int order = 0, bool expand = false, string command = "")
        {
            this.caption = caption;
            this.order = order;
            this.expand = expand;
            this.command = command;
        }
        /// <summary>
        /// Chains to the main constructor with a null caption. This overload is the one picked when
        /// the attribute is used with no arguments.
        /// </summary>
        public DebugMenuItemAttribute([System.Runtime.CompilerServices.CallerLineNumber] int order = 0, bool expand = false, string command = "")
            : this(null, order, expand, command)
        { }

        public string caption
        { get; }
        public int order
        { get; set; }
        public bool expand
        { get; set; }
        public string group
        { get; set; }
        public string command
        { get; set; }
    }
}
