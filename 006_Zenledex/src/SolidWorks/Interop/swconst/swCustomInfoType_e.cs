/*
 * Lists custom-property types with sparse, unordered explicit values: unknown is 0, followed by
 * 30, 64, 3, 5 and 11. No value can be worked out from a member's position.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("0C9C7225-2AAC-41B3-8631-E3A1704AE71D")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swCustomInfoType_e")]
    public enum swCustomInfoType_e
    {
        swCustomInfoUnknown,
        swCustomInfoText = 30,
        swCustomInfoDate = 64,
        swCustomInfoNumber = 3,
        swCustomInfoDouble = 5,
        swCustomInfoYesOrNo = 11
    }
}
