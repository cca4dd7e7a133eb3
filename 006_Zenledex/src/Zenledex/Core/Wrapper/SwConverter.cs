/*
 * Turns raw objects into wrapper types. The generic overloads reach each type's converter through
 * IHasConverter<T>, and the named helpers call that type's static Converter directly.
 */
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Core.Wrapper.Sketches;

namespace Zenledex.Core.Wrapper
{
    public static class SwConverter
    {
        /// <summary>
        /// A throwaway T is built only to reach its converter through the interface, which the
        /// new() constraint allows.
        /// </summary>
        public static T Convert<T>(object value) where T : class, IHasConverter<T>, new()
            => new T().GetConverter().Convert(value);

        public static System.Collections.Generic.IEnumerable<T> Convert<T>(params object[] values)
            where T : class, IHasConverter<T>, new() =>
            new T().GetConverter().Convert(values);

        public static Component ToComponent(object value) => Component.Converter.Convert(value);

        public static Zenledex.Core.Wrapper.Sketches.Sketch ToSketch(object value) => Zenledex.Core.Wrapper.Sketches.Sketch.Converter.Convert(value);

        public static Feature ToFeature(object value) => Feature.Converter.Convert(value);

        public static SketchPoint ToSketchPoint(object value) => SketchPoint.Converter.Convert(value);

    }
}
