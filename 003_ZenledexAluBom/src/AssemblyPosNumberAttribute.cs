/*
 * Stores position numbers as XML text inside an attribute: one number for the assembly itself and
 * a list of per-entry numbers keyed by an ID string. Every method reads the attribute's content
 * afresh and parses it with LINQ to XML, so nothing is cached between calls. Setters write the
 * whole serialized document back. The expected layout is a root holding a version element and a
 * data element; data holds AssemblyPosNumber and entry elements, each with ID and PosNr. Malformed
 * XML or unparsable numbers surface as InvalidOperationException.
 */
using Zenledex.Core.ModelObjects;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Zenledex.AluBom
{
    public class AssemblyPosNumberAttribute
    {
        private static readonly Version version = new Version(1, 0);

        private readonly IAttribute attribute;

        public AssemblyPosNumberAttribute(IAttribute attribute)
        {
            this.attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
        }

        /// <summary>
        /// Used by the per-entry methods and SetPosNumber. Returns the entry children of the root's
        /// data element, or an empty sequence when the content is empty or has no data element. The
        /// sequence is evaluated lazily over the parsed tree.
        /// </summary>
        private IEnumerable<XElement> GetXmlEntries()
        {
            var content = attribute.GetContent();

            if (string.IsNullOrEmpty(content))
            {
                // No element with pos numbers yet
                return Array.Empty<XElement>();
            }

            IEnumerable<XElement> entries;
            try
            {
                entries = XElement.Parse(content)
                   .Element("data")?
                   .Elements("entry");

                // The ?. chain yields null when data is missing; replacing it spares callers a
                // null check.
                entries ??= Array.Empty<XElement>();
            }
            catch (XmlException ex)
            {
                throw new InvalidOperationException("The attribute does not contain a valid XML string.", ex);
            }

            return entries;
        }

        /// <summary>
        /// Reads data/AssemblyPosNumber and returns null for empty content or a missing element.
        /// NumberStyles.None accepts only plain digits, so "42" gives 42, while " 42", "+42" or
        /// "-1" fail and "4294967296" overflows uint. All these failures become
        /// InvalidOperationException.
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
                var posStr = XElement.Parse(content)
                    .Element("data")?
                    .Element("AssemblyPosNumber")?.Value;

                return posStr != null
                    ? uint.Parse(posStr, NumberStyles.None, CultureInfo.InvariantCulture)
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
        /// Rebuilds the document rather than editing it. The new root holds version and a data
        /// element with the assembly number first, followed by the existing entries. Anything else
        /// in the old content, such as other children of data, is dropped. Invalid XML makes
        /// GetXmlEntries throw, so corrupt content is not overwritten.
        /// </summary>
        public void SetPosNumber(uint posNumber)
        {
            var entries = GetXmlEntries();
            
            var data = new XElement("data",
                new XElement("AssemblyPosNumber", posNumber.ToString(CultureInfo.InvariantCulture)),
                entries);

            var xml = new XElement("PositionNumbers",
                new XElement("version", version.ToString()),
                data);

            attribute.SetContent(xml.ToString());
        }

        /// <summary>
        /// Matching is ordinal and case-sensitive, and with duplicate IDs the first entry wins. A
        /// matching entry without PosNr returns null, the same as no entry at all.
        /// </summary>
        public uint? GetEntryPosNumber(string entryId)
        {
            if (entryId == null)
            {
                throw new ArgumentNullException(nameof(entryId));
            }

            var entries = GetXmlEntries();

            foreach (var entry in entries)
            {
                var idStr = entry.Element("ID")?.Value;
                if (idStr != null && idStr.Equals(entryId, StringComparison.Ordinal))
                {
                    // We have found the entry
                    var posStr = entry.Element("PosNr")?.Value;

                    if (posStr == null)
                    {
                        return null;
                    }

                    try
                    {
                        return uint.Parse(posStr, NumberStyles.None, CultureInfo.InvariantCulture);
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
            }

            // Part not found
            return null;
        }

        public void SetEntryPosNumber(string entryId, uint posNumber)
        {
            if (entryId == null)
            {
                throw new ArgumentNullException(nameof(entryId));
            }

            // Three cases follow. Empty content gets a fresh document with one entry. A root
            // without data gets a new data element. Otherwise the matching entry is updated or a
            // new one is appended.
            string content = attribute.GetContent();

            if (string.IsNullOrEmpty(content))
            {
                // No element existing ye

                var emptyData = CreateXmlData();

                // Same root name and version text as SetPosNumber writes.
                var xml = new XElement("PositionNumbers",
                    new XElement("version", version.ToString(2)), 
                    new XElement(emptyData));

                attribute.SetContent(xml.ToString());

                return;
            }

            try
            {
                XElement attContent = XElement.Parse(content);

                var data = attContent.Element("data");

                // The existing root and its other children are kept; only a data element is added.
                if (data == null)
                {
                    // Element existing, but no "data"
                    attContent.Add(CreateXmlData());
                }
                else
                {
                    var entryFound = false;

                    foreach (var entry in data.Elements("entry"))
                    {
                        // Only the first match is updated, so later duplicates keep their old
                        // PosNr. SetElementValue also creates PosNr if the entry lacks it.
                        if (!entryFound)
                        {
                            var idStr = entry.Element("ID")?.Value;
                            if (idStr != null && idStr.Equals(entryId, StringComparison.Ordinal))
                            {
                                // We have found the entry

                                entryFound = true;

                                // Update the pos number
                                entry.SetElementValue("PosNr", posNumber.ToString(CultureInfo.InvariantCulture));
                            }
                        }
                    }

                    if (!entryFound)
                    {
                        // data existing, but no entry; add a new entry

                        var newData = CreateXmlEntry();

                        data.Add(newData);
                    }
                }

                attribute.SetContent(attContent.ToString());
            }
            catch (XmlException ex)
            {
                throw new InvalidOperationException("The attribute does not contain a valid XML string.", ex);
            }

            XElement CreateXmlEntry()
            {
                return new XElement("entry",
                    new XElement("ID", entryId),
                    new XElement("PosNr", posNumber.ToString(CultureInfo.InvariantCulture)));
            }

            XElement CreateXmlData()
            {               
                var newEntry = CreateXmlEntry();

                return new XElement("data", newEntry);
            }
        }

        /// <summary>
        /// Unlike the setters, this removes every entry with the given ID. The attribute is written
        /// only if at least one entry matched, so with no match the content stays unchanged.
        /// </summary>
        public void RemoveEntryPosNr(string entryId)
        {
            if (entryId == null)
            {
                throw new ArgumentNullException(nameof(entryId));
            }

            // Copying to a list first means removing elements cannot disturb the loop over data's
            // children.
            var entries = GetXmlEntries().ToList();
            XElement root = null;

            foreach (var entry in entries)
            {
                var idStr = entry.Element("ID")?.Value;
                if (idStr != null && idStr.Equals(entryId, StringComparison.Ordinal))
                {
                    // We have found the entry
                    root = entry.Parent?.Parent;
                    entry.Remove();
                }
            }

            if (root != null)
            {
                attribute.SetContent(root.ToString());
            }
        }
    }
}
