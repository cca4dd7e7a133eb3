using Zenledex.NumericalControl.DSTV.BeamHandling;
using System.Linq;

namespace DStVAssistant.ProfileDatabase
{
    /// <summary>
    /// Profile representation for <see cref="ProfileDatabaseContext"/>.
    /// </summary>
    public class ProfileDatabaseEntry
    {
        /// <summary>
        /// Unique identifier of profile.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Name of profile.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Standard from which the profile originates.
        /// </summary>
        public string Standard { get; set; }

        /// <summary>
        /// Associated beam type.
        /// </summary>
        /// <remarks>
        /// TypeEntry.BeamType needs to be the same!
        /// </remarks>
        public NcBeamType BeamType { get; set; }

        /// <summary>
        /// Associated beam type.
        /// </summary>
        /// <remarks>
        /// TypeEntry.BeamType needs to be the same!
        /// </remarks>
        public TypeEntry TypeEntry { get; set; }

        /// <summary>
        /// Height of profile in millimeters.
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// Width of profile in millimeters.
        /// </summary>
        public double Width { get; set; }
        
        /// <summary>
        /// Flange thickness of profile in millimeters.
        /// </summary>
        /// <remarks>
        /// Flat steel: 0 
        /// Angles/Sheets: Both thicknesses the same 
        /// C/UR/URO/UND/U: <seealso cref="Zenledex.Part.Beams.Specific.BaseFlatCBeamDimensions"/> 
        /// I: <seealso cref="Zenledex.Part.Beams.Specific.DimensionsI"/>
        /// RERO/RURO: <seealso cref="Zenledex.Part.Beams.Specific.BaseSheetDimensions"/>
        /// T: <seealso cref="Zenledex.Part.Beams.Specific.DimensionsT"/>
        /// </remarks>
        public double FlangeThickness { get; set; }
        
        /// <summary>
        /// Web thickness of profile in millimeters.
        /// </summary>
        /// <remarks>
        /// Angles/Sheets: Both thicknesses the same 
        /// C/UR/URO/UND/U: <seealso cref="Zenledex.Part.Beams.Specific.BaseFlatCBeamDimensions"/> 
        /// I: <seealso cref="Zenledex.Part.Beams.Specific.DimensionsI"/>
        /// RERO/RURO: <seealso cref="Zenledex.Part.Beams.Specific.BaseSheetDimensions"/>
        /// T: <seealso cref="Zenledex.Part.Beams.Specific.DimensionsT"/>
        /// </remarks>
        public double WebThickness { get; set; }

        /// <summary>
        /// Mass per meter in kilogram and millimeter
        /// </summary>
        public double WeightPerMeter { get; set; }
    }
}
