/*
 * Keeps a single position number for a part as a small XML document in an attribute. SetPosNumber
 * replaces the content with a BOM root holding version and PosNumber. GetPosNumber reads the
 * root's PosNumber child, whatever the root is named.
 */
using Zenledex.Core.ModelObjects;
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;

namespace Zenledex.AluBom
{
    public class PartPosNumberAttribute
    {
        private static readonly Version version = new Version(1, 0);

        private readonly IAttribute attribute;

        public PartPosNumberAttribute(IAttribute attribute)
        {
            this.attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
        }

        /// <summary>
        /// Returns null for empty content or a missing PosNumber. Under NumberStyles.None only
        /// digits parse, so "7" works but "-7" or "7 " throws. XML, format and overflow errors all
        /// become InvalidOperationException.
        /// </summary>
        public uint? GetPosNumber()
        {
            var content = attribute.GetContent();

            if (string.IsNullOrEmpty(content))
            {
                // No element with pos numbers yet
                return null;
            }

            try
            {
                var pos = XElement.Parse(content)
                    .Element("PosNumber")?.Value;

                return pos != null
                    ? uint.Parse(pos, NumberStyles.None, CultureInfo.InvariantCulture)
                    : null;
            }
            catch (XmlException ex)
            {
                throw new InvalidOperationException("The attribute does not contain a valid XML string.", ex);
            }
            catch (FormatException ex)
            {
                throw new InvalidOperationException("The position number is invalid.", ex);
            }
            catch (OverflowException ex)
            {
                throw new InvalidOperationException("The position number is invalid.", ex);
            }
        }

        /// <summary>
        /// Overwrites any previous content entirely, including unrelated elements.
        /// </summary>
        public void SetPosNumber(uint posNumber)
        {
            var xml = new XElement("BOM",
                new XElement("version", version.ToString(2)),
                new XElement("PosNumber", posNumber.ToString(CultureInfo.InvariantCulture)));

            attribute.SetContent(xml.ToString());
        }
    }
}
