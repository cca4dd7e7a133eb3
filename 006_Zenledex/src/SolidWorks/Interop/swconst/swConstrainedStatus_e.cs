/*
 * Lists constrained statuses from swUnknownConstraint at 1 to swAutosolveOff at 7. The default 0
 * names no status.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("CCB930F4-D194-4C29-BD6A-E2FCE43DFF8A")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swConstrainedStatus_e")]
    public enum swConstrainedStatus_e
    {
        swUnknownConstraint = 1,
        swUnderConstrained,
        swFullyConstrained,
        swOverConstrained,
        swNoSolution,
        swInvalidSolution,
        swAutosolveOff
    }
}
