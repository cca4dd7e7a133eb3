// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ISketchParabola
    {
        dynamic GetApexPoint2();
        dynamic GetEndPoint2();
        dynamic GetFocalPoint2();
        dynamic GetStartPoint2();
        dynamic SetPoints(object p1, object p2, object p3, object p4, object p5, object p6, object p7, object p8, object p9, object p10, object p11, object p12);
    }

    public interface SketchParabola : ISketchParabola { }
}
