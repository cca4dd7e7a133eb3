/*
 * Adds a checkbox to a page group and passes its caption and checked state straight through to the
 * native checkbox. GetControl gives the base class the same object viewed as a general control, so
 * shared base behaviour can act on it.
 */
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.PmpClasses
{
    public class Checkbox : Control
    {
        internal readonly PropertyManagerPageCheckbox checkbox;

        internal Checkbox(PropertyManagerPageGroup group, int id, string caption, string hint, Align align, bool smallGapAbove) : base(id)
        {
            // Creation options come from the base helper, which takes the smallGapAbove flag, and
            // hint becomes the control's tooltip text.
            checkbox = (PropertyManagerPageCheckbox)group.AddControl2(
                id,
                (short)swPropertyManagerPageControlType_e.swControlType_Checkbox,
                caption,
                (short)align,
                CreateDefaultOptions(smallGapAbove),
                hint);
        }

        protected override PropertyManagerPageControl GetControl()
        {
            return (PropertyManagerPageControl)checkbox;
        }

        public string Caption { get => checkbox.Caption; set => checkbox.Caption = value; }

        public bool Checked { get => checkbox.Checked; set => checkbox.Checked = value; }
    }
}
