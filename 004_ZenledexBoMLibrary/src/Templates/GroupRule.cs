/*
 * Builds group keys for entities from template grouping rules. Each rule yields the entity's value
 * for its Property when Domain is "All" or equals the entity type, and an empty string otherwise.
 * The non-empty values are joined with ", " into a key, and entities sharing a key land in one
 * list.
 */
using Zenledex.BoMLibrary.DataAccess;
using Zenledex.BoMLibrary.Entities;
using Zenledex.BoMLibrary.ExcelExport;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Zenledex.BoMLibrary.Templates
{
    internal class GroupRule
    {
        internal string Domain;
        internal PublicAccessKey Property;

        internal GroupRule(XElement xmlDefinition)
        {
            if (xmlDefinition == null) { throw new ArgumentNullException(nameof(xmlDefinition)); }
            XNamespace ns = TemplateParser.NSpace;
            Domain = xmlDefinition.Element(ns+"Domain").Value;
            Property = xmlDefinition.Element(ns + "Property") == null ? null : new PublicAccessKey(xmlDefinition.Element(ns + "Property").Elements().First());
        }

        private string Apply(IBoMEntity entity)
        {
            if (Domain.Equals("All") || entity.EntityType.Equals(Domain))
            {
                return ExportRow.AccessData(entity, Property);
            }
            return string.Empty;
        }
        internal static Dictionary<string, List<IBoMEntity>> ApplyRules(List<IBoMEntity> entities, List<GroupRule> rules)
        {
            // If two rules give "Steel" and "" for an entity, its key is "Steel". Entities
            // matching no rule all share the key string.Empty. Rule order sets the order of parts
            // within the key.
            return entities.GroupBy(entity => JoinGroups(
                rules.Select(rule => rule.Apply(entity)).ToList()))
                .ToDictionary(group => group.Key, group => group.ToList());
        }

        internal static string JoinGroups(List<string> groups)
        {
            // Dropping empty parts keeps keys free of stray separators, so "Steel" never becomes
            // "Steel, ".
            string[] nonEmptyGroups = groups.Where(group => !String.IsNullOrEmpty(group)).ToArray();
            if (nonEmptyGroups.Length == 0)
            {
                return string.Empty;
            }
            return String.Join(", ", nonEmptyGroups);
        }
    }
}
