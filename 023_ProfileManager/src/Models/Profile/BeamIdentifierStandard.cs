/*
 * Links a beam identifier to a standard by ID; the Standard serializes to JSON, the back-reference
 * does not.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace ProfileManager.Models.Profile
{
    [Table("Beam_BeamIdentifierStandards")]
    public class BeamIdentifierStandard
    {
        public int? IdentifierID { get; set; }
        public int? StandardID { get; set; }

        public Standard Standard { get; set; }

        [JsonIgnore]
        public BeamIdentifier BeamIdentifier { get; set; }
    }
}
