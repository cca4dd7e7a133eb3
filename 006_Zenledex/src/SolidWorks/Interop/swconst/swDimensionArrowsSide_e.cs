/*
 * Lists dimension arrow placements numbered 0 to 3, with inside as the default 0 and
 * follow-document last at 3.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("DF21BDD5-5FAE-4B1A-AA68-C280FA66D1E1")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swDimensionArrowsSide_e")]
    public enum swDimensionArrowsSide_e
    {
        swDimArrowsInside,
        swDimArrowsOutside,
        swDimArrowsSmart,
        swDimArrowsFollowDoc
    }
}
