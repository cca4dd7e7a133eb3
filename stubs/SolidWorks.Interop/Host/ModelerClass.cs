// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): the modeler of the stand-in host. There is no geometry
// kernel: every temporary-geometry call gives an empty result.
namespace SolidWorks.Interop.sldworks
{
    public class ModelerClass : Modeler
    {
        public Curve CreateArc(double[] p1, double[] p2, double p3, double[] p4, double[] p5) => null;
        public dynamic CreateBodiesFromSheets2(Body2[] p1, int p2, double p3, ref int p4) => null;
        public dynamic CreateBodyFromBox3(object p1) => null;
        public Body2 CreateBodyFromCone(double[] p1) => null;
        public Body2 CreateBodyFromCyl(double[] p1) => null;
        public dynamic CreateEllipse(object p1, object p2, object p3, object p4, object p5) => null;
        public Body2 CreateExtrudedBody(Body2 p1, MathVector p2, double p3) => null;
        public Curve CreateLine(double[] p1, double[] p2) => null;
        public Surface CreatePlanarSurface2(double[] p1, double[] p2, double[] p3) => null;
        public Surface CreateSphericalSurface2(double[] p1, double[] p2, double[] p3, double p4) => null;
        public Surface CreateToroidalSurface(double[] p1, double[] p2, double[] p3, double p4, double p5) => null;
    }
}
