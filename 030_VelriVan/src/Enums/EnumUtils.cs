using System;
using System.Linq;
using System.Xml.Linq;

namespace VelriVan.Enums
{
	/// <summary>
	/// Miscellaneous functions for retrieving data from enums.
	/// </summary>
	static class EnumUtils
	{
		/// <summary>
		/// Gets an XML attribute for indicating a parameter type. 
		/// </summary>
		/// <param name="elementType">The type.</param>
		/// <returns>An attribute that may be inserted int an XML element.</returns>
		internal static XAttribute TypeAttribute(ElementType elementType)
		{
			if (!Enum.IsDefined(typeof(ElementType), elementType))
				throw new ArgumentOutOfRangeException(nameof(elementType));
			// The attribute value is the upper-cased member name, for example ElementType.PList
			// becomes TYPE="PLIST", so renaming an ElementType member changes the XML written.
			return new XAttribute("TYPE", elementType.ToString().ToUpper());
		}

		/// <summary>
		/// Gets the nut type as a string.
		/// </summary>
		/// <param name="nutType">A member of NutType.</param>
		/// <returns>The corresponding string.</returns>
		internal static string ToXmlString(this NutType nutType)
		{
			// The defined-member check guarantees First finds a match only if every enum member
			// has a row in the table below; a member missing from the table throws
			// InvalidOperationException.
			if (!Enum.IsDefined(typeof(NutType), nutType))
				throw new ArgumentOutOfRangeException(nameof(nutType));
			// ReSharper disable once PossibleNullReferenceException
			return nutTypeStrings.First(e => e.enumValue == nutType).xmlValue;
		}

		/// <summary>
		/// Gets the screw end type as a string.
		/// </summary>
		/// <param name="screwEnd">A member of ScrewEnd.</param>
		/// <returns>The corresponding string.</returns>
		internal static string ToXmlString(this ScrewEnd screwEnd)
		{
			if (!Enum.IsDefined(typeof(ScrewEnd), screwEnd))
				throw new ArgumentOutOfRangeException(nameof(screwEnd));
			// ReSharper disable once PossibleNullReferenceException
			return screwEndStrings.First(e => e.enumValue == screwEnd).xmlValue;
		}

		/// <summary>
		/// Gets the head type as a string.
		/// </summary>
		/// <param name="headType">A member of HeadType.</param>
		/// <returns>The corresponding string.</returns>
		internal static string ToXmlString(this HeadType headType)
		{
			if (!Enum.IsDefined(typeof(HeadType), headType))
				throw new ArgumentOutOfRangeException(nameof(headType));

			// ReSharper disable once PossibleNullReferenceException
			return headTypeStrings.First(e => e.enumValue == headType).xmlValue;
		}

		/// <summary>
		/// Gets the washer type as a string.
		/// </summary>
		/// <param name="washerType">A member of WasherType.</param>
		/// <returns>The corresponding string.</returns>
		internal static string ToXmlString(WasherType washerType)
		{
			if (!Enum.IsDefined(typeof(WasherType), washerType))
				throw new ArgumentOutOfRangeException(nameof(washerType));
			// ReSharper disable once PossibleNullReferenceException
			return washerTypeStrings.First(e => e.enumValue == washerType).xmlValue;
		}

		/// <summary>
		/// Gets the NutType member from a string.
		/// </summary>
		/// <param name="value">A string (case-insensitive).</param>
		/// <returns>The corresponding NutType member.</returns>
		internal static NutType ParseNutType(this string value)
		{
			// Input is upper-cased before comparing, so "sk" and "SK" both map to Hexagon; the
			// table strings must therefore stay upper case.
			if (value == null)
				throw new ArgumentNullException(nameof(value));
			// ReSharper disable once PossibleNullReferenceException
			var matches = nutTypeStrings
				.Where(e => e.xmlValue == value.ToUpper())
				.Select(e => e.enumValue);
			if (matches.Any())
				return matches.First();
			throw new ArgumentException("Enum constant not found.", nameof(value));
		}

		/// <summary>
		/// Gets the ScrewEnd member from a string.
		/// </summary>
		/// <param name="value">A string (case-insensitive).</param>
		/// <returns>The corresponding ScrewEnd member.</returns>
		internal static ScrewEnd ParseScrewEnd(this string value)
		{
			if (value == null)
				throw new ArgumentNullException(nameof(value));
			// ReSharper disable once PossibleNullReferenceException
			var matches = screwEndStrings
				.Where(e => e.xmlValue == value.ToUpper())
				.Select(e => e.enumValue);
			if (matches.Any())
				return matches.First();
			throw new ArgumentException("Enum constant not found.", nameof(value));
		}

		/// <summary>
		/// Gets the HeadType member from a string.
		/// </summary>
		/// <param name="value">A string (case-insensitive).</param>
		/// <returns>The corresponding HeadType member.</returns>
		internal static HeadType ParseHeadType(this string value)
		{
			if (value == null)
				throw new ArgumentNullException(nameof(value));
			// ReSharper disable once PossibleNullReferenceException
			var matches = headTypeStrings
				.Where(e => e.xmlValue == value.ToUpper())
				.Select(e => e.enumValue);
			if (matches.Any())
				return matches.First();
			throw new ArgumentException("Enum constant not found.", nameof(value));
		}

		/// <summary>
		/// Gets the WasherType member from a string.
		/// </summary>
		/// <param name="value">A string (case-insensitive).</param>
		/// <returns>The corresponding WasherType member.</returns>
		internal static WasherType ParseWasherType(string value)
		{
			if (value == null)
				throw new ArgumentNullException(nameof(value));
			// ReSharper disable once PossibleNullReferenceException
			var matches = washerTypeStrings
				.Where(e => e.xmlValue == value.ToUpper())
				.Select(e => e.enumValue);
			if (matches.Any())
				return matches.First();
			throw new ArgumentException("Enum constant not found.", nameof(value));
		}

		/// <summary>
		/// Each enum value must appear once with a unique upper-case string, because both lookup
		/// directions take the first match. Hexagon shares "SK" with HeadType.Hexagon, but they
		/// live in separate tables.
		/// </summary>
		private static readonly (NutType enumValue, string xmlValue)[] nutTypeStrings =
		{
				(NutType.All, "ALL"),
				(NutType.Hexagon, "SK"),
				(NutType.Special, "SPECIAL"),
			};

		private static readonly (ScrewEnd enumValue, string xmlValue)[] screwEndStrings =
		{
				(ScrewEnd.Unspecified, "NONE"),
				(ScrewEnd.Chamfer, "K"),
				(ScrewEnd.CupPoint, "RS"),
				(ScrewEnd.LongDogPoint, "ZA"),
				(ScrewEnd.TruncatedConePoint, "TC"),
			};

		private static readonly (HeadType enumValue, string xmlValue)[] headTypeStrings =
		{
				(HeadType.All, "ALL"),
				(HeadType.Countersunk, "SENK"),
				(HeadType.Cylinder, "ZY"),
				(HeadType.Hexagon, "SK"),
				(HeadType.Special, "SPECIAL"),
				(HeadType.HexFlange, "SECHSKANTFLANSCH"),
			};

		private static readonly (WasherType enumValue, string xmlValue)[] washerTypeStrings =
		{
				(WasherType.All, "ALL"),
				(WasherType.Parallel, "ROUND"),
				(WasherType.Ring, "RING"),
				(WasherType.Special, "SPECIAL"),
				(WasherType.Taper, "TAPER"),
			};
	}
}
