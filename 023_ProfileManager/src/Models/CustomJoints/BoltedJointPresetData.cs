using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace ProfileManager.Models.CustomJoints
{
    /// <summary>
    /// Preset of a bolted joint with its ordered bolt identifiers.
    /// </summary>
    [Table("CustomJoints_BoltedJointPresetData")]
    public class BoltedJointPresetData
    {
        public int? ID { get; set; }
        public ICollection<BoltJointPresetDataBoltIdentifier> BoltIdentifiers { get; set; }
    }
}
