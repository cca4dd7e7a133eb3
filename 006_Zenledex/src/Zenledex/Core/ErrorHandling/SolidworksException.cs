using System;

namespace Zenledex.Core.ErrorHandling {
    /// <summary>
    /// A host call reported failure.
    /// </summary>
    [Serializable]
    public class SolidworksException : Exception {
        public SolidworksException() { }

        public SolidworksException(string message) : base(message) { }
    }
}
