/*
 * Keeps a component's connection references as XML inside a feature named by AttributeType. The
 * constructor picks up an existing feature. AddConnection creates the feature on first use, with a
 * version element and an empty data element. It then files each connection under an element keyed
 * by connection name and assembly UID, and stores one XML attribute per role holding the reference
 * as hex. References reads those elements back, and RemoveConnection deletes one by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;

namespace Zenledex.Part.Attributes
{
    public partial class ConnectionReferenceAttribute : IEquatable<ConnectionReferenceAttribute>
    {
        public static readonly Version CurrentVersion = new Version(0, 1);
        private XmlAttribute attribute;

        public const string AttributeType = "ConnectionReferences";
        public const string VersionStr = "version";
        public const string DataStr = "data";
        public const string AssemblyStr = "assem";

        /// <summary>
        /// Reads the stored tree directly, so it needs the attribute to exist already, either found
        /// at construction or created by AddConnection.
        /// </summary>
        public Version Version => Version.Parse(attribute.XmlTree.Element(VersionStr).Value);

        // Search XmlAttribute with name ConnectionReferences
        public ConnectionReferenceAttribute(Component component)
        {
            this.component = component ?? throw new ArgumentNullException(nameof(component));

            // When the component has no such feature, attribute stays null until the first
            // AddConnection.
            if (component.GetFeatureByName(AttributeType) is Feature feature)
                attribute = feature.GetAsSpecificFeature<XmlAttribute>();
        }

        public void AddConnection(ConnectionAttribute connection, string role)
        {
            if (attribute is null)
            {
                attribute = XmlAttribute.CreateAttributeOnComponent(component, AttributeType);
                attribute.XmlTree = new XElement("connections",
                    new XElement(VersionStr, CurrentVersion.ToString()),
                    new XElement(DataStr));
            }

            // The role becomes the XML attribute name, so adding the same role twice to one
            // element makes Add throw.
            var instance = new XAttribute(role, connection.Reference.ToHexString());

            var xml = attribute.XmlTree;
            var data = xml.Element(DataStr);
            // Two connections named X from different assemblies land in two separate X elements;
            // the same name and assembly share one element.
            var allocator = data.Elements(connection.Name).FirstOrDefault(elem => elem.Attribute(AssemblyStr).Value == connection.AssemblyUID);

            if (allocator is object)
            {
                allocator.Add(instance);
            }
            else
            {
                var assembly = new XAttribute(AssemblyStr, connection.AssemblyUID);
                data.Add(new XElement(connection.Name, instance, assembly));
            }

            // Assigning the tree back is what stores the change in the feature.
            attribute.XmlTree = xml;
        }

        public void RemoveConnection(string identifier)
        {
            if (attribute is object)
            {
                var xml = attribute.XmlTree;
                // Only the first element with this name goes, whatever its assembly.
                var elements = xml.Element(DataStr).Element(identifier);
                elements?.Remove();
                attribute.XmlTree = xml;
            }
        }

        public bool Equals(ConnectionReferenceAttribute other)
        {
            if (other is null)
                return false;

            // Equality depends only on the owning component's persist reference, not on the stored
            // connections; GetHashCode uses the same value, so the two agree.
            var p1 = PersistReference.Create((IWrapper)component);
            var p2 = PersistReference.Create((IWrapper)other.component);
            return p1.Equals(p2);
        }

        public override bool Equals(object obj) => Equals(obj as ConnectionReferenceAttribute);

        public override int GetHashCode() => PersistReference.Create((IWrapper)component).GetHashCode();

        /// <summary>
        /// Each child of data yields one ConnectionReference; with no attribute the result is
        /// empty.
        /// </summary>
        public IEnumerable<ConnectionReference> References => attribute?.XmlTree.Element(DataStr).Elements().Select(elem => new ConnectionReference(elem)) ?? Array.Empty<ConnectionReference>();
    }
}
