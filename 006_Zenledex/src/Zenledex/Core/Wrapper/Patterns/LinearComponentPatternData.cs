/*
 * Wraps the feature data of a linear component pattern. It exposes the axis, spacing and instance
 * count for each of two directions, the seed objects and the skipped instances. The same seed
 * array can be read either as components or as features. GetRelativeTransform and GetIndex place a
 * component among the instances: they match it to a seed leaf by its ShortName with the last '-'
 * segment removed, then compute the transform between the two. GetIndex goes on to compare the
 * seed transforms, shifted by that result, with each instance transform from SolidWorks.
 */
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using RefAxis = Zenledex.Core.Wrapper.Entities.RefAxis;

namespace Zenledex.Core.Wrapper.Patterns
{
    public class LinearComponentPatternData : IWrapper, IHasConverter<LinearComponentPatternData>, IPatternData
    {
        internal LocalLinearPatternFeatureData swFeatureData;

        object IWrapper.Data
        {
            get => swFeatureData;
            set => swFeatureData = (LocalLinearPatternFeatureData)value;
        }

        internal static IConverter<LinearComponentPatternData> Converter { get; } = new WrapperConverter<LocalLinearPatternFeatureData, LinearComponentPatternData>();

        IConverter<LinearComponentPatternData> IHasConverter<LinearComponentPatternData>.GetConverter() => Converter;

        #region SW Properties

        public RefAxis FirstDirectionAxis
        {
            get => RefAxis.Converter.Convert(swFeatureData.D1Axis);
            set => swFeatureData.D1Axis = value.SwRefAxis;
        }

        public Boolean ReverseFirstDirection
        {
            get => swFeatureData.D1ReverseDirection;
            set => swFeatureData.D1ReverseDirection = value;
        }

        public Double FirstDirectionSpacing
        {
            get => swFeatureData.D1Spacing;
            set => swFeatureData.D1Spacing = value;
        }

        public Int32 FirstDirectionInstances
        {
            get => swFeatureData.D1TotalInstances;
            set => swFeatureData.D1TotalInstances = value;
        }

        public RefAxis SecondDirectionAxis
        {
            get => RefAxis.Converter.Convert(swFeatureData.D2Axis);
            set => swFeatureData.D2Axis = value.SwRefAxis;
        }

        public Boolean ReverseSecondDirection
        {
            get => swFeatureData.D2ReverseDirection;
            set => swFeatureData.D2ReverseDirection = value;
        }

        public Double SecondDirectionSpacing
        {
            get => swFeatureData.D2Spacing;
            set => swFeatureData.D2Spacing = value;
        }

        public Int32 SecondDirectionInstances
        {
            get => swFeatureData.D2TotalInstances;
            set => swFeatureData.D2TotalInstances = value;
        }

        /// <summary>
        /// Product of the two directions' counts: 4 instances along the first direction and 3 along
        /// the second give 12. The range check in SkipInstances and the scan in GetIndex both rely
        /// on this value.
        /// </summary>
        public Int32 TotalInstances
            => FirstDirectionInstances * SecondDirectionInstances;

        public List<Component> SeedComponents
        {
            // Each array entry is either a Feature, whose specific feature is taken as a
            // Component2, or an object that is converted directly. Entries whose conversion gives
            // null are dropped, so the list can be shorter than the SolidWorks array.
            get => ((Object[])swFeatureData.SeedComponentArray)
                .Select(comp => comp is SolidWorks.Interop.sldworks.Feature ff ? Component.Converter.Convert(ff.GetSpecificFeature2() as Component2) : Component.Converter.Convert(comp))
                .Where(comp => comp != null)
                .ToList();
            // Each component is wrapped in a DispatchWrapper so that COM marshals the array
            // elements as IDispatch references.
            set => swFeatureData.SeedComponentArray = value
                .Select(comp => new DispatchWrapper(comp.SwComponent))
                .ToArray();
        }

        /// <summary>
        /// A seed with a negative Solving value is kept as it is; any other seed is replaced by its
        /// children from GetChildren(false).
        /// </summary>
        public List<Component> SeedLeafs
            => SeedComponents
            .SelectMany(comp => comp.Solving < 0 ? new[] { comp } : comp.GetChildren(false))
            .ToList();

