/*
 * Lists the result codes for adding a mate, with implicit int values 0 to 6. The TypeIdentifier
 * scope and name tie this enum to the type library's enum. Success is 1, while 0 is
 * swAddMateError_ErrorUknown.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("379F8727-E2AC-4B2F-8BA7-0FEB4737EF21")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swAddMateError_e")]
    public enum swAddMateError_e
    {
        swAddMateError_ErrorUknown,
        swAddMateError_NoError,
        swAddMateError_IncorrectMateType,
        swAddMateError_IncorrectAlignment,
        swAddMateError_IncorrectSelections,
        swAddMateError_OverDefinedAssembly,
        swAddMateError_IncorrectGearRatios
    }
}
