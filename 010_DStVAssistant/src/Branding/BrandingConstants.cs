namespace DStVAssistant.Branding
{
    /// <summary>
    /// Class representing constants used in the branding of the DstV Assistant
    /// </summary>
    static class BrandingConstants
    {
        public const string CompanyName = "Zenledex GmbH";
        public const string CompanyAbbreviation = "Zenledex";
        public const string ApplicationName = "DStV Assistant";
        public const string ApplicationAbbreviation = "DStVA";
        /// <summary>
        /// Name of the key under which registry settings are kept; renaming it leaves existing
        /// settings behind.
        /// </summary>
        public const string RegistryKey = "DStVAssistant";
    }
}
