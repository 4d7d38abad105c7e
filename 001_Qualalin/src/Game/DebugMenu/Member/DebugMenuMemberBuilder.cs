/*
 * Turns a Type into a menu tree under a "[root]" node. A type marked with
 * DebugMenuContractAttribute contributes only the fields, properties and methods, public or not,
 * that carry DebugMenuItemAttribute. These are placed directly under the root or in named groups,
 * then sorted by order. Any other class contributes every public field and property not declared
 * by System.Object, each wrapped in its own group, with no sorting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Qualalin.Game;
using UnityEngine;

namespace Qualalin.Game.DebugMenu.Member {
    using static DebugMenu.DebugMenuUtil;

    public class DebugMenuMemberBuilder {
        // メンバー一覧作成クラス
        public DebugMenuMember Build(Type type) {
            // The root always exists and carries the "[root]" caption, whatever the type.
            DebugMenuMember tree;
            DebugMenuItemAttributeOption rootOption = new DebugMenuItemAttributeOption();
            rootOption.caption = "[root]";
            tree = new DebugMenuMemberMetadata(type, rootOption);
            // Value types, enums and strings return the root with no children.
            if (!type.IsClass || type == typeof(string)) {
                //クラスじゃないならレベル0で終わり
                return tree;
            }

            //属性を事前に取得して該当するものを検索する
            DebugMenuItemAttributeOption metadataOption;
            List<MemberInfo> memberList = new List<MemberInfo>();
            if (type.IsDefined(typeof(DebugMenuContractAttribute))) {
                //DebugMenuContractは継承も調べる必要がある
                const BindingFlags bindingFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy;

                //属性へのコネクションを見つける
                memberList.AddRange(type.GetFields(bindingFlags));
                // FlattenHierarchy adds only public and protected static members of base classes;
                // private members of base classes are not returned.
                memberList.AddRange(type.GetProperties(bindingFlags));
                memberList.AddRange(type.GetMethods(bindingFlags));

                //設定したメタデータに記載されているGroupNameごとにデータを作る
                Dictionary<string, DebugMenuMemberGroup> groupTable = new Dictionary<string, DebugMenuMemberGroup>();
                foreach (MemberInfo target in memberList) {
                    // Members without DebugMenuItemAttribute are ignored in this branch.
                    if (target.IsDefined(typeof(DebugMenuItemAttribute))) {
                        //attributeからoptionにデータを入れる
                        DebugMenuItemAttribute attribute = target.GetCustomAttribute<DebugMenuItemAttribute>();
                        metadataOption = new DebugMenuItemAttributeOption();
                        // Without a caption in the attribute, the member name is used.
                        metadataOption.caption = attribute.caption ?? target.Name;
                        metadataOption.order = attribute.order;
                        metadataOption.expand = attribute.expand;
                        var table = new Dictionary<string, object>();
                        // Parses "key=value" pairs separated by commas. For example, "min=0,
                        // max=10" gives min→"0" and max→"10". Values stay strings, and a repeated
                        // key keeps its last value.
                        foreach (Match parameter in Regex.Matches(attribute.command, "\\s*(\\S+?)\\s*=\\s*?(\\S+)\\s*?(,|\\z)")) {
                            table[parameter.Groups[1].Value] = parameter.Groups[2].Value;
                        }
                        metadataOption.command = table;

                        //GroupAttributeもチェックを行う。
                        var targetGroupAttribute = default(DebugMenuGroupAttribute);
                        var groupOption = default(DebugMenuItemAttributeOption);
                        if (target.IsDefined(typeof(DebugMenuGroupAttribute))) {
                            targetGroupAttribute = target.GetCustomAttribute<DebugMenuGroupAttribute>();
                            //attributeからoptionにデータを入れる
                            groupOption = new DebugMenuItemAttributeOption();
                            // The group option's command table is left null.
                            groupOption.caption = targetGroupAttribute.caption ?? target.Name;
                            groupOption.order = targetGroupAttribute.order;
                            groupOption.expand = targetGroupAttribute.expand;
                        }

                        //登録先のグループ名を決定する
                        string groupName = targetGroupAttribute?.group ?? (attribute.group ?? string.Empty);
                        if (string.IsNullOrEmpty(groupName)) {
                            //グループ名が空ならそのまま登録する
                            tree.Member.Add(new DebugMenuMemberMetadata(target, metadataOption));
                        } else {
                            //グループにアイテムを登録する
                            if (!groupTable.ContainsKey(groupName)) {
                                groupTable.Add(groupName, new DebugMenuMemberGroup());
                                // The first member of a group sets the group's option: its group
                                // attribute option if it has one, otherwise its own item option.
                                groupTable[groupName].Option = groupOption ?? metadataOption;
                            } else if (target.IsDefined(typeof(DebugMenuGroupAttribute))) {
                                // A later member with a group attribute cannot replace the stored
                                // option; DebugMenuMemberGroup only lowers its order.
                                groupTable[groupName].Option = groupOption;
                            }
                            groupTable[groupName].Member.Add(new DebugMenuMemberMetadata(target, metadataOption));
                        }
                    }
                }
                //グループアイテム項目をtreeに追加
                tree.Member.AddRange(groupTable.Values.ToList());

                //ソート
                tree.Member.Sort((x, y) => (x.Option.order - y.Option.order));
                // Sorts by ascending order at the root and one level below. List.Sort is not
                // stable, so entries with equal order can swap.
                tree.Member.ForEach((a) => {
                    a.Member.Sort((x, y) => (x.Option.order - y.Option.order));
                });
            } else {
                //アトリビュートが無かった場合はSystem.Obejctにあるようなもの以外をすべて出す
                const BindingFlags bindingFlags = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance;

                //属性へのコネクションを見つける
                memberList.AddRange(type.GetFields(bindingFlags));
                // Only public fields and properties are listed here; methods and non-public
                // members are not.
                memberList.AddRange(type.GetProperties(bindingFlags));
                int id = 0;
                foreach (MemberInfo target in memberList) {
                    // Members declared by System.Object are skipped.
                    if (target.DeclaringType == typeof(System.Object)) {
                        //そのクラスのやつだけ
                        continue;
                    }
                    metadataOption = new DebugMenuItemAttributeOption();
                    metadataOption.caption = target.Name;
                    (id++).ToString();
                    // Each member gets its own group, captioned with the member name and at order
                    // 0, and the same option object is passed to both the group and the member.
                    tree.Member.Add(new DebugMenuMemberGroup());
                    tree.Member.Last().Option = metadataOption;
                    tree.Member.Last().Member.Add(new DebugMenuMemberMetadata(target, metadataOption));
                }
            }
            // The non-contract branch returns members in the order reflection supplies them.
            return tree;
        }
    }
}
