/*
 * Lists cosmetic thread application types numbered 0 to 2, with blind as the default 0.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("2BB47770-EB08-4530-A72E-2A620AF93E95")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swCosmeticThreadType_e")]
    public enum swCosmeticThreadType_e
    {
        swApplyCosmeticThread_Blind,
        swApplyCosmeticThread_UpToNext,
        swApplyCosmeticThread_ThroughFeature
    }
}
