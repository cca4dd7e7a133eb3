using System;

namespace Zenledex.Sections.Exceptions
{
    /// <summary>
    /// A sketch segment that a section cannot hold (neither line nor arc).
    /// </summary>
    public class UnsupportedSegmentException : Exception
    {
        public UnsupportedSegmentException(string segmentType)
            : base("Unsupported sketch segment: " + segmentType)
        {
        }
    }
}
