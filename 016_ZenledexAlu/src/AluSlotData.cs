using System;
using System.Linq;
using System.Xml.Linq;

namespace Zenledex.Alu {
	/// <summary>
	/// Extra parameters for a slot or channel, like feeding direction for slots,
	/// or skew direction for channels.
	/// </summary>
	public class AluSlotData : AluAxisData {
		/// <summary>
		/// This is the XmlType written for slot data; GetHashCode also mixes it in.
		/// </summary>
		internal const string TypeAttributeKey = "AluSlotOffset";


		/// <summary>
		/// Duck-typing by overriden property in subclasses.
		/// </summary>
		protected override string XmlType => TypeAttributeKey;


		/// <summary>
		/// For a slot the direction where the screw heads point.
		/// For a channel the local skew direction (2d)
		/// </summary>
		public (double, double) Direction { get; }


		/// <summary>
		/// A slot or channel that is blocked (for constructions).
		/// </summary>
		public bool Blocked { get; }


		/// <summary>
		/// Creates an object
		/// </summary>
		/// <param name="beamId">beam id</param>
		/// <param name="index">line key</param>
		/// <param name="location">line location</param>
		/// <param name="direction">direction for slot (screw inserction dir) or channel skew direction</param>
		/// <param name="blocked">slot/channel is blocked, i.e. for construction purposes</param>
		public AluSlotData(AluBeamId beamId,  string index, (double,double) location, (double, double) direction,  bool blocked)
			: base(beamId, index, location) {

			Direction = direction;
			Blocked = blocked;
			// The direction must have length 1 within 1e-6. Example: (0.6, 0.8) passes, (1, 1)
			// throws.
			if (Math.Abs(Math.Sqrt(direction.Item1 * direction.Item1 + direction.Item2 * direction.Item2) - 1) > 1e-6) {
				throw new ArgumentException(InternalStrings.DirectionNotUnit);
			}
		}


		/// <summary>
		/// Internal constructor
		/// </summary>
		/// <param name="xml"></param>
		/// <param name="database"></param>
		internal AluSlotData (XElement xml, IBeamDb database)
			: base(xml, database) {
			if (xml == null) {
				throw new ArgumentNullException(nameof(xml));
			}
			if (database == null) {
				throw new ArgumentNullException(nameof(database));
			}

			try {
				// Direction and Blocked are not read from the XML; they come from the template
				// line whose index matches, ignoring case.
				var templateLine = database
					.GetTemplateData(BeamId)
					.SlotParams
					.First(s => s.Index.Equals(Index, StringComparison.OrdinalIgnoreCase));

				Direction = templateLine.Direction;
				Blocked = templateLine.Blocked;
			}
			catch (NullReferenceException) {
				throw new AluBeamNotFoundException(BeamId);
			}
			catch (InvalidOperationException) {
				throw new AluBeamNotFoundException(BeamId);
			}
		}


		/// <summary>
		/// Computes the hash code from the id and index.
		/// </summary>
		/// <returns>Hash code</returns>
		public override int GetHashCode () {
			unchecked {
				var hash = 16777619;
				hash = hash * 524287 + BeamId.GetHashCode();
				// The index is lowercased so the hash agrees with Equals, which ignores case;
				// otherwise "A" and "a" would be equal but hash differently.
				hash = hash * 524287 + Index.ToLowerInvariant().GetHashCode();
				hash = hash * 524287 + TypeAttributeKey.GetHashCode();
				return hash;
            }
		}


		/// <summary>
		/// Compares this with another line for equality.
		/// </summary>
		/// <param name="other">Line to compare to</param>
		/// <returns>true or false</returns>
		public override bool Equals(AluAxisData other) {
			// Direction and Blocked are not compared, so two lines with the same beam and index
			// are equal even if those values differ.
			var o = other as AluSlotData;
			return o != null && BeamId.Equals(o.BeamId) 
							 && Index.Equals(o.Index, StringComparison.OrdinalIgnoreCase);
		}


		/// <summary>
		/// Compares this with another line for equality.
		/// </summary>
		/// <param name="obj">Line to compare to</param>
		/// <returns>true or false</returns>
		public override bool Equals(object obj) {
			return Equals(obj as AluAxisData);
		}
	}
}
