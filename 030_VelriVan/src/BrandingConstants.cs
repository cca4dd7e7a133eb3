/*
 * Keeps compile-time company and application names and their short forms in one shared place.
 */
namespace VelriVan
{
    internal static class BrandingConstants
    {
        public const string CompanyName = "Zenledex GmbH";
        public const string CompanyAbbreviation = "Zenledex";
        public const string ApplicationName = "AllaRel parametric";
        public const string ApplicationAbbreviation = "SSP";
    }
}
