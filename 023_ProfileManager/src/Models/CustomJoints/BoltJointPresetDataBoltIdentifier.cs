/*
 * Join row linking one bolt identifier to one bolted-joint preset through two nullable key IDs,
 * with an integer Index carried on the link itself rather than on either side.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace ProfileManager.Models.CustomJoints
{
    [Table("CustomJoints_BoltJointPresetDataBoltIdentifier")]
    public class BoltJointPresetDataBoltIdentifier
    {
        public int? BoltIdentifierID { get; set; }
        public int? BoltJointPresetDataID { get; set; }
        public int Index { get; set; }
        public BoltIdentifier BoltIdentifier { get; set; }

        /// <summary>
        /// Skipped by System.Text.Json, so serializing this row does not go back up into the
        /// preset.
        /// </summary>
        [JsonIgnore]
        public BoltedJointPresetData BoltedJointPresetData { get; set; }
    }
}
