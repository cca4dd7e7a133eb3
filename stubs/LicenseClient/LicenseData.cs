// Stand-in for the licence client's LicenseData (outside code, not in the repo): what an add-in names itself to its licence server with.
namespace Zenledex.Core.AddinHandling.Networking
{
    public class LicenseData
    {
        public LicenseData(string applicationName, string secret, string applicationId, string prefix)
        {
            ApplicationName = applicationName;
        }

        public string ApplicationName { get; }
    }
}
