/*
 * Marks an empty class as mapped to the LanguageCode table, with no columns.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace ProfileManager.Models
{
    [Table("LanguageCode")]
    public class LanguageCode
    {
    }
}
