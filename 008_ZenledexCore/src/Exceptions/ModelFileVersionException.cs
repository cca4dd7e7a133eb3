using System;

namespace Zenledex.Core.Exceptions {
    /// <summary>
    /// Is thrown when a file cannot be used to open or save a file due to version issues.
    /// </summary>
    public class ModelFileVersionException : Exception {
        /// <summary>
        /// Gets the invalid file's name.
        /// </summary>
        public string FileName { get; }

        /// <summary>
        /// Initializes a new instance of type <see cref="ModelFileVersionException"/>.
        /// </summary>
        /// <param name="fileName">The invalid file's name.</param>
        public ModelFileVersionException(string fileName) : base(Strings.ModelFileVersionError) {
            FileName = fileName;
        }

        /// <inheritdoc/>
        public override string ToString() {
            // This follows the same layout as ModelFileNameException: the message, then the file
            // name in parentheses when one is set.
            var nameInfo = FileName != null ? $"{Message} ({FileName})" : Message;
            return $"{typeof(ModelFileVersionException)}: {nameInfo}\n{StackTrace}";
        }
    }
}
