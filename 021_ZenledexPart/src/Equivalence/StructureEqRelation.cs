/*
 * Compares two connection attributes after removing ignored keys. Regular components must be
 * present and unsuppressed on both sides and then match as lists by geometry, while standard parts
 * must be present and match as lists by standard-part identity and file path. Any null or
 * suppressed component, or any null standard part, makes the result false before any list
 * comparison runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Wrapper;
using Zenledex.Part.Attributes;
using Zenledex.Types.Equivalence;

namespace Zenledex.Part.Equivalence
{
    public class StructureEqRelation : IEqRelation<ConnectionAttribute>
    {
        private readonly HashSet<string> ignoreKeys;

        public StructureEqRelation(HashSet<string> ignoreKeys)
        {
            this.ignoreKeys = ignoreKeys ?? throw new ArgumentNullException(nameof(ignoreKeys));
        }

        private List<Component> GetComponents(Dictionary<string, Component> components)
        {
            // Null values are kept so that the caller can reject them.
            return components
                .Where(c => !ignoreKeys.Contains(c.Key)).Select(c => c.Value)
                .ToList();
        }

        public bool AreElementsEqual(ConnectionAttribute element1, ConnectionAttribute element2)
        {
            if (element1 == null) throw new ArgumentNullException(nameof(element1));
            if (element2 == null) throw new ArgumentNullException(nameof(element2));

            var comps1 = GetComponents(element1.Components);
            var comps2 = GetComponents(element2.Components);

            // Suppression is checked only for regular components, so suppressed standard parts are
            // still passed to the list comparison below.
            if (!comps1.All(c => c != null && !c.IsSuppressed())
                || !comps2.All(c => c != null && !c.IsSuppressed())) return false;

            var stds1 = GetComponents(element1.StandardParts);
            var stds2 = GetComponents(element2.StandardParts);
            // An unresolved standard part makes the structures unequal, as for components.
            if (stds1.Contains(null) || stds2.Contains(null)) return false;

            // Fresh relations are built on each call, so nothing carries over between comparisons.
            var geoEq = new ComponentListEqRelation(new ComponentGeoEqRelation());
            var stdEq = new ComponentListEqRelation(new StandardPartEqRelation());

            return geoEq.AreElementsEqual(comps1, comps2)
                && stdEq.AreElementsEqual(stds1, stds2);
        }
    }
}
