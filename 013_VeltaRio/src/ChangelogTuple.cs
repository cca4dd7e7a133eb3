namespace VeltaRio
{
    /// <summary>
    /// Changelog text of one version in German and English.
    /// </summary>
    public class ChangelogTuple
    {
        public ChangelogTuple(string version, string textDE, string textEN)
        {
            Version = version;
            TextDE = textDE;
            TextEN = textEN;
        }

        public string Version { get; }

        public string TextDE { get; }

        public string TextEN { get; }
    }
}
