/*
 * Exception for attributes that cannot be read, carrying the fixed InvalidAttribute message plus
 * either an inner exception or a details text.
 */
using System;

namespace Zenledex.Alu {
    public class InvalidAttributeException : Exception {
        public string Details { get; }
        public InvalidAttributeException() : base(InternalStrings.InvalidAttribute) {}
        public InvalidAttributeException(Exception innerException) :
                base(InternalStrings.InvalidAttribute, innerException) {}
        public InvalidAttributeException(string details) : this() {
            Details = details;
        }
        public override string ToString() {
            return string.Format("{0}: {1}{2}\n{3}", typeof(InvalidAttributeException),
                InternalStrings.InvalidAttribute, GetDetailString(), StackTrace);
        }
        /// <summary>
        /// Prefers the inner exception block over the details. Since no constructor sets both, at
        /// most one part appears, and nothing appears when neither was given.
        /// </summary>
        private string GetDetailString() {
            if (InnerException != null) {
                return string.Format("\n---> {0}\n{1}", InnerException,
                    InternalStrings.InnerExceptionEnd);
            } else if (Details != null) {
                return string.Format(" ({0})", Details);
            }
            else {
                return string.Empty;
            }
        }
    }
}
