using System;

using Zenledex.Core;

namespace Zenledex.Core.Exceptions {
    /// <summary>
    /// Is thrown when a persistant reference can no longer find its entity object.
    /// </summary>
    public class PersistRefException : Exception {
        /// <summary>
        /// Gets whether the entity was not found because it is suppressed.
        /// </summary>
        public bool Suppressed { get; }

        /// <summary>
        /// Initializes a new instance of type <see cref="PersistRefException"/>.
        /// </summary>
        /// <param name="suppressed">Indicates that the entity was not found because it is suppressed.</param>
        public PersistRefException(bool suppressed) : base(Strings.PersistRefNotFound) {
            // Message is always the generic not-found text, and this flag only changes which
            // reason ToString prints.
            Suppressed = suppressed;
        }

        /// <inheritdoc/>
        public override string ToString() {
            // True selects the suppressed text, and false selects the inactive text.
            var reason = Suppressed ? Strings.PersistRefSuppressed : Strings.PersistRefMissing;
            return $"{typeof(PersistRefException)}: {reason}\n{StackTrace}";
        }
    }
}
