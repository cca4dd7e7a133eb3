/*
 * Wraps a PropertyManager bitmap button, which may be a plain push button or a checkable toggle.
 * The constructor picks the control type from isCheckable and adds it to the group. The Checked
 * and IsCheckable properties and the image setter read and write straight through the kept
 * interface, and GetControl exposes it to the base class.
 */
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.PmpClasses
{
    public class BitmapButton : Control
    {
        internal readonly PropertyManagerPageBitmapButton bitmapButton;

        public bool Checked
        {
            get => bitmapButton.Checked;
            set => bitmapButton.Checked = value;
        }
        public bool IsCheckable
        {
            get => bitmapButton.IsCheckable;
            set => bitmapButton.IsCheckable = value;
        }

        internal BitmapButton( PropertyManagerPageGroup group, int id, string caption, string hint, Align align, bool smallGapAbove, bool isCheckable) : base(id)
        {
            const int controlType = (int) swPropertyManagerPageControlType_e.swControlType_BitmapButton;
            const int controlTypeCheckable = (int) swPropertyManagerPageControlType_e.swControlType_CheckableBitmapButton;

            var type = isCheckable ? controlTypeCheckable : controlType;

            bitmapButton = group.AddControl2(id, (short) type, caption, (short) align, CreateDefaultOptions(smallGapAbove), hint);
        }

        protected override PropertyManagerPageControl GetControl()
        {
            return (PropertyManagerPageControl) bitmapButton;
        }

        /// <summary>
        /// Both arrays are handed on unchanged to SetBitmapsByName3, and its success flag is
        /// returned.
        /// </summary>
        public bool SetBitmapsByName( string[] imageList, string[] maskImageList )
        {
            return bitmapButton.SetBitmapsByName3(imageList,maskImageList);

        }
    }
}
