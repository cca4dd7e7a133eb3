/*
 * Unit system codes for CGS, MKS, IPS, custom and MMGS, starting at 1.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("1324516B-0B61-4A22-8583-EBA3390474C4"), TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swUnitSystem_e")]
    public enum swUnitSystem_e
    {
        swUnitSystem_CGS = 1,
        /// <summary>
        /// Implicit numbering gives MKS 2, IPS 3, Custom 4 and MMGS 5.
        /// </summary>
        swUnitSystem_MKS,
        swUnitSystem_IPS,
        swUnitSystem_Custom,
        swUnitSystem_MMGS
    }
}
