// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ISplineParamData
    {
        dynamic ControlPointsCount { get; set; }
        dynamic Dimension { get; set; }
        bool GetControlPoints(out object p1);
        bool GetKnotPoints(out object p1);
        dynamic KnotPointsCount { get; }
        dynamic Order { get; set; }
        dynamic Periodic { get; set; }
        dynamic SegmentCount { get; }
        dynamic SetControlPoints(object p1);
        dynamic SetKnotPoints(object p1);
    }

    public interface SplineParamData : ISplineParamData { }
}
