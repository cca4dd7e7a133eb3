/*
 * Pairs a structure type label with a set of connection keys to ignore, and the relation from
 * GetRelation and the component filter both use that same set.
 */
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Wrapper;
using Zenledex.Types.Equivalence;

namespace Zenledex.Part.Equivalence
{
    public class StructureEqData
    {
        public string StructureType { get; }

        public HashSet<string> IgnoreKeys { get; }

        public StructureEqData(string structureType, params string[] ignoreKeys)
        {
            StructureType = structureType;
            IgnoreKeys = ignoreKeys.ToHashSet();
        }

        public IEqRelation<Attributes.ConnectionAttribute> GetRelation()
        {
            return new StructureEqRelation(IgnoreKeys);
        }

        public List<Component> GetRelevantComponents(Attributes.ConnectionAttribute attribute)
        {
            // Drops ignored keys, merges components with standard parts, then discards null and
            // suppressed ones, whereas the relation rejects a structure that has them.
            return attribute.Components
                .Where(pair => !IgnoreKeys.Contains(pair.Key))
                .Concat(attribute.StandardParts.Where(pair => !IgnoreKeys.Contains(pair.Key)))
                .Select(pair => pair.Value)
                .Where(comp => comp != null)
                .Where(comp => !comp.IsSuppressed())
                .ToList();
        }
    }
}
