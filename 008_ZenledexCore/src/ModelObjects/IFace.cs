using Zenledex.Core.Numerics;
using Zenledex.Core.Params;

namespace Zenledex.Core.ModelObjects
{
    /// <summary>
    /// Adjacent objects are returned as snapshots valid until the next rebuild.
    /// </summary>
    public interface IFace : IAttributeRef
    {
        /// <summary>
        /// If the face is flipped, does not take that into account.
        /// </summary>
        ILoop[] GetLoops();
        /// <summary>
        /// If the face is flipped, does not take that into account.
        /// </summary>
        (double uMin, double uMax) GetUBounds();
        /// <summary>
        /// If the face is flipped, does not take that into account.
        /// </summary>
        (double vMin, double vMax) GetVBounds();
        /// <summary>
        /// If the face is flipped, does not take that into account.
        /// </summary>
        FaceEvalBounds GetBounds();
        /// <summary>
        /// If the face is flipped, does not take that into account.
        /// </summary>
        FaceEval GetEval(int resolution = 2);
        /// <summary>
        /// Area is in model length units squared.
        /// </summary>
        double GetArea();
        IEdge[] GetEdges();
        /// <summary>
        /// If the face is flipped, does not take that into account.
        /// </summary>
        /// <returns>a Point at (u,v) and the direction that goes out of the body there</returns>
        (Point point, Vector direction) Evaluate(double u, double v);
        IBody GetBody();
        /// <summary>
        /// The feature that created this face.
        /// </summary>
        IFeature GetFeature();
        /// <summary>
        /// Null when the face is read from a part outside an assembly context.
        /// </summary>
        IComponent GetComponent();
    }
}
