using System;
using Zenledex.Core.Numerics;

namespace Zenledex.Alu {
	/// <summary>
	/// A parallel trasferred axis that is extruded in length at the assembly level.
	/// It can intersect specific other slots and channels.
	/// </summary>
	public class Slot : Axis {
		/// <summary>
		/// Additional slot information, like blocked property.
		/// </summary>
		public AluSlotData SlotParams { get; }

		/// <summary>
		/// The direction of the slot in global space.
		/// </summary>
		public Vector Direction { get; }

		/// <summary>
		/// Initializes a new instance of the <see cref="Slot"/> class.
		/// </summary>
		/// <param name="beam">The supporting beam.</param>
		/// <param name="slotParams">Parameter data for the line.</param>
		public Slot(AluBeam beam, AluSlotData slotParams)
				 : base(beam, slotParams) {
			SlotParams = slotParams ?? throw new ArgumentNullException(nameof(slotParams));

			// The 2D slot direction is mapped into global space through the beam's local X and Y
			// axes, so the beam position must be set before construction.
			var coords = beam.GetPosition().Coords;
			var x = coords.XAxis.Scale(slotParams.Direction.Item1);
			var y = coords.YAxis.Scale(slotParams.Direction.Item2);
			// The result is normalized so that Direction is a unit vector even if the beam axes
			// are scaled.
			Direction = x.Add(y).Normalize();
		}


		/// <summary>
		/// Returns the index or key by which to identify this kind of slot/channel.
		/// </summary>
		/// <returns></returns>
		public override string GetIndex () {
			return SlotParams.Index;
		}


		/// <summary>
		/// Computates potential intersections with a slot on the same cross plate.
		/// </summary>
		/// <param name="crossAxis">Axis to intersect with</param>
		/// <returns>Intersection object describing the possible connection</returns>
		public override ITIntersection TIntersectionWith(Slot crossAxis) {
			if (crossAxis == null) {
				throw new ArgumentNullException(nameof(crossAxis));
			}

			// A segment test is used, not a line test, so slots that only meet when extended give
			// no intersection.
			var intersection = Intersection.SegmentSegment(StartPoint, EndPoint, crossAxis.StartPoint, crossAxis.EndPoint);

			// Only crossings at an end of this slot count as a T joint; a crossing in the middle
			// returns null.
			if (intersection != null && IntersectionAtEnd(intersection.Value, this)) {
				return new SlotSlotTIntersection(this, crossAxis, intersection.Value);
			}

			return null;
		}


		/// <summary>
		/// Computates potential intersections with a channel (same cross plate).
		/// </summary>
		/// <param name="crossAxis">Axis to intersect with</param>
		/// <returns>Intersection object describing the possible connection</returns>
		public override ITIntersection TIntersectionWith(Channel crossAxis) {
			if (crossAxis == null) {
				throw new ArgumentNullException(nameof(crossAxis));
			}

			var intersection = Intersection.SegmentSegment(StartPoint, EndPoint, crossAxis.StartPoint, crossAxis.EndPoint);

			if (intersection != null && IntersectionAtEnd(intersection.Value, this)) {
				return new SlotChannelTIntersection(this, crossAxis, intersection.Value);
			}

			return null;
		}
	}

}
