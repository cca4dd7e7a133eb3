using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;

namespace Zenledex.Core.Wrapper
{
    /// <summary>
    /// Wraps a folder of the feature tree.
    /// </summary>
    public sealed class FeatureFolder : IWrapper, IHasConverter<FeatureFolder>
    {
        object IWrapper.Data
        {
            get => featureFolder;
            set => featureFolder = (SolidWorks.Interop.sldworks.FeatureFolder)value;
        }

        IConverter<FeatureFolder> IHasConverter<FeatureFolder>.GetConverter() => Converter;

        internal SolidWorks.Interop.sldworks.FeatureFolder featureFolder;

        internal static IConverter<FeatureFolder> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.FeatureFolder, FeatureFolder>();

        /// <summary>
        /// The features in the folder; an empty folder gives an empty list.
        /// </summary>
        public IEnumerable<Feature> GetFeatures()
            => ((object[])featureFolder.GetFeatures() ?? Array.Empty<object>()).Select(f => Feature.Converter.Convert(f)).ToList();
    }
}
