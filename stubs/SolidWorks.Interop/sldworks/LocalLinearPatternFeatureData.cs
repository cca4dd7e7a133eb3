// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ILocalLinearPatternFeatureData
    {
        dynamic AccessSelections(object p1, object p2);
        dynamic D1Axis { get; set; }
        dynamic D1ReverseDirection { get; set; }
        dynamic D1Spacing { get; set; }
        /// <summary>
        /// Counts and spacings are dynamic here; the real interface types them as int and double.
        /// </summary>
        dynamic D1TotalInstances { get; set; }
        dynamic D2Axis { get; set; }
        dynamic D2ReverseDirection { get; set; }
        dynamic D2Spacing { get; set; }
        dynamic D2TotalInstances { get; set; }
        dynamic GetTransform(object p1);
        dynamic ReleaseSelectionAccess();
        dynamic SeedComponentArray { get; set; }
        dynamic SkippedItemArray { get; set; }
    }

    public interface LocalLinearPatternFeatureData : ILocalLinearPatternFeatureData { }
}
