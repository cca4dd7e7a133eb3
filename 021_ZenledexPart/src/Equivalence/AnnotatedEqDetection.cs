using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Wrapper;
using Zenledex.Part.Beams;
using Zenledex.Part.StdParts;

namespace Zenledex.Part.Equivalence
{
    /// <summary>
    /// Class that detects equal parts from AssemblyDoc.
    /// </summary>
    public partial class AnnotatedEqDetection
    {
        /// <summary>
        /// A COM wrapper object for solidworks assembly.
        /// </summary>
        private readonly AssemblyDoc assembly;

        /// <summary>
        /// Equivalence classes for beams.
        /// </summary>
        private HashSet<AnnotatedEqClass> beamClasses;

        /// <summary>
        /// Equivalence classes for bent beams.
        /// </summary>
        private HashSet<AnnotatedEqClass> bentBeamClasses;

        /// <summary>
        /// Equivalence classes for new bent beams.
        /// </summary>
        private HashSet<AnnotatedEqClass> newBentBeamClasses;

        /// <summary>
        /// Equivalence classes for plates.
        /// </summary>
        private HashSet<AnnotatedEqClass> plateClasses;

        /// <summary>
        /// Constructor for <see cref="AnnotatedEqDetection"/>.
        /// </summary>
        /// <param name="assembly">Assembly document loaded from solidworks.</param>
        public AnnotatedEqDetection(AssemblyDoc assembly)
        {            
            unclassifiedBeams = [];
            unclassifiedBentBeams = [];
            unclassifiedNewBentBeams = [];
            unclassifiedPlates = [];

            beamClasses = [];
            bentBeamClasses = [];
            newBentBeamClasses = [];
            plateClasses = [];

            // The collections are set before the null check, so they exist even while the
            // exception is being thrown.
            this.assembly = assembly ?? throw new ArgumentNullException(nameof(assembly));
            // Components are copied into a new list once, so later changes to the assembly do not
            // reach this analysis.
            this.rawData = ([.. assembly.GetComponents(false)]);
            SortInputData();
        }
        
        /// <summary>
        /// Used without an assembly document, for example with a preselected list of components.
        /// The assembly field stays null in this case.
        /// </summary>
        public AnnotatedEqDetection(List<Component> components)
        {
            unclassifiedBeams = [];
            unclassifiedBentBeams = [];
            unclassifiedNewBentBeams = [];
            unclassifiedPlates = [];

            beamClasses = [];
            bentBeamClasses = [];
            newBentBeamClasses = [];
            plateClasses = [];

            this.assembly = null;
            this.rawData = components;
            SortInputData();
        }

        /// <summary>
        /// Method that sorts components by type.
        /// </summary>
        public void SortInputData()
        {
            // Suppressed components are skipped entirely and never appear in any class.
            var components = rawData.Where(comp => !comp.IsSuppressed());

            foreach (var comp in components)
            {
                // Standard parts are excluded before the type tests run.
                if (!StandardPartUtility.CheckIsStdPart(comp))
                {
                    // The order of the tests matters: a component goes only into the first
                    // category it matches. Components that match none of them are dropped
                    // silently.
                    if (BeamUtility.IsBaseBeam(comp))
                    {
                        unclassifiedBeams.Add(comp);
                    }
                    else if (BeamUtility.IsBentBeam(comp))
                    {
                        unclassifiedBentBeams.Add(comp);
                    }
                    else if (BeamUtility.IsNewBentBeam(comp))
                    {
                        unclassifiedNewBentBeams.Add(comp);
                    }
                    else if (comp.GetFeatureByName("KlPart") != null)
                    {
                        unclassifiedPlates.Add(comp);
                    }
                }
            }
        }

        /// <summary>
        /// Performs equivalence analysis on components and returns classes.
        /// </summary>
        /// <param name="existingClasses">Existing classes of same type.</param>
        /// <param name="unclassifiedElements">Unclassified components.</param>
        /// <param name="classIdPrefix">Prefix for identifier of equivalence classes</param>
        /// <returns>Equivalence classes.</returns>
        public static HashSet<AnnotatedEqClass> CreateAnnotatedClasses(ISet<AnnotatedEqClass> existingClasses, IEnumerable<Component> unclassifiedElements, string classIdPrefix)
        {
            HashSet<AnnotatedEqClass> classes = [];
            var i = 0;

            // Each component joins the first class whose representative accepts it. Classes are
            // tried in HashSet order, so when a component matches several classes the result can
            // depend on that order.
            foreach (var component in unclassifiedElements)
            {
                // Any stops at the first successful TryAdd, so a component is added to at most one
                // class.
                if (!classes.Any(eqClass => eqClass.TryAdd(component)))
                {
                    // Identifiers are the prefix followed by a counter that only increases when a
                    // class is created. For example, "Beam0", "Beam1" and so on.
                    classes.Add(new AnnotatedEqClass(
                        classIdPrefix + i.ToString(), 
                        new AnnotatedEqClass.AnnotatedEqualityComparator(ComponentGeoEqRelation.AnnotatedAreElementsEqual), component));
                    i++;
                }
            }

            return classes;
        }
        
        /// <summary>
        /// Returns collection of equivalence classes that refer to beams.
        /// </summary>
        /// <returns>Equivalence classes that refer to beams.</returns>
        public HashSet<AnnotatedEqClass> GetBeamClasses()
        {
            // Classes are built lazily on the first call and then cached. If there are no
            // components, the empty set is returned on every call and nothing is built.
            if (beamClasses.Count == 0 && unclassifiedBeams.Count != 0)
            {
                // The existing set passed in is empty here, and CreateAnnotatedClasses always
                // starts from a new set regardless.
                beamClasses = CreateAnnotatedClasses(beamClasses, unclassifiedBeams, "Beam");
            } 
            
            return beamClasses;
        }

        /// <summary>
        /// Returns collection of equivalence classes that refer to bent beams.
        /// </summary>
        /// <returns>Equivalence classes that refer to bent beams.</returns>
        public HashSet<AnnotatedEqClass> GetBentBeamClasses()
        {
            if (bentBeamClasses.Count == 0 && unclassifiedBentBeams.Count != 0)
            {
                bentBeamClasses = CreateAnnotatedClasses(bentBeamClasses, unclassifiedBentBeams, "BentBeam");
            }

            return bentBeamClasses;
        }

        /// <summary>
        /// Returns collection of equivalence classes that refer to new bent beams.
        /// </summary>
        /// <returns>Equivalence classes that refer to new bent beams.</returns>
        public HashSet<AnnotatedEqClass> GetNewBentBeamClasses()
        {
            if (newBentBeamClasses.Count == 0 && unclassifiedNewBentBeams.Count != 0)
            {
                newBentBeamClasses = CreateAnnotatedClasses(newBentBeamClasses, unclassifiedNewBentBeams, "NewBentBeam");
            }

            return newBentBeamClasses;
        }

        /// <summary>
        /// Returns collection of equivalence classes that refer to plates.
        /// </summary>
        /// <returns>Equivalence classes that refer to plates.</returns>
        public HashSet<AnnotatedEqClass> GetPlateClasses()
        {
            if (plateClasses.Count == 0 && unclassifiedPlates.Count != 0)
            {
                plateClasses = CreateAnnotatedClasses(plateClasses, unclassifiedPlates, "Plate");
            }
            
            return plateClasses;
        }
    }
}
