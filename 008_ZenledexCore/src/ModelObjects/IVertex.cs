/*
 * Attribute-carrying vertex that lists the edges and faces meeting at it.
 */
using Zenledex.Core.Numerics;

namespace Zenledex.Core.ModelObjects
{
    public interface IVertex : IAttributeRef
    {
        IEdge[] GetEdges();
        IFace[] GetFaces();
    }
}
