/*
 * Wraps an XML element whose root holds a version child and a data child, and converts values to
 * and from strings. The values are stored as attributes of the data child.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Zenledex.Core.Wrapper;

namespace Zenledex.Part
{
    public class XmlTree
    {
        private readonly XElement versionElement;
        private readonly XElement dataElement;

        public const string VersionStr = "version";
        public const string DataStr = "data";

        public XElement Root { get; }

        public Version Version
        {
            get => Version.Parse(versionElement.Value);
            set => versionElement.Value = value.ToString();
        }

        public XmlTree(string rootNodeName, System.Version version)
        {
            versionElement = new XElement(VersionStr, version.ToString());
            dataElement = new XElement(DataStr);

            Root = new XElement(rootNodeName, versionElement, dataElement);
        }

        /// <summary>
        /// Reads the named XML attribute from the component and hands its tree to the XElement
        /// constructor, which checks for the version and data children.
        /// </summary>
        public XmlTree(Component component, string attributeName) : this(Core.Wrapper.XmlAttribute.ReadAttributeFromComponent(component,attributeName).XmlTree) { }

        /// <summary>
        /// An existing tree is accepted only when it has both a version child and a data child;
        /// otherwise an ArgumentException is thrown.
        /// </summary>
        public XmlTree(XElement rootNode)
        {
            Root = rootNode ?? throw new ArgumentNullException(nameof(rootNode));
            versionElement = Root.Element(VersionStr) ?? throw new ArgumentException("Tree has to have a version field");
            dataElement = Root.Element(DataStr) ?? throw new ArgumentException("Tree has to have a data field");
        }

        /// <summary>
        /// Adds the attribute when the name is new and overwrites it otherwise, so each name holds
        /// one value.
        /// </summary>
        public void SetData(string name, string value)
        {
            var attr = dataElement.Attribute(name);
            if (attr == null) dataElement.Add(new XAttribute(name, value));
            else attr.Value = value;
        }

        /// <summary>
        /// Numbers resolve to this overload rather than the object one. The invariant culture
        /// writes 1.5 as 1.5 in any locale, matching the invariant parsing in GetDoubleData and
        /// GetIntegerData.
        /// </summary>
        public void SetData(string name, IConvertible value)
        {
            SetData(name, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetData(string name, object value)
        {
            SetData(name, value.ToString());
        }

        public string GetStringData(string name)
        {
            // Returns null for a missing name, while the typed getters below read the attribute's
            // value directly and fail instead.
            return dataElement.Attribute(name)?.Value;
        }

        public double GetDoubleData(string name)
        {
            return double.Parse(dataElement.Attribute(name).Value, CultureInfo.InvariantCulture);
        }

        public Dictionary<string, string> GetDataAsDictionary()
        {
            return dataElement.Attributes().ToDictionary(a => a.Name.ToString(), a => a.Value);
        }

        public int GetIntegerData(string name)
        {
            return int.Parse(dataElement.Attribute(name).Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public bool GetBooleanData(string name)
        {
            return bool.Parse(dataElement.Attribute(name).Value);
        }
    }
}
