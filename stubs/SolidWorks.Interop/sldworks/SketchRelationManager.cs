// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ISketchRelationManager
    {
        dynamic AddRelation(params object[] args);
        dynamic DeleteRelation(params object[] args);
        object[] GetRelations(int p1);
    }

    public interface SketchRelationManager : ISketchRelationManager { }
}
