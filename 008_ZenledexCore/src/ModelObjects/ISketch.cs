using Zenledex.Core.Numerics;
using System.Collections.Generic;

namespace Zenledex.Core.ModelObjects
{
    /// <summary>
    /// A 2D or 3D sketch; editing goes through GetSketchTools while it is active.
    /// </summary>
    public interface ISketch : IFeature, IConstructionGeo
    {
        /// <summary>
        /// return inverse of sta::GetModelToSketchTransform if SketchMatrix is set properly, exception if not
        /// </summary>
        Matrix GetModelToSketchTransform();
        ISketchContour[] GetSketchContours();
        ISketchSegment[] GetSketchSegments();
        /// <summary>
        /// Only names present in the sketch should be passed.
        /// </summary>
        void SetDimensions(IDictionary<string, double> values);
        Dictionary<string, double> GetDimensions();
        bool Is3D();
        bool IsActive();
        void Activate();
        /// <summary>
        /// Close ends editing; GetSketchTools throws after it.
        /// </summary>
        void Close();
        /// <summary>
        /// if sketch is not active, this throws an error
        /// </summary>
        ISketchTools GetSketchTools();
        /// <summary>
        /// Null for a 3D sketch or a sketch placed on a face.
        /// </summary>
        IPlane GetPlane();
        IPlaneFace GetFace();
        /// <summary>
        /// Finds the face this sketch sits on, seen through the given component.
        /// </summary>
        IPlaneFace FindFace(IComponent component);
    }
}
