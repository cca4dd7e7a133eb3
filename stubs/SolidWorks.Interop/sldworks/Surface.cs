// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    /// <summary>
    /// Lacks the interop's ComImport and Guid attributes, so live COM surfaces cannot cast to it.
    /// </summary>
    public interface ISurface
    {
        dynamic ConeParams2 { get; }
        Body2 CreateTrimmedSheet5(Curve[] p1, bool p2, double p3);
        dynamic CylinderParams { get; }
        double[] Evaluate(double p1, double p2, int p3, int p4);
        dynamic EvaluateAtPoint(params object[] args);
        dynamic GetProjectedPointOn(object p1, object p2);
        bool IntersectCurve2(object p1, object p2, ref object p3, ref object p4, ref object p5);
        bool IsCone();
        bool IsCylinder();
        dynamic IsParametric();
        bool IsPlane();
        bool IsSphere();
        bool IsTorus();
        double[] PlaneParams { get; }
        dynamic ReverseEvaluate(params object[] args);
        dynamic SphereParams { get; }
        dynamic TorusParams { get; }
    }

    public interface Surface : ISurface { }
}
