/*
 * Wraps a bitmap control on a SolidWorks PropertyManager page. The constructor adds the control to
 * the given group through AddControl2 and keeps the returned interface, which GetControl hands to
 * the base class and the two setters forward to.
 */
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.PmpClasses
{
    public class Bitmap : Control
    {
        internal readonly PropertyManagerPageBitmap bitmap;

        internal Bitmap( PropertyManagerPageGroup group, int id, string caption, string hint, Align align, bool smallGapAbove) : base(id)
        {
            const int controlType = (int) swPropertyManagerPageControlType_e.swControlType_Bitmap;

            bitmap = (PropertyManagerPageBitmap) group.AddControl2(id, controlType, caption, (short) align, CreateDefaultOptions(smallGapAbove), hint);
        }

        protected override PropertyManagerPageControl GetControl()
        {
            return (PropertyManagerPageControl) bitmap;
        }

        public bool SetBitmapByName( string colorBitmapPath, string maskBitmapPath )
        {
            return bitmap.SetBitmapByName(colorBitmapPath,maskBitmapPath);
        }
        /// <summary>
        /// Passes the enum as its integer value, which is what the interop method takes.
        /// </summary>
        public bool SetStandardBitmap( swBitmapControlStandardTypes_e bitmapType)
        {
            return bitmap.SetStandardBitmap((int) bitmapType);
        }
    }
}
