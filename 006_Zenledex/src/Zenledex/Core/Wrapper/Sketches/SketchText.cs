/*
 * Public wrapper around a SolidWorks sketch text object that exposes its string, position, edges
 * and format, handing the related objects to the other wrapper types' converters. The raw object
 * lives in the text field, which the shared WrapperConverter fills through IWrapper.Data.
 */
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using SwText = SolidWorks.Interop.sldworks.SketchText;

namespace Zenledex.Core.Wrapper.Sketches
{
    public sealed class SketchText : IWrapper, IHasConverter<SketchText>
    {
        internal SwText text;
        object IWrapper.Data { get => text; set => text = (SwText)value; }

        IConverter<SketchText> IHasConverter<SketchText>.GetConverter() => Converter;

        internal static IConverter<SketchText> Converter { get; } = new WrapperConverter<SwText, SketchText>();

        public string Text
        {
            get => text.Text;
            set => text.Text = value;
        }

        public Point Coordinates
        {
            get
            {
                // The returned array is cast to double[] and only its first three entries are
                // read, as X, Y and Z.
                double[] coordinates = text.GetCoordinates() as double[];
                return new Point(coordinates[0], coordinates[1], coordinates[2]);
            }
            set => text.SetCoordinates(value.X, value.Y, value.Z);
        }

        public static explicit operator SketchSegment(SketchText text) => text.ToSketchSegment();

        /// <summary>
        /// Passes the underlying SolidWorks object, not this wrapper, to the SketchSegment
        /// converter.
        /// </summary>
        public SketchSegment ToSketchSegment() => SketchSegment.Converter.Convert(text);

        public List<Edge> GetEdges()
        {
            // Each element of the returned array is handed to the Edge converter on its own,
            // keeping the array's order.
            var edgeArray = text.GetEdges() as object[];
            return edgeArray.Select(edge => Edge.Converter.Convert(edge)).ToList();
        }

        public TextFormat GetTextFormat() => TextFormat.Converter.Convert(text.GetTextFormat());
    }
}
