using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Linq;
using Zenledex.Core;
using Zenledex.Core.ModelObjects;

namespace Zenledex.Alu
{
    /// <summary>
    /// Represents a connection from an NXObject in an assembly to <b>one</b> attribute of
    /// an NXObject in another assembly.
    /// </summary>
    class ConnectionRef : IEquatable<ConnectionRef>
    {
        #region Properties

        /// <summary>
        /// The UID of an assembly in which the target attribute can be found.
        /// </summary>
        internal Guid AssemblyUid { get; set; }

        string connectionName;
        
        /// <summary>
        /// The name of the target attribute.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="value"/> is
        /// <see langword="null"/></exception>
        internal string ConnectionName
        {
            get { return connectionName; }
            // Keeping the name non-null lets Equals and GetHashCode dereference it without checks.
            set { connectionName = value ?? throw new ArgumentNullException("value"); }
        }
        
        /// <summary>
        /// The roles played by this connection among the existing connections of the
        /// object which holds it.
        /// </summary>
        internal HashSet<string> Roles { get; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="connectionName">sets <see cref="ConnectionName"/></param>
        /// <param name="assemblyUid">sets <see cref="AssemblyUid"/></param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="connectionName"/>
        /// is <see langword="null"/>.</exception>
        internal ConnectionRef(string connectionName, Guid assemblyUid)
        {
            this.connectionName = connectionName ?? throw new ArgumentNullException("connectionName");
            AssemblyUid = assemblyUid;
            Roles = new HashSet<string>();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="xml">An XML element from which to initialize a new instance.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="xml"/> is
        /// <see langword="null"/>.</exception>
        /// <exception cref="InvalidAttributeException">Thrown if <paramref name="xml"/> could not be
        /// successfully parsed.</exception>
        internal ConnectionRef(XElement xml)
        {
            if (xml == null)
                throw new ArgumentNullException("xml");
            try
            {
                // A missing "assem" attribute surfaces as NullReferenceException and a malformed
                // GUID as FormatException. Both are rethrown below as InvalidAttributeException.
                AssemblyUid = new Guid(xml.Attribute("assem").Value);
                // The connection name is the element's name, so ToXml can only write names that
                // are valid XML names.
                connectionName = xml.Name.ToString();
                // Every attribute except "assem" is taken as a role and its value is ignored. An
                // element with no such attribute gives an empty set, which ToXml then refuses.
                Roles = xml.Attributes()
                           .Select(a => a.Name.ToString())
                           .Where(n => n != "assem")
                           .ToHashSet();
            }
            catch (NullReferenceException ex)
            {
                throw new InvalidAttributeException(ex);
            }
            catch (ArgumentNullException ex)
            {
                throw new InvalidAttributeException(ex);
            }
            catch (FormatException ex)
            {
                throw new InvalidAttributeException(ex);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Exports the connection reference to an XML element.
        /// </summary>
        /// <returns>An XML element that contains all the data in this instance.</returns>
        /// <exception cref="InvalidOperationException"><see cref="Roles"/> is empty.</exception>
        internal XElement ToXml()
        {
            // An empty role set is refused here; the XML constructor would read that element back
            // with no roles.
            if (Roles.Count == 0)
                throw new InvalidOperationException("The list of roles is empty.");
            // LINQ to XML writes the Guid in the form the XML constructor parses back.
            var xml = new XElement(connectionName, new XAttribute("assem", AssemblyUid));
            // Roles become empty-valued attributes. A role named "assem" would duplicate the
            // attribute above, and LINQ to XML throws on that.
            IEnumerable<XAttribute> roles = Roles.Select(r => new XAttribute(r, string.Empty));
            xml.Add(roles);
            return xml;
        }

        /// <summary>
        /// Retrieves the connection (if found) in the target attribute of this instance.
        /// </summary>
        /// <param name="factory"></param>
        /// <returns><see langword="Null"/> if the connection does not exist.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="factory"/> is
        /// <see langword="null"/>.</exception>
        internal IConnection GetConnection(IConnectionFactory factory)
        {
            if (factory == null)
                throw new ArgumentNullException("factory");
            return factory.GetConnection(connectionName, AssemblyUid);
        }

        /// <summary>
        /// Provides the attribute referenced by the current connection.
        /// </summary>
        /// <param name="assembly">An <see cref="AluAssembly"/> that contains the targeted
        /// attribute.</param>
        /// <returns>A <see cref="ConnectionAttribute"/> or <see langword="null"/> if not found.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="assembly"/> is
        /// <see langword="null"/>.</exception>
        internal ConnectionAttribute GetConnectionAttribute(AluAssembly assembly)
        {
            if (assembly == null)
                throw new ArgumentNullException("assembly");
            AluAssembly targetAssembly = assembly.GetAssemblyByUid(AssemblyUid);
            // Null is returned when either the assembly or the named attribute is not found.
            if (targetAssembly != null)
            {
                IAttribute attr = targetAssembly.AssemblyModel.GetAttributeByName(connectionName);
                if (attr != null)
                    return new ConnectionAttribute(attr, targetAssembly);
            }
            return null;
        }

        #endregion

        #region IEquatable implementation

        /// <summary>
        /// Support for <b>IEquatable</b> interface.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns><see langword="False"/> if <paramref name="other"/> is <see langword="null"/>.</returns>
        public bool Equals(ConnectionRef other)
        {
            // Roles are left out, so two refs with different roles still compare equal. Names
            // compare case-insensitively, while role names in the HashSet compare
            // case-sensitively.
            return (other != null) && AssemblyUid.Equals(other.AssemblyUid) && connectionName.Equals(other.connectionName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Support for <b>IEquatable</b> interface.
        /// </summary>
        /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
        /// <returns><see langword="False"/> if <paramref name="obj"/> is <see langword="null"/>.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as ConnectionRef);
        }

        /// <summary>
        /// Provides a hash code.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Names are lowercased so that refs equal under the case-insensitive comparison in
            // Equals also hash alike; unchecked lets the multiply-add wrap on overflow. Roles take
            // no part in the hash, and AssemblyUid or ConnectionName must not change while the
            // instance sits in a hashed collection.
            return unchecked(16777619 * 524287 + AssemblyUid.GetHashCode()) * 524287 + connectionName.ToLowerInvariant().GetHashCode();
        }

        #endregion
    }
}
