/*
 * Lists dimension alignment choices with implicit int values 0 to 7, so
 * swAlignDimensionType_Stagger is 3. The numbers follow declaration order, so reordering members
 * changes the ints passed across COM.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("B68DBEC3-EF75-4E13-BC2C-31D7F57390D2")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swAlignDimensionType_e")]
    public enum swAlignDimensionType_e
    {
        swAlignDimensionType_AutoArrange,
        swAlignDimensionType_SpaceEvenly,
        swAlignDimensionType_Colinear,
        swAlignDimensionType_Stagger,
        swAlignDimensionType_TopAlignText,
        swAlignDimensionType_BottomAlignText,
        swAlignDimensionType_LeftAlignText,
        swAlignDimensionType_RightAligntext
    }
}
