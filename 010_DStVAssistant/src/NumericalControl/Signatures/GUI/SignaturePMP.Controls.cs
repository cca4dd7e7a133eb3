/*
 * Declares the signature page's single selection group and its sketch selection box, with their
 * ids and the box's mark.
 */
using Zenledex.Core.PmpClasses;

namespace DStVAssistant.NumericalControl.Signatures.GUI
{
    public partial class SignaturePMP
    {
        private const int SelectionGroupID = 1;
        /// <summary>
        /// SignaturePMPHandler.OnSubmitSelection accepts selections of this id only.
        /// </summary>
        private const int SketchSelectionBoxID = 100;
        /// <summary>
        /// Mark 1 tags what is picked in the sketch box.
        /// </summary>
        private const int SketchSelectionMark = 1;

        private readonly Group selectionGroup;
        private readonly Selectionbox sketchSelectionBox;
    }
}
