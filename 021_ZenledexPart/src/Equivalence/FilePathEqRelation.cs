using System;
using Zenledex.Core.Wrapper;
using Zenledex.Types.Equivalence;

namespace Zenledex.Part.Equivalence
{
    /// <summary>
    /// Determines whether <see cref="Component"/>s are equal via checking whether the have the same file path.
    /// </summary>
    public class FilePathEqRelation : IEqRelation<Component>
    {
        private static bool AreModelFilesEqual(Component component1, Component component2)
        {
            // Path comparison ignores case, so two paths that differ only in letter case count as
            // the same model file.
            return string.Equals(component1.GetPathName(), component2.GetPathName(), 
                StringComparison.OrdinalIgnoreCase);
        }

        public bool AreElementsEqual(Component element1, Component element2)
        {
            // Both arguments are required; a null argument throws instead of returning false.
            if (element1 == null) throw new ArgumentNullException(nameof(element1));
            if (element2 == null) throw new ArgumentNullException(nameof(element2));

            return AreModelFilesEqual(element1, element2);
        }
    }
}
