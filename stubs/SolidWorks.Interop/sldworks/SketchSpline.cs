// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    /// <summary>
    /// Unlike the interop interface, this one has no ComImport or Guid attribute, so a spline
    /// SolidWorks returns over COM cannot be cast to it.
    /// </summary>
    public interface ISketchSpline
    {
        dynamic AddCurvatureControl(object p1, object p2, object p3);
        dynamic AddTangencyControl(object p1, object p2, object p3);
        dynamic CurveDegree { get; set; }
        dynamic CurveType { get; set; }
        dynamic DeletePoint(object p1);
        dynamic DisplayControlPolygon { get; set; }
        bool GetEquationParameters2(out string p1, out string p2, out string p3, out double p4, out double p5, out bool p6, out double p7, out double p8, out double p9, out bool p10, out bool p11);
        dynamic GetPointCount();
        dynamic GetPoints2();
        dynamic GetSplineHandleCount();
        dynamic GetSplineHandles();
        dynamic InsertPoint(object p1, object p2, object p3);
        dynamic IsStyleSpline { get; }
        dynamic ModifyControlPoint(object p1, object p2, object p3, object p4);
        dynamic Proportional { get; set; }
        dynamic RelaxSpline();
        dynamic ResetAllHandles();
        dynamic SetEquationParameters2(object p1, object p2, object p3, object p4, object p5, object p6, object p7, object p8, object p9, object p10, object p11);
        dynamic ShowCurvatureCombs { get; set; }
        dynamic ShowInflectionPoints { get; set; }
        dynamic ShowMinimumRadius { get; set; }
        dynamic ShowSplineHandles { get; set; }
        dynamic Simplify(object p1);
    }

    public interface SketchSpline : ISketchSpline { }
}
