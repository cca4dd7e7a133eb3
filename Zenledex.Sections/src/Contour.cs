/*
 * Keeps one loop's segments in their given order and maps them through a matrix into a new
 * contour, segment by segment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Numerics;

namespace Zenledex.Sections
{
    /// <summary>
    /// One loop of a section, its segments in order.
    /// </summary>
    public class Contour
    {
        public Contour(IEnumerable<Segment> segments)
        {
            if (segments == null) throw new ArgumentNullException(nameof(segments));
            // ToArray copies the sequence once, so later changes to the source do not reach
            // Segments.
            Segments = segments.ToArray();
        }

        public IReadOnlyList<Segment> Segments { get; }

        public Contour Transform(Matrix matrix) => new Contour(Segments.Select(s => s.Transform(matrix)));
    }
}
