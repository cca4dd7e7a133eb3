/*
 * Adds a button with the given caption and tooltip hint to a page group and exposes its caption.
 * GetControl hands the base class the same object viewed as a general page control.
 */
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.PmpClasses
{
    public class Button : Control
    {
        internal readonly PropertyManagerPageButton button;

        internal Button(PropertyManagerPageGroup group, int id, string caption, string hint, Align align, bool smallGapAbove) : base(id)
        {
            // AddControl2 returns an untyped object, so it is cast to the button interface before
            // being stored.
            button = (PropertyManagerPageButton)group.AddControl2(
                id,
                (short)swPropertyManagerPageControlType_e.swControlType_Button,
                caption,
                (short)align,
                CreateDefaultOptions(smallGapAbove),
                hint);
        }

        protected override PropertyManagerPageControl GetControl() => (PropertyManagerPageControl)button;

        public string Caption { get => button.Caption; set => button.Caption = value; }
    }
}
