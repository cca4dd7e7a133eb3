using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Wrapper
{
    /// <summary>
    /// Class for managing SolidWorks user preferences.
    /// Provides methods for toggling various SolidWorks settings.
    /// </summary>
    public static class UserPreferences
    {
        /// <summary>
        /// Reads the current toggle first and writes only when it differs, so an unchanged setting
        /// is never rewritten and the caller always gets the prior value back.
        /// </summary>
        private static bool TogglePreference(swUserPreferenceToggle_e userPreferenceToggle, bool onFlag)
        {
            var initialFlag = Solidworks.SwApp.GetUserPreferenceToggle((int)userPreferenceToggle);
            if (initialFlag != onFlag)
            {
                Solidworks.SwApp.SetUserPreferenceToggle((int)userPreferenceToggle, onFlag);
            }
            // The returned value is the state before the call, so callers can pass it back into
            // the same setter to restore the setting afterwards.
            return initialFlag;
        }
        /// <summary>
        /// Sets automatic normal to sketch mode in SolidWorks.
        /// When enabled, the sketch plane is automatically normal to the view direction when a new sketch is opened.
        /// </summary>
        /// <param name="enable">True to enable auto normal to sketch mode, false to disable it</param>
        /// <returns>The previous state of the setting (true if it was on, false if it was off)</returns>
        public static bool SetAutoNormalToSketch(bool enable)
        {
            return TogglePreference(swUserPreferenceToggle_e.swAutoNormalToSketchMode, enable);
        }
        /// <summary>
        /// Enables or disables sound notifications for SolidWorks events.
        /// When enabled, SolidWorks will play sounds for various events like completing operations or encountering errors.
        /// </summary>
        /// <param name="enable">True to enable sounds, false to disable them</param>
        /// <returns>The previous state of the setting (true if sounds were enabled, false if they were disabled)</returns>
        public static bool EnableSounds(bool enable)
        {
            return TogglePreference(swUserPreferenceToggle_e.swEnableSoundsForSolidWorksEvents, enable);
        }
        /// <summary>
        /// Controls whether external references in SolidWorks are disabled or enabled.
        /// When disabled, SolidWorks will not load or update external references to other documents.
        /// </summary>
        /// <param name="disable">True to disable external references, false to enable them</param>
        /// <returns>The previous state of the setting (true if external references were disabled, false if they were enabled)</returns>
        public static bool DisableExternalReferences(bool disable)
        {
            // Here true means references are disabled, so the returned flag follows the same
            // inverted sense as the parameter.
            return TogglePreference(swUserPreferenceToggle_e.swExternalReferencesDisable, disable);
        }
        /// <summary>
        /// Controls whether the list of recent documents in SolidWorks is locked or unlocked.
        /// When locked, the list of recent documents will not be updated with new entries.
        /// </summary>
        /// <param name="enable">True to lock the recent documents list, false to unlock it</param>
        /// <returns>The previous state of the setting (true if the list was locked, false if it was unlocked)</returns>
        public static bool LockRecentDocuments(bool enable)
        {
            // The parameter is named enable but true locks the list; the returned flag is true
            // when the list was already locked.
            return TogglePreference(swUserPreferenceToggle_e.swLockRecentDocumentsList, enable);
        }
    }
}
