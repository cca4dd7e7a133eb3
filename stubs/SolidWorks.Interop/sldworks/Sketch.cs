// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    /// <summary>
    /// Lacks the interop's ComImport and Guid attributes, so live COM sketches cannot cast to it.
    /// </summary>
    public interface ISketch
    {
        dynamic GetAutomaticSolve();
        Entity GetReferenceEntity(ref int p1);
        dynamic GetSketchBlockInstanceCount();
        object[] GetSketchContours();
        dynamic GetSketchPoints2();
        object[] GetSketchSegments();
        SketchBlockInstance IGetSketchBlockInstances(object p1);
        dynamic Is3D();
        dynamic ModelToSketchTransform { get; }
        SketchRelationManager RelationManager { get; }
        dynamic SetAutomaticSolve(object p1);
        dynamic SetWorkingPlaneOrientation(object p1, object p2, object p3, object p4, object p5, object p6, object p7, object p8, object p9, object p10, object p11, object p12);
    }

    public interface Sketch : ISketch { }
}
