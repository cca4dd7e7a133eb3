using Zenledex.Core;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;

namespace Zenledex.Sections
{
    /// <summary>
    /// A segment of a contour: a line or an arc.
    /// </summary>
    public abstract class Segment
    {
        public abstract Point StartPoint { get; }
        public abstract Point EndPoint { get; }

        public abstract Segment Transform(Matrix matrix);

        /// <summary>
        /// Draws the segment into the active sketch, in model coordinates.
        /// </summary>
        public abstract ISketchSegment Create(ISketchTools sketchTools);
    }
}
