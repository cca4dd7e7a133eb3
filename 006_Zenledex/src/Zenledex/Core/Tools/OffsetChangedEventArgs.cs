/*
 * Event data for an offset change along the X, Y or Z axis; the constructor sets both public
 * fields, which stay writable afterwards.
 */
using System;
using JetBrains.Annotations;

namespace Zenledex.Core.Tools
{
    public class OffsetChangedEventArgs : EventArgs
    {
        [PublicAPI]
        public enum Directions
        {
            X,
            Y,
            Z
        }

        [PublicAPI]
        public Directions Direction;
        [PublicAPI]
        public double Offset;

        public OffsetChangedEventArgs(Directions direction, double offset)
        {
            Direction = direction;
            Offset = offset;
        }
    }
}
