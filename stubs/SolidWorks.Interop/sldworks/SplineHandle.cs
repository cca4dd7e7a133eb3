// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    /// <summary>
    /// Lacks the interop's ComImport and Guid, so live COM handles cannot cast here.
    /// </summary>
    public interface ISplineHandle
    {
        dynamic Curvature { get; set; }
        dynamic CurvatureControlled { get; set; }
        dynamic Editable { get; set; }
        dynamic Parameter { get; }
        dynamic RadiusOfCurvature { get; set; }
        dynamic Reset();
        dynamic Select(object p1);
        dynamic SplinePointNumber { get; }
        dynamic TangentDriving { get; set; }
        dynamic TangentPolarDirection { get; set; }
        dynamic TangentRadialDirection { get; set; }
        double this[int index] { get; set; }
        dynamic X { get; set; }
        dynamic Y { get; set; }
        dynamic Z { get; set; }
    }

    public interface SplineHandle : ISplineHandle { }
}
