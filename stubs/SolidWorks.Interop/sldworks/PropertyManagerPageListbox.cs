// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IPropertyManagerPageListbox
    {
        void AddItems(string[] p1);
        void Clear();
        short CurrentSelection { get; set; }
        short DeleteItem(short p1);
        short[] GetSelectedItems();
        short GetSelectedItemsCount();
        short Height { get; set; }
        int ItemCount { get; }
        bool SetSelectedItem(short p1, bool p2);
        int Style { get; set; }
        string this[short index] { get; }
    }

    public interface PropertyManagerPageListbox : IPropertyManagerPageListbox, PropertyManagerPageControl { }
}
