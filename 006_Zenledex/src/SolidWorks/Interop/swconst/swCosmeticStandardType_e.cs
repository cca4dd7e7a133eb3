/*
 * Lists thread standards numbered implicitly 0 to 16, from swStandardType_StandardAnsiInch at 0 to
 * swStandardType_StandardAS at 16.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("F101DB9F-358D-4F50-AC4E-44C50ABD063E")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swCosmeticStandardType_e")]
    public enum swCosmeticStandardType_e
    {
        swStandardType_StandardAnsiInch,
        swStandardType_StandardAnsiMetric,
        swStandardType_StandardBSI,
        swStandardType_StandardDME,
        swStandardType_StandardDIN,
        swStandardType_StandardHascoMetric,
        swStandardType_StandardHelicoilInch,
        swStandardType_StandardHelicoilMetric,
        swStandardType_StandardISO,
        swStandardType_StandardJIS,
        swStandardType_StandardPCS,
        swStandardType_StandardProgressive,
        swStandardType_StandardSuperior,
        swStandardType_StandardGB,
        swStandardType_StandardKS,
        swStandardType_StandardIS,
        swStandardType_StandardAS,
        /// <summary>
        /// This member is set to -2, outside the sequence. The value -1 names no member, and the
        /// default 0 is StandardAnsiInch, not none.
        /// </summary>
        swStandardType_StandardNone = -2
    }
}
