/*
 * Links a beam identifier to a region through two nullable IDs; the Region is written to JSON, the
 * BeamIdentifier back-reference is not.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics;
using System.Text.Json.Serialization;

namespace ProfileManager.Models.Profile
{
    [Table("Beam_BeamIdentifierRegion")]
    public class BeamIdentifierRegion
    {
        /// <summary>
        /// Backing fields are hidden from the debugger's variable views so only the ID properties
        /// show.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? identifierID = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? regionID = null;

        public int? IdentifierID
        {
            get => identifierID;
            set => identifierID = value;
        }

        public int? RegionID
        {
            get => regionID;
            set => regionID = value;
        }

        public Region Region { get; set; }

        [JsonIgnore]
        public BeamIdentifier BeamIdentifier { get; set; }

    }
}
