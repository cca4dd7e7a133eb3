// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IPropertyManagerPageBitmapButton
    {
        bool Checked { get; set; }
        bool IsCheckable { get; set; }
        bool SetBitmapsByName3(object p1, object p2);
    }

    public interface PropertyManagerPageBitmapButton : IPropertyManagerPageBitmapButton, PropertyManagerPageControl { }
}
