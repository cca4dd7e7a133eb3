/*
 * Lists angle units as 0 to 3, from swDEGREES at 0 to swRADIANS at 3.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("14CC3C0B-DBBF-4756-9BD2-31472E9C22AC")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swAngleUnit_e")]
    public enum swAngleUnit_e
    {
        swDEGREES,
        swDEG_MIN,
        swDEG_MIN_SEC,
        swRADIANS
    }
}
