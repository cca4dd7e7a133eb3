/*
 * Defines an exception for a damaged or unreadable file that can also carry the offending file's
 * path. Every constructor replaces a null message with the default resource text, and ToString
 * appends the path and the inner exception to the output.
 */
using System;
using Zenledex.AluArchive.Resources;



namespace Zenledex.AluArchive.Exceptions
{
    public class CorruptFileException : Exception
    {
        public string? File { get; }


        public CorruptFileException() :
            base(InternalStrings.FileCorrupt)
        {
        }

        public CorruptFileException(string? message) :
            base(message ?? InternalStrings.FileCorrupt)
        {
        }

        public CorruptFileException(string? message, Exception? innerException) :
            base(message ?? InternalStrings.FileCorrupt, innerException)
        {
        }

        public CorruptFileException(string? message, string? file) : this(message)
        {
            File = file;
        }
        
        public CorruptFileException(string? message, string? file, Exception? innerException) :
            this(message, innerException)
        {
            File = file;
        }

        
        /// <summary>
        /// The output reads "Namespace.CorruptFileException: msg (path)", then the inner exception
        /// block, then the stack trace. The path part is left out when File is null, and the inner
        /// block when InnerException is null.
        /// </summary>
        public override string ToString()
        {
            var fileText = File != null ? $" ({File})" : string.Empty;
            var innerEx = InnerException != null
                ? $"\n---> {InnerException}\n{InternalStrings.InnerExceptionEnd}"
                : string.Empty;

            return $"{typeof(CorruptFileException)}: {Message}{fileText}{innerEx}\n{StackTrace}";
        }
    }
}
