// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    /// <summary>
    /// Lacks the interop's ComImport and Guid attributes, so live COM drawing views cannot cast to
    /// it.
    /// </summary>
    public interface IView
    {
        dynamic DisplayState { get; set; }
        dynamic GetAnnotations();
        dynamic GetName2();
        dynamic GetOrientationName();
        dynamic GetOutline();
        dynamic GetSketch();
        dynamic GetViewXform();
        dynamic GetVisibleComponents();
        dynamic GetVisibleEntities2(object p1, object p2);
        dynamic InsertBreak3(object p1, object p2, object p3, object p4, object p5, object p6);
        dynamic ModelToViewTransform { get; }
        dynamic Position { get; set; }
        dynamic PositionLocked { get; set; }
        dynamic ProjectedDimensions { get; set; }
        dynamic ReferencedDocument { get; }
        dynamic ScaleDecimal { get; }
        dynamic SelectEntity(object p1, object p2);
        dynamic SetName2(object p1);
        dynamic Sheet { get; }
        dynamic Type { get; }
    }

    public interface View : IView { }
}
