using Zenledex.NumericalControl.DSTV.BeamHandling;
using System.Collections.Generic;

namespace DStVAssistant.ProfileDatabase
{
    /// <summary>
    /// Entry representing a beam type within database DbContext.
    /// </summary>
    public class TypeEntry
    {
        /// <summary>
        /// Beam type of this entry.
        /// </summary>
        public NcBeamType BeamType { get; set; }

        /// <summary>
        /// Associated profiles to this entry.
        /// </summary>
        public ICollection<ProfileDatabaseEntry> Profiles { get; set; }

        /// <summary>
        /// Create a new entry.
        /// </summary>
        public TypeEntry()
        {
            // Starts with an empty list so AddEntry can append without a null check.
            this.Profiles = new List<ProfileDatabaseEntry>();
        }
    }
}
