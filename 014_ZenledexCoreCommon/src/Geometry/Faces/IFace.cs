using System.Collections.Generic;
using Zenledex.Core.Common.Geometry.Edges;
using Zenledex.Core.Numerics;

namespace Zenledex.Core.Common.Geometry.Faces
{
    /// <summary>
    ///     A face represents a one directional, trimmed two dimensional geometry.
    /// </summary>
    public interface IFace
    {
        /// <summary>
        ///     Lower domain bound of the first parameter (if any).
        /// </summary>
        double UMin { get; }

        /// <summary>
        ///     Upper domain bound of the first parameter (if any).
        /// </summary>
        double UMax { get; }

        /// <summary>
        ///     Lower domain bound of the second parameter (if any).
        /// </summary>
        double VMin { get; }

        /// <summary>
        ///     Upper domain bound of the second parameter (if any).
        /// </summary>
        double VMax { get; }

        /// <summary>
        ///     Gets the area of the mathematical shape enclosed by the given trimming loops.
        /// </summary>
        double Area { get; }

        /// <summary>
        ///     Gets all edges of this face.
        /// </summary>
        /// <returns>IEnumerable containing all edges.</returns>
        IEnumerable<IEdge> GetEdges();

        /// <summary>
        ///     Gets the trimming loops of this face.
        /// </summary>
        /// <returns>IEnumerable</returns>
        IEnumerable<IContour> GetContours();

        /// <summary>
        ///     Evaluates a point and the corresponding normal based on n-domain bounded parameter values.
        /// </summary>
        /// <param name="U">First parameter value.</param>
        /// <param name="V">Second parameter value.</param>
        /// <returns>A tuple containing the requested point and associated normal.</returns>
        (Point, Vector) Evaluate(double U, double V);

        /// <summary>
        ///     Intersects the n-1 geometry of the face with a line.
        /// </summary>
        List<Point> IntersectLine(Point start, Point end);
    }
}
