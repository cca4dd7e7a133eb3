/*
 * Exception with a fixed message, for a database created by a newer program version.
 */
using System;

namespace Zenledex.Alu.Sqlite
{
    public class DatabaseVersionMismatchException : Exception
    {
        internal DatabaseVersionMismatchException()
            : base("The database was created with a future version of AluFrame Assistant.")
        {
        }
    }
}
