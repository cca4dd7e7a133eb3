namespace Zenledex.Types.BoltedJoints
{
    /// <summary>
    /// Identifies one catalogue screw; a dictionary key with value equality, stored by <see cref="ToIdString"/>.
    /// </summary>
    public record ScrewId(string Country, string Standard, string Thread, string LengthMilliMeter, string Material, string Surface, string Head)
    {
        public ScrewId(string id) : this(IdText.Split(id, 7)) { }

        private ScrewId(string[] f) : this(f[0], f[1], f[2], f[3], f[4], f[5], f[6]) { }

        public string Region => Country;
        public string Length => LengthMilliMeter;
        public string Tip => Head;

        public string ToIdString() => IdText.Join(Country, Standard, Thread, LengthMilliMeter, Material, Surface, Head);
    }
}
