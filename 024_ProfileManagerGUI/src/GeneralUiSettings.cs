namespace ProfileManager.GUI
{
    /// <summary>
    /// Settings shared by all pages: which part of the profile manager is shown.
    /// </summary>
    public static class GeneralUiSettings
    {
        public static GuiTitle GuiTitle { get; set; } = GuiTitle.Profile;
    }
}
