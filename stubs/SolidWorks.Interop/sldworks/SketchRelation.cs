// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ISketchRelation
    {
        dynamic GetDefinitionEntities2();
        DisplayDimension GetDisplayDimension();
        dynamic GetEntities();
        dynamic GetEntitiesType();
        dynamic GetRelationType();
        dynamic Suppressed { get; set; }
    }

    public interface SketchRelation : ISketchRelation { }
}
