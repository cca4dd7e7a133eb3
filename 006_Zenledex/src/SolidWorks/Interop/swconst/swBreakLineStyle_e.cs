/*
 * Lists break-line styles from swBreakLine_Straight at 1 up to swBreakLine_Jagged at 5. The
 * default 0 names no member.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("9FF70D80-510A-4D1D-8B39-437712593E03")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swBreakLineStyle_e")]
    public enum swBreakLineStyle_e
    {
        swBreakLine_Straight = 1,
        swBreakLine_ZigZag,
        swBreakLine_Curve,
        swBreakLine_SmallZigZag,
        swBreakLine_Jagged
    }
}
