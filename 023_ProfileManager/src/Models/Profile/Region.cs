/*
 * Defines a named region stored in Beam_Regions; BeamRegions lists its links to beam identifiers
 * and stays out of JSON.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics;
using System.Text.Json.Serialization;

namespace ProfileManager.Models.Profile
{
    [Table("Beam_Regions")]
    public class Region
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? id = null;

        /// <summary>
        /// Marks ID as the primary key; it stays null until assigned.
        /// </summary>
        [Key]
        public int? ID
        {
            get => id;
            set => id = value;
        }

        public string Name { get; set; }

        [JsonIgnore]
        public ICollection<BeamIdentifierRegion> BeamRegions { get; set; }
    }
}
