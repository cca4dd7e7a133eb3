/*
 * Lists dimension types numbered implicitly 0 to 13, with swDimensionTypeUnknown as the default 0
 * and swScalarDimension last at 13.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("F69AD815-224C-4478-BB91-C90F70F596CA")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swDimensionType_e")]
    public enum swDimensionType_e
    {
        swDimensionTypeUnknown,
        swOrdinateDimension,
        swLinearDimension,
        swAngularDimension,
        swArcLengthDimension,
        swRadialDimension,
        swDiameterDimension,
        /// <summary>
        /// HorOrdinate and VertOrdinate are 7 and 8, separate from swOrdinateDimension at 1.
        /// HorLinear and VertLinear are likewise 11 and 12, apart from swLinearDimension at 2.
        /// </summary>
        swHorOrdinateDimension,
        swVertOrdinateDimension,
        swZAxisDimension,
        swChamferDimension,
        swHorLinearDimension,
        swVertLinearDimension,
        swScalarDimension
    }
}
