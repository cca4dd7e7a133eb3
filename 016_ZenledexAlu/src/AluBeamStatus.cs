using System;
using Zenledex.Core.ModelObjects;

namespace Zenledex.Alu
{
    /// <summary>
    /// Represents an Aluflex beam's contents and status within a Creo assembly.
    /// </summary>
    public class AluBeamStatus
    {
        /// <summary>
        /// The component in Creo that represents the beam.
        /// </summary>
        public IComponent BeamComponent { get; }

        /// <summary>
        /// This beam's error state.
        /// </summary>
        public AluBeamError Error { get; }

        /// <summary>
        /// The beam itself.
        /// </summary>
        public AluBeam Beam { get; }

        #region Construction

        /// <summary>
        /// Create a new instance. May be null, which signifies that the component wasn't
        /// found.
        /// </summary>
        /// <param name="beamComponent"></param>
        /// <param name="beam"></param>
        /// <param name="error"></param>
        /// <exception cref="ArgumentException">
        /// <paramref name="error"/> was not a valid enum value.
        /// </exception>
        internal AluBeamStatus(IComponent beamComponent, AluBeam beam,
            AluBeamError error)
        {
            // Properties are set before the enum check, but a failing check throws, so no caller
            // receives the object.
            BeamComponent = beamComponent;
            Beam = beam;
            Error = error;

            // Rejects values cast into the enum that have no named member.
            if (!Enum.IsDefined(typeof(AluBeamError), error)) {
                // The docs promise ArgumentException; ArgumentOutOfRangeException derives from it,
                // so callers catching ArgumentException still catch this.
                throw new ArgumentOutOfRangeException(nameof(error));
            }
        }
        #endregion
    }
}
