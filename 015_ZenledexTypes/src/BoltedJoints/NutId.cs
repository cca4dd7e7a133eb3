namespace Zenledex.Types.BoltedJoints
{
    /// <summary>
    /// Identifies one catalogue nut; a dictionary key with value equality, stored by <see cref="ToIdString"/>.
    /// </summary>
    public record NutId(string Country, string Standard, string Thread, string Material, string Surface)
    {
        public NutId(string id) : this(IdText.Split(id, 5)) { }

        private NutId(string[] f) : this(f[0], f[1], f[2], f[3], f[4]) { }

        public string Region => Country;

        public string ToIdString() => IdText.Join(Country, Standard, Thread, Material, Surface);
    }
}
