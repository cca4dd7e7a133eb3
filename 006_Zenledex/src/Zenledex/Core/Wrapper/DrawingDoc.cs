/*
 * Wraps a host drawing document; ToModelDoc hands the same raw object to the ModelDoc converter so
 * it can be used as a model document.
 */
using Zenledex.Core.Wrapper.Base;

namespace Zenledex.Core.Wrapper
{
    public sealed class DrawingDoc : IWrapper, IHasConverter<DrawingDoc>
    {
        object IWrapper.Data
        {
            get => drawingDoc;
            // The cast throws InvalidCastException for a non-null object of another type; null is
            // stored as null.
            set => drawingDoc = (SolidWorks.Interop.sldworks.DrawingDoc)value;
        }

        IConverter<DrawingDoc> IHasConverter<DrawingDoc>.GetConverter() => Converter;

        internal SolidWorks.Interop.sldworks.DrawingDoc drawingDoc;

        internal static IConverter<DrawingDoc> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.DrawingDoc, DrawingDoc>();

        public ModelDoc ToModelDoc() => ModelDoc.Converter.Convert(drawingDoc);
    }
}
