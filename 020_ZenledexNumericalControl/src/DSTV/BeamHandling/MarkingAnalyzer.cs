using System;
using Zenledex.Core.Common.Geometry.Edges;
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Numerics;
using Zenledex.NumericalControl.DSTV.Document;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.NumericalControl.DSTV.BeamHandling
{
    /// <summary>
    /// Converts a marking element's contours into numbered NC contour points, with signed arc radii
    /// and arc-center entries.
    /// </summary>
    internal class MarkingAnalyzer
    {
        private readonly IMarkingElement markingElement;
        private readonly Matrix correctionTransform;
        internal ViewDirection ViewDirection { get; private set; }

        internal MarkingAnalyzer(IMarkingElement markingElement, ViewDirection viewDirection,
            Matrix correctionTransform)
        {
            this.markingElement = markingElement;
            ViewDirection = viewDirection;
            this.correctionTransform = correctionTransform;
        }

        /// <summary>
        /// Evaluates the contour of all this markings elements into NcContour objects.
        /// </summary>
        /// <returns>List of NcContour objects.</returns>
        internal List<NcContour> GetNcContours()
        {
            // Every contour is converted with reversal on.
            return markingElement.
                Contours.
                Select(contour => ConvertContour(contour, true)).
                ToList();
        }

        /// <summary>
        /// Converts a single Contour object from the domain model into a NcContour object, defining its outline.
        /// </summary>
        /// <param name="contour">Contour to evaluate.</param>
        /// <param name="reverseContour"><see langword="true"/> if correct rotational direction is counter clockwise; otherwise, <see langword="false"/>.</param>
        /// <returns>NcContour object defining outline.</returns>
        private NcContour ConvertContour(IContour contour, bool reverseContour = true)
        {
            // Hole markings are written as hole circumferences; every other marking type is
            // written as a plain marking.
            var type = markingElement.MarkingType == MarkingType.HoleMarking ? ContourType.HoleCircumference : ContourType.Marking;
            NcContour ncContour = new NcContour(ViewDirection, type);
            var coEdges = contour.GetCoEdges().ToList();
            if (reverseContour) coEdges.Reverse();
            for (var i = 0; i < coEdges.Count; i++)
            {
                // Neighbour indices wrap around, so the first edge's predecessor is the last edge;
                // the contour is treated as closed.
                var prevIndex = (i - 1 + coEdges.Count) % coEdges.Count;
                var nextIndex = (i + 1) % coEdges.Count;

                var coEdge = coEdges[i];
                var edge = coEdge.GetEdge();

                var (uFirst, uSecond, tFirst, tSecond) = GetOrientedUandT(coEdge, reverseContour);

                Point pFirst = edge.Evaluate(uFirst);
                Point pSecond = edge.Evaluate(uSecond);

                if (edge is IArc arc)
                {
                    double radius = arc.Radius;
                    // Swept angle in radians, taken from arc length over radius; for example,
                    // length 3π with radius 2 gives 1.5π.
                    double alpha = arc.Length / radius;

                    Vector tSecondPrev = GetOrientedUandT(coEdges[prevIndex], reverseContour).tSecond;
                    Vector tFirstNext = GetOrientedUandT(coEdges[nextIndex], reverseContour).tFirst;

                    Point pMidPoint = edge.Evaluate(uFirst + (uSecond - uFirst) / 2.0);
                    Vector v = pSecond.Subtract(pFirst).Normalize();
                    Vector w = pMidPoint.Subtract(pFirst).Normalize();
                    // The cross product of the chord and the first-to-midpoint direction gives the
                    // turning sense, which is compared against the inverted face normal for this
                    // view.
                    Vector dir = w.Cross(v);
                    var refVector = Utility.GetFaceNormalFromViewDirection(ViewDirection).Scale(-1.0);
                    bool positiveTurn = dir.Dot(refVector) > 0;
                    // tangentToNeighbours holds when the arc meets both neighbours tangentially (tangents parallel
                    // within 1e-6); in that case the center entry is left out.
                    bool tangentToNeighbours = (Math.Abs(tFirst.Dot(tSecondPrev)) > 0.999999d) &&
                        (Math.Abs(tSecond.Dot(tFirstNext)) > 0.999999d);

                    // The radius sign carries the direction: positive when positiveTurn is true, negative
                    // otherwise.
                    radius = positiveTurn ? radius : radius * -1.0;
                    ncContour.ContourEntries.Add(new ContourEntry(ViewDirection,
                        pFirst.Transform(correctionTransform), ' ', radius));
                    if (!tangentToNeighbours)
                    {
                        // The center entry is tagged 't' or 'w' to match the sign of the radius.
                        ncContour.ContourEntries.Add(new ContourEntry(ViewDirection,
                            arc.Center.Transform(correctionTransform), (positiveTurn ? 't' : 'w'), radius));
                    }
                    // An arc sweeping more than π gets an extra midpoint entry, since its start
                    // and end points alone do not fix which arc is meant.
                    if (alpha > Math.PI)
                    {
                        ncContour.ContourEntries.Add(new ContourEntry(ViewDirection,
                            pMidPoint.Transform(correctionTransform), ' ', radius));
                    }
                }
                else if (edge is ILine)
                {
                    // A line adds only its start point; the end point comes from the next edge.
                    ncContour.ContourEntries.Add(new ContourEntry(ViewDirection,
                        pFirst.Transform(correctionTransform), ' ', 0.0));
                }
                else
                {
                    // Other curves are sampled at SplineResolution+1 evenly spaced points, leaving
                    // out the end point. With a resolution of 3, the step is a quarter of the
                    // span, giving samples at 0, ¼, ½ and ¾.
                    double step = (uSecond - uFirst) / (Settings.SplineResolution + 1);
                    for (int j = 0; j <= Settings.SplineResolution; ++j)
                    {
                        var pPoint = edge.Evaluate(uFirst + j * step);
                        ncContour.ContourEntries.Add(new ContourEntry(ViewDirection,
                            pPoint.Transform(correctionTransform), ' ', 0.0));
                    }
                }
            }
            return ncContour;
        }

        /// <summary>
        /// Return the u and t values of both ends of a <see cref="ICoEdge"/>. If the contour is reversed
        /// (based on the provided option) the order flips.
        /// </summary>
        /// <param name="coEdge"><see cref="ICoEdge"/> to evaluate.</param>
        /// <param name="reverseContour"><see langword="true"/> if the contour is reversed; otherwise, <see langword="false"/>.</param>
        /// <returns>Tuple containing end u and end t values; In case of reverse orientation the ends are plipped.</returns>
        private (double uFirst, double uSecond, Vector tFirst, Vector tSecond) GetOrientedUandT(ICoEdge coEdge, bool reverseContour)
        {
            var edge = coEdge.GetEdge();
            // Decides edge direction by checking whether UMin lies within 1e-6 of the co-edge
            // start point, after that point is mapped through the element's correction transform.
            var orientationProbe = edge.Evaluate(edge.UMin).DistanceTo(coEdge.StartPoint.
                Transform(markingElement.CoEdgeCorrectionTransorm));
            (double uFirst, double uSecond) = (orientationProbe < 1e-6) ?
                (edge.UMin, edge.UMax) : (edge.UMax, edge.UMin);
            var tFirst = edge.EvaluateTangent(uFirst).Normalize();
            var tSecond = edge.EvaluateTangent(uSecond).Normalize();
            // When the contour is reversed, both the parameters and the tangents are swapped, so
            // "first" always means the traversal start.
            return reverseContour ? (uSecond, uFirst, tSecond, tFirst) : (uFirst, uSecond, tFirst, tSecond);
        }
    }
}
