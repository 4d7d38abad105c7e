/*
 * Sorts a reflected type into a DebugMenuItemCategory. Generic List<> and Dictionary<,> are tested
 * first. Arrays, enums and non-string IEnumerable types are tested only for non-generic types.
 * Remaining classes count as Class and everything else as Value. Examples: int[] gives Array,
 * ArrayList gives Enumerable, HashSet<int> gives Class, string and int? give Value.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Qualalin.Game.DebugMenu {

    public static class DebugMenuUtil {

        public static DebugMenuItemCategory GetItemCategory(Type type) {
            if (type.IsGenericType) {
                var genericDefine = type.GetGenericTypeDefinition();
                if (genericDefine == typeof(List<>)) {
                    return DebugMenuItemCategory.List;
                }
                if (genericDefine == typeof(Dictionary<,>)) {
                    return DebugMenuItemCategory.Dictionary;
                }
            } else {
                if (type.IsArray) {
                    return DebugMenuItemCategory.Array;
                }
                if (type.IsEnum) {
                    return DebugMenuItemCategory.Enum;
                }
                if (typeof(IEnumerable).IsAssignableFrom(type) && type != typeof(string)) {
                    return DebugMenuItemCategory.Enumerable;
                }
            }
            // string is excluded here too, so it falls through to Value despite being a class.
            if (type.IsClass && type != typeof(string)) {
                return DebugMenuItemCategory.Class;
            }
            return DebugMenuItemCategory.Value;
        }

    }
}
