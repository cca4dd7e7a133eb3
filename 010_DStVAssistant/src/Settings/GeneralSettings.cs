/*
 * Stores three general options in the settings database, keyed by property name. Loading happens
 * in the private constructor behind Instance. A missing entry falls back to a default: equal-part
 * detection on, custom template off, and an empty template path.
 */
using System.Collections.Generic;
using DStVAssistant.Settings.Database;

namespace DStVAssistant.Settings
{
    public class GeneralSettings : ISettings
    {
        public static GeneralSettings Instance { get; private set; } = new GeneralSettings();

        public bool UseEqualPartDetection { get; set; }
        public bool UseCustomTemplate { get; set; }
        public string CustomTemplatePath { get; set; }

        private GeneralSettings()
        {
            LoadFromDatabase();
        }
        public void LoadFromDatabase()
        {
            UseEqualPartDetection = ReadBoolEntry(nameof(UseEqualPartDetection), true);
            UseCustomTemplate = ReadBoolEntry(nameof(UseCustomTemplate), false);
            CustomTemplatePath = SettingsDatabase.GetSettingsEntry(nameof(CustomTemplatePath)) ?? "";
        }

        public void SaveToDatabase()
        {
            var settings = new Dictionary<string, string>
            {
                {nameof(UseEqualPartDetection), UseEqualPartDetection.ToString()},
                {nameof(UseCustomTemplate), UseCustomTemplate.ToString()},
                {nameof(CustomTemplatePath), CustomTemplatePath}
            };
            SettingsDatabase.SetSettingsEntries(settings);
        }

        /// <summary>
        /// The per-call default lets each option pick its own missing-entry value. Stored text must
        /// parse as a bool.
        /// </summary>
        private static bool ReadBoolEntry(string name, bool defaultValue)
        {
            var entry = SettingsDatabase.GetSettingsEntry(name);
            return entry == null ? defaultValue : bool.Parse(entry);
        }
    }
}
