/*
 * Holds one filter rule read from template XML and applies an ordered list of such rules to
 * entities. An entity matches a rule when Domain is "All" or equals its entity type and, if a
 * Property is set, its value for that key equals Value. Include rules add matches taken from the
 * full entity list to a candidate set. Exclude rules remove matches from the candidates gathered
 * so far, so rule order decides the result.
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
    internal class FilterRule
    {
        internal string Domain;
        internal PublicAccessKey Property;
        internal string Value;
        internal RuleAction Action;

        internal FilterRule(XElement xmlDefinition)
        {
            if (xmlDefinition == null) { throw new ArgumentNullException(nameof(xmlDefinition)); }
            XNamespace ns = TemplateParser.NSpace;
            Domain = xmlDefinition.Element(ns+"Domain").Value;
            Property = xmlDefinition.Element(ns + "Property") == null ? null : new PublicAccessKey(xmlDefinition.Element(ns + "Property").Elements().First());
            Value = xmlDefinition.Element(ns + "Value").Value;
            // An Action that does not parse (case-sensitive) leaves the field at its default,
            // Include.
            Enum.TryParse(xmlDefinition.Element(ns + "Action").Value, out Action);
        }

        internal static List<IBoMEntity> ApplyRules(List<FilterRule> rules, List<IBoMEntity> entities)
        {
            // EntityComparer defines equality here, so an entity matched by several Include rules
            // is kept once.
            HashSet<IBoMEntity> candidates = new HashSet<IBoMEntity>(new EntityComparer());
            foreach (FilterRule rule in rules)
            {
                switch (rule.Action)
                {
                    case RuleAction.Include:
                        foreach (IBoMEntity entity in rule.Apply(entities))
                        {
                            candidates.Add(entity);
                        }
                        break;
                    case RuleAction.Exclude:
                        // Exclude runs on a copied list because the set is modified inside the
                        // loop. For rules [Exclude X, Include all], X stays in, since the exclude
                        // ran while the set was still empty.
                        foreach (IBoMEntity entity in rule.Apply(candidates.ToList()))
                        {
                            candidates.Remove(entity);
                        }
                        break;
                }
            }
            // The returned order comes from the set, not from the input list.
            return candidates.ToList();
        }

        /// <summary>
        /// Applies the filter rule to the given entities
        /// </summary>
        /// <param name="entities">Entities that should be filtered. Use <see cref="IBoMEntity.GetFlattenedHierarchy"/> to get entity hierarchies without duplicates.</param>
        /// <returns>Filtered subset of <paramref name="entities"/></returns>
        internal List<IBoMEntity> Apply(List<IBoMEntity> entities)
        {
            return entities.Where(DomainPredicate).Where(RulePredicate).ToList();
        }
        private bool DomainPredicate(IBoMEntity entity)
        {
            return Domain.Equals("All") || entity.EntityType.Equals(Domain.ToString());
        }
        private bool RulePredicate(IBoMEntity entity)
        {
            // Without a Property, only the domain decides.
            if (Property == null) { return true; }
            // The comparison is exact and case-sensitive.
            return ExportRow.AccessData(entity, Property).Equals(Value);
        }

        internal enum RuleAction
        {
            Include,
            Exclude
        }
    }
}
