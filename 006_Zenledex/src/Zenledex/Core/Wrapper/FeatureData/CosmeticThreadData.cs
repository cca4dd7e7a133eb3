/*
 * Wraps a SolidWorks cosmetic thread feature definition so callers work with enums, wrapper types
 * and lists instead of raw COM integers and object arrays. Every property reads or writes the
 * wrapped COM object directly, so changes go straight to it. The static GetAllCosmeticThreads
 * walks a component's features and turns each cosmetic thread definition it finds into this
 * wrapper. Following the SolidWorks feature-data pattern, AccessSelections is called before
 * editing selection-based data and ReleaseSelectionAccess afterwards.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;
using SwConst = SolidWorks.Interop.swconst;
using SwData = SolidWorks.Interop.sldworks;

#endregion

namespace Zenledex.Core.Wrapper.FeatureData
{
    public class CosmeticThreadData : IWrapper, IHasConverter<CosmeticThreadData>
    {

        #region Nested Types



        #endregion


        #region Constructors



        #endregion


        #region Fields



        #endregion


        #region Properties

        /// <summary>
        /// The wrapped COM object; it is set through IWrapper.Data, and until then every member
        /// below fails with a null dereference.
        /// </summary>
        internal SwData.CosmeticThreadFeatureData SwCosmeticThreadData;

        /// <summary>
        /// The setter casts, so assigning any object that is not a CosmeticThreadFeatureData throws
        /// InvalidCastException.
        /// </summary>
        object IWrapper.Data { get { return SwCosmeticThreadData; } set { SwCosmeticThreadData = (SwData.CosmeticThreadFeatureData)value; } }

        IConverter<CosmeticThreadData> IHasConverter<CosmeticThreadData>.GetConverter() { return CosmeticThreadData.Converter; }

        /// <summary>
        /// One converter instance, created once and shared by all wrappers, turns raw
        /// CosmeticThreadFeatureData objects into this type.
        /// </summary>
        internal static IConverter<CosmeticThreadData> Converter { get; } = new WrapperConverter<SwData.CosmeticThreadFeatureData, CosmeticThreadData>();

        /// <summary>
        /// The COM side stores this value as an int, so the getter and setter cast between it and
        /// the enum without range checks.
        /// </summary>
        public SwConst.swCosmeticThreadType_e ApplyThread { get { return (SwConst.swCosmeticThreadType_e)SwCosmeticThreadData.ApplyThread; } set { SwCosmeticThreadData.ApplyThread = (int)value; } }

        public double BlindDepth { get { return SwCosmeticThreadData.BlindDepth; } set { SwCosmeticThreadData.BlindDepth = value; } }

        public double Diameter { get { return SwCosmeticThreadData.Diameter; } set { SwCosmeticThreadData.Diameter = value; } }

        /// <summary>
        /// Read-only here, so the diameter type cannot be changed through this wrapper.
        /// </summary>
        public SwConst.swCosmeticThreadDiameterType_e DiameterType { get { return (SwConst.swCosmeticThreadDiameterType_e)SwCosmeticThreadData.DiameterType; } }

        /// <summary>
        /// Each read converts the COM edge into a new Edge wrapper through the shared Edge
        /// converter.
        /// </summary>
        public Edge Edge { get { return Edge.Converter.Convert(SwCosmeticThreadData.Edge); } }

        public SwConst.swCosmeticEndConditions_e EndCondition { get { return (SwConst.swCosmeticEndConditions_e)SwCosmeticThreadData.EndCondition; } set { SwCosmeticThreadData.EndCondition = (int)value; } }

        public List<Matrix> PatternedTransforms
        {
            get
            {
                // The COM property returns an object array; each element is cast to MathTransform
                // and turned into a Matrix, and a new list is built on every read.
                return ((object[])SwCosmeticThreadData.PatternedTransforms).Cast<SwData.MathTransform>().Select(MathInterop.ToMatrix).ToList();
            }
        }

        public string Size { get { return SwCosmeticThreadData.Size; } set { SwCosmeticThreadData.Size = value; } }

        public SwConst.swCosmeticStandardType_e Standard { get { return (SwConst.swCosmeticStandardType_e)SwCosmeticThreadData.Standard; } set { SwCosmeticThreadData.Standard = (int)value; } }

        public string StandardType { get { return SwCosmeticThreadData.StandardType; } set { SwCosmeticThreadData.StandardType = value; } }

        public string ThreadCallout { get { return SwCosmeticThreadData.ThreadCallout; } set { SwCosmeticThreadData.ThreadCallout = value; } }

        #endregion


        #region Methods

        public bool AccessSelections(ModelDoc topLevelDocument, Component owningComponent)
        {
            // Null-conditional access passes null to SolidWorks when either argument is absent
            // instead of throwing here.
            return SwCosmeticThreadData.AccessSelections(topLevelDocument?.modelDoc, owningComponent?.SwComponent);
        }

        public void ReleaseSelectionAccess()
        {
            SwCosmeticThreadData.ReleaseSelectionAccess();
        }

        public int GetPatternedTransformCount()
        {
            return SwCosmeticThreadData.GetPatternedTransformsCount();
        }

        public static List<CosmeticThreadData> GetAllCosmeticThreads(Component component)
        {
            var baseFeatures = component.GetFeatures();
            var cosmeticThreadList = new List<Feature>();

            foreach (var feature in baseFeatures)
            {
                var type = feature.GetTypeName();
                // Type names are matched ignoring case, and continue skips the cut check for
                // features already taken.
                if (string.Equals(type, "CosmeticThread", StringComparison.OrdinalIgnoreCase)) { cosmeticThreadList.Add(feature); continue; }
                // Only sub-features of cut features are searched; threads nested under any other
                // feature type are not found.
                if (string.Equals(type, "cut", StringComparison.OrdinalIgnoreCase))
                {
                    var subFeature = feature.GetFirstSubFeature();
                    // Walks the sibling chain until GetNextSubFeature returns null; a cut with no
                    // sub-features adds nothing.
                    while(subFeature != null)
                    {
                        if (string.Equals(subFeature.GetTypeName(), "CosmeticThread", StringComparison.OrdinalIgnoreCase)) { cosmeticThreadList.Add(subFeature); }
                        subFeature = subFeature.GetNextSubFeature();
                    }
                }
            }

            // The as cast gives a null entry for any definition that is not this wrapper type;
            // order follows the traversal, so [thread A, cut B holding thread C] yields [A, C].
            return cosmeticThreadList.Select(threadFeature => threadFeature.GetDefinition() as CosmeticThreadData).ToList();
        }

        #endregion
    }
}
