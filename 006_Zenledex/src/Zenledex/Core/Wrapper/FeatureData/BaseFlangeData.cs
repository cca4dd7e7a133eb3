/*
 * Exposes a SolidWorks base-flange feature-data object through typed members. Each member reads or
 * writes the wrapped BaseFlangeFeatureData directly, with no caching, so every get and set goes
 * straight to SolidWorks. The wrapped object is stored through the IWrapper.Data setter or the
 * internal field, and until it is set every member throws NullReferenceException. Integer codes
 * from SolidWorks become swconst enums by plain casts in both directions, and wrapper arguments
 * are unwrapped to their SolidWorks objects before they are passed on. AccessSelections opens
 * selection access and ReleaseSelectionAccess closes it; nothing here pairs the two, so callers
 * must.
 */
using Zenledex.Core.Wrapper.Base;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System;

namespace Zenledex.Core.Wrapper.FeatureData
{
    public class BaseFlangeData : IWrapper, IHasConverter<BaseFlangeData>
    {
        /// <summary>
        /// Internal, so other code in this assembly can reach the raw SolidWorks object; every
        /// member below dereferences it without a null check.
        /// </summary>
        internal BaseFlangeFeatureData SwBaseFlangeData;

        object IWrapper.Data
        {
            get => SwBaseFlangeData;
            // The cast throws InvalidCastException for any object that is not a
            // BaseFlangeFeatureData, while null passes through and leaves the wrapper unusable
            // until it is reassigned.
            set => SwBaseFlangeData = (BaseFlangeFeatureData)value;
        }

        /// <summary>
        /// A single converter instance is shared by every BaseFlangeData and is what GetConverter
        /// below returns.
        /// </summary>
        internal static IConverter<BaseFlangeData> Converter { get; } = new WrapperConverter<BaseFlangeFeatureData, BaseFlangeData>();

        IConverter<BaseFlangeData> IHasConverter<BaseFlangeData>.GetConverter() => Converter;

        #region Properties

        public Double BendRadius
        {
            get => SwBaseFlangeData.BendRadius;
            set => SwBaseFlangeData.BendRadius = value;
        }

        public Double D1OffsetDistance
        {
            get => SwBaseFlangeData.D1OffsetDistance;
            set => SwBaseFlangeData.D1OffsetDistance = value;
        }

        /// <summary>
        /// Use only when D1OffsetType is of type TO_REFERENCE
        /// </summary>
        public Object D1OffsetReference
        {
            get => SwBaseFlangeData.D1OffsetReference;
            set => SwBaseFlangeData.D1OffsetReference = value;
        }

        public swFlangeOffsetTypes_e D1OffsetType
        {
            // The cast does no range check: an integer with no matching swFlangeOffsetTypes_e
            // member comes back as an unnamed enum value, and a value passed to the setter is sent
            // on as its underlying integer unchanged.
            get => (swFlangeOffsetTypes_e)SwBaseFlangeData.D1OffsetType;
            set => SwBaseFlangeData.D1OffsetType = (Int32)value;
        }

        public Boolean D1ReverseOffset
        {
            get => SwBaseFlangeData.D1ReverseOffset;
            set => SwBaseFlangeData.D1ReverseOffset = value;
        }

        public Double D2OffsetDistance
        {
            get => SwBaseFlangeData.D2OffsetDistance;
            set => SwBaseFlangeData.D2OffsetDistance = value;
        }

        /// <summary>
        /// Use only when D2OffsetType is of type TO_REFERENCE
        /// </summary>
        public Object D2OffsetReference
        {
            get => SwBaseFlangeData.D2OffsetReference;
            set => SwBaseFlangeData.D2OffsetReference = value;
        }

        public swFlangeOffsetTypes_e D2OffsetType
        {
            get => (swFlangeOffsetTypes_e)SwBaseFlangeData.D2OffsetType;
            set => SwBaseFlangeData.D2OffsetType = (Int32)value;
        }

