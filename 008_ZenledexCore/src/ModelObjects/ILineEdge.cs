namespace Zenledex.Core.ModelObjects
{
    /// <summary>
    /// A straight edge; its end points are the edge's points.
    /// </summary>
    public interface ILineEdge : IEdge
    {
    }
}
