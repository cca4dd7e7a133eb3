/*
 * Reads one structure rule from XML: the entity Domain it targets and a StructureMode. A Mode text
 * that does not parse (case-sensitive) leaves the zero value.
 */
using Zenledex.BoMLibrary.Entities;
using System;
using System.Xml.Linq;

namespace Zenledex.BoMLibrary.Templates
{
    internal class StructureRule
    {
        internal string Domain;
        internal StructureMode Mode;

        internal StructureRule(XElement xmlDefinition)
        {
            if (xmlDefinition == null) { throw new ArgumentNullException(nameof(xmlDefinition)); }
            XNamespace ns = TemplateParser.NSpace;
            Domain = xmlDefinition.Element(ns + "Domain").Value;
            Enum.TryParse(xmlDefinition.Element(ns + "Mode").Value, out Mode);
        }
    }
}
