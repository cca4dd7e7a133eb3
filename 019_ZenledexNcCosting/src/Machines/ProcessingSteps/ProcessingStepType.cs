namespace Zenledex.NcCosting.Machines.ProcessingSteps
{
    /// <summary>
    /// The kinds of machining a step and a tool stand for.
    /// </summary>
    public enum ProcessingStepType
    {
        Bore,
        ThreadBore,
        Saw,
        Burn,
        Mill,
        Mark
    }

    /// <summary>
    /// A step with a position range on the face, in mm; setup rules use the span of all of them.
    /// </summary>
    public interface IHasPositions
    {
        double MinX { get; }
        double MaxX { get; }
        double MinQ { get; }
        double MaxQ { get; }
    }
}
