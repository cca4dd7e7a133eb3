/*
 * Wraps a SolidWorks drawing sheet and carries its bulk settings in the immutable SheetProperties
 * struct. Reading Properties turns the eight-number array from GetProperties2 into a struct
 * through FromDoubleArray; writing it passes the struct's fields one by one to SetProperties2.
 * Views come back as View wrappers, and the size as an (x, y) tuple filled through the interop
 * call's ref parameters.
 */
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;
using System.Linq;
using System.Collections.Generic;
using System;

namespace Zenledex.Core.Wrapper.Drawings
{
    public sealed class Sheet : IWrapper, IHasConverter<Sheet>
    {
        internal SolidWorks.Interop.sldworks.Sheet SwSheet;
        object IWrapper.Data
        {
            get => SwSheet;
            set => SwSheet = (SolidWorks.Interop.sldworks.Sheet)value;
        }
        IConverter<Sheet> IHasConverter<Sheet>.GetConverter() => Converter;

        internal static IConverter<Sheet> Converter { get; } =
            new WrapperConverter<SolidWorks.Interop.sldworks.Sheet, Sheet>();

        public bool IsLoaded => SwSheet.IsLoaded();
        public string Name
        {
            get => SwSheet.GetName();
            set => SwSheet.SetName(value);
        }
        public string CustomPropertyView
        {
            get => SwSheet.CustomPropertyView;
            set => SwSheet.CustomPropertyView = value;
        }
        public string FormatName
        {
            get => SwSheet.GetSheetFormatName();
            set => SwSheet.SetSheetFormatName(value);
        }

        public SheetProperties Properties
        {
            // The interop result is cast to double[] and must hold exactly eight values, or
            // FromDoubleArray throws.
            get => SheetProperties.FromDoubleArray((double[])SwSheet.GetProperties2());
            // Because SheetProperties is readonly, changing one setting means reading Properties,
            // building a new struct with the change and assigning it back.
            set => SwSheet.SetProperties2((int)value.PaperSize, (int)value.TemplateIndex, value.ScaleNumerator,
                value.ScaleDenominator, value.FirstAngleProjection, value.PaperWidth, value.PaperHeight,
                value.SameCustomProperties);
        }

        public List<View> GetViews()
        {
            // Each element of the interop object array is converted to a View wrapper, keeping the
            // interop order.
            return ((object[])SwSheet.GetViews()).Select(view => View.Converter.Convert(view)).ToList();
        }

        public (double x, double y) GetSize()
        {
            // Both locals start at 0.0 because C# requires ref arguments to be definitely
            // assigned; the interop call overwrites them.
            double x = 0.0;
            double y = 0.0;
            SwSheet.GetSize(ref x, ref y);
            return (x, y);
        }
    }

    public readonly struct SheetProperties
    {
        public readonly SolidWorks.Interop.swconst.swDwgPaperSizes_e PaperSize;
        public readonly SolidWorks.Interop.swconst.swDwgTemplates_e TemplateIndex;
        public readonly double ScaleNumerator;
        public readonly double ScaleDenominator;
        public readonly bool FirstAngleProjection;
        public readonly double PaperWidth;
        public readonly double PaperHeight;
        public readonly bool SameCustomProperties;

        public SheetProperties(SolidWorks.Interop.swconst.swDwgPaperSizes_e paperSize,
            SolidWorks.Interop.swconst.swDwgTemplates_e templateIndex, double scaleNumerator, double scaleDenominator,
            bool firstAngleProjection, double paperWidth, double paperHeight, bool sameCustomProperties)
        {
            PaperSize = paperSize;
            TemplateIndex = templateIndex;
            ScaleNumerator = scaleNumerator;
            ScaleDenominator = scaleDenominator;
            FirstAngleProjection = firstAngleProjection;
            PaperWidth = paperWidth;
            PaperHeight = paperHeight;
            SameCustomProperties = sameCustomProperties;
        }

        internal static double[] ToDoubleArray(SheetProperties properties)
        {
            // Enums become their integer codes and bools become 1.0 or 0.0; for example,
            // FirstAngleProjection true puts 1.0 at index 4.
            return new[]
            {
                Convert.ToDouble((int)properties.PaperSize),
                Convert.ToDouble((int)properties.TemplateIndex),
                properties.ScaleNumerator,
                properties.ScaleDenominator,
                Convert.ToDouble(properties.FirstAngleProjection),
                properties.PaperWidth,
                properties.PaperHeight,
                Convert.ToDouble(properties.SameCustomProperties)
            };
        }

        internal static SheetProperties FromDoubleArray(double[] propertyArray)
        {
            // Any length other than eight is rejected before indexing, so a short array never
            // reaches the index reads below.
            if (propertyArray.Length != 8)
            {
                throw new ArgumentException("Invalid input", nameof(propertyArray));
            }

            // Convert.ToInt32 rounds to the nearest integer and Convert.ToBoolean treats any
            // non-zero number as true, so 2.0 at index 7 also reads as true.
            return new SheetProperties((SolidWorks.Interop.swconst.swDwgPaperSizes_e)Convert.ToInt32(propertyArray[0]),
                (SolidWorks.Interop.swconst.swDwgTemplates_e)Convert.ToInt32(propertyArray[1]),
                propertyArray[2],
                propertyArray[3],
                Convert.ToBoolean(propertyArray[4]),
                propertyArray[5],
                propertyArray[6],
                Convert.ToBoolean(propertyArray[7])
            );
        }
    }
}
