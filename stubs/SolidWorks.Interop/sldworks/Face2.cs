// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IFace2
    {
        dynamic GetArea();
        dynamic GetBody();
        dynamic GetBox();
        dynamic GetClosestPointOn(object p1, object p2, object p3);
        object[] GetEdges();
        dynamic GetFeature();
        dynamic GetFirstLoop();
        dynamic GetLoops();
        Surface GetSurface();
        dynamic GetTessNorms();
        double[] GetUVBounds();
        dynamic Highlight(object p1);
        double[] Normal { get; }
    }

    public interface Face2 : IFace2 { }
}
