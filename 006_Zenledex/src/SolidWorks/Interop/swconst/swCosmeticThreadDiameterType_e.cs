/*
 * Lists cosmetic thread diameter types from conical offset at 1 to minor diameter at 3; 0 is not a
 * member.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("0AB68F04-3871-49CD-AD03-FEACB6392EEA")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swCosmeticThreadDiameterType_e")]
    public enum swCosmeticThreadDiameterType_e
    {
        swCosmeticThread_ConicalOffset = 1,
        swCosmeticThread_MajorDiameter,
        swCosmeticThread_MinorDiameter
    }
}
