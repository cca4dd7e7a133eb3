/*
 * Describes a channel that ends on a slot at a point, and builds TSituation candidates framed at
 * that point. The frame comes from the slot's own direction and the direction of the slot's line,
 * so only the sign of the cross line varies. AllSituations returns two candidates, and
 * MainSituation returns the first of them.
 */
using System;
using Zenledex.Core.Numerics;

namespace Zenledex.Alu
{
    internal class ChannelSlotTIntersection : ITIntersection
    {
        private readonly Channel endChannel;
        private readonly Slot crossSlot;
        private readonly Point intersection;

        internal ChannelSlotTIntersection(Channel endChannel, Slot crossSlot, Point intersection)
        {
            this.endChannel = endChannel;
            this.crossSlot = crossSlot;
            this.intersection = intersection;
        }

        /// <summary>
        /// z is the slot direction, y is the cross line direction and x = z × y. The vectors are
        /// passed to Matrix in the order z, y, x.
        /// </summary>
        private TSituation Situation(Vector endDir, Vector crossDir, Vector crossSlotDir, string key)
        {
            Vector z = crossSlotDir;
            Vector y = crossDir;
            Vector x = z.Cross(y);

            Matrix coords = new Matrix(z, y, x, intersection);

            // The end direction is reversed whenever it points against the slot direction. As a
            // result, the direction in which the channel's line runs never changes the measured
            // angle. The clamp then keeps Acos inside its domain.
            Vector eDir = endDir.Dot(crossSlotDir) < 0.0 ? endDir.Scale(-1.0) : endDir;

            double value = eDir.Dot(crossDir);
            double angle = Math.Acos(Math.Min(1.0, Math.Max(-1.0, value)));

            return new TSituation(endChannel, crossSlot, key, coords, angle);
        }


        public System.Collections.Generic.IEnumerable<TSituation> AllSituations()
        {
            Vector endDir = endChannel.GetLine().Direction;
            Vector crossDir = crossSlot.GetLine().Direction;
            Vector crossSlotDir = crossSlot.Direction;

            // CS-B reverses only the cross line direction. This turns the measured angle θ into π
            // − θ.
            return new[]
            {
                Situation(endDir, crossDir, crossSlotDir, "CS-A"),
                Situation(endDir, crossDir.Scale(-1.0), crossSlotDir, "CS-B"),
            };
        }

        public TSituation MainSituation()
        {
            Vector endDir = endChannel.GetLine().Direction;
            Vector crossDir = crossSlot.GetLine().Direction;
            Vector crossSlotDir = crossSlot.Direction;

            return Situation(endDir, crossDir, crossSlotDir, "CS-A");
        }


        public Axis EndAxis() => endChannel;


        public Axis CrossAxis() => crossSlot;
    }
}
