/*
 * The input components of a detection and four further lists, by their names, of components still
 * unclassified.
 */
using System.Collections.Generic;
using Zenledex.Core.Wrapper;

namespace Zenledex.Part.Equivalence
{
    public partial class AnnotatedEqDetection
    {
        /// <summary>
        /// The components to classify.
        /// </summary>
        private readonly List<Component> rawData;

        private readonly List<Component> unclassifiedBeams;
        private readonly List<Component> unclassifiedBentBeams;
        private readonly List<Component> unclassifiedNewBentBeams;
        private readonly List<Component> unclassifiedPlates;
    }
}
