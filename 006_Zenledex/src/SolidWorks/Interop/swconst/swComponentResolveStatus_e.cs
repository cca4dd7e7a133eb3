/*
 * Lists component resolve outcomes numbered 0 to 3. swResolveOk is 0, so any nonzero value is not
 * an OK result.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("E1A295CC-A16D-4C95-927D-B6B8A02197A1")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swComponentResolveStatus_e")]
    public enum swComponentResolveStatus_e
    {
        swResolveOk,
        swResolveAbortedByUser,
        swResolveNotPerformed,
        swResolveError
    }
}
