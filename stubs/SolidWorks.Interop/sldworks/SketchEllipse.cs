// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ISketchEllipse
    {
        dynamic GetCenterPoint2();
        dynamic GetEndPoint2();
        dynamic GetMajorPoint2();
        dynamic GetMinorPoint2();
        dynamic GetRotationDir();
        dynamic GetStartPoint2();
    }

    public interface SketchEllipse : ISketchEllipse { }
}
