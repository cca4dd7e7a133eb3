// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IBody2
    {
        dynamic ApplyTransform(MathTransform p1);
        dynamic Check3 { get; }
        Body2 Copy();
        int Display3(Component2 p1, int p2, int p3);
        dynamic FindAttribute(object p1, object p2);
        dynamic GetBodyBox();
        bool GetCoincidenceTransform2(Body2 p1, out MathTransform p2);
        dynamic GetEdges();
        dynamic GetExtremePoint(double p1, double p2, double p3, out double p4, out double p5, out double p6);
        object[] GetFaces();
        dynamic GetMassProperties(object p1);
        new int GetType();
        dynamic GetVertices();
        dynamic Hide(Component2 p1);
        dynamic IsTemporaryBody();
        double[] MaterialPropertyValues2 { get; set; }
        dynamic Name { get; }
        dynamic Operations2(int p1, Body2 p2, out int p3);
        bool Select2(bool p1, SelectData p2);
    }

    public interface Body2 : IBody2 { }
}
