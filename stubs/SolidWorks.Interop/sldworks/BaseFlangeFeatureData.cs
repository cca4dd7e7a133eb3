// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IBaseFlangeFeatureData
    {
        dynamic AccessSelections(object p1, object p2);
        dynamic BendRadius { get; set; }
        dynamic D1OffsetDistance { get; set; }
        dynamic D1OffsetReference { get; set; }
        dynamic D1OffsetType { get; set; }
        dynamic D1ReverseOffset { get; set; }
        dynamic D2OffsetDistance { get; set; }
        dynamic D2OffsetReference { get; set; }
        dynamic D2OffsetType { get; set; }
        dynamic D2ReverseOffset { get; set; }
        dynamic GaugeTablePath { get; set; }
        dynamic GetD1OffsetReferenceType();
        dynamic GetD2OffsetReferenceType();
        dynamic KFactor { get; set; }
        dynamic OffsetDirections { get; set; }
        dynamic OverrideKFactor { get; set; }
        dynamic OverrideRadius { get; set; }
        dynamic OverrideThickness { get; set; }
        dynamic ReleaseSelectionAccess();
        dynamic ReverseDirection { get; set; }
        dynamic ReverseThickness { get; set; }
        dynamic TableKFactor { get; }
        dynamic TableRadius { get; }
        dynamic TableThickness { get; }
        dynamic Thickness { get; set; }
        dynamic ThicknessTableName { get; set; }
        dynamic UseGaugeTable { get; set; }
    }

    public interface BaseFlangeFeatureData : IBaseFlangeFeatureData { }
}
