// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IPropertyManagerPageCombobox
    {
        void AddItems(string[] p1);
        void Clear();
        short CurrentSelection { get; set; }
        short DeleteItem(short p1);
        string EditText { get; set; }
        short InsertItem(short p1, string p2);
        int Style { get; set; }
        string this[short index] { get; }
    }

    public interface PropertyManagerPageCombobox : IPropertyManagerPageCombobox, PropertyManagerPageControl { }
}
