/*
 * Lists break-line orientations: horizontal is 1 and vertical follows at 2, while 0 is not a
 * member.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("DA6D92E6-1EEA-423C-A6EE-F3A69176754F")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swBreakLineOrientation_e")]
    public enum swBreakLineOrientation_e
    {
        swBreakLineHorizontal = 1,
        swBreakLineVertical
    }
}
