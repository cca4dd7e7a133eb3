using Zenledex.Core.Numerics;
using System;

namespace Zenledex.Core.ModelObjects
{
    /// <summary>
    /// A solid body; arrays are snapshots and go stale after a rebuild.
    /// </summary>
    public interface IBody : IModelObject
    {
        IEdge[] GetEdges();
        IFace[] GetFaces();
        IVertex[] GetVertices();
        /// <summary>
        /// Gets the transform from the provided body to this body
        /// </summary>
        Matrix? GetCoincidenceTransform(IBody otherBody);
        /// <summary>
        /// Gets the extreme point of the body in the given direction
        /// </summary>
        Point GetExtremePoint(Vector direction);
        /// <summary>
        /// Gets the box that encloses the body. Might slightly be bigger than the actual body.
        /// </summary>
        ValueTuple<Point,Point> GetBox();
    }
}
