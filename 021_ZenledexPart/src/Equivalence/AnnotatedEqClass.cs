using System;
using System.Collections;
using System.Collections.Generic;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;

namespace Zenledex.Part.Equivalence
{
    /// <summary>
    /// Equivalence class that contains equal parts and annotates geometric transformation between the representative and each element.
    /// </summary>
    public partial class AnnotatedEqClass : IEnumerable
    {
        /// <summary>
        /// Identifier of equivalence class.
        /// </summary>
        private readonly string identifier;
        /// <summary>
        /// Number of total elements contained in equivalence class.
        /// </summary>
        public int Count
        {
            get
            {
                return elements.Count;
            }
        }

        /// <summary>
        /// Constructor for <see cref="AnnotatedEqClass"/>.
        /// </summary>
        /// <param name="identifier">Identifier of equivalence class</param>
        /// <param name="comparator">Equality relation that resolves if two elements are in the same class.</param>
        /// <param name="element">The initial element of equivalence class.</param>
        public AnnotatedEqClass(string identifier, AnnotatedEqualityComparator comparator, Component element)
        {
            this.identifier = identifier ?? throw new ArgumentNullException(nameof(identifier));
            this.comparator = comparator;

            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            // The representative is stored with the identity transform, so every element's matrix
            // is relative to it and the representative maps to itself.
            this.elements = [ ( element, Matrix.Identity ) ];
        }

        /// <summary>
        /// Gets the the first element of equivalence class.
        /// </summary>
        public Component Representative
        {
            get
            {
                // The representative is always at index 0, because the constructor seeds the list
                // with it and TryAdd only appends.
                return elements[0].Item1;
            }
        }

        /// <summary>
        /// Hash code of the equivalence class, which is the hash code of its identifier.
        /// </summary>
        public override int GetHashCode()
        {
            // Only the identifier is hashed, so classes with the same identifier share a bucket in
            // a HashSet regardless of their members.
            return identifier.GetHashCode();
        }

        /// <summary>
        /// Enumerator for components of equivalence class and transfomation matrix relative to representative.
        /// </summary>
        public IEnumerator<(Component, Matrix)> GetEnumerator()
        {
            return elements.GetEnumerator();
        }

        /// <summary>
        /// Tries to add specified component to equivalence class.
        /// </summary>
        /// <param name="component">Component to be added.</param>
        /// <returns>Equal to true if component has been added.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if component is null</exception>
        public bool TryAdd(Component component)
        {
            if (component == null)
            {
                throw new ArgumentNullException(nameof(component));
            }

            // Only the representative is compared, not every member, so membership relies on the
            // comparator behaving transitively. The returned matrix is stored as the mapping from
            // the representative to the new component.
            if (comparator(Representative, component, out Matrix trafo))
            {
                elements.Add((component, trafo));
                return true;
            }
            else
            {
                // On rejection the class is left unchanged and the caller may try another class.
                return false;
            }
        }

        /// <summary>
        /// Enumerator for method <see cref="System.Collections.IEnumerable.GetEnumerator()"/>
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return elements.GetEnumerator();
        }
    }
}
