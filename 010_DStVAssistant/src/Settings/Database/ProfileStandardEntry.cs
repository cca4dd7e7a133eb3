/*
 * Holds one profile standard, keyed by its name, with an on/off flag and a sort order.
 */
namespace DStVAssistant.Settings.Database;

using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

public class ProfileStandardEntry
{
    [Key]
    public string Name { get; set; }

    public bool Activated { get; set; }

    public int StandardOrder { get; set; }

    /// <summary>
    /// The framework uses this parameterless form to build entries from rows.
    /// </summary>
    public ProfileStandardEntry()
    {
        Name = "";
        Activated = false;
        StandardOrder = 0;
    }

    /// <summary>
    /// A null name throws, since the name is the primary key.
    /// </summary>
    public ProfileStandardEntry(string name, bool activated, int order)
    {
        Name = name ?? throw new ArgumentNullException(nameof(name));
        Activated = activated;
        StandardOrder = order;
    }
}
