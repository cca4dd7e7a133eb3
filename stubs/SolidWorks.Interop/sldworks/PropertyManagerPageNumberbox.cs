// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IPropertyManagerPageNumberbox
    {
        int DisplayedUnit { get; set; }
        bool SetRange2(int p1, double p2, double p3, bool p4, double p5, double p6, double p7);
        double Value { get; set; }
    }

    public interface PropertyManagerPageNumberbox : IPropertyManagerPageNumberbox, PropertyManagerPageControl { }
}
