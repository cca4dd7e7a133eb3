/*
 * Lists visibility states: hidden is 0, visible is 1 and unknown is -1, so a default value reads
 * as hidden.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("A274A28B-0B8A-435C-8861-809BB73A8BE3")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swComponentVisibilityState_e")]
    public enum swComponentVisibilityState_e
    {
        swComponentHidden,
        swComponentVisible,
        swComponentUnknown = -1
    }
}
