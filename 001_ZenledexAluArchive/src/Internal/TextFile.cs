using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;

namespace Zenledex.AluArchive.Internal
{
    /// <summary>
    /// Internal type for working with text files.
    /// The text format is a sequence of lines with "key""separator""value", where
    /// the separator is '='.
    /// Empty lines are "white-space" are ignored.
    /// </summary>
    internal class TextFile: IEquatable<TextFile>
    {
        /// <summary>
        /// Only the first '=' splits a line, so "a=b=c" yields key "a" and value "b=c".
        /// </summary>
        private const char Separator = '=';
        internal const string Extension = ".txt";
        private readonly FileInfo file;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextFile"/> class.
        /// </summary>
        /// <param name="file">The source <see cref="FileInfo"/>.</param>
        /// <exception cref="ArgumentNullException"><paramref name="file"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException"><paramref name="file"/> has the wrong extension.</exception>
        internal TextFile(FileInfo file)
        {
            this.file = file ?? throw new ArgumentNullException(nameof(file));

            // Compared ignoring case, so ".TXT" is accepted too.
            if (!file.Extension.Equals(Extension, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException(Resources.InternalStrings.FileNotTextFile, nameof(file));
            }
        }

        /// <summary>
        /// Gets the lines of the text file as a <see cref="IDictionary{String, String}"/> where
        /// the key is the first value separated by '='.
        /// </summary>
        /// <returns>The lines of the file.</returns>
        /// <exception cref="FileNotFoundException">The file doesn't exist.</exception>
        /// <exception cref="Exceptions.DuplicateFileEntryException">Two or more lines have the same key.</exception>
        /// <exception cref="FileFormatException">A line doesn't contain the separator '=', or a line contains an empty key.</exception>
        internal Dictionary<string, string> GetLines()
        {
            if (!file.Exists)
            {
                throw new FileNotFoundException(Resources.InternalStrings.TextFileNotFound, file.FullName);
            }

            try
            {
                // Delegating lets this catch the ArgumentException that ToDictionary throws on a
                // repeated key. FileFormatException from ParseLine is not an ArgumentException, so
                // it passes through unchanged.
                return GetLinesStrict();
            }
            catch (ArgumentException)
            {
                throw new Exceptions.DuplicateFileEntryException(Resources.InternalStrings.TextFileDuplicateKeys, file.FullName);
            }
        }

        private Dictionary<string, string> GetLinesStrict()
        {
            // Keys are compared case-sensitively and nothing is trimmed, so "Key=1" and "key =2"
            // give the distinct keys "Key" and "key ". Lines holding only white space are skipped
            // before parsing.
            return File.ReadAllLines(file.FullName)
                       .Where(l => !string.IsNullOrWhiteSpace(l))
                       .Select(l => ParseLine(l))
                       .ToDictionary(l => l.key, l => l.value);
        }

        private (string key, string value) ParseLine(string line)
        {
            int sepInd = line.IndexOf(Separator);

            // An index of -1 means the line has no separator. An index of 0 means the line starts
            // with '=' and so has an empty key. An empty value, as in "a=", is allowed.
            if (sepInd < 1)
            {
                var uri = new Uri(file.FullName, UriKind.Absolute);

                throw sepInd == -1
                    ? new FileFormatException(uri, Resources.InternalStrings.TextFileNoSeparator)
                    : new FileFormatException(uri, Resources.InternalStrings.TextFileNoKey);
            }

            return (line.Substring(0, sepInd), line.Substring(sepInd + 1));
        }

        /// <summary>
        /// Determines whether the specified <see cref="TextFile" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="TextFile" /> to compare with this instance.</param>
        /// <returns><see langword="true"/> if the specified object is equal to this instance; otherwise, <see langword="false"/>.</returns>
        public bool Equals(TextFile other)
        {
            // FileInfo does not override Equals, so equality holds only for the same FileInfo
            // instance, not for two instances with one path.
            return other != null &&
                   file.Equals(other.file);
        }

        /// <summary>
        /// Determines whether the specified object is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with this instance.</param>
        /// <returns><see langword="true"/> if the specified object is equal to this instance; otherwise, <see langword="false"/>.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as TextFile);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            return file.GetHashCode();
        }
    }
}
