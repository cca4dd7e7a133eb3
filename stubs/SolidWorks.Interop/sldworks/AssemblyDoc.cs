// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IAssemblyDoc
    {
        dynamic AddComponent5(string p1, int p2, object p3, bool p4, string p5, int p6, int p7, int p8);
        Mate2 AddMate5(int p1, int p2, bool p3, double p4, double p5, double p6, double p7, double p8, double p9, double p10, double p11, bool p12, bool p13, int p14, out int p15);
        bool CompConfigProperties5(int p1, int p2, bool p3, bool p4, string p5, bool p6, bool p7);
        dynamic DissolveSubAssembly();
        dynamic EditAssembly();
        dynamic EditPart2(bool p1, bool p2, ref int p3);
        dynamic EnableAssemblyRebuild { get; set; }
        dynamic ExitIsolate();
        Feature FeatureByName(string p1);
        dynamic FixComponent();
        double[] GetBox(int p1);
        Component2 GetComponentByName(string p1);
        object[] GetComponents(bool p1);
        dynamic GetEditTarget();
        dynamic GetEditTargetComponent();
        dynamic InsertNewVirtualAssembly(out Component2 p1);
        dynamic InsertNewVirtualPart(object p1, out Component2 p2);
        dynamic Isolate();
        bool MakeIndependent(string p1);
        dynamic ReorganizeComponents(object p1, object p2);
        bool ReplaceComponents2(string p1, string p2, bool p3, int p4, bool p5);
        dynamic ResolveAllLightWeightComponents(bool p1);
        dynamic SetComponentTransparent(bool p1);
        dynamic SetIsolateVisibility(object p1);
        dynamic UnfixComponent();
    }

    public interface AssemblyDoc : IAssemblyDoc { }
}
