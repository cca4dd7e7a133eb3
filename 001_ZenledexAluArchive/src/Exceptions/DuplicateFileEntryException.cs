/*
 * Defines an exception for a file entry that occurs more than once, optionally naming that file.
 * The constructors chain so that a null message becomes the default resource text, and the
 * overloads taking a file set the path after the base call.
 */
using System;
using Zenledex.AluArchive.Resources;



namespace Zenledex.AluArchive.Exceptions
{
    public class DuplicateFileEntryException : Exception
    {
        public string? File { get; }


        public DuplicateFileEntryException() :
            base(InternalStrings.DuplicateFileEntry)
        {
        }
        
        public DuplicateFileEntryException(string? message) :
            base(message ?? InternalStrings.DuplicateFileEntry)
        {
        }

        public DuplicateFileEntryException(string? message, string? file) :
            this(message)
        {
            File = file;
        }
        
        public DuplicateFileEntryException(string? message, Exception? innerException) :
            base(message ?? InternalStrings.DuplicateFileEntry, innerException)
        {
        }
        
        public DuplicateFileEntryException(string? message, string? file, Exception? innerException) :
            this(message, innerException)
        {
            File = file;
        }
        

        /// <summary>
        /// The type name comes from typeof, so a subclass still prints this class's name. The inner
        /// exception is framed by an arrow line and the resource end marker, and the stack trace
        /// follows.
        /// </summary>
        public override string ToString()
        {
            var fileText = File != null ? $" ({File})" : string.Empty;
            var innerEx = InnerException != null
                ? $"\n---> {InnerException}\n{InternalStrings.InnerExceptionEnd}"
                : string.Empty;
            
            return $"{typeof(DuplicateFileEntryException)}: {Message}{fileText}{innerEx}\n{StackTrace}";
        }
    }
}
