using System;
using System.Globalization;
using System.Xml.Linq;

namespace Zenledex.Alu {
	/// <summary>
	/// A simple rotation transformation.
	/// </summary>
	public class SimpleRotation : IParallelMovement {
		/// <summary>
		/// Element name for the angle; it is shared by ToXml and the XML constructor.
		/// </summary>
		private const string AngleKey = "Angle";

		internal const string TypeAttributeKey = "SimpleRotation";

		/// <summary>
		/// Rotation angle in radians.
		/// </summary>
		public double Angle { get; }


		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="angle">Rotation angle in radians</param>
		public SimpleRotation (double angle) {
			Angle = angle;
		}


		internal SimpleRotation (XElement xml) {
			if (xml == null) {
				throw new ArgumentNullException(nameof(xml));
			}

			try {
				var valString = xml.Element(AngleKey).Value;
				// The invariant culture keeps "0.5" readable under a locale that uses a comma as
				// the decimal mark. It matches the culture ToXml writes with.
				Angle = Double.Parse(valString, NumberStyles.Float, CultureInfo.InvariantCulture);
			}
			catch (NullReferenceException exc) {
				throw new ArgumentException(InternalStrings.XmlNoRotation, exc);
			}
			catch (ArgumentNullException exc) {
				throw new ArgumentException(InternalStrings.XmlNoRotation, exc);
			}
			catch (FormatException exc) {
				throw new ArgumentException(InternalStrings.XmlNoRotation, exc);
			}
		}



		/// <summary>
		/// Get the rotation angle.
		/// </summary>
		/// <returns>Angle in rad</returns>
		public double GetRotation() {
			return Angle;
		}

		/// <summary>
		/// Save as XML data.
		/// </summary>
		/// <returns>XML data</returns>
		public XElement ToXml () {
			return new XElement ("ParallelMovement",
								  new XAttribute("Type", TypeAttributeKey),
								  new XElement (AngleKey, Angle.ToString(CultureInfo.InvariantCulture))
								  );
		}

		/// <summary>
		/// A simple rotation has no offset.
		/// </summary>
		/// <returns>0,0</returns>
		public (double, double) GetOffset () {
			return (0, 0);
		}
	}
}
