/*
 * Reads the template's Settings element, of which only the required DecimalPlaces value is used.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace Zenledex.NumericalControl.DSTV.Document.FormatTemplates
{
    internal class FormatSettings
    {
        internal static readonly XNamespace NSpace = "urn:DStVA:Formatting";

        internal int DecimalPlaces { get; private set; }

        internal FormatSettings(XElement settingsElement)
        {
            XElement decimalPlaceElement = settingsElement.Element(NSpace + "DecimalPlaces") ?? throw new System.Xml.XmlException("Expected DecimalPlaces element is missing");
            // Int32.Parse throws on non-integer text; negative counts are raised to 0.
            DecimalPlaces = Math.Max(Int32.Parse(decimalPlaceElement.Value), 0);
        }
    }
}
