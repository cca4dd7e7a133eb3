namespace Zenledex.Alu
{
    /// <summary>
    /// Simplified version of TJointSituation. All properties can be serialized by default.
    /// </summary>
    public class RawTJointSituation
    {
        /// <summary>
        /// Angle is nullable, so a situation can be stored without an angle.
        /// </summary>
        public AluBeamId EndBeamId;
        public bool EndIsSlot;

        public AluBeamId CrossBeamId;
        public bool CrossIsSlot;

        public double? Angle;
    }
}
