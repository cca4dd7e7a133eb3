using System;

using Zenledex.Core;

namespace Zenledex.Core.Exceptions {
    /// <summary>
    /// Is thrown when the suppression state of an object cannot be changed.
    /// </summary>
    public class SuppressionException : Exception {
        /// <summary>
        /// Gets the name of the model object.
        /// </summary>
        private string ObjectName { get; }

        /// <summary>
        /// Initializes a new instance of type <see cref="SuppressionException"/>.
        /// </summary>
        public SuppressionException() : base(Strings.SuppressionError) { }

        /// <summary>
        /// Initializes a new instance of type <see cref="SuppressionException"/>.
        /// </summary>
        /// <param name="objectName"></param>
        public SuppressionException(string objectName) : this() {
            // The name is private, so it shows up only in the text returned by ToString.
            ObjectName = objectName;
        }

        /// <inheritdoc/>
        public override string ToString() {
            // Without a name, the output falls back to the plain localized message.
            var objectName = ObjectName != null ? string.Format(Strings.SuppressionErrorWithName, ObjectName) : Strings.SuppressionError;
            return $"{typeof(SuppressionException)}: {objectName}\n{StackTrace}";
        }
    }
}
