/*
 * Chooses whether the GUI appears as a separate window or docked.
 */
namespace ProfileManager.GUI
{
    public enum GuiMode
    {
        Window,
        Docked
    }
}
