// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IPropertyManagerPageLabel
    {
        string Caption { get; set; }
        bool this[short start, short end] { get; set; }
    }

    public interface PropertyManagerPageLabel : IPropertyManagerPageLabel, PropertyManagerPageControl { }
}
