/*
 * Parses one child of the template's DocumentHeader. The element's local name must match a
 * HeaderEntry value, and the first element inside its Source child must match a SourceEntry value;
 * otherwise the constructor throws. The source text becomes Identifier, and EntryType is read only
 * for custom properties, defaulting to "PlainText".
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace Zenledex.NumericalControl.DSTV.Document.FormatTemplates
{
    internal class FormatHeaderElement
    {
        internal static readonly XNamespace NSpace = "urn:DStVA:Formatting";

        internal HeaderEntry HeaderEntry { get; private set; }
        internal SourceEntry SourceEntry { get; private set; }
        internal string EntryType { get; private set; }
        internal string Identifier { get; private set; }

        internal FormatHeaderElement(XElement xmlElement)
        {
            if (!Enum.TryParse(xmlElement.Name.LocalName.ToString(), out HeaderEntry headerEntry))
            {
                throw new ArgumentException("Could not parse element", nameof(xmlElement));
            }

            this.HeaderEntry = headerEntry;

            // A Source element with no child elements makes First throw InvalidOperationException.
            XElement sourceEntry = (xmlElement.Element(NSpace + "Source") ?? throw new System.Xml.XmlException("Expected source element is missing")).Elements().First();

            if (!Enum.TryParse(sourceEntry.Name.LocalName.ToString(), out SourceEntry sourceEntryType))
            {
                throw new ArgumentException("Could not parse element", nameof(xmlElement));
            }

            this.SourceEntry = sourceEntryType;

            // All whitespace is removed, not just trimmed, so " Part Name " becomes "PartName".
            Identifier = new string(sourceEntry.Value.Where(character => !Char.IsWhiteSpace(character)).ToArray());

            if (this.SourceEntry == SourceEntry.CustomProperty)
            {
                EntryType = sourceEntry?.Attribute("EntryType")?.Value ?? "PlainText";
            }
            else
            {
                EntryType = "";
            }
        }
    }
}
