/*
 * Stores one application setting as a name and string value in the Settings table.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.Eventing.Reader;
using System.Resources;

namespace ProfileManager
{
    [Table("Settings")]
    public class Setting
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
