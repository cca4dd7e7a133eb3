/*
 * Models a reference attribute identified by a connection name and a role key, stored under a
 * "connection$key" name with an XML body. One constructor builds it from the two values; the other
 * parses it from an existing attribute and maps unreadable content to InvalidAttributeException.
 * Write resolves the local counterpart of a referenced face or feature, then creates or overwrites
 * the named attribute there.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using Zenledex.Core.Enums;
using Zenledex.Core.ModelObjects;

namespace Zenledex.Alu {
    /// <summary>
    /// Representation of an OPERA Ref_Object_Attribute. Uses a connection name and a reference role.
    /// These two first levels of the attribute are used by OPERA to check for duplication.
    /// </summary>
    internal class RefObjectAttribute {
        /// <summary>
        /// Holds the reference/data element tree that Write stores; when the instance is read from
        /// an attribute, it is the parsed content as found.
        /// </summary>
        private readonly XElement xml;
        private readonly string name;
        internal string ConnectionName { get; }
        internal string Key { get; }
        internal RefObjectAttribute(string connectionName, string key) {
            ConnectionName = connectionName ?? throw new ArgumentNullException(nameof(connectionName));
            Key = key ?? throw new ArgumentNullException(nameof(key));
            // For connection "C1" and key "Face 2", the body is reference/data with version 1.0,
            // connection C1 and role Face 2, and the name below becomes "C1$Face 2".
            XElement data = new XElement("data", new XElement("version", "1.0"),
                new XElement("connection", ConnectionName), new XElement("role", key));
            xml = new XElement("reference", data);
            name = string.Format("{0}${1}", connectionName, key);
        }
        /// <summary>
        /// Reads a RefObject attribute.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="InvalidAttributeException"></exception>
        internal RefObjectAttribute(IAttribute attribute) {
            if (attribute == null) throw new ArgumentNullException(nameof(attribute));
            name = attribute.GetName();
            try {
                // Malformed XML throws XmlException, and a missing data, connection or role
                // element throws NullReferenceException. Both are wrapped, so a caller such as
                // ObjectRefs can skip unrelated attributes by catching a single exception type.
                xml = XElement.Parse(attribute.GetContent());
                XElement data = xml.Element("data");
                ConnectionName = data.Element("connection").Value;
                Key = data.Element("role").Value;
            }
            catch (XmlException e) {
                throw new InvalidAttributeException(e);
            }
            catch (NullReferenceException e) {
                throw new InvalidAttributeException(e);
            }
            if (ConnectionName == null || Key == null)
                throw new InvalidAttributeException(InternalStrings.ConnectionNameAndKeyMissing);
        }
        /// <summary>
        /// Gets the detail object component, which may be accessed both as a local object and as an external object.
        /// </summary>
        /// <exception cref="NotImplementedException"></exception>
        private static IComponent GetParent(IAttributeRef refObject) {
            // Faces and features expose their component through different interfaces, so the
            // object type picks the cast; any other type throws NotImplementedException.
            switch (refObject.GetObjectType()) {
                case ObjectType.ExtrudeFace:
                case ObjectType.SurfaceFace:
                case ObjectType.PlaneFace:
                case ObjectType.FilletFace:
                case ObjectType.ChamferFace:
                    return ((IFace)refObject).GetComponent();
                case ObjectType.ChamferExtrude:
                case ObjectType.Chamfer:
                case ObjectType.ExtrudeCut:
                case ObjectType.ExtrudeOffset:
                case ObjectType.Extrude:
                case ObjectType.FilletRound:
                case ObjectType.RoundExtrude:
                case ObjectType.Sketch:
                    return ((IFeature)refObject).GetComponent();
                default:
                    throw new NotImplementedException("Ref attribute creation not implemented for this object type.");
            }
        }
        internal void Write(IAttributeRef refObject) {
            if (refObject == null) throw new ArgumentNullException(nameof(refObject));
            // The reference is first mapped to its local object through its parent component, so
            // the attribute is attached to that local object.
            IAttributeRef local = (IAttributeRef)GetParent(refObject).GetLocalObject(refObject);
            // An existing attribute with the same name is reused and overwritten, so writing the
            // same connection and key again replaces the content instead of adding a second
            // attribute.
            IAttribute target = local.GetContext().GetAttributeByName(name) ?? local.AddRefAttribute(name);
            target.SetContent(xml.ToString());
        }
    }
}
