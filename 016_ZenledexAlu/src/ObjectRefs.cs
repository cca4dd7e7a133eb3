using System;
using Zenledex.Core.Enums;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using Zenledex.Sections;

namespace Zenledex.Alu {
    /// <summary>
    /// Manages reference attributes on one component, which must not be null.
    /// </summary>
    internal class ObjectRefs {
        private readonly IComponent component;
        internal ObjectRefs(IComponent component) {
            this.component = component ?? throw new ArgumentNullException(nameof(component));
        }
        /// <summary>
        /// Deletes an attribute reference if it exists. Otherwise, does nothing.
        /// </summary>
        /// <param name="connectionName">Name of the OPERA connection that created the reference.</param>
        /// <param name="key">The reference attribute role, e.g. 'Face 2'.</param>
        internal void DeleteObjectRef(string connectionName, string key) {
            foreach (IAttribute attribute in component.GetAttributes()) {
                // Attributes that are not valid reference attributes throw and are skipped, so
                // unrelated attributes are left alone.
                try {
                    RefObjectAttribute refObjectAttribute = new RefObjectAttribute(attribute);
                    // Matches on both connection name and role ignoring case; every matching
                    // attribute is deleted, not just the first.
                    if (refObjectAttribute.ConnectionName.Equals(connectionName, StringComparison.OrdinalIgnoreCase)
                        && refObjectAttribute.Key.Equals(key, StringComparison.OrdinalIgnoreCase)) {
                        attribute.Delete();
                    }
                }
                catch (InvalidAttributeException) { }
            }
        }
    }
}
