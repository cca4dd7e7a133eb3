namespace Zenledex.Part.StdParts
{
    /// <summary>
    /// The kind of a standard part, stored by name in its attribute.
    /// </summary>
    public enum StandardPartType
    {
        Invalid,
        Bolt,
        BoltDrill,
        BoltDatum,
        CustomConnectionPart
    }
}
