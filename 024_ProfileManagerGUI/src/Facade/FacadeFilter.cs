/*
 * All of this is static state, so every page in the process reads and writes the same filter, and
 * the values stay set after a dialog closes. Each setter stores the value first and then raises
 * its event, so handlers read the new value. The event is raised even when the value does not
 * change. Handlers run synchronously inside the setter and stay referenced until they unsubscribe.
 */
using ProfileManager.Models.Facade;
using System;

namespace ProfileManager.GUI.Facade
{
    /// <summary>
    /// The facade filter shared by the facade pages; every change raises FilterChanged, a new
    /// selection raises ElementSelected.
    /// </summary>
    public static class FacadeFilter
    {
        public static event Action FilterChanged;
        public static event Action ElementSelected;

        /// <summary>
        /// Starts at the enum's default value, while Standard and Category start at the "-"
        /// placeholder.
        /// </summary>
        private static FacadeSheetType sheetType;
        public static FacadeSheetType SheetType { get => sheetType; set { sheetType = value; FilterChanged?.Invoke(); } }
        private static string standard = "-";
        public static string Standard { get => standard; set { standard = value; FilterChanged?.Invoke(); } }
        private static string category = "-";
        public static string Category { get => category; set { category = value; FilterChanged?.Invoke(); } }
        private static bool isFavorite;
        public static bool IsFavorite { get => isFavorite; set { isFavorite = value; FilterChanged?.Invoke(); } }

        private static FacadeElement selectedFacadeElement;
        /// <summary>
        /// Assigning null also raises ElementSelected, so handlers must accept a null selection.
        /// </summary>
        public static FacadeElement SelectedFacadeElement { get => selectedFacadeElement; set { selectedFacadeElement = value; ElementSelected?.Invoke(); } }
    }
}
