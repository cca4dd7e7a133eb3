/*
 * One stored naming settings element: a typed value whose integer ID keeps its place in the list.
 */
namespace DStVAssistant.Settings.Database;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

public class NamingItemDatabaseEntry
{
    [Key]
    public int ID { get; set; }

    public NamingSettingsItem.ItemType ItemType { get; set; }

    public string? Value { get; set; }

    /// <summary>
    /// The defaults are plain text with an empty value and ID 0.
    /// </summary>
    public NamingItemDatabaseEntry()
    {
        this.ID = 0;
        this.ItemType = NamingSettingsItem.ItemType.PlainText;
        this.Value = "";
    }
}
