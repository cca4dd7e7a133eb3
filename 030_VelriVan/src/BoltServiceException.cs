/*
 * Exception whose message can carry a numeric code: the constructors that take a code append it to
 * the message and store it in ErrorCode. The parameterless constructor takes its message from the
 * project's resources.
 */
using System;
using VelriVan.Properties;

namespace VelriVan
{
    public class BoltServiceException : Exception
    {
        /// <summary>
        /// Stays 0 when a constructor without an errorCode argument is used.
        /// </summary>
        public int ErrorCode { get; }

        public BoltServiceException() : base(Resources.BoltServiceExceptionDefault)
        {
        }

        public BoltServiceException(string message) : base(message)
        {
        }

        public BoltServiceException(string message, int errorCode, Exception innerException)
            : base(string.Format("{0} (Code {1})", message, errorCode), innerException)
        {
            ErrorCode = errorCode;
        }

        public BoltServiceException(string message, int errorCode)
            : base(string.Format("{0} (Code {1})", message, errorCode))
        {
            ErrorCode = errorCode;
        }

        public BoltServiceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
