namespace Zenledex.Core.ModelObjects
{
    // No concept of children in Loop, only edges
    public interface ILoop
    {
        /// <summary>
        /// Each face has one outer loop; other loops are holes.
        /// </summary>
        bool IsOuter();
        IFace GetFace();
        IEdge[] GetEdges();
        IVertex[] GetVertices();
    }
}
