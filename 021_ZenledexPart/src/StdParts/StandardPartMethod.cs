namespace Zenledex.Part.StdParts
{
    /// <summary>
    /// How a standard part is put into the assembly.
    /// </summary>
    public enum StandardPartMethod
    {
        Copy,
        Original,
        Reference,
        SingleCopy,
        Virtual
    }
}
