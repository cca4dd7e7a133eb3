/*
 * Wraps a failure of the section store. The one-argument constructor takes its message from the
 * inner exception, or the base default message when that is null.
 */
using System;

namespace Zenledex.Sections.Exceptions
{
    /// <summary>
    /// A failure of the section database.
    /// </summary>
    public class SectionDbException : Exception
    {
        public SectionDbException(Exception innerException)
            : base(innerException?.Message, innerException)
        {
        }

        public SectionDbException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
