namespace ProfileManager.GUI
{
    /// <summary>
    /// Enum for selecting the correct GUI title
    /// </summary>
    public enum GuiTitle
    {
        /// <summary>
        /// Which title the GUI shows.
        /// </summary>
        Profile,
        Facade,
        EdgeSheet,
        Preset
    }
}
