using System;
using System.Linq;
using Zenledex.Core.ModelObjects;
using Zenledex.Sections.Exceptions;

namespace Zenledex.Sections
{
    /// <summary>
    /// Reads a section from the closed contours of a CAD sketch.
    /// </summary>
    public class Sketch
    {
        private readonly ISketch sketch;

        public Sketch(ISketch sketch)
        {
            this.sketch = sketch ?? throw new ArgumentNullException(nameof(sketch));
        }

        /// <summary>
        /// With modelCoordinates the points are read in model space, else in sketch space.
        /// Throws UnsupportedSegmentException for a segment that is neither line nor arc.
        /// </summary>
        public Section GetSection(bool modelCoordinates)
        {
            return new Section(sketch.GetSketchContours()
                .Select(c => new Contour(c.GetSketchSegments()
                    .Where(s => !s.IsAuxiliaryGeo())
                    .Select(s => ToSegment(s, modelCoordinates)))));
        }

        private static Segment ToSegment(ISketchSegment segment, bool modelCoordinates)
        {
            var (start, end) = modelCoordinates ? segment.GetPoints() : segment.GetLocalPoints();
            switch (segment)
            {
                case ISketchArc arc:
                    return modelCoordinates
                        ? new Arc(arc.GetCenter(), start, end, arc.GetNormal(), arc.IsClockwise())
                        : new Arc(arc.GetLocalCenter(), start, end, arc.GetLocalNormal(), arc.IsClockwise());
                case ISketchLine _:
                    return new Line(start, end);
                default:
                    throw new UnsupportedSegmentException(segment.GetType().Name);
            }
        }
    }
}
