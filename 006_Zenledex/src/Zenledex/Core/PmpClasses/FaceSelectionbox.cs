/*
 * Specialises the selection box to faces. The filter allows only faces and a face icon is shown,
 * and reads of the first or all selections go to the selection manager filtered by this box's
 * mark.
 */
using System.Collections.Generic;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.PmpClasses
{
    public class FaceSelectionbox : Selectionbox
    {
        internal FaceSelectionbox(PropertyManagerPageGroup group, int id, string caption, int mark, Align align, bool smallGapAbove, bool isSingleSelection) : base(group, id, caption, mark, align, smallGapAbove, isSingleSelection)
        {
            SetSelectionFilter(swSelectType_e.swSelFACES);
            // The result of setting the icon is not checked here, so a failure does not stop
            // construction.
            SetPictureLabel(swControlBitmapLabelType_e.swBitmapLabel_SelectFace);
        }

        public Face GetFirstSelection()
        {
            // Position 1 picks the first face that carries Mark.
            return SelectionManager.GetSelectedFace(1, Mark);
            
        }

        public IEnumerable<Face> GetAllSelections()
        {
            return SelectionManager.GetSelectedFaces(Mark);
        }
    }

}
