using System;

namespace Zenledex.Core.Exceptions {
    /// <summary>
    /// Is thrown when a file's name cannot be used to open or save a file.
    /// </summary>
    public class ModelFileNameException : Exception {
        /// <summary>
        /// Gets the invalid file's name.
        /// </summary>
        public string FileName { get; }

        /// <summary>
        /// Initializes a new instance of type <see cref="ModelFileNameException"/>.
        /// </summary>
        /// <param name="fileName">The invalid file's name.</param>
        public ModelFileNameException(string fileName) : base(Strings.ModelFileNameError) {
            FileName = fileName;
        }

        /// <inheritdoc/>
        public override string ToString() {
            // The file name is appended in parentheses after the localized message and left out
            // when it is null.
            var nameInfo = FileName != null ? $"{Message} ({FileName})" : Message;
            return $"{typeof(ModelFileNameException)}: {nameInfo}\n{StackTrace}";
        }
    }
}
