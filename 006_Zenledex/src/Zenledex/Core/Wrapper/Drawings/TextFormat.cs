/*
 * Wraps a SolidWorks text format and passes each font setting straight through to the interop
 * object in SwTextFormat. An instance obtained from Annotation.GetTextFormat can be edited here
 * and applied with Annotation.SetTextFormat, which hands SwTextFormat to the interop annotation.
 */
using Zenledex.Core.Wrapper.Base;

namespace Zenledex.Core.Wrapper.Drawings
{
    public sealed class TextFormat : IWrapper, IHasConverter<TextFormat>
    {
        internal SolidWorks.Interop.sldworks.TextFormat SwTextFormat;
        object IWrapper.Data
        {
            get => SwTextFormat;
            set => SwTextFormat = (SolidWorks.Interop.sldworks.TextFormat)value;
        }
        IConverter<TextFormat> IHasConverter<TextFormat>.GetConverter() => Converter;

        /// <summary>
        /// Shared converter that Annotation.GetTextFormat uses to wrap the interop format.
        /// </summary>
        internal static IConverter<TextFormat> Converter { get; } =
            new WrapperConverter<SolidWorks.Interop.sldworks.TextFormat,
                TextFormat>();
        
        
        public bool Bold
        {
            get => SwTextFormat.Bold;
            set => SwTextFormat.Bold = value;
        }
        public bool Italic
        {
            get => SwTextFormat.Italic;
            set => SwTextFormat.Italic = value;
        }
        public bool Underline
        {
            get => SwTextFormat.Underline;
            set => SwTextFormat.Underline = value;
        }
        public bool Strikeout
        {
            get => SwTextFormat.Strikeout;
            set => SwTextFormat.Strikeout = value;
        }
        /// <summary>
        /// CharHeight is a double and CharHeightInPoints an integer point size; each reads and
        /// writes its own interop property.
        /// </summary>
        public double CharHeight
        {
            get => SwTextFormat.CharHeight;
            set => SwTextFormat.CharHeight = value;
        }
        public int CharHeightInPoints
        {
            get => SwTextFormat.CharHeightInPts;
            set => SwTextFormat.CharHeightInPts = value;
        }
        public double WidthFactor
        {
            get => SwTextFormat.WidthFactor;
            set => SwTextFormat.WidthFactor = value;
        }
        public bool Backwards
        {
            // The interop property is spelled BackWards; the wrapper exposes it as Backwards.
            get => SwTextFormat.BackWards;
            set => SwTextFormat.BackWards = value;
        }
        public bool UpsideDown
        {
            get => SwTextFormat.UpsideDown;
            set => SwTextFormat.UpsideDown = value;
        }
        public bool Vertical
        {
            get => SwTextFormat.Vertical;
            set => SwTextFormat.Vertical = value;
        }
        public double Escapement
        {
            get => SwTextFormat.Escapement;
            set => SwTextFormat.Escapement = value;
        }
        public double ObliqueAngle
        {
            get => SwTextFormat.ObliqueAngle;
            set => SwTextFormat.ObliqueAngle = value;
        }
    }
}
