/*
 * Lists dimension parameter types. Unknown is -1, so the implicit members run from 0 to 2, and the
 * default 0 is DoubleLinear.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("C03FA98B-2F9D-4F98-BFDE-6ACFB170056D")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swDimensionParamType_e")]
    public enum swDimensionParamType_e
    {
        swDimensionParamTypeUnknown = -1,
        swDimensionParamTypeDoubleLinear,
        swDimensionParamTypeDoubleAngular,
        swDimensionParamTypeInteger
    }
}
