using System.ComponentModel.DataAnnotations.Schema;

namespace ProfileManager.Models.CustomJoints
{
    /// <summary>
    /// Stored bolt identification referenced by bolted joint presets.
    /// </summary>
    [Table("CustomJoints_BoltIdentifier")]
    public class BoltIdentifier
    {
        public int? ID { get; set; }
        public string Name { get; set; }
    }
}
