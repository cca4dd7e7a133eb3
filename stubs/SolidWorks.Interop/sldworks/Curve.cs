// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ICurve
    {
        dynamic ApplyTransform(object p1);
        dynamic CircleParams { get; }
        dynamic Copy();
        dynamic CreateTrimmedCurve2(double p1, double p2, double p3, double p4, double p5, double p6);
        dynamic Evaluate2(object p1, object p2);
        dynamic GetBaseCurve();
        dynamic GetBCurveParams5(object p1, object p2, object p3, object p4);
        dynamic GetClosestPointOn(object p1, object p2, object p3);
        dynamic GetEllipseParams();
        bool GetEndParams(out double p1, out double p2, out bool p3, out bool p4);
        dynamic GetLength3(object p1, object p2);
        dynamic GetPCurveParams2();
        dynamic IntersectCurve(object p1, object p2, object p3, object p4, object p5);
        /// <summary>
        /// IsBcurve, IsCircle, IsEllipse, IsLine and IsTrimmedCurve return dynamic in this stub,
        /// but the real interface returns bool.
        /// </summary>
        dynamic IsBcurve();
        dynamic IsCircle();
        dynamic IsEllipse();
        dynamic IsLine();
        dynamic IsTrimmedCurve();
        dynamic LineParams { get; }
        dynamic ReverseCurve();
        dynamic ReverseEvaluate(object p1, object p2, object p3);
    }

    public interface Curve : ICurve { }
}
