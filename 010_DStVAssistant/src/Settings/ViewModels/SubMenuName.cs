using DStVAssistant.Resources;


namespace DStVAssistant.Settings.ViewModels
{
    /// <summary>
    /// Enum of the settings sub menu names.
    /// </summary>
    public enum SubMenuName
    {
        GeneralSettings,
        PathSettings,
        NamingSettings,
        FilterSettings,
        DimensionReferenceSettings,
        ContourSettings,
        DatabaseSettings,
    }
}
