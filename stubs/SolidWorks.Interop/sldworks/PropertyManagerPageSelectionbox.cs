// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IPropertyManagerPageSelectionbox
    {
        bool AllowSelectInMultipleBoxes { get; set; }
        short Height { get; set; }
        int ItemCount { get; }
        int Mark { get; set; }
        bool SetSelectionColor(bool p1, int p2);
        void SetSelectionFilters(object p1);
        void SetSelectionFocus();
        bool SingleEntityOnly { get; set; }
        int this[int index] { get; }
    }

    public interface PropertyManagerPageSelectionbox : IPropertyManagerPageSelectionbox, PropertyManagerPageControl { }
}
