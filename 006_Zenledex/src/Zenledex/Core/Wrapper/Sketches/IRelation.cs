namespace Zenledex.Core.Wrapper.Sketches
{
    /// <summary>
    /// Marks the data read from a sketch relation.
    /// </summary>
    public interface IRelation
    {
    }
}
