/*
 * Defines a named standard stored in Beam_Standards, reachable from beam identifiers through
 * BeamIdentifierStandard rows.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics;
using System.Text.Json.Serialization;

namespace ProfileManager.Models.Profile
{
    [Table("Beam_Standards")]
    public class Standard
    {
        /// <summary>
        /// Hidden from debugger views; the key property ID exposes it and it starts as null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? id = null;

        [Key]
        public int? ID
        {
            get => id;
            set => id = value;
        }

        public string Name { get; set; }

        [JsonIgnore]
        public virtual ICollection<BeamIdentifierStandard> BeamStandards { get; set; }
    }
}
