/*
 * Lists display state options from swThisDisplayState at 1 to swSpecifyDisplayState at 3; 0 is not
 * a member.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("32585007-C313-4B94-BB75-5A0AF632774E")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swDisplayStateOpts_e")]
    public enum swDisplayStateOpts_e
    {
        swThisDisplayState = 1,
        swAllDisplayState,
        swSpecifyDisplayState
    }
}
