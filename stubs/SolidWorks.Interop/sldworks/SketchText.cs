// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ISketchText
    {
        dynamic GetCoordinates();
        dynamic GetEdges();
        dynamic GetTextFormat();
        dynamic SetCoordinates(object p1, object p2, object p3);
        dynamic Text { get; set; }
    }

    public interface SketchText : ISketchText { }
}
