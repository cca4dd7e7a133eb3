// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ISketchContour
    {
        dynamic GetEdges();
        dynamic GetEdgesCount();
        object[] GetSketchSegments();
        dynamic IsClosed();
        bool Select2(bool p1, object p2);
    }

    public interface SketchContour : ISketchContour { }
}
