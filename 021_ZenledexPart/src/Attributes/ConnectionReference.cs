/*
 * Reads a connection entry from an XML element: the element name is the connection name, "assem"
 * holds an assembly uid, and every other attribute maps a role to a hex string parsed into a
 * PersistReference on request. Equality and hashing use only name and uid, ignoring roles.
 * GetXmlAttribute resolves the uid to an assembly, then reads the named connection, throwing
 * LoggedException when either lookup fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Wrapper;

namespace Zenledex.Part.Attributes
{
    public readonly struct ConnectionReference : IEquatable<ConnectionReference>
    {
        public readonly string ConnectionName;
        public readonly string AssemblyUid;
        private readonly Dictionary<string, string> roleReferences;
        public IEnumerable<string> Roles => roleReferences.Keys;
        /// <summary>
        /// Parses the role's stored hex string on each call; a role not among Roles throws
        /// KeyNotFoundException from the dictionary.
        /// </summary>
        public PersistReference Reference(string role) => PersistReference.FromHexString(roleReferences[role]);

        public bool Equals(ConnectionReference other) => string.Equals(ConnectionName, other.ConnectionName) && string.Equals(AssemblyUid, other.AssemblyUid);

        public override bool Equals(object obj) => obj is ConnectionReference other && Equals(other);

        public override int GetHashCode() => (ConnectionName ?? string.Empty).GetHashCode() ^ (AssemblyUid ?? string.Empty).GetHashCode();

        public ConnectionReference(XElement referenceElement)
        {
            ConnectionName = referenceElement.Name.ToString();
            AssemblyUid    = referenceElement.Attribute("assem").Value;
            // Every attribute except "assem" becomes a role entry, keyed by its full name text,
            // including any namespace.
            roleReferences = referenceElement.Attributes().Where(attr => attr.Name.ToString() != "assem").ToDictionary(attr => attr.Name.ToString(), attr => attr.Value);
        }

        public XmlAttribute GetXmlAttribute()
        {
            if (!AssemblyDoc.TryGetByUid(AssemblyUid, out AssemblyDoc assem))
                throw new LoggedException("Could not find AssemblyUid: " + AssemblyUid);
            if (!XmlAttribute.TryReadAttributeFromAssembly(assem, ConnectionName, out var attr))
                throw new LoggedException("Could not read Connection: " + ConnectionName + " from Assembly: " + AssemblyUid);
            return attr;
        }
    }
}
