// Stand-in for the licence client's LicenseData (outside code, not in the repo): what an add-in names itself to its licence server with.
namespace Zenledex.Core.AddinHandling.Networking
{
    public class LicenseData
    {
        public LicenseData(string applicationName, string secret, string applicationId, string prefix)
        {
            ApplicationName = applicationName;
            Secret = secret;
            ApplicationId = applicationId;
            Prefix = prefix;
        }

        public string ApplicationName { get; }
        public string Secret { get; }
        public string ApplicationId { get; }
        public string Prefix { get; }
    }
}