        public List<Entities.Feature> SeedFeatures
        {
            // Reads the same SolidWorks array as SeedComponents, but converts every entry as a
            // feature and does not filter out nulls.
            get => ((Object[])swFeatureData.SeedComponentArray)
                .Select(feat => Entities.Feature.Converter.Convert(feat))
                .ToList();
            set => swFeatureData.SeedComponentArray = value
                .Select(feat => feat.feature)
                .ToArray();
        }

        public Int32[] SkippedItems
        {
            // The as cast yields null when SolidWorks returns no array or one that is not Int32[];
            // SkipInstances treats that as an empty list.
            get => swFeatureData.SkippedItemArray as Int32[];
            set => swFeatureData.SkippedItemArray = value;
        }

        public void SkipInstances(params Int32[] instanceIndices)
        {
            foreach (Int32 index in instanceIndices)
            {
                // Index 0 is rejected, along with anything at or beyond TotalInstances, so with
                // 3×2 instances only 1 to 5 pass. Every index is checked before SkippedItems
                // changes, so one bad index leaves it untouched.
                if (index < 1 || index >= TotalInstances)
                    throw new ArgumentOutOfRangeException(nameof(instanceIndices));
            }

            // Merging removes duplicates and sorts: existing {4} plus (4, 2) gives {2, 4}.
            SkippedItems = (SkippedItems ?? new Int32[0])
                .Concat(instanceIndices)
                .Distinct()
                .OrderBy(index => index)
                .ToArray();
        }

        public Boolean AccessSelections(ModelDoc topDoc, Component component)
            => swFeatureData.AccessSelections(topDoc?.modelDoc, component?.SwComponent);

        public Matrix GetTransform(Int32 instanceIndex)
            => swFeatureData.GetTransform(instanceIndex).ToMatrix();

        /// <summary>
        /// Throws InvalidOperationException when no seed leaf has the same search name as the
        /// instance.
        /// </summary>
        public Matrix GetRelativeTransform(Component instanceComponent)
        {
            Component seedingComponent = SeedLeafs.First(comp => GetSearchName(comp) == GetSearchName(instanceComponent));
            Matrix transform = seedingComponent.Transform;
            // The seed's transform is inverted and then multiplied by the instance's transform.
            transform = transform.Invert();

            return transform.Multiply(instanceComponent.Transform);
        }

        public Int32 GetIndex(Component component)
        {
            // Unlike GetRelativeTransform, a missing seed leaf raises ArgumentException here.
            Component seedingComponent = SeedLeafs.FirstOrDefault(comp => GetSearchName(comp) == GetSearchName(component))
                ?? throw new ArgumentException("Could not find seeding component in pattern", nameof(component));
            List<Matrix> seedTransforms;
            Matrix differenceTransform = seedingComponent.Transform;
            differenceTransform = differenceTransform.Invert();
            differenceTransform = differenceTransform.Multiply(component.Transform);
            // Every top-level seed transform is shifted by the same difference, so a match against
            // any seed counts.
            seedTransforms = SeedComponents
                .Select(comp => comp.Transform.Multiply(differenceTransform))
                .ToList();

            // The scan starts at 1, so instance 0 is never tested; a component that matches no
            // instance returns -1.
            for (Int32 index = 1; index < TotalInstances; index++)
            {
                Matrix currentTransform = GetTransform(index);
                if (seedTransforms.Aggregate(false, (acc, xForm) => acc || xForm.EqualsRoughly(currentTransform)))
                    return index;
            }
            return -1;
        }

        private String GetSearchName(Component component)
        {
            // Drops the last '-' segment of ShortName, so "Bracket-3" gives "Bracket" and
            // "Bolt-M8-2" gives "Bolt-M8". A name with no '-' gives an empty string, so all such
            // names match each other.
            var segments = component.ShortName.Split('-');
            return String.Join("-", segments.Take(segments.Length - 1));
        }

        public void ReleaseAccess()
        {
            // Ends the access opened by AccessSelections; nothing in this class calls it
            // automatically.
            swFeatureData.ReleaseSelectionAccess();
        }

        #endregion

    }
}
