/*
 * Lists balloon fit modes numbered 0 to 6. swBF_1Char through swBF_5Chars have values equal to
 * their character counts.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("1D47F505-0A54-421D-818C-D607DC1D9B11")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swBalloonFit_e")]
    public enum swBalloonFit_e
    {
        swBF_Tightest,
        swBF_1Char,
        swBF_2Chars,
        swBF_3Chars,
        swBF_4Chars,
        swBF_5Chars,
        swBF_UserDef
    }
}
