// Stand-in for the licence client's LicenseClient (outside code, not in the repo; its licence server cannot be had):
// it always refuses. No connection is made, IsLicensed stays false and StatusString says so.
using System;
using System.Threading;

namespace Zenledex.Core.AddinHandling.Networking
{
    public class LicenseClient
    {
        private readonly LicenseData data;
        private readonly string server;
        private readonly int port;

        public LicenseClient(LicenseData data, string server, int port)
        {
            this.data = data;
            this.server = server;
            this.port = port;
            StatusString = $"{data.ApplicationName}: not licensed (no licence from {server}:{port})";
        }

        public event EventHandler RaiseLicenseExpiredEvent;

        public bool IsLicensed { get; private set; }

        public string StatusString { get; private set; }

        /// <summary>
        /// The stand-in grants nothing: the licence stays refused until the token is cancelled.
        /// </summary>
        public void StartConnection(CancellationToken token, string name)
        {
            IsLicensed = false;
            StatusString = $"{data.ApplicationName} ({name}): not licensed (no licence from {server}:{port})";
        }
    }
}
