// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IEdge
    {
        dynamic EdgeInFaceSense(object p1);
        dynamic Evaluate2(object p1, object p2);
        dynamic GetCoEdges();
        dynamic GetCurve();
        dynamic GetCurveParams3();
        dynamic GetEndVertex();
        dynamic GetStartVertex();
        dynamic GetTangentEdges();
        dynamic GetTwoAdjacentFaces2();
        dynamic IsParamReversed();
    }

    public interface Edge : IEdge, Entity { }
}
