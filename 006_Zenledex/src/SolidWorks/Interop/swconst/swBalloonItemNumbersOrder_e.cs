/*
 * Lists balloon item-number orders with explicit values 1, 2 and 4. The values 0 and 3 name no
 * member, and no Flags attribute marks these values as combinable.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("C621FA4E-D7E8-4F55-9E88-7C9F3451405B")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swBalloonItemNumbersOrder_e")]
    public enum swBalloonItemNumbersOrder_e
    {
        swBalloonItemNumbers_DoNotChangeItemNumbers = 1,
        swBalloonItemNumbers_FollowAssemblyOrder = 2,
        swBalloonItemNumbers_OrderSequentially = 4
    }
}
