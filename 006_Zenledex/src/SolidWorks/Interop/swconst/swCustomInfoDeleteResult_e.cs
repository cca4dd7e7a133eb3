/*
 * Lists custom-property delete results numbered 0 to 2; only swCustomInfoDeleteResult_OK is 0.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("96C0F8D2-A9C6-4E39-A15B-DE3A922A3755")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swCustomInfoDeleteResult_e")]
    public enum swCustomInfoDeleteResult_e
    {
        swCustomInfoDeleteResult_OK,
        swCustomInfoDeleteResult_NotPresent,
        swCustomInfoDeleteResult_LinkedProp
    }
}
