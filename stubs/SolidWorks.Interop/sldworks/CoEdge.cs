// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ICoEdge
    {
        dynamic Evaluate2(object p1, object p2);
        dynamic GetCurve();
        dynamic GetCurveParams();
        dynamic GetEdge();
        dynamic GetLoop();
        dynamic GetPartner();
        dynamic GetSense();
    }

    public interface CoEdge : ICoEdge { }
}
