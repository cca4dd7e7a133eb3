using System.Collections.Generic;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;

namespace Zenledex.Part.Equivalence
{
    public partial class AnnotatedEqClass
    {
        /// <summary>
        /// Tells whether two components are equal and gives the transformation from the first to the second.
        /// </summary>
        public delegate bool AnnotatedEqualityComparator(Component first, Component second, out Matrix transformation);

        private readonly AnnotatedEqualityComparator comparator;

        /// <summary>
        /// The elements with their transformation relative to the representative; the representative is first.
        /// </summary>
        private readonly List<(Component, Matrix)> elements;
    }
}
