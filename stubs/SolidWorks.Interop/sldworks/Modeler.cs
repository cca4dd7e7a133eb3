// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IModeler
    {
        Curve CreateArc(double[] p1, double[] p2, double p3, double[] p4, double[] p5);
        dynamic CreateBodiesFromSheets2(Body2[] p1, int p2, double p3, ref int p4);
        dynamic CreateBodyFromBox3(object p1);
        Body2 CreateBodyFromCone(double[] p1);
        Body2 CreateBodyFromCyl(double[] p1);
        dynamic CreateEllipse(object p1, object p2, object p3, object p4, object p5);
        Body2 CreateExtrudedBody(Body2 p1, MathVector p2, double p3);
        Curve CreateLine(double[] p1, double[] p2);
        Surface CreatePlanarSurface2(double[] p1, double[] p2, double[] p3);
        Surface CreateSphericalSurface2(double[] p1, double[] p2, double[] p3, double p4);
        Surface CreateToroidalSurface(double[] p1, double[] p2, double[] p3, double p4, double p5);
    }

    public interface Modeler : IModeler { }
}
