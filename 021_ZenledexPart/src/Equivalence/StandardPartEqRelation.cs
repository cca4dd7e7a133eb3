/*
 * Treats two components as equal only when both carry a feature named KlStandardPart and both
 * resolve to the same path, compared ordinal and case-insensitively. Two ordinary parts that share
 * one file therefore count as unequal, so this relation sets standard parts apart from parts
 * compared by geometry.
 */
using System;
using Zenledex.Core.Wrapper;
using Zenledex.Types.Equivalence;

namespace Zenledex.Part.Equivalence
{
    public class StandardPartEqRelation : IEqRelation<Component>
    {
        private static bool IsStandardPart(Component component)
        {
            return component.GetFeatureByName("KlStandardPart") != null;
        }

        private static bool AreModelFilesEqual(Component component1, Component component2)
        {
            return string.Equals(component1.GetPathName(), component2.GetPathName(),
                StringComparison.OrdinalIgnoreCase);
        }

        public bool AreElementsEqual(Component element1, Component element2)
        {
            if (element1 == null) throw new ArgumentNullException(nameof(element1));
            if (element2 == null) throw new ArgumentNullException(nameof(element2));

            return IsStandardPart(element1) && IsStandardPart(element2)
                && AreModelFilesEqual(element1, element2);
        }
    }
}
