namespace Zenledex.Core.Wrapper
{
    /// <summary>
    /// Wraps the feature manager of a document.
    /// </summary>
    public sealed class FeatureManager
    {
        internal SolidWorks.Interop.sldworks.FeatureManager featureManager;

        /// <summary>
        /// Anything that is not a host feature manager, including null, gives null.
        /// </summary>
        public static FeatureManager Convert(object value)
            => value is SolidWorks.Interop.sldworks.FeatureManager manager ? new FeatureManager { featureManager = manager } : null;

        /// <summary>
        /// Switches the feature tree update on or off and returns the state it had before.
        /// </summary>
        public bool EnableTreeUpdate(bool enable)
        {
            bool previous = featureManager.EnableFeatureTree;
            featureManager.EnableFeatureTree = enable;
            return previous;
        }

        public SolidWorks.Interop.sldworks.Feature GetSheetMetalFolder() => featureManager.GetSheetMetalFolder();

        public SolidWorks.Interop.sldworks.Feature GetFlatPatternFolder() => featureManager.GetFlatPatternFolder();
    }
}
