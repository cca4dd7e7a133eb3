/*
 * Reads and writes the persisted settings through one context, created once in the static
 * constructor and shared by every call. Plain key/value settings, the ordered naming list and the
 * profile standard entries each have a getter and a setter. Each setter stages its changes on the
 * shared context and then writes them with a single SaveChanges call.
 */
namespace DStVAssistant.Settings.Database;

using System.Collections.Generic;
using System.Linq;

public static class SettingsDatabase
{
    /// <summary>
    /// This lives for the whole process, so entities returned by the getters stay tracked by it.
    /// </summary>
    private static readonly SettingsDatabaseContext settingsContext;

    static SettingsDatabase()
    {
        settingsContext = new SettingsDatabaseContext();
    }

    public static string? GetSettingsEntry(string key)
    {
        // Returns null when no entry has the given name.
        var entry = settingsContext.SimpleSettings.FirstOrDefault(item => item.Name.Equals(key));
        return entry?.Value;
    }

    /// <summary>
    /// Only stages an insert or update; nothing is written until the caller saves.
    /// </summary>
    private static void SetSettingsEntry(string key, string value)
    {
        var entry = settingsContext.SimpleSettings.Find(key);
        if (entry != null)
        {
            entry.Value = value;
        }
        else
        {
            settingsContext.SimpleSettings.Add(new SimpleDatabaseEntry(key, value));
        }
    }

    public static void SetSettingsEntries(Dictionary<string, string> keyValuePairs)
    {
        foreach(var kvp in keyValuePairs)
        {
            SetSettingsEntry(kvp.Key, kvp.Value);
        }
        // One save covers the whole dictionary, so all pairs are written together.
        settingsContext.SaveChanges();
    }

    /// <summary>
    /// Reads the naming Settings from the database
    /// </summary>
    /// <returns>The naming settings stored in the database</returns>
    public static List<NamingSettingsItem> GetNamingSettings()
    {
        List<NamingSettingsItem> namingSettingsList = new List<NamingSettingsItem>();
        foreach(var entry in settingsContext.NamingSettings)
        {
            namingSettingsList.Add(new NamingSettingsItem(entry.ItemType, entry.Value));
        }
        return namingSettingsList;
    }
    

    /// <summary>
    /// Saves the naming settings for the next start in here
    /// </summary>
    public static void SetNamingSettings(List<NamingSettingsItem> namingSettingsItems)
    {
        // While enumerating the stored entries, those at a position equal to or past the new
        // list's length are removed. With five stored and three given, positions three and four
        // go.
        int index = 0;
        //removes every additional Entry
        if(settingsContext.NamingSettings.Count() > namingSettingsItems.Count())
        {
            foreach (var namingItem in settingsContext.NamingSettings)
            {
                if (index >= namingSettingsItems.Count())
                {
                    settingsContext.NamingSettings.Remove(namingItem);
                }
                index++;
            }
        }
        
        //Adds the namingSettings from the list
        for (int i = 0; i < namingSettingsItems.Count; i++)
        {
            // Item i is stored under ID i + 1, so IDs 1 to n carry the list order. An existing row
            // with that ID is overwritten; otherwise a new one is added.
            var namingEntry = settingsContext.NamingSettings.Find(i + 1);
            if(namingEntry != null)
            {
                namingEntry.ItemType = namingSettingsItems[i].Type;
                namingEntry.Value = namingSettingsItems[i].Value;
            }
            else
            {
                namingEntry = new NamingItemDatabaseEntry();
                namingEntry.ID = i + 1;
                namingEntry.ItemType = namingSettingsItems[i].Type;
                namingEntry.Value = namingSettingsItems[i].Value;
                settingsContext.NamingSettings.Add(namingEntry);
            }
        }
        settingsContext.SaveChanges();
    }
    

    /// <summary>
    /// Returns every stored entry as objects tracked by the shared context.
    /// </summary>
    public static List<ProfileStandardEntry> GetProfileStandardSettings()
    {
        return settingsContext.ProfileStandardSettings.ToList();
    }

    public static void SetProfileStandardSettings(List<ProfileStandardEntry> profileStandardEntries)
    {
        foreach(var entry in profileStandardEntries)
        {
            // Entries are matched by name and updated or added; stored entries missing from the
            // list are left untouched.
            var result = settingsContext.ProfileStandardSettings.Find(entry.Name);
            if (result == null)
            {
                // The caller's own object is added and becomes tracked.
                settingsContext.ProfileStandardSettings.Add(entry);
            }
            else
            {
                result.Activated = entry.Activated;
                result.StandardOrder = entry.StandardOrder;
            }
        }
        settingsContext.SaveChanges();
    }
}
