// Stand-in for the licence client library: a failure to reach or talk to the licence server.
using System;

namespace Zenledex.License.Client
{
    public class LicenseErrorEventArgs : EventArgs
    {
        public Exception Exception { get; }

        public LicenseErrorEventArgs(Exception exception)
        {
            Exception = exception;
        }
    }
}
