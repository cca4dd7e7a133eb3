/*
 * Wraps the host's local circular pattern feature data as IPatternData, built through the static
 * Converter. The raw object is held in swFeatureData and exchanged through IWrapper.Data.
 */
using Zenledex.Core.Wrapper.Base;
using SolidWorks.Interop.sldworks;

namespace Zenledex.Core.Wrapper.Patterns
{
    /// <summary>
    /// The definition data of a circular component pattern feature.
    /// </summary>
    public class CircularComponentPatternData : IWrapper, IHasConverter<CircularComponentPatternData>, IPatternData
    {
        internal LocalCircularPatternFeatureData swFeatureData;

        object IWrapper.Data
        {
            get => swFeatureData;
            // The cast throws InvalidCastException for a non-null object of another type; null is
            // stored as null.
            set => swFeatureData = (LocalCircularPatternFeatureData)value;
        }

        internal static IConverter<CircularComponentPatternData> Converter { get; } = new WrapperConverter<LocalCircularPatternFeatureData, CircularComponentPatternData>();

        IConverter<CircularComponentPatternData> IHasConverter<CircularComponentPatternData>.GetConverter() => Converter;
    }
}
