// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    /// <summary>
    /// Unlike the interop interface, this one carries no ComImport or Guid attribute, so the hole
    /// wizard feature data SolidWorks hands back over COM cannot be cast to it; the stub only lets
    /// calling code compile and cannot run against SolidWorks.
    /// </summary>
    public interface IWizardHoleFeatureData2
    {
        dynamic AccessSelections(object p1, object p2);
        dynamic AssemblyFeatureScope { get; set; }
        dynamic AutoSelect { get; set; }
        dynamic AutoSelectComponents { get; set; }
        dynamic ChangeStandard(object p1, object p2, object p3);
        dynamic CounterBoreDepth { get; set; }
        dynamic CounterBoreDiameter { get; set; }
        dynamic CounterDrillAngle { get; set; }
        dynamic CounterDrillDepth { get; set; }
        dynamic CounterDrillDiameter { get; set; }
        dynamic CounterSinkAngle { get; set; }
        dynamic CounterSinkDiameter { get; set; }
        dynamic Depth { get; set; }
        dynamic Diameter { get; set; }
        dynamic DrillAngle { get; set; }
        dynamic EndCondition { get; set; }
        dynamic Face { get; }
        dynamic FarCounterSinkAngle { get; set; }
        dynamic FarCounterSinkDiameter { get; set; }
        dynamic FarSideCounterSink { get; }
        dynamic FastenerSize { get; }
        dynamic FastenerType { get; }
        dynamic FastenerType2 { get; }
        dynamic FeatureScope { get; set; }
        dynamic FeatureScopeBodies { get; set; }
        dynamic GetEndConditionReference(out object p1);
        dynamic GetFeatureScopeBodiesCount();
        dynamic GetSketchPointCount();
        dynamic GetSketchPoints();
        dynamic HeadClearance { get; set; }
        dynamic HeadClearanceType { get; set; }
        dynamic HoleDepth { get; set; }
        dynamic HoleDiameter { get; set; }
        dynamic HoleFit { get; set; }
        dynamic IFace { get; }
        dynamic InitializeHole(object p1, object p2, object p3, object p4, object p5);
        dynamic IVertex { get; }
        dynamic Length { get; set; }
        dynamic MajorDiameter { get; set; }
        dynamic MidCounterSinkAngle { get; set; }
        dynamic MidCounterSinkDiameter { get; set; }
        dynamic MinorDiameter { get; set; }
        dynamic NearCounterSinkAngle { get; set; }
        dynamic NearCounterSinkDiameter { get; set; }
        dynamic NearSideCounterSink { get; }
        dynamic OffsetDistance { get; set; }
        dynamic PropagateFeatureToParts { get; set; }
        dynamic ReleaseSelectionAccess();
        dynamic ReverseDirection { get; set; }
        dynamic SetEndConditionReference(object p1);
        dynamic Standard { get; }
        dynamic Standard2 { get; }
        dynamic TapDrillDepth { get; set; }
        dynamic TapDrillDiameter { get; set; }
        dynamic TapType { get; set; }
        dynamic ThreadAngle { get; set; }
        dynamic ThreadClass { get; set; }
        dynamic ThreadDepth { get; set; }
        dynamic ThreadDiameter { get; set; }
        dynamic ThreadEndCondition { get; set; }
        dynamic ThruHoleDepth { get; set; }
        dynamic ThruHoleDiameter { get; set; }
        dynamic ThruTapDrillDepth { get; set; }
        dynamic ThruTapDrillDiameter { get; set; }
        dynamic Type { get; set; }
        dynamic Vertex { get; }
    }

    public interface WizardHoleFeatureData2 : IWizardHoleFeatureData2 { }
}
