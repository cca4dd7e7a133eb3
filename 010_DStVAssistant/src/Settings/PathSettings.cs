/*
 * Holds the NC export folder path and the AllaRel database path, each stored under its property
 * name. When an entry is missing, loading falls back to a fixed folder under C:\ProgramData.
 */
using System.Collections.Generic;
using DStVAssistant.Settings.Database;

namespace DStVAssistant.Settings
{
    public class PathSettings : ISettings
    {
        public static PathSettings Instance { get; private set; } = new PathSettings();

        public string NCFolderPath { get; set; }
        public string AllaRelDatabasePath { get; set; }

        private PathSettings()
        {
            LoadFromDatabase();
        }

        public void LoadFromDatabase()
        {
            NCFolderPath = SettingsDatabase.GetSettingsEntry(nameof(NCFolderPath)) ??
                           @"C:\ProgramData\Zenledex\DStV Assistant\NC-Export";
            AllaRelDatabasePath = SettingsDatabase.GetSettingsEntry(nameof(AllaRelDatabasePath)) ??
                                     @"C:\ProgramData\Zenledex\AllaRel parametric";
        }

        /// <summary>
        /// The paths are written as they are, with no check that the folders exist.
        /// </summary>
        public void SaveToDatabase()
        {
            var settings = new Dictionary<string, string>
            {
                {nameof(NCFolderPath), NCFolderPath},
                {nameof(AllaRelDatabasePath), AllaRelDatabasePath}
            };
            SettingsDatabase.SetSettingsEntries(settings);
        }
    }
}
