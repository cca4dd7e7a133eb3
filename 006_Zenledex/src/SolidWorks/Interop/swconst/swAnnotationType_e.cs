/*
 * Lists annotation kinds with explicit values 1 to 19, so a zero or default value of this enum
 * matches no member.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("8D2EBF7E-D1DE-4D59-BCDB-C123C41DA1C8")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swAnnotationType_e")]
    public enum swAnnotationType_e
    {
        /// <summary>
        /// Numbering starts at 1, so Enum.IsDefined reports false for 0.
        /// </summary>
        swCThread = 1,
        swDatumTag = 2,
        swDatumTargetSym = 3,
        swDisplayDimension = 4,
        swGTol = 5,
        swNote = 6,
        swSFSymbol = 7,
        swWeldSymbol = 8,
        swCustomSymbol = 9,
        swDowelSym = 10,
        swLeader = 11,
        swBlock = 12,
        swCenterMarkSym = 13,
        swTableAnnotation = 14,
        swCenterLine = 15,
        swDatumOrigin = 16,
        swWeldBeadSymbol = 17,
        swRevisionCloud = 18,
        swPMIOnly = 19
    }
}
