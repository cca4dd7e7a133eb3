// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IModelDoc2
    {
        dynamic ActivateSelectedFeature();
        ModelView ActiveView { get; }
        dynamic AddDimension2(object p1, object p2, object p3);
        dynamic AddHorizontalDimension2(object p1, object p2, object p3);
        dynamic AddVerticalDimension2(object p1, object p2, object p3);
        dynamic BlankRefGeom();
        dynamic BlankSketch();
        /// <summary>
        /// ClearSelection2, EditRebuild3 and ForceRebuild3 return dynamic here; the real methods
        /// return void, bool and bool.
        /// </summary>
        dynamic ClearSelection2(bool p1);
        ConfigurationManager ConfigurationManager { get; }
        dynamic EditCopy();
        dynamic EditRebuild3();
        dynamic EditSketch();
        dynamic EditSuppress2();
        dynamic EditUndo2(object p1);
        dynamic EditUnsuppress2();
        ModelDocExtension Extension { get; }
        FeatureManager FeatureManager { get; }
        Feature FirstFeature();
        dynamic ForceRebuild3(bool p1);
        dynamic GetBlockingState();
        Configuration GetConfigurationByName(string p1);
        dynamic GetConfigurationCount();
        object[] GetConfigurationNames();
        dynamic GetEquationMgr();
        string GetPathName();
        string GetTitle();
        new int GetType();
        dynamic GetUserUnit(object p1);
        dynamic HideComponent2();
        dynamic IsOpenedReadOnly();
        dynamic IsOpenedViewOnly();
        dynamic LengthUnit { get; }
        double[] MaterialPropertyValues { get; set; }
        dynamic ModelViewManager { get; }
        dynamic Paste();
        bool Save3(int p1, ref int p2, ref int p3);
        SelectionMgr SelectionManager { get; }
        dynamic ShowComponent2();
        dynamic ShowConfiguration2(object p1);
        dynamic SketchAddConstraints(object p1);
        dynamic SketchManager { get; }
        dynamic UnBlankRefGeom();
        dynamic UnblankSketch();
        dynamic ViewZoomToSelection();
    }

    public interface ModelDoc2 : IModelDoc2 { }
}
