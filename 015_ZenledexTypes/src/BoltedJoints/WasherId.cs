namespace Zenledex.Types.BoltedJoints
{
    /// <summary>
    /// Identifies one catalogue washer; a dictionary key with value equality, stored by <see cref="ToIdString"/>.
    /// </summary>
    public record WasherId(string Country, string Standard, string InnerDiameterMilliMeter, string Material, string Surface)
    {
        public WasherId(string id) : this(IdText.Split(id, 5)) { }

        private WasherId(string[] f) : this(f[0], f[1], f[2], f[3], f[4]) { }

        public string Region => Country;
        public string ScrewDiameter => InnerDiameterMilliMeter;

        public string ToIdString() => IdText.Join(Country, Standard, InnerDiameterMilliMeter, Material, Surface);
    }
}
