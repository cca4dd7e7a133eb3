/*
 * Uses reflection to list a type's public constants and read the values of the int ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenledex.Core
{
    public static class TypeUtil
    {
        public static IEnumerable<FieldInfo> GetConstFields(Type type)
        {
            // IsLiteral without IsInitOnly keeps const fields, not static readonly ones;
            // FlattenHierarchy adds inherited public constants.
            return type.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
                .Where(fi => fi.IsLiteral && !fi.IsInitOnly);
        }

        public static IEnumerable<int> GetConstNumberValues(Type type)
        {
            return GetConstFields(type).Where(fi => fi.FieldType == typeof(int))
                .Select(fi=>(int)fi.GetRawConstantValue());
        }

    }
}
