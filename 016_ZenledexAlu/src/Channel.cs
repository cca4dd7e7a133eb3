/*
 * Axis backed by AluChannelData that detects T-shaped meetings with a crossing slot or channel.
 * Both overloads intersect the two axis segments and return a T-intersection only when
 * IntersectionAtEnd accepts the point for this channel; otherwise they return null.
 */
using System;
using Zenledex.Core.Numerics;

namespace Zenledex.Alu {
    public class Channel : Axis {
        public AluChannelData ChannelParams { get; }
        public Channel(AluBeam beam, AluChannelData channelParams) : base(beam, channelParams) {
            ChannelParams = channelParams ?? throw
                new ArgumentNullException(nameof(channelParams));
        }
        public override string GetIndex() {
            return ChannelParams.Index;
        }
        /// <summary>
        /// Segments that do not meet give no point and so return null, as does a crossing point
        /// that IntersectionAtEnd rejects.
        /// </summary>
        public override ITIntersection TIntersectionWith(Slot crossAxis) {
            if (crossAxis == null) throw new ArgumentNullException(nameof(crossAxis));
            Point? inter = Intersection.SegmentSegment(
                StartPoint, EndPoint, crossAxis.StartPoint, crossAxis.EndPoint);
            return inter.HasValue && IntersectionAtEnd(inter.Value, this) ?
                new ChannelSlotTIntersection(this, crossAxis, inter.Value) : null;
        }
        public override ITIntersection TIntersectionWith(Channel crossAxis) {
            if (crossAxis == null) throw new ArgumentNullException(nameof(crossAxis));
            Point? inter = Intersection.SegmentSegment(
                StartPoint, EndPoint, crossAxis.StartPoint, crossAxis.EndPoint);
            return inter.HasValue && IntersectionAtEnd(inter.Value, this) ?
                new ChannelChannelTIntersection(this, crossAxis, inter.Value) : null;
        }
    }
}