        public Boolean D2ReverseOffset
        {
            get => SwBaseFlangeData.D2ReverseOffset;
            set => SwBaseFlangeData.D2ReverseOffset = value;
        }

        public String GaugeTablePath
        {
            get => SwBaseFlangeData.GaugeTablePath;
            set => SwBaseFlangeData.GaugeTablePath = value;
        }

        public Double KFactor
        {
            get => SwBaseFlangeData.KFactor;
            set => SwBaseFlangeData.KFactor = value;
        }

        /// <summary>
        /// Kept as the raw Int32 from SolidWorks, unlike the offset types above, so no enum cast is
        /// applied in either direction.
        /// </summary>
        public Int32 OffsetDirections
        {
            get => SwBaseFlangeData.OffsetDirections;
            set => SwBaseFlangeData.OffsetDirections = value;
        }

        public Boolean OverrideKFactor
        {
            get => SwBaseFlangeData.OverrideKFactor;
            set => SwBaseFlangeData.OverrideKFactor = value;
        }

        public Boolean OverrideRadius
        {
            get => SwBaseFlangeData.OverrideRadius;
            set => SwBaseFlangeData.OverrideRadius = value;
        }

        public Boolean OverrideThickness
        {
            get => SwBaseFlangeData.OverrideThickness;
            set => SwBaseFlangeData.OverrideThickness = value;
        }

        public Boolean ReverseDirection
        {
            get => SwBaseFlangeData.ReverseDirection;
            set => SwBaseFlangeData.ReverseDirection = value;
        }

        public Boolean ReverseThickness
        {
            get => SwBaseFlangeData.ReverseThickness;
            set => SwBaseFlangeData.ReverseThickness = value;
        }

        /// <summary>
        /// The three Table* properties have getters only, unlike Thickness, BendRadius and KFactor,
        /// which can also be written.
        /// </summary>
        public Double TableKFactor
        {
            get => SwBaseFlangeData.TableKFactor;
        }

        public Double TableRadius
        {
            get => SwBaseFlangeData.TableRadius;
        }

        public Double TableThickness
        {
            get => SwBaseFlangeData.TableThickness;
        }

        public Double Thickness
        {
            get => SwBaseFlangeData.Thickness;
            set => SwBaseFlangeData.Thickness = value;
        }

        public String ThicknessTableName
        {
            get => SwBaseFlangeData.ThicknessTableName;
            set => SwBaseFlangeData.ThicknessTableName = value;
        }
        #endregion

        #region Functions
        public Boolean UseGaugeTable
        {
            get => SwBaseFlangeData.UseGaugeTable;
            set => SwBaseFlangeData.UseGaugeTable = value;
        }

        /// <summary>
        /// Null arguments are forwarded as null through the ?. operators; otherwise the ModelDoc
        /// and Component wrappers are unwrapped to their SolidWorks objects. The returned flag is
        /// the SolidWorks result, passed back unchanged.
        /// </summary>
        public Boolean AccessSelections(ModelDoc topLevelDocument, Component owningComponent)
            => SwBaseFlangeData.AccessSelections(topLevelDocument?.modelDoc, owningComponent?.SwComponent);
        #endregion

        /// <summary>
        /// Method to retrieve the type of selection  for the D1OffsetReference
        /// </summary>
        public swSelectionReferenceTypes_e GetD1OffsetReferenceType()
            => (swSelectionReferenceTypes_e)SwBaseFlangeData.GetD1OffsetReferenceType();

        /// <summary>
        /// Method to retrieve the type of selection  for the D2OffsetReference
        /// </summary>
        public swSelectionReferenceTypes_e GetD2OffsetReferenceType()
            => (swSelectionReferenceTypes_e)SwBaseFlangeData.GetD2OffsetReferenceType();

        /// <summary>
        /// Forwards to the SolidWorks call that ends the access opened by AccessSelections; nothing
        /// in this class calls it automatically.
        /// </summary>
        public void ReleaseSelectionAccess()
        {
            SwBaseFlangeData.ReleaseSelectionAccess();
        }
    }
}
