// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ISketchArc
    {
        SketchPoint GetCenterPoint2();
        SketchPoint GetEndPoint2();
        double[] GetNormalVector();
        dynamic GetRadius();
        int GetRotationDir();
        SketchPoint GetStartPoint2();
        dynamic IsCircle();
        dynamic SetRadius(object p1);
    }

    public interface SketchArc : ISketchArc { }
}
