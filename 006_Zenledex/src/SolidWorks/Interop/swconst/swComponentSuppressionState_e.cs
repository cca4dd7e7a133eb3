/*
 * Lists component suppression states numbered 0 to 5. swComponentSuppressed is 0, so an
 * uninitialized field of this type reads as suppressed.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("C7044F4E-27E1-4095-B6A5-35682477B8C8")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swComponentSuppressionState_e")]
    public enum swComponentSuppressionState_e
    {
        swComponentSuppressed,
        swComponentLightweight,
        swComponentFullyResolved,
        swComponentResolved,
        swComponentFullyLightweight,
        swComponentInternalIdMismatch
    }
}
