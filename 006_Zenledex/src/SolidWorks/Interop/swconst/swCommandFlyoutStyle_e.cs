/*
 * Lists command flyout styles numbered 0 to 2, with swCommandFlyoutStyle_Simple as the default
 * value 0.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("B33A8523-7EFD-4B8C-AD0D-4BA9EB8B9F21")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swCommandFlyoutStyle_e")]
    public enum swCommandFlyoutStyle_e
    {
        swCommandFlyoutStyle_Simple,
        swCommandFlyoutStyle_Favorite,
        swCommandFlyoutStyle_LastUsed
    }
}
