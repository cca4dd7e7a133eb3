using System;

namespace Zenledex.Core.ErrorHandling {
    /// <summary>
    /// Every instance is logged at error level when it is built.
    /// </summary>
    [Serializable]
    public class LoggedException : Exception {
        public LoggedException(string message) : base(message) {
            LogService.Error(message, typeof(LoggedException), ".ctor");
        }

        public LoggedException(string message, Exception innerException) : base(message, innerException) {
            LogService.Error(message, innerException);
        }
    }
}
