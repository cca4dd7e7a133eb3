// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IFeature
    {
        dynamic GetSpecificFeature();
        bool ModifyDefinition(object p1, ModelDoc2 p2, Component2 p3);
        dynamic Description { get; set; }
        dynamic GetChildren();
        dynamic GetDefinition();
        int GetErrorCode2(out bool p1);
        dynamic GetFaces();
        Feature GetFirstSubFeature();
        dynamic GetNameForSelection(out string p1);
        Feature GetNextFeature();
        dynamic GetNextSubFeature();
        dynamic GetOwnerFeature();
        dynamic GetParents();
        dynamic GetSpecificFeature2();
        /// <summary>
        /// GetTypeName and GetTypeName2 return dynamic here; the real interface returns string.
        /// </summary>
        dynamic GetTypeName();
        dynamic GetTypeName2();
        dynamic IsSuppressed2(object p1, object p2);
        string Name { get; set; }
        Dimension Parameter(string p1);
        dynamic Select2(object p1, object p2);
        dynamic SetSuppression2(object p1, object p2, object p3);
        dynamic SetUIState(int p1, bool p2);
    }

    public interface Feature : IFeature { }
}
