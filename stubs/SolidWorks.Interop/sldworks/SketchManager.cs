// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    /// <summary>
    /// Unlike the interop interface, this one has no ComImport or Guid attribute, so the sketch
    /// manager SolidWorks returns over COM cannot be cast to it.
    /// </summary>
    public interface ISketchManager
    {
        Sketch ActiveSketch { get; }
        dynamic AddToDB { get; set; }
        dynamic AutoSolve { get; set; }
        dynamic Create3PointArc(object p1, object p2, object p3, object p4, object p5, object p6, object p7, object p8, object p9);
        SketchSegment CreateArc(double p1, double p2, double p3, double p4, double p5, double p6, double p7, double p8, double p9, short p10);
        SketchSegment CreateCircleByRadius(double p1, double p2, double p3, double p4);
        dynamic CreateConstructionGeometry();
        SketchSegment CreateLine(double p1, double p2, double p3, double p4, double p5, double p6);
        SketchPoint CreatePoint(double p1, double p2, double p3);
        dynamic CreateSpline3(object p1, object p2, object p3, bool p4, out object p5);
        dynamic CreateSplineParamData();
        dynamic CreateSplinesByEqnParams2(object p1);
        dynamic CreateTangentArc(object p1, object p2, object p3, object p4, object p5, object p6, object p7);
        dynamic Document { get; }
        dynamic Insert3DSketch(bool p1);
        dynamic InsertSketch(bool p1);
        dynamic PerimeterCircle(object p1, object p2, object p3, object p4, object p5, object p6);
        dynamic SketchOffset2(object p1, object p2, object p3, object p4, object p5, object p6);
        dynamic SketchReplace(object p1);
        dynamic SketchUseEdge3(object p1, object p2);
    }

    public interface SketchManager : ISketchManager { }
}
