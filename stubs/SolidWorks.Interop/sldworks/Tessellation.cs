// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    /// <summary>
    /// Lacks the interop's ComImport and Guid attributes, so live COM tessellations cannot cast to
    /// it.
    /// </summary>
    public interface ITessellation
    {
        dynamic CurveChordAngleTolerance { get; set; }
        dynamic CurveChordTolerance { get; set; }
        dynamic GetFaceFacets(object p1);
        dynamic GetFacetCount();
        dynamic GetFacetFins(object p1);
        dynamic GetFinCount();
        dynamic GetFinVertices(object p1);
        dynamic GetVertexCount();
        dynamic GetVertexParams(object p1);
        dynamic ImprovedQuality { get; set; }
        dynamic NeedEdgeFinMap { get; set; }
        dynamic NeedErrorList { get; set; }
        dynamic NeedFaceFacetMap { get; set; }
        dynamic NeedVertexNormal { get; set; }
        dynamic NeedVertexParams { get; set; }
        dynamic SurfacePlaneAngleTolerance { get; set; }
        dynamic SurfacePlaneTolerance { get; set; }
        dynamic Tessellate();
    }

    public interface Tessellation : ITessellation { }
}
