/*
 * A T joint setup: the end and cross beam ids, whether each one is a slot, and an angle that may
 * be null.
 */
using Zenledex.Core.Numerics;
using Zenledex.Sections;
using Section = Zenledex.Sections.Section;

namespace Zenledex.Alu
{
    public class ZTJointSituation
    {
        public AluBeamId EndBeamId;
        public AluBeamId CrossBeamId;
        public bool EndIsSlot;
        public bool CrossIsSlot;
        public double? Angle;
    }
}
