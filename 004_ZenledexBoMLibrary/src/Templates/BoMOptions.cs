/*
 * Reads a template's options element into two values: a trade-weight multiplier, which must parse
 * as an invariant-culture number or the constructor throws, and an optional flag for showing units
 * in the header.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Zenledex.BoMLibrary.Templates
{
    internal class BoMOptions
    {
        internal readonly double tradeWeightMultiplier;
        internal readonly bool showUnitInHeader;

        internal BoMOptions(XElement optionsBlock)
        {
            if (optionsBlock == null) { throw new ArgumentNullException(nameof(optionsBlock)); }
            XNamespace ns = TemplateParser.NSpace;
            // NumberStyles.Any accepts text such as "1,000.5". The parse result is checked only at
            // the end, so the header flag is read before the exception.
            bool parse = double.TryParse(optionsBlock.Element(ns + "TradeWeight").Value, NumberStyles.Any, CultureInfo.InvariantCulture, out tradeWeightMultiplier);
            // A missing ShowUnitInHeader element leaves the field at false. Text that
            // bool.TryParse rejects, such as "yes", also gives false.
            if(optionsBlock.Element(ns + "ShowUnitInHeader") != null && !bool.TryParse(optionsBlock.Element(ns + "ShowUnitInHeader").Value, out showUnitInHeader))
            {
                showUnitInHeader = false;
            }
            if (!parse) { throw new ArgumentException("Invalid options", nameof(optionsBlock)); }
        }
    }

}
