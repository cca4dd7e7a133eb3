/*
 * Lists balloon text sources. The first four take implicit values 0 to 3, and the rest take
 * explicit values 4 to 12 that continue the same sequence.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("59C9BD29-0276-43DE-82E5-20011CAE34F9")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swBalloonTextContent_e")]
    public enum swBalloonTextContent_e
    {
        swBalloonTextCustom,
        swBalloonTextItemNumber,
        swBalloonTextQuantity,
        swBalloonTextCustomProperties,
        /// <summary>
        /// The explicit 4 equals what implicit numbering would give, so every member stays exactly
        /// one above the member before it.
        /// </summary>
        swBalloonTextComponentReference = 4,
        swBalloonTextSpoolReference = 5,
        swBalloonTextPartNumberBOM = 6,
        swBalloonTextFileName = 7,
        swBalloonTextCutlistProperties = 8,
        swBalloonTextViewSheet = 9,
        swBalloonTextViewSheetWithLabel = 10,
        swBalloonTextViewZone = 11,
        swBalloonTextViewViewLetter = 12
    }
}
