using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

namespace VelriVan.Data
{
	/// <summary>
	/// Base class for a bolt screw, nut or washer.
	/// </summary>
	public abstract class BoltComponent : IEquatable<BoltComponent>
	{
		/// <summary>
		/// Converts the object into an XML element.
		/// </summary>
		/// <param name="id">An ID to use.</param>
		/// <param name="systemUnits">True if element should use SI units.</param>
		/// <returns>The corresponding XML element.</returns>
		internal abstract XElement ToXml(int id, bool systemUnits);

		/// <summary>
		/// Returns a deep copy.
		/// </summary>
		/// <returns></returns>
		public abstract BoltComponent DeepCopy();

		/// <summary>
		/// Protected constructor for creating empty bolt components.
		/// </summary>
		protected BoltComponent() { }

		/// <summary>
		/// Protected constructor for creating components from XML.
		/// </summary>
		/// <param name="element">An XML element.</param>
		/// <param name="systemUnits">True if element uses SI units.</param>
		/// <param name="id">An ID.</param>
		protected BoltComponent(XElement element, bool systemUnits, out int id)
		{
			// IDs, diameters and density are parsed with the invariant culture to match how
			// XmlUtils writes them.
			var ic = CultureInfo.InvariantCulture;

			// Common components.
			if (element == null)
				throw new ArgumentNullException(nameof(element));
			// Missing or unparsable numbers leave id, Diameter or Density at zero instead of
			// throwing.
			int.TryParse(element.Element("ID")?.Value, NumberStyles.Integer, ic, out id);
			KlId = element.Element("NORM")?.Value;
			Standard = element.Element("STANDARD")?.Value;
			double.TryParse(element.Element("DIAMETER")?.Value, NumberStyles.Float, ic, out Diameter);
			Material = element.Element("MATERIAL")?.Value;
			Surface = element.Element("SURFACE")?.Value;
			double.TryParse(element.Element("DENSITY")?.Value, NumberStyles.Float, ic, out Density);
			LibrayId = element.Element("LIBID")?.Value;
			Description = element.Element("DESCRIPTION")?.Value;
			BaseName = element.Element("BASENAME")?.Value;
			GuiName = element.Element("GUINAME")?.Value;
			var holeDiaElement = element.Element("HOLEDIA");
			if (holeDiaElement != null)
			{
				HoleDiameter = new HoleDiameter(holeDiaElement, systemUnits);
			}

			// Fix incompatible units.
			if (!systemUnits)
			{
				Diameter /= 1000.0;
				Density *= 1000 * 1000;
			}
		}

		/// <summary>
		/// Gets a list of XML elements describing the common components.
		/// </summary>
		/// <param name="id">An ID to use.</param>
		/// <param name="systemUnits">True if elements should use SI units.</param>
		/// <returns>A list of XML elements.</returns>
		protected List<XElement> ToXmlList(int id, bool systemUnits)
		{
			var list = new List<XElement>();
			// Zero values and null strings are omitted, so they round-trip as absent elements; a
			// real zero diameter or density is never written.
			if (id != 0)
				list.Add(XmlUtils.NewElement("ID", id));
			if (KlId != null)
				list.Add(XmlUtils.NewElement("NORM", KlId, true));
			if (Standard != null)
				list.Add(XmlUtils.NewElement("STANDARD", Standard, false));
			if (Diameter != 0)
			{
				// Reverses the constructor's conversion: 0.016 is written as 16 when SI units are
				// off.
				var diameter = systemUnits ? Diameter : Diameter * 1000;
				list.Add(XmlUtils.NewElement("DIAMETER", diameter));
			}
			if (Material != null)
				list.Add(XmlUtils.NewElement("MATERIAL", Material, false));
			if (Surface != null)
				list.Add(XmlUtils.NewElement("SURFACE", Surface, false));
			if (Density != 0)
			{
				var density = systemUnits ? Density : Density / 1000000;
				list.Add(XmlUtils.NewElement("DENSITY", density));
			}
			if (LibrayId != null)
				list.Add(XmlUtils.NewElement("LIBID", LibrayId, false));
			if (Description != null)
				list.Add(XmlUtils.NewElement("DESCRIPTION", Description, false));
			if (BaseName != null)
				list.Add(XmlUtils.NewElement("BASENAME", BaseName, false));
			if (GuiName != null)
				list.Add(XmlUtils.NewElement("GUINAME", GuiName, false));
			if (HoleDiameter != null)
				list.Add(HoleDiameter.ToXml(systemUnits));
			return list;
		}

		/// <summary>
		/// Performs a deep copy onto an existing instance.
		/// </summary>
		/// <param name="copy">An existing instance, whose members will be replaced by a deep copy.</param>
		protected void DeepCopy(BoltComponent copy)
		{
			// The ID is not part of the fields and is not copied.
			copy.KlId = KlId;
			copy.Standard = Standard;
			copy.Diameter = Diameter;
			copy.Material = Material;
			copy.Surface = Surface;
			copy.Density = Density;
			copy.LibrayId = LibrayId;
			copy.Description = Description;
			copy.BaseName = BaseName;
			copy.GuiName = GuiName;
			copy.HoleDiameter = HoleDiameter?.DeepCopy();
		}

		/// <summary>
		/// True if comparison object is equal to the current instance.
		/// </summary>
		/// <param name="other">Another instance, or null.</param>
		/// <returns>True if objects are equal.</returns>
		public bool Equals(BoltComponent other)
		{
			if (other == null)
				return false;
			// Equality and the hash use only LibrayId compared ordinally, so two components with
			// null LibrayId compare equal whatever their other fields.
			return string.Equals(LibrayId, other.LibrayId, StringComparison.Ordinal);
		}

		/// <summary>
		/// True if comparison object is equal to the current instance.
		/// </summary>
		/// <param name="obj">Another instance, or null.</param>
		/// <returns>True if objects are equal.</returns>
		public override bool Equals(object obj) => Equals(obj as BoltComponent);

		/// <summary>
		/// Calculates a hash code from the instance members.
		/// </summary>
		/// <returns>An int.</returns>
		public override int GetHashCode() => LibrayId?.GetHashCode() ?? 0;

		public string KlId;
		public string Standard;
		public double Diameter;
		public string Material;
		public string Surface;
		public double Density;
		public string LibrayId;
		public string Description;
		public string BaseName;
		public string GuiName;
		public HoleDiameter HoleDiameter;
	}
}
