using System.Linq;
using Zenledex.Core.Numerics;

namespace Zenledex.NumericalControl.DSTV.BeamHandling
{
    /// <summary>
    /// Provides the minimum amount of information needed to describe the segments a beam should
    /// take during machine startup/reset.
    /// </summary>
    public class SegmentDefinition
    {
        /// <summary>
        /// Coordinate system in which this segment is placed.
        /// </summary>
        public CoordinateSystem Orientation { get; set; }
        public double Length { get; set; }
        /// <summary>
        /// The offset of the beginning of the segment from the position of the machine's
        /// X-axis on start
        /// </summary>
        public double Offset { get; set; }
        /// <summary>
        /// IsFirst and IsLast mark the ends of the segment sequence; both can be true for a single
        /// segment.
        /// </summary>
        public bool IsFirst { get; set; }
        public bool IsLast { get; set; }

        public SegmentDefinition(CoordinateSystem orientation, double length, double offset, bool isFirst, bool isLast)
        {
            Orientation = orientation;
            Length = length;
            Offset = offset;
            IsFirst = isFirst;
            IsLast = isLast;
        }
    }
}
