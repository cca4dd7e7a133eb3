using System;
using Zenledex.Alu;

namespace Zenledex.AluFrame
{
    internal partial class CutBeamsHandler
    {
        private partial class CutBeamData
        {
            /// <summary>
            /// Two cuts are equal when they cut the same end of the same profile: a second cross
            /// profile at that end makes the cut ambiguous.
            /// </summary>
            public bool Equals(CutBeamData other) =>
                other != null && cutBeam.Equals(other.cutBeam) && beamEnd == other.beamEnd;

            public override int GetHashCode() => cutBeam.GetHashCode() * 31 + beamEnd.GetHashCode();
        }
    }
}
