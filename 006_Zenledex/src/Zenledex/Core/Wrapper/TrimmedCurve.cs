/*
 * Rewraps the results of the base Curve's copy and transform as TrimmedCurve by passing their
 * inner curve through this type's converter.
 */
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;

namespace Zenledex.Core.Wrapper
{
    public sealed class TrimmedCurve : Curve, IHasConverter<TrimmedCurve>
    {
        internal new static IConverter<TrimmedCurve> Converter { get; } = new WrapperConverter<global::SolidWorks.Interop.sldworks.Curve, TrimmedCurve>();

        /// <summary>
        /// `new` hides the base member, so callers holding a TrimmedCurve get a TrimmedCurve back.
        /// </summary>
        public new TrimmedCurve Copy() => Converter.Convert(base.Copy().curve);

        public new TrimmedCurve ApplyTransformImmutable(Matrix transform) =>
            Converter.Convert(base.ApplyTransformImmutable(transform).curve);

        IConverter<TrimmedCurve> IHasConverter<TrimmedCurve>.GetConverter() => Converter;
    }
}
