/*
 * Describes two channels that meet at a point, where one channel ends on the other, and builds
 * TSituation candidates from their line directions. Each candidate puts a coordinate frame at the
 * intersection point with z along the end direction, possibly reversed. It also records the angle
 * between the end direction and the cross direction. AllSituations returns all four sign
 * combinations of the two directions, and MainSituation returns only the unflipped one.
 */
using System;
using Zenledex.Core.Numerics;

namespace Zenledex.Alu
{
    internal class ChannelChannelTIntersection : ITIntersection
    {
        private readonly Channel endChannel;
        private readonly Channel crossChannel;
        private readonly Point intersection;

        internal ChannelChannelTIntersection(Channel endChannel, Channel crossChannel, Point intersection)
        {
            this.endChannel = endChannel;
            this.crossChannel = crossChannel;
            this.intersection = intersection;
        }

        /// <summary>
        /// z is the end direction, y = z × cross is perpendicular to both channels, and x = y × z
        /// lies in their shared plane. The vectors are passed to Matrix in the order z, x, y. The
        /// dot product is clamped to [-1, 1] so that rounding cannot push Acos out of its domain.
        /// </summary>
        private TSituation Situation(Vector endDir, Vector crossDir, string key)
        {
            Vector z = endDir;
            Vector y = z.Cross(crossDir);
            Vector x = y.Cross(z);

            Matrix coords = new Matrix(z, x, y, intersection);

            double value = endDir.Dot(crossDir);
            double angle = Math.Acos(Math.Min(1.0, Math.Max(-1.0, value)));

            return new TSituation(endChannel, crossChannel, key, coords, angle);
        }

        public System.Collections.Generic.IEnumerable<TSituation> AllSituations()
        {
            Vector endDir = endChannel.GetLine().Direction;
            Vector crossDir = crossChannel.GetLine().Direction;

            Vector endDirInv = endDir.Scale(-1.0);
            Vector crossDirInv = crossDir.Scale(-1.0);

            // B reverses the end direction, C reverses the cross direction and D reverses both.
            // Flipping one direction turns an angle θ into π − θ; for example, 60° becomes 120°.
            // Flipping both keeps θ.
            return new[]
            {
                Situation(endDir, crossDir, "CC-A"),
                Situation(endDirInv, crossDir, "CC-B"),
                Situation(endDir, crossDirInv, "CC-C"),
                Situation(endDirInv, crossDirInv, "CC-D"),
            };
        }

        public TSituation MainSituation()
        {
            Vector endDir = endChannel.GetLine().Direction;
            Vector crossDir = crossChannel.GetLine().Direction;

            return Situation(endDir, crossDir, "CC-A");
        }


        public Axis EndAxis() => endChannel;

        public Axis CrossAxis() => crossChannel;
    }
}
