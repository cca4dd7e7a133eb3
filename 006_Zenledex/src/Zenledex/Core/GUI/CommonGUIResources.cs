namespace Zenledex.Core.GUI
{
    using System.Windows.Media;
    using Microsoft.Win32;

    /// <summary>
    /// Provides resources that may be used by all GUI within the application.
    /// </summary>
    public static class CommonGUIResources
    {
        /// <summary>
        /// This has no default and is null until a caller assigns it.
        /// </summary>
        public static string IconPath { get; set; }

        /// <summary>
        /// One brush, created once and shared by every caller.
        /// </summary>
        public static Brush BackgroundBrush { get; } =  new SolidColorBrush(Color.FromRgb(247,247,247));
    }
}
