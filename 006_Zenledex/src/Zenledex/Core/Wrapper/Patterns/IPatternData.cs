namespace Zenledex.Core.Wrapper.Patterns
{
    /// <summary>
    /// The definition data of a component pattern feature.
    /// </summary>
    public interface IPatternData
    {
    }
}
