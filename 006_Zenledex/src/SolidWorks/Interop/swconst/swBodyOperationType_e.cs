/*
 * Lists body operation codes 15901, 15902 and 15903. A zero or default value of this enum matches
 * none of them.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("954901E1-3811-423B-81BF-55792F42DD96")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swBodyOperationType_e")]
    public enum swBodyOperationType_e
    {
        SWBODYINTERSECT = 15901,
        SWBODYCUT = 15902,
        SWBODYADD = 15903
    }
}
