/*
 * Holds an add-in's names and support address, set once through the constructor and read through
 * get-only properties.
 */
namespace Zenledex.Core.AddinHandling
{
    /// <summary>
    /// Names of an add-in: the log folder is CompanyAbbreviation\ApplicationName under the common application data.
    /// </summary>
    public class ApplicationInformation
    {
        /// <summary>
        /// No argument is checked, so null or empty values are stored as given and surface only
        /// where a caller uses them.
        /// </summary>
        public ApplicationInformation(string applicationName, string applicationAbbreviation, string companyName, string companyAbbreviation, string supportEMail, string productName)
        {
            ApplicationName = applicationName;
            ApplicationAbbreviation = applicationAbbreviation;
            CompanyName = companyName;
            CompanyAbbreviation = companyAbbreviation;
            SupportEMail = supportEMail;
            ProductName = productName;
        }

        public string ApplicationName { get; }
        public string ApplicationAbbreviation { get; }
        public string CompanyName { get; }
        public string CompanyAbbreviation { get; }
        public string SupportEMail { get; }
        public string ProductName { get; }
    }
}
