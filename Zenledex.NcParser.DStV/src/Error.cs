namespace Zenledex.NcParser
{
    /// <summary>
    /// A problem found while reading an NC file, with the 1-based line it was found on.
    /// </summary>
    public class Error
    {
        public int Line { get; }
        public string Description { get; }

        public Error(int line, string description)
        {
            Line = line;
            Description = description;
        }
    }
}
