// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ILoop2
    {
        dynamic GetCoEdges();
        dynamic GetEdgeCount();
        dynamic GetEdges();
        dynamic GetFace();
        dynamic GetNext();
        dynamic GetVertices();
        dynamic IsOuter();
    }

    public interface Loop2 : ILoop2 { }
}
