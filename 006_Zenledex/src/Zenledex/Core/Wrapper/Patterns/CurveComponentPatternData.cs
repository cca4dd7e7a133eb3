/*
 * Wraps the host's local curve pattern feature data as IPatternData, built through the static
 * Converter. The raw object is held in swFeatureData and exchanged through IWrapper.Data.
 */
using Zenledex.Core.Wrapper.Base;
using SolidWorks.Interop.sldworks;

namespace Zenledex.Core.Wrapper.Patterns
{
    /// <summary>
    /// The definition data of a curve component pattern feature.
    /// </summary>
    public class CurveComponentPatternData : IWrapper, IHasConverter<CurveComponentPatternData>, IPatternData
    {
        internal LocalCurvePatternFeatureData swFeatureData;

        object IWrapper.Data
        {
            get => swFeatureData;
            // The cast throws InvalidCastException for a non-null object of another type; null is
            // stored as null.
            set => swFeatureData = (LocalCurvePatternFeatureData)value;
        }

        internal static IConverter<CurveComponentPatternData> Converter { get; } = new WrapperConverter<LocalCurvePatternFeatureData, CurveComponentPatternData>();

        IConverter<CurveComponentPatternData> IHasConverter<CurveComponentPatternData>.GetConverter() => Converter;
    }
}
