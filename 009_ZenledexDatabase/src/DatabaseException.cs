using System;


namespace Zenledex.Database {

    /// <summary>
    /// A SQLite failure with a message for the user; the SQLite exception is the inner one.
    /// </summary>
    public class DatabaseException : Exception {

        public DatabaseException(string message, Exception innerException) : base(message, innerException) {
        }
    }
}
