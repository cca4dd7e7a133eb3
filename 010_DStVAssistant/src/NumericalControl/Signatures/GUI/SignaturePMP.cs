/*
 * Builds a property page with one selection group whose box accepts only sketches; the page's
 * events go to a SignaturePMPHandler created with this page, which receives the chosen sketch
 * through OnSubmitSelection.
 */
using DStVAssistant.NumericalControl.Signatures.Resources;
using Zenledex.Core.PmpClasses;
using SolidWorks.Interop.swconst;

namespace DStVAssistant.NumericalControl.Signatures.GUI
{
    public partial class SignaturePMP : PmpBase
    {
        public SignaturePMP()
        {
            CreatePage(ResSignatures.pageTitle, new SignaturePMPHandler(this), false, true);

            selectionGroup = AddGroup(SelectionGroupID, ResSignatures.selectionGroupCaption, false);
            sketchSelectionBox = selectionGroup.AddSelectionbox(SketchSelectionBoxID, ResSignatures.sketchSelectionBoxHint, SketchSelectionMark, Align.Center, false, true);
            sketchSelectionBox.SetSelectionFilter(swSelectType_e.swSelSKETCHES);
        }
    }
}
