
namespace Zenledex.Alu
{
    /// <summary>
    /// Plain holder for the add-in's display name, version and legal texts.
    /// </summary>
    public class AddinInfo
    {
        public string Name;
        public string VersionName;
        public string VersionNo;
        public string Copyright;
        public string ThirdPartyText;
    }
}
