/*
 * Defines one standard bitmap-control type, swBitmapControl_Volume, at 1; the default 0 matches no
 * member.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("6F2D46E8-1C4A-467B-B768-52CB22ACC1D5")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swBitmapControlStandardTypes_e")]
    public enum swBitmapControlStandardTypes_e
    {
        swBitmapControl_Volume = 1
    }
}
