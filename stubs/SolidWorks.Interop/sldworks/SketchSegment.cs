// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ISketchSegment
    {
        dynamic ConstructionGeometry { get; set; }
        dynamic GetConstraints();
        dynamic GetCurve();
        dynamic GetLength();
        dynamic GetName();
        dynamic GetSketch();
        dynamic GetSketchPaths();
        bool Select4(bool p1, object p2);
        dynamic Status { get; }
        new int GetType();
    }

    public interface SketchSegment : ISketchSegment { }
}
