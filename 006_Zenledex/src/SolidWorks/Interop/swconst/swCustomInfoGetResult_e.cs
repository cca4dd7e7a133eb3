/*
 * Lists custom-property get results whose values differ from their declaration order: CachedValue
 * is 0, NotPresent is 1 and ResolvedValue is 2.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("55A446F8-FA41-4B62-85E6-C174667B6C67")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swCustomInfoGetResult_e")]
    public enum swCustomInfoGetResult_e
    {
        swCustomInfoGetResult_CachedValue,
        swCustomInfoGetResult_ResolvedValue = 2,
        swCustomInfoGetResult_NotPresent = 1
    }
}
