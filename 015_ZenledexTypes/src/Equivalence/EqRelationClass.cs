using System;
using System.Collections;
using System.Collections.Generic;
using Zenledex.Types.Exceptions;


namespace Zenledex.Types.Equivalence
{
    /// <summary>
    /// Represents an equivalence class.
    /// </summary>
    /// <typeparam name="T">The type of the elements.</typeparam>
    public class EqRelationClass<T> : IEqClass<T>
    {
        /// <summary>
        /// An identifier for this class.
        /// </summary>
        private readonly string identifier;

        /// <summary>
        /// The relation this class represents.
        /// </summary>
        private readonly IEqRelation<T> relation;

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="identifier">An identifier for this class.</param>
        /// <param name="relation">The relation this class represents.</param>
        /// <param name="element">The first element of the class.</param>
        public EqRelationClass(string identifier, IEqRelation<T> relation, T element)
        {
            this.identifier = identifier ?? throw new ArgumentNullException(nameof(identifier));
            this.relation = relation ?? throw new ArgumentNullException(nameof(relation));
            if (element == null) throw new ArgumentNullException(nameof(element));

            // The list starts with one element and nothing removes from it, so Representative's
            // index 0 always exists.
            elements = new List<T> { element };
        }

        /// <summary>
        /// The list of elements collected in this class.
        /// </summary>
        private readonly List<T> elements;

        /// <summary>
        /// A representing element of this class to check membership against.
        /// </summary>
        public T Representative { get { return elements[0]; } }

        public bool Equals(IEqClass<T> other)
        {
            // Equality depends only on the ordinal identifier, so two classes with the same
            // identifier are equal whatever their relation or elements.
            return other is EqRelationClass<T> eqClass &&
                   identifier.Equals(eqClass.identifier, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            // A non-IEqClass object becomes null, which the pattern test rejects.
            return Equals(obj as IEqClass<T>);
        }

        /// <summary>
        /// This hashes the same identifier Equals compares, so equal classes get equal hash codes.
        /// </summary>
        public override int GetHashCode() { return identifier.GetHashCode(); }

        public IEnumerator<T> GetEnumerator()
        {
            return elements.GetEnumerator();
        }

        /// <summary>
        /// Attempt to add a new element.
        /// </summary>
        /// <param name="element">The element to test.</param>
        /// <returns>True if successful.</returns>
        public bool TryAdd(T element)
        {
            if (element == null) throw new ArgumentNullException(nameof(element));

            // add to this class if element fits
            if (relation.AreElementsEqual(Representative, element))
            {
                // Only the representative was tested, so other members count as equivalent only if
                // the relation is transitive; duplicates are added again.
                elements.Add(element);
                return true;
            }
            else
                return false;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return elements.GetEnumerator();
        }
    }
}
