/*
 * Specialises the selection box to components. Its constructor limits picking to components and
 * sets a component icon, and the getters read the selections tagged with this box's mark from the
 * selection manager.
 */
using System;
using System.Collections.Generic;
using Zenledex.Core.Wrapper;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.PmpClasses
{
    public class ComponentSelectionbox : Selectionbox
    {
        internal ComponentSelectionbox(PropertyManagerPageGroup group, int id, string caption, int mark, Align align, bool smallGapAbove, bool isSingleSelection)
            : base(group, id, caption, mark, align, smallGapAbove, isSingleSelection)
        {
            SetSelectionFilter(swSelectType_e.swSelCOMPONENTS);
            // A failed icon set is treated as fatal, so a box that cannot show its picture is
            // never returned.
            if (!SetPictureLabel(swControlBitmapLabelType_e.swBitmapLabel_SelectComponent))
                throw new Exception("Could not set control bitmap.");
        }

        public Component GetFirstSelection()
        {
            // Index 1 picks the first selected item that carries this box's mark.
            return SelectionManager.GetSelectedComponent(1, Mark);
        }

        public IEnumerable<Component> GetAllSelections()
        {
            return SelectionManager.GetSelectedComponents(Mark);
        }
    }
}
