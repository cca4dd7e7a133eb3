using System;
using System.Xml.Linq;
using System.Linq;

namespace Zenledex.Alu {
	/// <summary>
	/// The specification where a beam's coordinate system should be
	/// placed on its section.
	/// </summary>
	public class AluSectionOffset : IParallelMovement {
		/// <summary>
		/// Element names under ParallelMovement; ToXml and the XML constructor must use the same
		/// keys or saved offsets no longer load.
		/// </summary>
		private const string HorizontalKey = "Horizontal";
		private const string VerticalKey = "Vertical";

		/// <summary>
		/// Written as the Type attribute so a reader can tell this movement apart from
		/// SimpleRotation, which writes "SimpleRotation".
		/// </summary>
		internal const string TypeAttributeKey = "AluSectionOffset";


		/// <summary>
		/// Section alignment on X axis (width)
		/// </summary>
		public HorizontalOffset Horizontal { get; }
		
		/// <summary>
		/// Section alignment on Y axis (height)
		/// </summary>
		public VerticalOffset Vertical { get; }
		

		/// <summary>
		/// The section size of the offsetted beam.
		/// </summary>
		public (double, double) SectionSize { get; }

		/// <summary>
		/// The id of the offsetted beam. This must be the same as the beam
		/// this offset is inserted into.
		/// </summary>
		public AluBeamId BeamId { get; }

		/// <summary>
		/// Constructor that creates an instance from the template beam's section size.
		/// </summary>
		/// <param name="beamId">Profile number of beam this offset belongs to</param>
		/// <param name="horizontal">Horizontal offset</param>
		/// <param name="vertical">Vertical offset</param>
		/// <param name="sectionSize">inner/clear size of specified profile</param>
		public AluSectionOffset (AluBeamId beamId,  HorizontalOffset horizontal,  VerticalOffset vertical,  (double, double) sectionSize) {
			BeamId = beamId ?? throw new ArgumentNullException(nameof(beamId));
			
			Horizontal = horizontal;
			Vertical = vertical;
			SectionSize = sectionSize;
			// Enum.IsDefined catches casts such as (HorizontalOffset)7, which would otherwise only
			// fail later in GetOffset.
			if (!Enum.IsDefined(typeof(HorizontalOffset), horizontal)) {
				throw new ArgumentOutOfRangeException(nameof(horizontal));
			}
			if (!Enum.IsDefined(typeof(VerticalOffset), vertical)) {
				throw new ArgumentOutOfRangeException(nameof(vertical));
			}
			// Both sides must be positive; anything under 1e-6, including zero and negative sizes,
			// is rejected.
			if (sectionSize.Item1 < 1e-6 || sectionSize.Item2 < 1e-6) {
				throw new ArgumentOutOfRangeException(nameof(sectionSize));
			}
		}


		internal AluSectionOffset (XElement xml, IBeamDb database) {
			if (xml == null) {
				throw new ArgumentNullException(nameof(xml));
			}
			if (database == null) {
				throw new ArgumentNullException(nameof(database));
			}

			try {
				BeamId = new AluBeamId(xml.Element("AluBeamId"));
				// The section size is not stored in the XML; it always comes from the template
				// data for the beam id, so the database must know the beam.
				SectionSize = database.GetTemplateData(BeamId).SectionSize;
			}
			catch (ArgumentNullException exc) {
				throw new ArgumentException(InternalStrings.XmlNoSectionOffset, exc);
			}
			catch (NullReferenceException) {
				throw new AluBeamNotFoundException(BeamId);
			}

			try {
				// A missing element gives a NullReferenceException; an unknown name makes
				// Enum.Parse throw ArgumentException. Both become XmlNoSectionOffset.
				var horString = xml.Element(HorizontalKey).Value;
				Horizontal = (HorizontalOffset)Enum.Parse(typeof(HorizontalOffset), horString);

				var verString = xml.Element(VerticalKey).Value;
				Vertical = (VerticalOffset)Enum.Parse(typeof(VerticalOffset), verString);
				
			}
			catch (NullReferenceException exc) {
				throw new ArgumentException(InternalStrings.XmlNoSectionOffset, exc);
			}
			catch (ArgumentException exc) {
				throw new ArgumentException(InternalStrings.XmlNoSectionOffset, exc);
			}
		}


		/// <summary>
		/// The offset transforms to an offset for the Y and Z axis of the beam coordinate system.
		/// </summary>
		/// <returns>Offset y, z</returns>
		public (double, double) GetOffset () {
			// Offsets are half the section size, so the axis moves to an edge. Example: size (40,
			// 80) with Left and Top gives (20, -40).
			double y;
			switch (Horizontal) {
				case HorizontalOffset.Center:
					y = 0;
					break;
				case HorizontalOffset.Left:
					// Left moves the axis toward +Y and Right toward -Y; Top moves it toward -Z
					// and Bottom toward +Z.
					y = SectionSize.Item1;
					break;
				case HorizontalOffset.Right:
					y = -SectionSize.Item1;
					break;
				default:
					throw new Exception(InternalStrings.InvalidEnumValue);
			}
			
			double z;
			switch (Vertical) {
				case VerticalOffset.Center:
					z = 0;
					break;
				case VerticalOffset.Top:
					z = -SectionSize.Item2;
					break;
				case VerticalOffset.Bottom:
					z = SectionSize.Item2;
					break;
				default:
					throw new Exception(InternalStrings.InvalidEnumValue);
			}
			
			return (y / 2, z / 2);
		}


		/// <summary>
		/// Save as XML data.
		/// </summary>
		/// <returns>XML data</returns>
		public XElement ToXml () {
			return new XElement ("ParallelMovement",
								  new XAttribute("Type", TypeAttributeKey),
								  BeamId.ToXml (),
								  new XElement (HorizontalKey, Horizontal.ToString ()),
								  new XElement (VerticalKey, Vertical.ToString())
								  );
		}

		/// <summary>
		/// A rotation is always zero.
		/// </summary>
		/// <returns></returns>
		public double GetRotation() {
			return 0;
		}
	}
}
