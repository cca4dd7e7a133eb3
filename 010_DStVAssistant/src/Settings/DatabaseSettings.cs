/*
 * Loads and saves the profile-standard list and the database search tolerance through the settings
 * database. On load, an empty stored standard list is seeded from the profile database, written
 * back, and then read in order. The static Instance runs this load once when the class is first
 * used.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DStVAssistant.ProfileDatabase;
using DStVAssistant.Settings.Database;

namespace DStVAssistant.Settings
{
    internal class DatabaseSettings : ISettings
    {
        public List<(string name, bool activated, int order)> ProfileStandards { get; set; }

        public double DatabaseSearchTolerance { get; set; }

        public static DatabaseSettings Instance { get; set; } = new DatabaseSettings();

        public DatabaseSettings()
        {
            LoadFromDatabase();
        }

        public void LoadFromDatabase()
        {
            var e = SettingsDatabase.GetProfileStandardSettings();
            // With no stored standards, every standard is enabled and numbered from 1. For
            // example, three standards get orders 1, 2 and 3. The list is persisted at once, so
            // later loads read the stored order.
            if (e.Count == 0)
            {
                var s = ProfileDatabase.ProfileDatabase.Instance.GetProfileStandards();
                var i = 0;
                s.ForEach(x => e.Add(new ProfileStandardEntry(x, true, ++i)));
                SettingsDatabase.SetProfileStandardSettings(e);
            }

            // Sorting by StandardOrder gives ProfileStandards the stored order, whatever order the
            // database returns entries in.
            ProfileStandards = e.OrderBy(entry => entry.StandardOrder)
                .Select(entry => (entry.Name, entry.Activated, entry.StandardOrder)).ToList();
            DatabaseSearchTolerance = ReadDoubleEntry("DatabaseSearchTolerance", 0.0001);
        }

        public void SaveToDatabase()
        {
            // The tuple's order value is written back as it is; nothing renumbers the entries
            // here.
            SettingsDatabase.SetProfileStandardSettings(ProfileStandards
                .Select(entry => new ProfileStandardEntry(entry.name, entry.activated, entry.order)).ToList());

            // Normale Einträge einspeichern
            var settings = new Dictionary<string, string>
            {
                {"DatabaseSearchTolerance", DatabaseSearchTolerance.ToString(CultureInfo.InvariantCulture)}
            };

            // Set entries for later usage
            SettingsDatabase.SetSettingsEntries(settings);
        }

        /// <summary>
        /// Reading with InvariantCulture matches the invariant ToString in SaveToDatabase, so
        /// "0.0001" round-trips on a comma-decimal locale. A missing entry gives defaultValue.
        /// </summary>
        private static double ReadDoubleEntry(string name, double defaultValue)
        {
            var entry = SettingsDatabase.GetSettingsEntry(name);
            return entry == null ? defaultValue : double.Parse(entry, CultureInfo.InvariantCulture);
        }
    }
}
