// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IPropertyManagerPageTextbox
    {
        short Height { get; set; }
        int Style { get; set; }
        string Text { get; set; }
    }

    public interface PropertyManagerPageTextbox : IPropertyManagerPageTextbox, PropertyManagerPageControl { }
}
