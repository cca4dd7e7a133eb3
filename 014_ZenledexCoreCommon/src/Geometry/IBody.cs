using System;
using System.Collections.Generic;
using Zenledex.Core.Common.Geometry.Edges;
using Zenledex.Core.Common.Geometry.Faces;
using Zenledex.Core.Numerics;

namespace Zenledex.Core.Common.Geometry
{
    /// <summary>
    ///     Requested operation type on bodies.
    /// </summary>
    public enum BodyOperationType
    {
        /// <summary>
        ///     Add two bodies together.
        /// </summary>
        Add,

        /// <summary>
        ///     Cut the latter body out of the former one.
        /// </summary>
        Cut,

        /// <summary>
        ///     Intersect two bodies and keep the intersection.
        /// </summary>
        Intersect,

        Union = Add,
        Difference = Cut,
        Intersection = Intersect
    }

    /// <summary>
    ///     Represents a body i.e. a three dimensional bounded geometry.
    /// </summary>
    public interface IBody
    {
        /// <summary>
        ///     The name of the body.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        ///     Gets the bounding box of this body.
        /// </summary>
        /// <returns><c>Tuple</c> containing the lowest and highest point of the bounding box.</returns>
        (Point lowestPoint, Point highestPoint) GetBoundingBox();

        /// <summary>
        ///     Gets all vertices of this body.
        /// </summary>
        /// <returns><c>IEnumerable</c> containing all vertices.</returns>
        IEnumerable<IVertex> GetVertices();

        /// <summary>
        ///     Gets all edges of this body.
        /// </summary>
        /// <returns><c>IEnumerable</c> containing all edges.</returns>
        IEnumerable<IEdge> GetEdges();

        /// <summary>
        ///     Gets all faces of this body.
        /// </summary>
        /// <returns><c>IEnumerable</c> containing all faces.</returns>
        IEnumerable<IFace> GetFaces();

        /// <summary>
        ///     Applies a transformation to this body. A transformation is a linear map that maps points between two geometries.
        /// </summary>
        /// <param name="transformation">Transformation to apply.</param>
        void ApplyTransform(Matrix transformation);

        /// <summary>
        ///     Copies this body. This creates a completely new body instance, however, the underlying geometry is preserved. This
        ///     means most of the corresponding geometric entities in the new and the old body share the same mathematical
        ///     underpinning.
        /// </summary>
        /// <returns>A copy of the body.</returns>
        IBody Copy();

        /// <summary>
        ///     Performs a geometric operation with another body. Since operations may split apart the resulting body, multiple
        ///     bodies may be returned.
        /// </summary>
        /// <param name="toolBody">Body to apply operating on.</param>
        /// <param name="operationType">Type of operation.</param>
        /// <returns>Resulting bodies.</returns>
        IBody[] PerformOperation(IBody toolBody, BodyOperationType operationType);
    }
}
