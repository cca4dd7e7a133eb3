// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ISketchPoint
    {
        dynamic GetID();
        dynamic GetRelations();
        Sketch GetSketch();
        bool Select4(bool p1, object p2);
        dynamic SetCoords(object p1, object p2, object p3);
        dynamic X { get; set; }
        dynamic Y { get; set; }
        dynamic Z { get; set; }
    }

    public interface SketchPoint : ISketchPoint { }
}
