using System;


namespace Zenledex.Types.Exceptions
{
    /// <remarks>
    /// Thrown if invalid input at runtime occurs. 
    /// 
    /// Especially useful if the input data can not be checked already at design time. 
    /// </remarks>
    public class InputParamException : Exception
    {
        /// <see cref="Exception(string)"/>
        public InputParamException(string message) : base(message) { }

        /// <see cref="Exception(string, Exception)"/>
        public InputParamException(string message, Exception innerException) : base(message, innerException) {}

        /// <summary>
        /// Get a string representation of this exception including all inner exceptions.
        /// </summary>
        /// <returns>A string form of this exception.</returns>
        public override string ToString()
        {
            // Message is normally non-null, but the fallback keeps the text well-formed if it ever
            // is null.
            string whoAmI = $"{nameof(InputParamException)}: " + (Message ?? string.Empty);
            // The inner exception's own ToString runs here, so nested exceptions are included
            // recursively.
            string innerString = InnerException != null ? $"---> {InnerException}\n" : string.Empty;
            // StackTrace stays null until the exception has been thrown.
            string stackTrace = this.StackTrace ?? string.Empty;
            return whoAmI + "\n" + innerString + stackTrace;
        }
    }
}
