/*
 * Exception for beam database failures whose message is always the fixed BeamDbError text, with
 * optional Details kept apart from that message.
 */
using System;

namespace Zenledex.Alu {
    public class AluBeamDbException : Exception {
        public string Details { get; }
        public AluBeamDbException() : base(InternalStrings.BeamDbError) {}
        public AluBeamDbException(string details) : this() {
            Details = details;
        }
        public AluBeamDbException(Exception innerException) : base(InternalStrings.BeamDbError,
            innerException) {}
        public AluBeamDbException(string details, Exception innerException) :
                this(innerException) {
            Details = details;
        }
        /// <summary>
        /// Builds the type name, the message, the details in parentheses when present, an inner
        /// exception block when present, and then the stack trace. With details "id 7" the first
        /// line reads "&lt;type&gt;: &lt;message&gt; (id 7)".
        /// </summary>
        public override string ToString() {
            string detailString = Details != null ? string.Format(" ({0})", Details) :
                string.Empty;
            string innerExceptionString = InnerException != null ?
                string.Format("\n---> {0}\n{1}", InnerException, InternalStrings.InnerExceptionEnd) :
                string.Empty;
            return string.Format("{0}: {1}{2}{3}\n{4}", typeof(AluBeamDbException),
                InternalStrings.BeamDbError, detailString, innerExceptionString, StackTrace);
        }
    }
}
