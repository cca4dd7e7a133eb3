// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IPropertyManagerPageGroup
    {
        dynamic AddControl2(int p1, short p2, string p3, short p4, int p5, string p6);
        string Caption { get; set; }
        bool Checked { get; set; }
        bool Expanded { get; set; }
        bool Visible { get; set; }
    }

    public interface PropertyManagerPageGroup : IPropertyManagerPageGroup { }
}
