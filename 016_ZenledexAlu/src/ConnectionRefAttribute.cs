using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Zenledex.Core.ModelObjects;

namespace Zenledex.Alu
{
    /// <summary>
    /// The <b>KlConnectionRefs</b> attribute of a component: the connections that use it, each
    /// with the roles the component plays in it.
    /// </summary>
    internal class ConnectionRefAttribute
    {
        internal const string AttributeName = "KlConnectionRefs";

        private readonly List<ConnectionRef> refs;

        /// <summary>
        /// Reads the attribute of <paramref name="component"/>; none gives an empty list.
        /// </summary>
        internal ConnectionRefAttribute(IComponent component)
        {
            if (component == null) throw new ArgumentNullException(nameof(component));
            IAttribute attribute = component.GetAttributeByName(AttributeName);
            try
            {
                refs = attribute == null
                    ? new List<ConnectionRef>()
                    : XElement.Parse(attribute.GetContent()).Elements().Select(e => new ConnectionRef(e)).ToList();
            }
            catch (XmlException e)
            {
                throw new InvalidAttributeException(e);
            }
        }

        internal IEnumerable<ConnectionRef> GetConnectionRefs() => refs.ToArray();

        /// <summary>
        /// Adds <paramref name="role"/> to the reference of the connection, adding the reference
        /// if it is not there yet.
        /// </summary>
        internal void AddConnectionRef(string connectionName, Guid assemblyUid, string role)
        {
            var newRef = new ConnectionRef(connectionName, assemblyUid);
            ConnectionRef existing = refs.FirstOrDefault(r => r.Equals(newRef));
            if (existing == null)
            {
                refs.Add(newRef);
                existing = newRef;
            }
            existing.Roles.Add(role);
        }

        internal void RemoveConnectionRef(Predicate<ConnectionRef> match) => refs.RemoveAll(match);

        internal void Write(IComponent component)
        {
            if (component == null) throw new ArgumentNullException(nameof(component));
            IAttribute attribute = component.GetAttributeByName(AttributeName) ?? component.AddAttribute(AttributeName);
            attribute.SetContent(new XElement("connections", refs.Select(r => r.ToXml())).ToString(SaveOptions.DisableFormatting));
        }
    }
}
