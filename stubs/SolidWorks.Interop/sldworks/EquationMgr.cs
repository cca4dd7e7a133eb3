// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IEquationMgr
    {
        dynamic Add3(object p1, object p2, object p3, object p4, object p5);
        dynamic AutomaticRebuild { get; set; }
        dynamic AutomaticSolveOrder { get; set; }
        dynamic AngularEquationUnits { get; set; }
        dynamic Delete(object p1);
        dynamic EvaluateAll();
        int GetCount();
        string this[int index] { get; set; }
    }

    public interface EquationMgr : IEquationMgr { }
}
