/*
 * Finds, by checking every pair of points, the two points of a list that lie farthest apart; the
 * list must be non-null and hold at least two points.
 */
using System;
using System.Collections.Generic;
using Zenledex.Core.Numerics;

namespace Zenledex.Alu
{
    internal static class LargestDistance
    {
        internal static (Point, Point) GetLargestDistance(IList<Point> points)
        {
            if (points == null)
            {
                throw new ArgumentNullException(nameof(points));
            }
            if (points.Count < 2)
            {
                throw new ArgumentException("The list contains less than 2 points.");
            }
            // The first two points seed the result, and a later pair replaces it only when
            // strictly farther, so a tie keeps the earlier pair; for (0,0), (1,0), (3,0) the seed
            // distance 1 is replaced by 3, giving (0,0) and (3,0).
            Point start = points[0];
            Point end = points[1];
            double lm = end.Subtract(start).Length();
            // Each unordered pair is checked once, with j always after i.
            for (int i = 0; i != points.Count - 1; i++)
            {
                for (int j = i + 1; j != points.Count; j++)
                {
                    double distance = points[j].Subtract(points[i]).Length();
                    if (distance > lm)
                    {
                        lm = distance;
                        start = points[i];
                        end = points[j];
                    }
                }
            }
            return (start, end);
        }
    }
}
