/*
 * Lists balloon layout types counting up from 1, so Square is 1 and Left is 6. The default 0 names
 * no member.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("C671D1E2-BDDF-4679-A146-CB10F71795AF")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swBalloonLayoutType_e")]
    public enum swBalloonLayoutType_e
    {
        swDetailingBalloonLayout_Square = 1,
        swDetailingBalloonLayout_Circle,
        swDetailingBalloonLayout_Top,
        swDetailingBalloonLayout_Bottom,
        swDetailingBalloonLayout_Right,
        swDetailingBalloonLayout_Left
    }
}
