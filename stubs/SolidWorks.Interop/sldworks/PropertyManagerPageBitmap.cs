// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IPropertyManagerPageBitmap
    {
        bool SetBitmapByName(string p1, string p2);
        bool SetStandardBitmap(int p1);
    }

    public interface PropertyManagerPageBitmap : IPropertyManagerPageBitmap, PropertyManagerPageControl { }
}
