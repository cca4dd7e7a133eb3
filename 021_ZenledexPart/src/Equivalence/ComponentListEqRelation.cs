using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zenledex.Core.Wrapper;
using Zenledex.Types.Equivalence;

namespace Zenledex.Part.Equivalence
{
    /// <summary>
    /// Equivalence relation for lists of components.
    /// </summary>
    public partial class ComponentListEqRelation
    {
        /// <summary>
        /// Constructor for <see cref="ComponentListEqRelation"/>.
        /// </summary>
        /// <param name="relation">Relation for components they will be compared with.</param>
        public ComponentListEqRelation(IEqRelation<Component> relation)
        {
            this.relation = relation ?? throw new ArgumentNullException(nameof(relation));
        }

        /// <summary>
        /// Create equivalence classes out of collection of components.
        /// </summary>
        /// <param name="components">The components that will be sorted into classes.</param>
        /// <returns>Collection of equivalence classes for specified components.</returns>
        private HashSet<IEqClass<Component>> GetComponentClasses(List<Component> components)
        {
            HashSet<IEqClass<Component>> classes = [];
            var i = 0;

            foreach (var component in components)
            {
                // The classes are built from the supplied relation. A null component makes the
                // relation throw ArgumentNullException, which the caller wraps.
                if (!classes.Any(c => c.TryAdd(component)))
                {
                    classes.Add(new EqRelationClass<Component>(i.ToString(CultureInfo.InvariantCulture), relation, component));
                    i++;
                }
            }

            return classes;
        }

        /// <summary>
        /// Match two lists of components if they are equal.
        /// </summary>
        /// <param name="element1">First list of components.</param>
        /// <param name="element2">Second list of components.</param>
        /// <returns>True if both lists form matching equivalence classes of the same size.</returns>
        public bool AreElementsEqual(List<Component> element1, List<Component> element2)
        {
            if (element1 == null)
            {
                throw new ArgumentNullException(nameof(element1));
            }

            if (element2 == null)
            {
                throw new ArgumentNullException(nameof(element2));
            }

            try
            {
                HashSet<IEqClass<Component>> comp1Classes = GetComponentClasses(element1);

                try
                {
                    HashSet<IEqClass<Component>> comp2Classes = GetComponentClasses(element2);

                    // A different number of classes already rules out a match, so the pairing
                    // below is skipped.
                    if (comp1Classes.Count != comp2Classes.Count)
                    {
                        return false;
                    }

                    foreach (var class1 in comp1Classes)
                    {
                        // Classes are paired only through their representatives. Two classes in
                        // element1 may both pair with the same class in element2, because no
                        // pairing is ever consumed.
                        var matchingClass = comp2Classes.FirstOrDefault(c2 => relation.AreElementsEqual(class1.Representative, c2.Representative));

                        // Matching classes must also hold the same number of components, so the
                        // lists agree as multisets under the relation.
                        if (matchingClass is null || class1.Count() != matchingClass.Count())
                        {
                            return false;
                        }
                    }

                    return true;
                }
                catch (ArgumentNullException innerException)
                {
                    throw new ArgumentException("The collection contains NULL elements.", nameof(element2), innerException);
                }
            }
            catch (ArgumentNullException innerException)
            {
                throw new ArgumentException("The collection contains NULL elements.", nameof(element1), innerException);
            }
        }
    }
}
