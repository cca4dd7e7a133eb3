using System;

namespace Zenledex.Core.Exceptions {
    /// <summary>
    /// Is thrown when the error in the Computer Assisted Deisign (CAD) system is caused by calling a specific method.
    /// </summary>
    public class CadCallException : Exception {
        /// <summary>
        /// Gets the name of the method.
        /// </summary>
        public string MethodName { get; }

        /// <summary>
        /// Gets a human-readable description of the error.
        /// </summary>
        public string Details { get; }

        /// <summary>
        /// Initializes a new instance of type <see cref="CadCallException"/>.
        /// </summary>
        /// <param name="methodName">The name of the method.</param>
        public CadCallException(string methodName) : base(Strings.CadMethodCallError) {
            // A null method name is stored as an empty string, so MethodName is never null.
            MethodName = methodName ?? "";
        }

        /// <summary>
        /// Initializes a new instance of type <see cref="CadCallException"/>.
        /// </summary>
        /// <param name="methodName">The name of the method.</param>
        /// <param name="details">A human-readable description of the error.</param>
        public CadCallException(string methodName, string details) : this(methodName) {
            Details = details;
        }

        /// <inheritdoc/>
        public override string ToString() {
            // Because MethodName is never null, this check always passes, and an empty name still
            // adds " - ".
            var methodInfo = MethodName != null ? $" - {MethodName}" : string.Empty;
            return $"{typeof(CadCallException)}: {Strings.CadMethodCallError}{methodInfo}{GetDetailString()}\n{StackTrace}";
        }

        /// <summary>
        /// Creates the detail string from <see cref="InnerException"/> and <see cref="Details"/>.
        /// </summary>
        /// <returns>The final detail string.</returns>
        private string GetDetailString() {
            // An inner exception takes precedence, and Details is not shown whenever an inner
            // exception is present.
            if(InnerException != null) {
                return $"\n---> {InnerException}\n{Strings.InnerExceptionEnd}";
            } else if(Details != null) {

                return $" ({Details})";
            } else {
                return string.Empty;
            }
        }
    }
}
