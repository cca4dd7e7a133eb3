namespace Zenledex.NcCosting.Machines
{
    /// <summary>
    /// The dimension of a processing step a tool's range, cost or time refers to.
    /// </summary>
    public enum DomainType
    {
        Diameter,
        Volume,
        Distance,
        Thickness,
        Section
    }

    /// <summary>
    /// What a setup rule counts setups by: the X span, the Q span or the number of tools.
    /// </summary>
    public enum SetupRuleType
    {
        XCoordinateRange,
        QCoordinateRange,
        ToolQuantity
    }
}
