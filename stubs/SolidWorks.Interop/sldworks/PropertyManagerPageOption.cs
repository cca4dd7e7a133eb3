// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IPropertyManagerPageOption
    {
        string Caption { get; set; }
        bool Checked { get; set; }
        int Style { get; set; }
    }

    public interface PropertyManagerPageOption : IPropertyManagerPageOption, PropertyManagerPageControl { }
}
