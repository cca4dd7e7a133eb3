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

        /// <summary>
        /// Puts the given features (none: the current selection) into a new folder of that name.
        /// </summary>
        public Entities.Feature CreateFolder(string name, Entities.Feature[] features = null)
        {
            for (int i = 0; i < (features?.Length ?? 0); i++)
            {
                features[i].SelectStrict(i > 0);
            }
            var folder = Entities.Feature.Converter.Convert(
                featureManager.InsertFeatureTreeFolder2((int)SolidWorks.Interop.swconst.swFeatureTreeFolderType_e.swFeatureTreeFolder_Containing));
            if (folder != null)
            {
                folder.Name = name;
            }
            return folder;
        }

        /// <summary>
        /// Cuts one-sided with the active sketch; null when no cut was made.
        /// </summary>
        public Entities.Feature PerformSingleCut(bool flip, bool flipDirection, SolidWorks.Interop.swconst.swEndConditions_e endCondition, double depth)
        {
            object cut = featureManager.FeatureCut4(true, flip, flipDirection, (int)endCondition, 0, depth, 0, false, false, false, false, 0, 0,
                false, false, false, false, false, true, true, true, true, false, 0, 0, false, false);
            return Entities.Feature.Converter.Convert(cut);
        }

        /// <summary>
        /// Converts the body of the selected face into sheet metal of the given thickness.
        /// </summary>
        public bool SimpleConvertToSheetMetal(double thickness, bool reverse)
            => featureManager.InsertConvertToSheetMetal2(thickness, true, reverse, 0, 0, 0, 0, 0);

        /// <summary>
        /// Creates a reference plane through the selected entities (marks 0, 1, 2 in selection order).
        /// </summary>
        public RefPlane CreateRefPlane(SolidWorks.Interop.swconst.swRefPlaneReferenceConstraints_e first, double firstValue,
            SolidWorks.Interop.swconst.swRefPlaneReferenceConstraints_e second, double secondValue, int third, double thirdValue)
            => RefPlane.Converter.Convert(featureManager.InsertRefPlane((int)first, firstValue, (int)second, secondValue, third, thirdValue));
    }
}
