/*
 * Reads one template element in the urn:AllaRel:BoM namespace into the settings the exporter uses:
 * sheet name, options, style, column keys, header cell keys, filter, group and structuring rules,
 * and the table's start cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml.Linq;

using Zenledex.BoMLibrary.DataAccess;

namespace Zenledex.BoMLibrary.Templates
{
    internal class TemplateDocument
    {
        private static readonly XNamespace NSpace = "urn:AllaRel:BoM";


        internal string SheetName { get; }
        internal BoMOptions Options { get; }
        internal BoMStyle Style { get; }
        /// <summary>
        /// Key order sets column order, because Exporter writes key i into column Position.column +
        /// i.
        /// </summary>
        internal List<AbstractAccessKey> Data { get; }
        internal List<HeaderDataKey> HeaderData { get; }
        internal List<FilterRule> FilterRules { get; }
        internal List<GroupRule> GroupRules { get; }
        internal List<StructureRule> StructureRules { get; }
        /// <summary>
        /// Row first, then column; this is the top-left cell of the exported table.
        /// </summary>
        internal (uint row, uint column) Position { get; }


        /// <summary>
        /// Structure, its Body and Position, the sheet attribute and Body/Data must be present, or
        /// the dereferences below throw NullReferenceException. Head, Filter, Group and Structuring
        /// are optional and become empty lists.
        /// </summary>
        internal TemplateDocument(XElement templateDefinition)
        {
            XElement structure = templateDefinition.Element(NSpace + "Structure");
            XElement xmlHead = structure.Element(NSpace + "Head");
            XElement xmlBody = structure.Element(NSpace + "Body");
            XElement xmlPosition = structure.Element(NSpace + "Position");


            SheetName = templateDefinition.Attribute("sheet").Value;
            // The Options and Style elements are passed on as found, so a missing element arrives
            // as null.
            Options = new BoMOptions(templateDefinition.Element(NSpace + "Options"));
            HeaderData = xmlHead != null ? 
                xmlHead.Elements().Select(elem => new HeaderDataKey(elem)).ToList() : 
                new List<HeaderDataKey>();
            Data = xmlBody.Element(NSpace + "Data")
                .Elements()
                .Select(AccessKeyBuilder.ParseXML)
                .ToList();
            FilterRules = xmlBody
                .Element(NSpace + "Filter")
                ?.Elements()
                ?.Select(elem => new FilterRule(elem))
                ?.ToList() ?? 
                new List<FilterRule>();
            GroupRules = xmlBody
                .Element(NSpace + "Group")
                ?.Elements()
                ?.Select(elem => new GroupRule(elem))
                ?.ToList() ??
                new List<GroupRule>();
            StructureRules = xmlBody
                .Element(NSpace + "Structuring")
                ?.Elements()
                ?.Select(elem => new StructureRule(elem))
                ?.ToList() ?? 
                new List<StructureRule>();
            Style = new BoMStyle(templateDefinition.Element(NSpace + "Style"));
            // uint.Parse throws on negative, empty or non-numeric attribute values.
            Position = (
                uint.Parse(xmlPosition.Attribute("row").Value), 
                uint.Parse(xmlPosition.Attribute("column").Value));
        }
    }
}
