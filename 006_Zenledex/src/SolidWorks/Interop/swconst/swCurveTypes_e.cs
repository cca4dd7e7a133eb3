/*
 * Lists curve type codes from 3001 to 3009. The value 3007 has no member, so CONSTPARAM_TYPE is
 * 3008, and a default 0 matches nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("C874EA3D-349C-45C3-907D-8D11D7160FEE")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swCurveTypes_e")]
    public enum swCurveTypes_e
    {
        LINE_TYPE = 3001,
        CIRCLE_TYPE = 3002,
        ELLIPSE_TYPE = 3003,
        INTERSECTION_TYPE = 3004,
        BCURVE_TYPE = 3005,
        SPCURVE_TYPE = 3006,
        CONSTPARAM_TYPE = 3008,
        TRIMMED_TYPE = 3009
    }
}
