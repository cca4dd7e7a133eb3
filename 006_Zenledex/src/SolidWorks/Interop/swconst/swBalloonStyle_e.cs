/*
 * Lists balloon border styles numbered implicitly 0 to 20, with swBS_None as the default 0.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("9954D56E-85B5-485C-A98B-99834E71B1FA")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swBalloonStyle_e")]
    public enum swBalloonStyle_e
    {
        swBS_None,
        swBS_Circular,
        swBS_Triangle,
        swBS_Hexagon,
        swBS_Box,
        swBS_Diamond,
        swBS_Pentagon,
        swBS_SplitCirc,
        swBS_FlagPentagon,
        swBS_FlagTriangle,
        swBS_Underline,
        swBS_Square,
        swBS_SCircle,
        swBS_Inspection,
        swBS_ArcBracket,
        swBS_RectBracket,
        swBS_ArclenSym,
        swBS_FixedSym,
        swBS_DoubleArrow,
        swBS_SplitSquare,
        /// <summary>
        /// swBS_Verbose is 20. Inserting a member above it would shift this value and every earlier
        /// implicit one after the insertion point.
        /// </summary>
        swBS_Verbose
    }
}
