// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IPropertyManagerPageControl
    {
        int BackgroundColor { get; set; }
        bool Enabled { get; set; }
        short Left { get; set; }
        bool SetStandardPictureLabel(int p1);
        void ShowBubbleTooltip(string p1, string p2, string p3);
        int TextColor { get; set; }
        bool Visible { get; set; }
        short Width { get; set; }
    }

    public interface PropertyManagerPageControl : IPropertyManagerPageControl { }
}
