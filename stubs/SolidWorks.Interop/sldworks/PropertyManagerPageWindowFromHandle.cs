// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IPropertyManagerPageWindowFromHandle
    {
        int Height { get; set; }
        bool SetWindowHandle(int p1);
        bool SetWindowHandlex64(long p1);
    }

    public interface PropertyManagerPageWindowFromHandle : IPropertyManagerPageWindowFromHandle, PropertyManagerPageControl { }
}
