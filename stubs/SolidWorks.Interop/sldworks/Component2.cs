// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IComponent2
    {
        dynamic ExcludeFromBOM { get; }
        Feature FeatureByName(string p1);
        dynamic FindAttribute(AttributeDef p1, int p2);
        dynamic FirstFeature();
        object[] GetBodies3(int p1, out object p2);
        dynamic GetBody();
        dynamic GetBox(object p1, object p2);
        object[] GetChildren();
        dynamic GetCorresponding(object p1);
        dynamic GetCorrespondingEntity(object p1);
        dynamic GetID();
        dynamic GetMates();
        ModelDoc2 GetModelDoc2();
        Component2 GetParent();
        dynamic GetPathName();
        dynamic GetSelectByIDString();
        dynamic GetSuppression();
        dynamic IsFixed();
        dynamic IsPatternInstance();
        dynamic IsRoot();
        dynamic IsSuppressed();
        dynamic IsVirtual { get; }
        bool MakeVirtual2(bool p1);
        double[] MaterialPropertyValues { get; set; }
        dynamic Name2 { get; set; }
        dynamic ReferencedConfiguration { get; set; }
        bool RemoveMaterialProperty2(int p1, object p2);
        dynamic SaveVirtualComponent(object p1);
        dynamic Select4(object p1, object p2, object p3);
        dynamic SetMaterialPropertyValues2(object p1, object p2, object p3);
        dynamic SetSuppression2(int p1);
        dynamic SetVisibilityInAsmDisplayStates(object p1, object p2, object p3);
        dynamic Solving { get; }
        dynamic Transform2 { get; set; }
        dynamic Visible { get; set; }
    }

    public interface Component2 : IComponent2 { }
}
