/*
 * Lists body types with swAllBodies at -1, so the implicit members run from swSolidBody at 0 to
 * swEmptyBody at 5.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("B0EE039B-BCA7-4EC7-8733-B70359940F67")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swBodyType_e")]
    public enum swBodyType_e
    {
        swAllBodies = -1,
        swSolidBody,
        swSheetBody,
        swWireBody,
        swMinimumBody,
        swGeneralBody,
        swEmptyBody
    }
}
