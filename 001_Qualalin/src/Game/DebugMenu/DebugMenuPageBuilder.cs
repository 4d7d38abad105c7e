/*
 * Turns an object into a tree of debug-menu items and picks a UI control name for each item. Build
 * reads the object's type into a member tree through DebugMenuMemberBuilder. BuidPage walks that
 * tree without recursion, using explicit stacks, and creates an item per member. For class,
 * collection and method members marked for expansion, it calls Build again on their values.
 * AssignControl then walks the finished item tree the same way and sets ControlName from three
 * lookup tables. UserControlTable is consulted first, and Build is re-entered on this same
 * instance, so entries added to it before Build apply to nested pages too.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System;

using Qualalin.Game.DebugMenu.Item;
using Qualalin.Game.DebugMenu.Member;
namespace Qualalin.Game.DebugMenu
{
    public class DebugMenuPageBuilder
    {
        /// <summary>
        /// Checked before the built-in tables. A key is either a short type name such as "Int32" or
        /// "Group::" followed by a group item's Name, and the value is a control name. It starts
        /// empty.
        /// </summary>
        public Dictionary<string, string> UserControlTable = new Dictionary<string, string>() {
        };

        /// <summary>
        /// Maps a value item's full type name to a control, consulted only for items of category
        /// Value. The System.Object entry ("Label") is the fallback when a value type has no entry
        /// of its own.
        /// </summary>
        private static Dictionary<string, string> SystemControlTable = new Dictionary<string, string>() {
            { "System.Byte",      "ByteBox"},
            { "System.SByte",     "IntBox"},
            { "System.Int32",     "IntBox"},
            { "System.UInt32",    "IntBox"},
            { "System.Int64",     "IntBox"},
            { "System.UInt64",    "IntBox"},
            { "System.Int16",     "IntBox"},
            { "System.UInt16",   "IntBox"},
            { "System.Double",   "FloatBox"},
            { "System.Single",   "FloatBox"},
            { "System.Decimal",   "FloatBox"},
            { "System.Boolean",  "CheckBox"},
            { "System.String",   "TextBox"},
            { "System.Char",     "TextBox"},
            { "System.Object",     "Label"},
        };

        /// <summary>
        /// Control names for the non-value categories. Value is absent here because those items are
        /// resolved by full type name instead.
        /// </summary>
        private static Dictionary<DebugMenuItemCategory, string> ItemCategoryControlTable = new Dictionary<DebugMenuItemCategory, string>() {
            { DebugMenuItemCategory.Enum,         "DropDown"},
            { DebugMenuItemCategory.Group,          "GroupPanel"},
            { DebugMenuItemCategory.Class,          "ClassMenu"},
            { DebugMenuItemCategory.List,           "ListMenu"},
            { DebugMenuItemCategory.Array,          "ListMenu"},
            { DebugMenuItemCategory.Dictionary,     "ListMenu"},
            { DebugMenuItemCategory.Enumerable,     "ListMenu"},
            { DebugMenuItemCategory.Method,         "MethodMenu"},
            { DebugMenuItemCategory.None,           "Label"},
        };

        /// <summary>
        /// Returns null for null input and a lone primitive item for value types and strings. Any
        /// other object becomes a full page whose controls are already assigned.
        /// </summary>
        public DebugMenuItem Build(object obj)
        {
            if (obj == null)
            {
                return null;
            }
            System.Type type = obj.GetType();
            DebugMenuMemberBuilder debugMenuMemberBuilder = new DebugMenuMemberBuilder();
            DebugMenuMember typeMember = debugMenuMemberBuilder.Build(type);

            // Structs, enums and primitives are not classes, and string is treated the same way.
            // Each of these becomes a single leaf, with no member walk and no control assignment
            // at this level.
            if (!type.IsClass || type == typeof(string))
            {
                return new DebugMenuItemPrimitive((DebugMenuMemberMetadata)typeMember);
            }

            var result = BuidPage(obj, typeMember);

            AssignControl(result);
            return result;
        }

        /// <summary>
        /// Builds the item tree in depth-first order, mirroring the shape of the member tree. Items
        /// at every depth are created against the same obj passed in, not against the values of
        /// their parents.
        /// </summary>
        private DebugMenuItem BuidPage(object obj, DebugMenuMember typeMember)
        {
            DebugMenuItem now = GetDebugMenuItem(obj, typeMember);
            DebugMenuItem tmp = null;
            int depth = 0;
            Stack<DebugMenuMember> d_stack = new Stack<DebugMenuMember>();
            Stack<DebugMenuItem> item_stack = new Stack<DebugMenuItem>();
            Stack<int> num_stack = new Stack<int>();

            // Each pass handles one child of the current level. The descent and ascent at the
            // bottom of the loop move between levels by rewriting typeMember, now and num.
            for (int num = 0; num < typeMember.Member.Count; num++)
            {
                tmp = GetDebugMenuItem(obj, typeMember.Member[num]);
                now.Item.Add(tmp);

                switch (tmp.ItemCategory)
                {
                    case DebugMenuItemCategory.Class:
                        // Expansion is opt-in through the item's option, and a missing option
                        // counts as not expanded. The nested page's own root item is discarded and
                        // only its children are hung under tmp.
                        if (tmp.Option?.expand ?? false)
                        {
                            var page = Build(tmp.GetValue());
                            if (page != null) tmp.Item = page.Item;
                        }
                        break;

                    case DebugMenuItemCategory.Array:
                    case DebugMenuItemCategory.List:
                        if (tmp.Option?.expand ?? false)
                        {
                            // dynamic lets Length, Count and the indexer be used without knowing
                            // the element type.
                            dynamic val = tmp.GetValue();
                            if (val != null)
                            {
                                int count = 0;
                                switch (tmp.ItemCategory)
                                {
                                    case DebugMenuItemCategory.Array:
                                        count = val.Length;
                                        break;
                                    case DebugMenuItemCategory.List:
                                        count = val.Count;
                                        break;
                                }
                                for (int i = 0; i < count; i++)
                                {
                                    var buff = Build(val[i]);
                                    // Null elements produce no item, but the index still advances,
                                    // so later captions keep their real positions.
                                    if (buff == null) continue;
                                    buff.SetCaption(i.ToString());
                                    // Only non-primitive elements receive the collection and their
                                    // index through SetDeclareInstance.
                                    if (buff.GetType() != typeof(DebugMenuItemPrimitive))
                                    {
                                        buff.SetDeclareInstance(val, i);
                                    }
                                    tmp.Item.Add(buff);
                                }
                            }
                        }
                        break;

                    case DebugMenuItemCategory.Dictionary:
                        {
                            if (tmp.Option?.expand ?? false)
                            {
                                dynamic val = tmp.GetValue();
                                if (val != null)
                                {
                                    // Each element is a key/value pair. Only the value is built,
                                    // and the key's text becomes the caption.
                                    foreach (var element in val)
                                    {
                                        var buff = Build(element.Value);
                                        if (buff == null) continue;
                                        buff.SetCaption(element.Key.ToString());
                                        if (buff.GetType() != typeof(DebugMenuItemPrimitive))
                                        {
                                            buff.SetDeclareInstance(val, element.Key);
                                        }
                                        tmp.Item.Add(buff);
                                    }
                                }
                            }
                            break;
                        }

                    case DebugMenuItemCategory.Enumerable:
                        {
                            if (tmp.Option?.expand ?? false)
                            {
                                dynamic val = tmp.GetValue();
                                if (val != null)
                                {
                                    // The counter advances even for null elements, so for elements
                                    // [a, null, b] the captions are "0" and "2".
                                    int num2 = 0;
                                    foreach (var element in val)
                                    {
                                        var buff = Build(element);
                                        if (buff == null) { num2++; continue; }
                                        buff.SetCaption(num2++.ToString());
                                        if (buff.GetType() != typeof(DebugMenuItemPrimitive))
                                        {
                                            // Enumerables have no index, so the element itself is
                                            // passed as the second argument.
                                            buff.SetDeclareInstance(val, element);
                                        }
                                        tmp.Item.Add(buff);
                                    }
                                }
                            }
                            break;
                        }

                    case DebugMenuItemCategory.Method:
                        {
                            // Adds one parameter item per method parameter, captioned by position.
                            // A member whose Info is not a MethodInfo gets no parameter items.
                            var method = tmp.Member?.Info as MethodInfo;
                            ParameterInfo[] parameterInfos = method?.GetParameters();
                            if (parameterInfos != null)
                            {
                                for (int i = 0; i < parameterInfos.Length; i++)
                                {
                                    DebugMenuItemParameter param = new DebugMenuItemParameter(i.ToString(), parameterInfos[i]);
                                    tmp.Item.Add(param);
                                }
                            }

                            break;
                        }

                    case DebugMenuItemCategory.Value:
                    case DebugMenuItemCategory.Enum:
                    case DebugMenuItemCategory.Group:
                        break;

                    default:
                        Debug.LogError("[DebugMenu] : " + tmp.Name + " : 型が不明");
                        break;
                }

                // Descends into a member that has children of its own. The current level, its item
                // and the index are saved, and num is set to -1 so the loop's increment starts the
                // child level at 0.
                if (typeMember.Member[num].Member.Count > 0)
                {
                    d_stack.Push(typeMember);//強制退避
                    item_stack.Push(now);//親待避
                    num_stack.Push(num);
                    typeMember = typeMember.Member[num];//下へ
                    now = tmp;
                    num = -1;
                    depth++;
                    continue;
                }
                // Climbs back while the last child of a level has just been handled. Example: root
                // members A and B, with A holding one child C. After C, num 0 equals Count-1, so
                // the walk pops to the root with num 0. Since 0 is less than 1 it stops there, and
                // the increment moves on to B.
                while (num >= typeMember.Member.Count - 1 && depth > 0)
                {
                    typeMember = d_stack.Pop();//上限に達していたら復旧
                    now = item_stack.Pop();//親復旧
                    num = num_stack.Pop();
                    depth--;
                }
            }

            // The loop only ends at depth 0, so now is the root item again here.
            return now;
        }


        /// <summary>
        /// Chooses the item class from the member's category. Groups keep only a caption, while
        /// methods and every value-like category bind the instance to the member's metadata. An
        /// unknown category is logged and becomes a group with an "Error::" caption prefix, so the
        /// page still builds.
        /// </summary>
        private DebugMenuItem GetDebugMenuItem(object instance, DebugMenuMember member)
        {
            switch (member.ItemCategory)
            {
                case DebugMenuItemCategory.Group:
                    return new DebugMenuItemGroup(member.Caption);

                case DebugMenuItemCategory.Method:
                    return new DebugMenuItemMethod(instance, (DebugMenuMemberMetadata)member);

                case DebugMenuItemCategory.Value:
                case DebugMenuItemCategory.Class:
                case DebugMenuItemCategory.Enum:
                case DebugMenuItemCategory.Array:
                case DebugMenuItemCategory.List:
                case DebugMenuItemCategory.Dictionary:
                case DebugMenuItemCategory.Enumerable:
                    return new DebugMenuItemValue(instance, (DebugMenuMemberMetadata)member);
            }
            Debug.LogError("[DebugMenu] : " + member.Caption + " : 型が不明");
            return new DebugMenuItemGroup("Error::" + member.Caption);
        }


        private void AssignControl(DebugMenuItem debugMenuPage)
        {
            // The temporary container puts the root at index 0 of a list, so the same loop that
            // handles children also assigns the root's own control.
            DebugMenuItem container = new DebugMenuItemGroup("");
            container.Item.Add(debugMenuPage);

            //ここから下へ潜ります
            int depth = 0;
            Stack<DebugMenuItem> d_stack = new Stack<DebugMenuItem>();
            Stack<int> num_stack = new Stack<int>();

            //更新処理
            for (int num = 0; num < container.Item.Count; num++)
            {
                bool isUserControl = false;

                //登録済みControlNameの型に対して当てはめるパターン
                if (container.Item[num].Type?.Name != null)
                {
                    // UserControlTable is keyed by the short type name, while SystemControlTable
                    // uses the full name. A user entry "Int32" therefore overrides "IntBox" for
                    // every Int32 item, whatever its category.
                    if (UserControlTable.ContainsKey(container.Item[num].Type?.Name))
                    {
                        container.Item[num].ControlName = UserControlTable[container.Item[num].Type?.Name];
                        isUserControl = true;
                    }
                }

                if (!isUserControl)
                {
                    // A group can receive a custom control by name through a "Group::" key, for
                    // example "Group::Audio".
                    if (container.Item[num].ItemCategory == DebugMenuItemCategory.Group && UserControlTable.ContainsKey("Group::" + container.Item[num].Name))//特例グループの場合
                    {
                        container.Item[num].ControlName = UserControlTable["Group::" + container.Item[num].Name];
                    }
                    else if (container.Item[num].ItemCategory == DebugMenuItemCategory.Value)//Item.Value
                    {
                        // A Value item of type System.Int32 gets "IntBox". A value type with no
                        // entry is logged and falls back to "Label".
                        if (SystemControlTable.ContainsKey(container.Item[num].Type?.FullName))
                        {
                            container.Item[num].ControlName = SystemControlTable[container.Item[num].Type?.FullName];
                        }
                        else
                        {
                            Debug.LogError("[DebugMenu] : " + container.Item[num].Name + " " + container.Item[num].Caption + " : 対応するコントロールが見つかりません");
                            container.Item[num].ControlName = SystemControlTable[typeof(object).FullName];
                        }

                    }
                    else if (ItemCategoryControlTable.ContainsKey(container.Item[num].ItemCategory))
                    {
                        container.Item[num].ControlName = ItemCategoryControlTable[container.Item[num].ItemCategory];
                    }
                    else
                    {
                        Debug.LogError("[DebugMenu] : " + container.Item[num].Name + " " + container.Item[num].Caption + " : 対応するコントロールが見つかりません");
                        container.Item[num].ControlName = SystemControlTable[container.Item[num].Type?.FullName];
                    }
                }

                // Descends into any item that has children. Unlike BuidPage, no separate item
                // stack is needed, because the parent container itself is saved and restored.
                if (container.Item[num].Item.Count > 0)//上層はすぐ上
                {
                    d_stack.Push(container);//強制退避
                    num_stack.Push(num);
                    container = container.Item[num];//要素を丸々持っていく
                    num = -1;
                    depth++;
                    continue;
                }
                // Pops back up while the last child of the current container has been handled. The
                // loop's increment then moves to the parent's next sibling.
                while (num >= container.Item.Count - 1 && depth > 0)
                {
                    container = d_stack.Pop();//上限に達していたら復旧
                    num = num_stack.Pop();
                    depth--;
                }
            }
        }
    }
}
