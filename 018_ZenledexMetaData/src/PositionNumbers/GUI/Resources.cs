/*
 * Holds button icon paths and a background brush for the position-number window.
 */
using System.IO;
using System.Windows.Media;

namespace Zenledex.MetaData.PositionNumbers.GUI
{
    class Resources
    {
        public string UpdateButtonIcon { get; set; }

        public string ModeButtonIcon { get; set; }

        public string FilterButtonIcon { get; set; }

        public Brush BackgroundBrush { get; set; }

        public Resources()
        {
            // Icon files are looked up under the configured icon folder.
            UpdateButtonIcon = Path.Combine(PosNumberSettings.IconPath, "update_20.png");
            FilterButtonIcon = Path.Combine(PosNumberSettings.IconPath, "filter_20.png");
            // Very light grey, with all three channels at 247.
            BackgroundBrush = new SolidColorBrush(Color.FromRgb(247, 247, 247));
        }
    }
}
