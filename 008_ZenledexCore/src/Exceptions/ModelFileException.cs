using System;

namespace Zenledex.Core.Exceptions {
    /// <summary>
    /// Is thrown when a model file cannot be accessed correctly.
    /// </summary>
    public class ModelFileException : Exception {
        /// <summary>
        /// Gets the file's name which produced the error.
        /// </summary>
        public string FileName { get; }

        /// <summary>
        /// Gets a human-readable description of the error.
        /// </summary>
        public string Details { get; }

        /// <summary>
        /// Initializes a new instance of type <see cref="ModelFileException"/>.
        /// </summary>
        /// <param name="fileName">The file's name which produced the error.</param>
        public ModelFileException(string fileName) : base(Strings.ModelFileError) {
            FileName = fileName;
        }

        /// <summary>
        /// Initializes a new instance of type <see cref="ModelFileException"/>.
        /// </summary>
        /// <param name="fileName">The file's name which produced the error.</param>
        /// <param name="details">A human-readable description of the error.</param>
        public ModelFileException(string fileName, string details) : this(fileName) {
            Details = details;
        }

        /// <summary>
        /// Initializes a new instance of type <see cref="ModelFileException"/>.
        /// </summary>
        /// <param name="fileName">The file's name which produced the error.</param>
        /// <param name="innerException"></param>
        public ModelFileException(string fileName, Exception innerException) : base(Strings.ModelFileError, innerException) {
            // This overload leaves Details null, so GetDetailString shows only the inner
            // exception.
            FileName = fileName;
        }

        /// <inheritdoc/>
        public override string ToString() {
            // A null FileName falls back to the message without a path.
            var fileInfo = FileName != null ? string.Format(Strings.ModelFileErrorWithPath, FileName) : Strings.ModelFileError;
            return $"{typeof(ModelFileException)}: {fileInfo}{GetDetailString()}\n{StackTrace}";
        }

        /// <summary>
        /// Creates the detail string from <see cref="InnerException"/> and <see cref="Details"/>.
        /// </summary>
        /// <returns>The final detail string.</returns>
        private string GetDetailString() {
            // An inner exception takes precedence over Details in the output, and only one of the
            // two is ever shown.
            if(InnerException != null) {
                return $"\n---> {InnerException}\n{Strings.InnerExceptionEnd}";
            } else if(Details != null) {

                return $" ({Details})";
            } else {
                return string.Empty;
            }
        }
    }
}
