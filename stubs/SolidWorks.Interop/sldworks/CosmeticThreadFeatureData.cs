// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    /// <summary>
    /// Every member is dynamic here and binds at run time, unlike the typed real interface.
    /// </summary>
    public interface ICosmeticThreadFeatureData
    {
        dynamic AccessSelections(object p1, object p2);
        dynamic ApplyThread { get; set; }
        dynamic BlindDepth { get; set; }
        dynamic Diameter { get; set; }
        dynamic DiameterType { get; }
        dynamic Edge { get; }
        dynamic EndCondition { get; set; }
        dynamic GetPatternedTransformsCount();
        dynamic PatternedTransforms { get; }
        dynamic ReleaseSelectionAccess();
        dynamic Size { get; set; }
        dynamic Standard { get; set; }
        dynamic StandardType { get; set; }
        dynamic ThreadCallout { get; set; }
    }

    public interface CosmeticThreadFeatureData : ICosmeticThreadFeatureData { }
}
