using System;

namespace Zenledex.Core.Exceptions {
    /// <summary>
    /// Is thrown when the Computer Assisted Deisign (CAD) cannot be executed on the system (for example if the application is not installed).
    /// </summary>
    public class CadInteropException : Exception {
        /// <summary>
        /// Initializes a new instance of type <see cref="CadInteropException"/>.
        /// </summary>
        public CadInteropException() : base(Strings.CadInteropError) { }

        /// <summary>
        /// Initializes a new instance of type <see cref="CadInteropException"/>.
        /// </summary>
        /// <param name="innerException">The inner exception that caused the error.</param>
        public CadInteropException(Exception innerException) : base(Strings.CadInteropError, innerException) { }

        /// <inheritdoc/>
        public override string ToString() {
            // The inner exception is printed in full inside the outer text, and the localized end
            // marker closes the block.
            var details = InnerException != null ? $"\n---> {InnerException}\n{Strings.InnerExceptionEnd}" : string.Empty;
            return $"{typeof(CadInteropException)}: {Strings.CadInteropError}{details}\n{StackTrace}";
        }
    }
}
