/*
 * Lists blocking states numbered 0 to 8, plus one alias.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("0E920426-39BA-4286-B318-285268F09313")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swBlockingStates_e")]
    public enum swBlockingStates_e
    {
        swNoBlock,
        swFullBlock,
        swModifyBlock,
        swPartialModifyBlock,
        swEditorBlock,
        swEditSketchBlock,
        swSystemBlock,
        swViewOnlyBlock,
        swEditSketchAllowExitBlock,
        /// <summary>
        /// This is an alias of swNoBlock, so both names are 0, and ToString on 0 may print either
        /// name.
        /// </summary>
        swBlockingStates_None = swNoBlock
    }
}
