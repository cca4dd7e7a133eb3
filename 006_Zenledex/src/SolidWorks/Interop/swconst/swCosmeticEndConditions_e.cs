/*
 * Lists cosmetic end conditions numbered 0 to 3. Blind is the default 0, and
 * swEndConditionBlind2Dia is 3.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("E27BAD3B-4545-4F94-853A-3706F583387A")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swCosmeticEndConditions_e")]
    public enum swCosmeticEndConditions_e
    {
        swEndConditionBlind,
        swEndConditionBlindUptoNext,
        swEndConditionThrough,
        swEndConditionBlind2Dia
    }
}
