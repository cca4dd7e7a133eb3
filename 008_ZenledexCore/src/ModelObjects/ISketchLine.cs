namespace Zenledex.Core.ModelObjects
{
    /// <summary>
    /// A straight sketch segment; its end points are the segment's points.
    /// </summary>
    public interface ISketchLine : ISketchSegment
    {
    }
}
