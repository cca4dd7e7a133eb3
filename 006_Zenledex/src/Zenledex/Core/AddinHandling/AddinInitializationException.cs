using System;

namespace Zenledex.Core.AddinHandling
{
    /// <summary>
    ///     Base exception for addin initialization errors.
    /// </summary>
    public class AddinInitializationException : Exception
    {
        /// <inheritdoc />
        public AddinInitializationException(string message) : base(message)
        {
        }
    }
}
