/*
 * Lists the value kinds a custom property can hold; Unknown comes first, so it is the default
 * value.
 */
using System;

namespace Zenledex.Core.Enums
{
    public enum CustomPropertyType
    {
        Unknown,
        Number,
        Double,
        YesNo,
        Text,
        Date
    }
}
