using System;

using Zenledex.Core;

namespace Zenledex.Core.Exceptions {
    /// <summary>
    /// Is thrown when a <see cref="ArgumentException"/> occurs, where the parameter's context differs from the method's context.
    /// </summary>
    public class ArgumentContextException : ArgumentException {
        /// <summary>
        /// Gets a human-readable context value within the method which was called. If omitted, it is <code>null</code>.
        /// </summary>
        public string MethodContext { get; }

        /// <summary>
        /// Gets a human-readable context value of the parameter which was provided to the method. If omitted, it is <code>null</code>.
        /// </summary>
        public string ParamContext { get; }

        /// <summary>
        /// Initializes a new instance of type <see cref="ArgumentContextException"/>.
        /// </summary>
        /// <param name="paramName">The name of the parameter that caused the exception.</param>
        public ArgumentContextException(string paramName) : base(Strings.ArgumentOutOfContext, paramName) { }

        /// <summary>
        /// Initializes a new instance of type <see cref="ArgumentContextException"/>.
        /// </summary>
        /// <param name="paramName">The name of the parameter that caused the exception.</param>
        /// <param name="methodContext">
        /// <para>The human-readable value of the context in which the method was called (e.g. <c>Model A</c>, <c>Model B</c> or <c>Drawing Template</c>).</para>
        /// <para>This value is only used in a human-readable form, for example in development or debug mode. The behavior when this value is null is unspecified.</para>
        /// </param>
        /// <param name="paramContext">
        /// <para>The human-readable value of the object's with with which the parameter was passed (e.g. <c>Model A</c>, <c>Model B</c> or <c>Drawing Template</c>).</para>
        /// <para>This value is only used in a human-readable form, for example in development or debug mode. The behavior when this value is null is unspecified.</para>
        /// </param>
        public ArgumentContextException(string paramName, string methodContext, string paramContext) : this(paramName) {
            // The context values are optional, and ToString replaces a null with an empty string
            // when it builds the text.
            MethodContext = methodContext;
            ParamContext = paramContext;
        }

        /// <inheritdoc/>
        public override string ToString() {
            // This text is fixed English and does not use the localized Message, unlike the other
            // exceptions in this library.
            var paramContext = $"Argument {ParamName ?? ""} has a different context than the method. (Expected: {MethodContext ?? ""}, Got: {ParamContext ?? ""})";
            // StackTrace is null until the exception has been thrown, in which case the part after
            // the newline is empty.
            return $"{typeof(ArgumentContextException)}: {paramContext}\n{StackTrace}";
        }
    }
}
