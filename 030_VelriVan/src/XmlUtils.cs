using VelriVan.Enums;
using System;
using System.Globalization;
using System.Xml.Linq;

namespace VelriVan
{
	/// <summary>
	/// Contains any XML utility functions that the library needs.
	/// </summary>
	static class XmlUtils
	{
		/// <summary>
		/// Creates a typed XML element representing an integer.
		/// </summary>
		/// <param name="name">The element name.</param>
		/// <param name="value">The value.</param>
		/// <returns>An XML element.</returns>
		internal static XElement NewElement(string name, int value)
		{
			// Integers are written with the invariant culture so the service always sees plain
			// digits, for example 1234 rather than a grouped or localized form.
			if (name == null)
				throw new ArgumentNullException(nameof(name));

			var ic = CultureInfo.InvariantCulture;
			var valueString = value.ToString(ic);
			return new XElement(
				name,
				EnumUtils.TypeAttribute(ElementType.Integer),
				valueString);
		}

		/// <summary>
		/// Creates a typed XML element representing a boolean.
		/// </summary>
		/// <param name="name">The element name.</param>
		/// <param name="value">The value.</param>
		/// <returns>An XML element.</returns>
		internal static XElement NewElement(string name, bool value)
		{
			if (name == null)
				throw new ArgumentNullException(nameof(name));

			// bool.ToString writes "True" or "False", which is culture independent.
			var valueString = value.ToString();
			return new XElement(
				name,
				EnumUtils.TypeAttribute(ElementType.Bool),
				valueString);
		}

		/// <summary>
		/// Creates a typed XML element representing a string/symbol.
		/// </summary>
		/// <param name="name">The element name.</param>
		/// <param name="value">The value.</param>
		/// <param name="symbol">True for symbol, false for string.</param>
		/// <returns>An XML element.</returns>
		internal static XElement NewElement(string name, string value, bool symbol)
		{
			if (name == null)
				throw new ArgumentNullException(nameof(name));
			if (value == null)
				throw new ArgumentNullException(nameof(value));
			
			// Symbol and string values carry the same text and differ only in the TYPE attribute.
			var attr = symbol ? EnumUtils.TypeAttribute(ElementType.Symbol) : EnumUtils.TypeAttribute(ElementType.String);
			return new XElement(
				name,
				attr,
				value);
		}

		/// <summary>
		/// Creates a typed XML element representing a string.
		/// </summary>
		/// <param name="name">The element name.</param>
		/// <param name="value">The value.</param>
		/// <returns>An XML element.</returns>
		internal static XElement NewElement(string name, string value) => NewElement(name, value, false);

		/// <summary>
		/// Creates a typed XML element respresenting a double.
		/// </summary>
		/// <param name="name">The element name.</param>
		/// <param name="value">The value.</param>
		/// <returns>An XML element.</returns>
		internal static XElement NewElement(string name, double value)
		{
			if (name == null)
				throw new ArgumentNullException(nameof(name));

			// Invariant culture keeps the decimal point a dot, for example 0.016 instead of 0,016
			// on a German system.
			var ic = CultureInfo.InvariantCulture;
			var valueString = value.ToString(ic);
			return new XElement(
				name,
				EnumUtils.TypeAttribute(ElementType.Double),
				valueString);
		}

		/// <summary>
		/// Creates a typed XML element respresenting a list.
		/// </summary>
		/// <param name="name">The element name.</param>
		/// <param name="pList">True for a property list, false for a plain list.</param>
		/// <param name="content">The list's content.</param>
		/// <returns>An XML element.</returns>
		internal static XElement NewList(string name, bool pList, params object[] content)
		{
			if (name == null)
				throw new ArgumentNullException(nameof(name));

			var attr = pList ? EnumUtils.TypeAttribute(ElementType.PList) : EnumUtils.TypeAttribute(ElementType.List);
			// Content is passed straight to XElement, so it may hold elements, attributes or
			// nested arrays; a null array adds nothing.
			return new XElement(
				name,
				attr,
				content);
		}
	}
}
