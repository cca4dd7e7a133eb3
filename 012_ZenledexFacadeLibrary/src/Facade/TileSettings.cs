using ProfileManager.Models.Facade;
using System;
using System.Globalization;

namespace Zenledex.FacadeLibrary.Facade
{
    /// <summary>
    /// Tile settings shared by all facades: the width of one tile (one strip) and whether cuts are made.
    /// Every change raises OnTileSettingsChanged.
    /// </summary>
    public static class TileSettings
    {
        private static double width = 1000;
        private static bool createCuts = true;

        public static event Action OnTileSettingsChanged;

        public static double Width
        {
            get => width;
            set
            {
                width = value;
                OnTileSettingsChanged?.Invoke();
            }
        }

        public static bool CreateCuts
        {
            get => createCuts;
            set
            {
                createCuts = value;
                OnTileSettingsChanged?.Invoke();
            }
        }

        /// <summary>
        /// Takes the tile width from the element's "Width" dimension; without one the width stays.
        /// </summary>
        public static void SetSettingsForSelectedFacade(FacadeElement facadeElement)
        {
            if (facadeElement != null && facadeElement.GetDimensions().TryGetValue("Width", out string value)
                && double.TryParse(value.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out double newWidth) && newWidth > 0)
            {
                Width = newWidth;
            }
        }
    }
}
