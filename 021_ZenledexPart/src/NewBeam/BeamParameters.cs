/*
 * Mutable input for the MfConstruction create methods. BeamId and BeamSource are required by the
 * constructor, and their setters reject null. Owner, Offset, AssemblyUid and Virtual are optional
 * and may stay unset.
 */
using System;
using Zenledex.Core.Common.Steel;

namespace Zenledex.Part.NewBeam
{
    public class BeamParameters
    {
        public IBeamSource BeamSource
        {
            get => beamSource;
            set => beamSource = value ?? throw new ArgumentNullException(nameof(value));
        }

        public BeamId BeamId
        {
            get => beamId;
            set => beamId = value ?? throw new ArgumentNullException(nameof(value));
        }
        
        public Owner Owner { get; set; }

        /// <summary>
        /// May stay null; each create method then substitutes a new BeamOffset.
        /// </summary>
        public BeamOffset Offset { get; set; }
        
        public string AssemblyUid { get; set; }

        public bool Virtual { get; set; }
        
        private BeamId beamId;
        private IBeamSource beamSource;

        public BeamParameters(BeamId beamId, IBeamSource beamSource)
        {
            this.beamId = beamId ?? throw new ArgumentNullException(nameof(beamId));
            this.beamSource = beamSource ?? throw new ArgumentNullException(nameof(beamSource));
        }
    }
}
