/*
 * Wraps a SolidWorks interop feature and adds tree navigation, suppression, selection, definition
 * access and editing, sheet metal thickness and bend radius changes, component pattern data and
 * deletion inside an assembly. Every member works through the single wrapped interop object, and
 * results are wrapped again through the converters. The sheet metal setters call AccessSelections
 * before changing the definition and ReleaseSelectionAccess after ModifyDefinition. DeleteFeature
 * switches the assembly's edit target to the component that owns the feature, deletes the feature,
 * and then restores the edit target in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.FeatureData;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Wrapper.Entities
{
    /// <summary>
    /// Equality and hashing both go through the wrapped interop object. Two wrappers around the
    /// same feature are therefore equal.
    /// </summary>
    public sealed class Feature : EntityBase, IWrapper, IHasConverter<Feature>, IEquatable<Feature>
    {
        #region IWrapper implementations and Converter

        /// <summary>
        /// This is the raw interop feature that every member reads and writes. MakeSafeEntity can
        /// replace it with its safe-entity form.
        /// </summary>
        internal SolidWorks.Interop.sldworks.Feature feature;
        object IWrapper.Data
        {
            get { return feature; }
            set
            {
                // The incoming value is cast to Entity and its safe entity is stored. The raw
                // value is stored only when GetSafeEntity returns null.
                feature = (SolidWorks.Interop.sldworks.Feature)((SolidWorks.Interop.sldworks.Entity)value).GetSafeEntity()
                          ?? (SolidWorks.Interop.sldworks.Feature)value;
            }
        }

        IConverter<Feature> IHasConverter<Feature>.GetConverter() => Converter;
        /// <summary>
        /// One converter instance is shared by every Feature. GetParents, GetChildren,
        /// GetOwnerFeature and GetFirstSubFeature use it to wrap raw results.
        /// </summary>
        internal static IConverter<Feature> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.Feature, Feature>();
        #endregion IWrapper implementations and Converter

        #region Overrides

        public override SolidWorks.Interop.sldworks.Entity GetEntity() => (SolidWorks.Interop.sldworks.Entity)feature;

        #endregion Overrides

        public string Name
        {
            get => feature.Name;
            set => feature.Name = value;
        }

        public string Description
        {
            get => feature.Description;
            set => feature.Description = value;
        }

        /// <summary>
        /// GetSubFeatures walks the chain of sub-features through this method and stops when the
        /// converted result is null.
        /// </summary>
        public Feature GetNextFeature() => SwConverter.Convert<Feature>(feature.GetNextFeature());

        public Feature GetNextSubFeature() => SwConverter.Convert<Feature>(feature.GetNextSubFeature());

        public SolidWorks.Interop.swconst.swFeatureError_e GetErrorCode(out bool warning)
        {
            // GetErrorCode2 returns an int, which is cast to the enum. The out flag reports
            // whether the condition counts as a warning rather than an error.
            return (SolidWorks.Interop.swconst.swFeatureError_e)feature.GetErrorCode2(out warning);
        }

        public T GetAsSpecificFeature<T>() where T : class, IHasConverter<T>, new()
        {
            return SwConverter.Convert<T>(feature.GetSpecificFeature2());
        }

        public List<Feature> GetParents()
        {
            // A null array from the interop call becomes an empty list. Each raw element is
            // wrapped through Converter.
            return ((object[])feature.GetParents())?
                .Select(feat => Converter.Convert(feat))
                .ToList()
                ?? new List<Feature>();
        }

        public List<Feature> GetChildren()
        {
            return ((object[])feature.GetChildren())?
                .Select(feat => Converter.Convert(feat))
                .ToList()
                ?? new List<Feature>();
        }

        public Feature GetOwnerFeature() => Converter.Convert(feature.GetOwnerFeature());

        public object GetSpecificFeature() => feature.GetSpecificFeature2();

        public void SetUIState(bool hidden)
        {
            feature.SetUIState((int)swUIStates_e.swIsHiddenInFeatureMgr, hidden);
        }

        /// <summary>
        /// The raw result is cast to the interop Feature type before wrapping. This gives the loop
        /// in GetSubFeatures its starting element.
        /// </summary>
        public Feature GetFirstSubFeature() => Converter.Convert((SolidWorks.Interop.sldworks.Feature)feature.GetFirstSubFeature());

        public List<Feature> GetSubFeatures()
        {
            var subFeatures = new List<Feature>();

            // The loop starts at the first sub-feature and follows GetNextSubFeature. It ends at
            // the first null, so a feature with no sub-features gives an empty list.
            for (var subFeat = GetFirstSubFeature(); subFeat != null; subFeat = subFeat.GetNextSubFeature())
            {
                subFeatures.Add(subFeat);
            }
            return subFeatures;
        }

        public bool IsSuppressed()
        {
            // The result is true only when the feature is suppressed in every configuration. The
            // fold starts at true and ANDs each flag in turn, so [true, false] gives false.
            return ((bool[]) feature.IsSuppressed2((int) swInConfigurationOpts_e.swAllConfiguration, null))
                .Aggregate(true, (acc, b) => acc & b);
        }

        public void SetSuppression(bool suppress)
        {
            // A feature suppressed in some configurations but not all reports false here. In that
            // case SetSuppression(false) returns without changing anything, while
            // SetSuppression(true) goes on to suppress it in all configurations.
            if (suppress == IsSuppressed()) return;

            var suppressArgument = suppress
                ? (int) swFeatureSuppressionAction_e.swSuppressFeature
                : (int) swFeatureSuppressionAction_e.swUnSuppressFeature;

            // The action always applies to all configurations. A false result from SolidWorks
            // becomes a SolidworksException that names the feature.
            if (!feature.SetSuppression2(suppressArgument, (int) swInConfigurationOpts_e.swAllConfiguration, null))
            {
                throw new ErrorHandling.SolidworksException("Unable to set suppression of Feature " + feature.Name + ".");
            }
        }

        public void SetSuppression(SolidWorks.Interop.swconst.swFeatureSuppressionAction_e action)
        {
            // This overload passes any suppression action through and does not check the bool
            // result of SetSuppression2.
            feature.SetSuppression2((int) action, (int) swInConfigurationOpts_e.swAllConfiguration, null);
        }

        public bool Select(bool append, int mark)
        {
            return feature.Select2(append, mark);
        }

        /// <summary>
        /// SelectStrict turns a false result from Select2 into an exception, so callers can chain
        /// selection and a following command without checking a flag.
        /// </summary>
        public void SelectStrict(bool append = false, int mark = Mark.None)
        {
            if (!Select(append, mark))
            {
                throw new ErrorHandling.SolidworksException("Could not select the feature");
            }
        }

        public Dimension GetParameter(string parameterName) => SwConverter.Convert<Dimension>(feature.Parameter(parameterName));

        /// <summary>
        /// Wrapped object for specific properties of a Feature.
        /// Retrieves specific structures with differing properties owned by the Feature as object -> check before usage
        /// </summary>
        /// <returns>An object of type DeleteBodyData, BaseFlangeData, ExtrudeData, CosmeticThreadData or WizardHoleData, otherwise null</returns>
        public object GetDefinition()
        {
            // The switch dispatches on GetTypeName2 directly, so the "ICE" fallback in GetTypeName
            // does not apply here. Any type name not listed returns null.
            var featureDefinition = feature.GetDefinition();
            var typeName = feature.GetTypeName2();
            switch (typeName)
            {
                case "DeleteBody":
                    return DeleteBodyData.Converter.Convert(featureDefinition);
                case "SMBaseFlange":
                    return BaseFlangeData.Converter.Convert(featureDefinition);
                case "Extrusion":
                    // Extrusion definitions are wrapped through the generic SwConverter. The other
                    // cases use each data class's own Converter.
                    return SwConverter.Convert<ExtrudeData>(featureDefinition);
                case "CosmeticThread":
                    return CosmeticThreadData.Converter.Convert(featureDefinition);
                case "HoleWzd":
                    return Wrapper.FeatureData.WizardHoleData.Converter.Convert(featureDefinition);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Wrapped object for specific properties of a Feature.
        /// Returns specific structures with differing properties owned by the Feature
        /// </summary>
        /// <returns>An object of Type T</returns>
        public T GetDefinition<T>() where T:class, IHasConverter<T>, new()
        {
            // Nothing checks that the feature's type fits T. The caller chooses the data class.
            var featureDefinition = feature.GetDefinition();
            return SwConverter.Convert<T>(featureDefinition);
        }

        /// <summary>
        /// Use this method to modify the definition of a feature object. This method calls the ModifyDefinition function from sldworks.
        /// </summary>
        /// <param name="definition">The FeatureData Object to apply</param>
        /// <param name="modelDoc">The ModelDoc actively containing the feature object</param>
        /// <param name="component">The component containing the feature, or null</param>
        /// <returns>The success of the operation</returns>
        public bool SetDefinition(IWrapper definition, ModelDoc modelDoc, Component component)
        {
            // A null component is passed to ModifyDefinition as null, which is the form for a
            // feature edited in the document itself.
            return feature.ModifyDefinition(definition.Data, modelDoc.modelDoc, component?.SwComponent);
        }

        public string GetTypeName()
        {
            var type = feature.GetTypeName2();
            // When GetTypeName2 reports "ICE", the older GetTypeName result is used instead. Every
            // other value passes through unchanged.
            if (type == "ICE")
            {
                type = feature.GetTypeName();
            }

            return type;
        }

        public Face[] GetFaces()
        {
            // A null face array gives an empty array. Each face is wrapped through Face.Converter.
            return ((object[])feature.GetFaces() ?? new object[0]).Select(f => Face.Converter.Convert(f)).ToArray();
        }
        #region define own functionalities

        /// <summary>
        /// This is the GetTypeName2 value that every sheet metal method below requires. Any other
        /// type returns IncompatibleType.
        /// </summary>
        public const string SheetMetalName = "SheetMetal";

        /// <summary>
        /// ExtrudeTypes is checked against GetTypeName, so the "ICE" fallback applies to
        /// SetExtrudeThickness.
        /// </summary>
        internal static readonly HashSet<string> ExtrudeTypes = new HashSet<string>
        {
            "Extrusion",
            "Boss"
        };
        public FeatureErrorCode SetExtrudeThickness(double thickness, Component component = null)
        {
            if (!ExtrudeTypes.Contains(GetTypeName()))
                return FeatureErrorCode.IncompatibleType;
            var data = (SolidWorks.Interop.sldworks.ExtrudeFeatureData2)feature.GetDefinition();
            // The new thickness is written as the depth of the definition's forward direction.
            data.SetDepth(true, thickness);
            // Without an explicit component, the component that contains this entity is used. That
            // component's model document receives the change, and the component argument to
            // ModifyDefinition stays null.
            var selectedComp = component ?? GetComponentOfEntity();
            if (!feature.ModifyDefinition(data, selectedComp.GetModelDoc().modelDoc, null))
                return FeatureErrorCode.OperationFailed;
            return FeatureErrorCode.Success;
        }
        public FeatureErrorCode SetSheetThickness(double thickness, Component component = null)
        {
            if (feature.GetTypeName2() != SheetMetalName)
                return FeatureErrorCode.IncompatibleType;

            var editComp = component ?? GetComponentOfEntity();
            var data = (SolidWorks.Interop.sldworks.SheetMetalFeatureData)feature.GetDefinition();
            var modeldoc = editComp.GetModelDoc();

            // AccessSelections must run before the definition is changed. ReleaseSelectionAccess
            // runs after ModifyDefinition, whether or not that call succeeded.
            data.AccessSelections(modeldoc.modelDoc, null);
            // The thickness override flag is set so that the feature's own thickness replaces the
            // default parameter.
            data.SetOverrideDefaultParameter2(
                (int)swSheetMetalOverrideDefaultParameters_e.swSheetMetalOverrideDefaultParameters_Thickness,
                true);
            data.Thickness = thickness;
            var success = feature.ModifyDefinition(data, modeldoc.modelDoc, null);
            data.ReleaseSelectionAccess();

            return !success
                   ? FeatureErrorCode.OperationFailed : FeatureErrorCode.Success;
        }
        public FeatureErrorCode SetSheetThicknessAndBendRadius(double thickness, double bendradius, Component component = null)
        {
            if (feature.GetTypeName2() != SheetMetalName)
                return FeatureErrorCode.IncompatibleType;

            var editComp = component ?? GetComponentOfEntity();
            var data = (SolidWorks.Interop.sldworks.SheetMetalFeatureData)feature.GetDefinition();
            var modeldoc = editComp.GetModelDoc();

            data.AccessSelections(modeldoc.modelDoc, null);
            // Only the thickness override flag is set here, even though the bend radius is also
            // written.
            data.SetOverrideDefaultParameter2(
                (int)swSheetMetalOverrideDefaultParameters_e.swSheetMetalOverrideDefaultParameters_Thickness,
                true);
            data.Thickness = thickness;
            data.BendRadius = bendradius;

            var success = feature.ModifyDefinition(data, modeldoc.modelDoc, null);
            data.ReleaseSelectionAccess();

            return !success
                ? FeatureErrorCode.OperationFailed : FeatureErrorCode.Success;
        }
        public FeatureErrorCode SetSheetBendRadius(double bendradius, Component component = null)
        {
            if (feature.GetTypeName2() != SheetMetalName)
                return FeatureErrorCode.IncompatibleType;

            var editComp = component ?? GetComponentOfEntity();
            var data = (SolidWorks.Interop.sldworks.SheetMetalFeatureData)feature.GetDefinition();
            var modeldoc = editComp.GetModelDoc();

            data.AccessSelections(modeldoc.modelDoc, null);
            // This method writes only the bend radius, so the radius override flag is set instead
            // of the thickness flag.
            data.SetOverrideDefaultParameter2(
                (int)swSheetMetalOverrideDefaultParameters_e.swSheetMetalOverrideDefaultParameters_Radius,
                true);
            data.BendRadius = bendradius;

            var success = feature.ModifyDefinition(data, modeldoc.modelDoc, null);
            data.ReleaseSelectionAccess();

            return !success
                ? FeatureErrorCode.OperationFailed : FeatureErrorCode.Success;
        }
        public FeatureErrorCode TryGetSheetThickness(out double thickness)
        {
            // The out value is 0 on every failure path. A non-sheet-metal feature gives
            // IncompatibleType, and a null definition gives OperationFailed.
            thickness = 0;
            if (feature.GetTypeName2() != SheetMetalName)
                return FeatureErrorCode.IncompatibleType;

            var data = (SolidWorks.Interop.sldworks.SheetMetalFeatureData)feature.GetDefinition();
            if (data == null)
                return FeatureErrorCode.OperationFailed;
            thickness = data.Thickness;
            return FeatureErrorCode.Success;
        }
        public FeatureErrorCode TryGetSheetBendRadius(out double bendradius)
        {
            // This follows the same pattern as TryGetSheetThickness. It reads BendRadius and
            // leaves 0 on failure.
            bendradius = 0;
            if (feature.GetTypeName2() != SheetMetalName)
                return FeatureErrorCode.IncompatibleType;

            var data = (SolidWorks.Interop.sldworks.SheetMetalFeatureData)feature.GetDefinition();
            if (data == null)
                return FeatureErrorCode.OperationFailed;
            bendradius = data.BendRadius;
            return FeatureErrorCode.Success;
        }

        /// <summary>
        /// This overload edits the feature in an assembly context. The component goes to both
        /// AccessSelections and ModifyDefinition, so a null component is not accepted here.
        /// </summary>
        public FeatureErrorCode SetSheetThickness(double thickness, AssemblyDoc assembly, Component component, double bendRadius = 0)
        {
            if (feature.GetTypeName2() != SheetMetalName)
                return FeatureErrorCode.IncompatibleType;

            ModelDoc modelDoc = (ModelDoc)assembly;
            var data = (SolidWorks.Interop.sldworks.SheetMetalFeatureData)feature.GetDefinition();

            data.AccessSelections(modelDoc.modelDoc, component.SwComponent);
            data.SetOverrideDefaultParameter2(
                (int)swSheetMetalOverrideDefaultParameters_e.swSheetMetalOverrideDefaultParameters_Thickness,
                true);
            data.Thickness = thickness;
            // Radii below 0.001 are ignored, so the default of 0 leaves the existing bend radius.
            // For example, 0.0005 is skipped and 0.002 is written.
            if(bendRadius >= 0.001)
            {
                data.BendRadius = bendRadius;
            }

            var success = feature.ModifyDefinition(data, modelDoc.modelDoc, component.SwComponent);
            data.ReleaseSelectionAccess();

            // Editing switches back to the active assembly after the change, whether
            // ModifyDefinition succeeded or not.
            Solidworks.ActiveAssembly.EditActiveAssembly();
           
            return !success
                   ? FeatureErrorCode.OperationFailed : FeatureErrorCode.Success;
        }

        #region pattern functionality

        /// <summary>
        /// These are GetTypeName values for component pattern features. PatternNames lists all
        /// five, but GetPatternData and ModifyPatternData handle only linear, circular and curve
        /// patterns.
        /// </summary>
        public const string LinearComponentPatternName = "LocalLPattern";
        public const string CircularComponentPatternName = "LocalCirPattern";
        public const string CurveComponentPatternName = "LocalCurvePattern";
        public const string ChainComponentPatternName = "LocalChainPattern";
        public const string SketchComponentPatternName = "LocalSketchPattern";
        public static readonly HashSet<string> PatternNames = new HashSet<string>
        {
            LinearComponentPatternName,
            CircularComponentPatternName,
            CurveComponentPatternName,
            ChainComponentPatternName,
            SketchComponentPatternName,
        };
        /// <summary>
        /// A null feature throws ArgumentNullException. Chain, sketch and every other type throw
        /// ArgumentException.
        /// </summary>
        public static Patterns.IPatternData GetPatternData(Feature feature)
        {
            if (feature == null)
                throw new ArgumentNullException(nameof(feature));
            switch (feature.GetTypeName())
            {
                case LinearComponentPatternName:
                    return Patterns.LinearComponentPatternData.Converter.Convert(feature.feature.GetDefinition());
                case CircularComponentPatternName:
                    return Patterns.CircularComponentPatternData.Converter.Convert(feature.feature.GetDefinition());
                case CurveComponentPatternName:
                    return Patterns.CurveComponentPatternData.Converter.Convert(feature.feature.GetDefinition());
                default:
                    throw new ArgumentException("Feature is not a supported pattern", nameof(feature));
            }
        }
        /// <summary>
        /// The patternData argument must be the data class that matches the feature's type name,
        /// because it is converted with as. Unsupported types return false instead of throwing. The
        /// change is always applied to the active document.
        /// </summary>
        public static bool ModifyPatternData(Feature patternFeature, Patterns.IPatternData patternData)
        {
            switch(patternFeature.GetTypeName())
            {
                case LinearComponentPatternName:
                    var data1 = patternData as Patterns.LinearComponentPatternData;
                    return patternFeature.feature.ModifyDefinition(data1.swFeatureData, Solidworks.ActiveDoc.modelDoc, null);
                case CircularComponentPatternName:
                    var data2 = patternData as Patterns.CircularComponentPatternData;
                    return patternFeature.feature.ModifyDefinition(data2.swFeatureData, Solidworks.ActiveDoc.modelDoc, null);
                case CurveComponentPatternName:
                    var data3 = patternData as Patterns.CurveComponentPatternData;
                    return patternFeature.feature.ModifyDefinition(data3.swFeatureData, Solidworks.ActiveDoc.modelDoc, null);
                default:
                    return false;
            }
        }

        #endregion pattern functionality

        #endregion define own functionalities

        public string GetNameForSelection(out string type)
        {
            return feature.GetNameForSelection(out type);
        }

        public override void MakeSafeEntity()
        {
            // IsSafe comes from EntityBase. When it is already true, the wrapped object is kept as
            // it is.
            if (IsSafe) return;
            var safeEntity = ((SolidWorks.Interop.sldworks.Entity)feature).GetSafeEntity();
            feature = (SolidWorks.Interop.sldworks.Feature)safeEntity;
        }

        public bool Equals(Feature other)
        {
            // A null other is compared as null against the wrapped feature. The result is decided
            // by the interop object's own Equals.
            return feature.Equals(other?.feature);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Feature);
        }

        public override int GetHashCode()
        {
            return feature.GetHashCode();
        }

        /// <summary>
        /// Features are deleted one at a time in the order given. Null entries are skipped by the
        /// single-feature overload.
        /// </summary>
        public static void DeleteFeature(params Feature[] features)
        {
            foreach (var feat in features)
            {
                DeleteFeature(feat);
            }
        }

        /// <summary>
        /// The active document is treated as an assembly. The method records the current edit
        /// target, moves editing into the component that contains the feature if needed, selects
        /// and deletes the feature, and restores the edit state in the finally block.
        /// </summary>
        private static void DeleteFeature(Feature feature)
        {
            if (feature == null) return;

            var doc = Solidworks.ActiveDoc;
            var assem = (AssemblyDoc)doc;

            Component activeComp = null;
            var rootComp = false;
            try
            {
                var containingComp = feature.GetComponentOfEntity();
                containingComp.Resolve(false);
                activeComp = assem.GetEditTargetComponent();

                // There are three outcomes. If the edit target is the root, activeComp becomes
                // null. If it is already the containing component, rootComp is set and no switch
                // happens. Otherwise the containing component is selected and opened for editing
                // below.
                if (activeComp.IsRoot()) activeComp = null;
                else if (activeComp.Name.Equals(containingComp.Name, StringComparison.Ordinal)) rootComp = true;
                if (!rootComp)
                {
                    containingComp.SelectStrict(false, SelectionManager.CreateSelectData(Mark.None));
                    try
                    {
                        assem.EditSelectedPart(false);
                    }
                    catch (ErrorHandling.SolidworksException e)
                    {
                        // A status of -1 is tolerated only when the edit target has already become
                        // the containing component. Any other status, or -1 with a different
                        // target, is rethrown.
                        var errorCode = (int)e.Data["swEditPartCommandStatus"];
                        if (errorCode != -1)
                        {
                            throw;
                        }
                        else
                        {
                            if (!assem.GetEditTargetComponent()
                                      .Name
                                      .Equals(containingComp.Name, StringComparison.Ordinal))
                                throw;
                        }
                    }
                }
                // The feature is selected alone, without appending, so the delete acts only on it.
                feature.SelectStrict(false, Mark.None);
                doc.DeleteSelectionStrict(true, true);
            }
            finally
            {
                // If editing started at the root, the selection is cleared and the top-level
                // assembly is edited again.
                if (activeComp == null)
                {
                    doc.ClearSelection();
                    assem.EditAssembly();
                }
                else if (!rootComp)
                {
                    // The previous edit target is reselected. A part component goes back into part
                    // editing, and any other document type returns to assembly editing. When
                    // rootComp is set, the edit state never changed, so nothing is restored.
                    activeComp.SelectStrict(false, SelectionManager.CreateSelectData(Mark.None));
                    if (activeComp.GetModelDoc().GetDocumentType() == swDocumentTypes_e.swDocPART)
                    {
                        assem.EditSelectedPart(true);
                    }
                    else
                    {
                        assem.EditAssembly();
                    }
                }
            }
        }
    }
}
