using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Core.Wrapper.Sketches;
using Zenledex.Part.Beams;
using SolidWorks.Interop.swconst;
using static Zenledex.Core.Solidworks;

namespace Zenledex.Part.Attributes
{
    /// <summary>
    /// <para>A connection between entities.</para>
    /// <para>A Connection consists of an owner or master (the role is not relevant) and one or more slaves.
    /// All roles are string values. They should be unique for every connection. Roles are used to identify the actors in a connection.
    /// The type is also a role. It is for information purpose only. The data is optional and also a simple dictionary.
    /// If data needs to be shared between connections you could create a connection between these datas and request them by using role accessor.
    /// The actors of a connection are defined by Component actors, Face actors and Edge actors.</para>
    /// <para>The Structure for a connection:
    /// Connection consists of a connection-attribute at the assembly level assigned to the assembly UID attribute.
    /// Every actor has a component attributes. The attributes role is the role identify from the connection data. The value of the component
    /// attribute consist of the assembly UID attribute and the connection name. Faces and Edges are slightly different because the can not have attributes. Instead a
    /// fake component is inserted into the component tree. The attribute will appear on this Fake Components. To identify it as such the value of the attribute does
    /// not have an assembly UID attribute but the constant "Fake".</para>
    /// <para>It is possible to find all connections on an entity </para>
    /// </summary>
    public partial class ConnectionAttribute : IEquatable<ConnectionAttribute>
    {
        /// <summary>
        /// The type of the connection.
        /// </summary>
        public readonly string Type;

        /// <summary>
        /// The name of the connection.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The attribute assigned to the connection in the assembly
        /// </summary>
        public XmlAttribute attribute;

        /// <summary>
        /// The UID of the assembly that this connection belongs to.
        /// </summary>
        public string AssemblyUID { get; }

        /// <summary>
        /// Priority implies when a connection is build in the building process
        /// </summary>
        public int Priority { get; private set; } = -1;



        /// <summary>
        /// Keys are written as XML attribute names in the "data" element and must be valid XML
        /// names.
        /// </summary>
        public Dictionary<string, string> Data { get; set; }

        public Dictionary<string, Face> Faces { get; set; }

        public Dictionary<string, Edge> Edges { get; set; }

        public Dictionary<string, SketchSegment> SketchSegments { get; set; }

        public List<System.Xml.Linq.XElement> Boltings { get; set; }

        public bool Compromised { get; }

        /// <summary>
        /// A new reference is created from the attribute on every access.
        /// </summary>
        public PersistReference Reference => PersistReference.Create(attribute);


        /// <summary>
        /// Create a empty connection. It will only have an empty data section and a missing actor section.
        /// </summary>
        /// <param name="type">Type of the connection</param>
        /// <param name="name">Name of the connection, this must be an unique string as long as the assembly is the same (it will be used as a attribute name)</param>
        /// <param name="assemblyUID">The UID of the assembly in whose connections folder this connection is or will be located</param>
        /// <param name="priority">The priority for building</param>
        public ConnectionAttribute(string type, string name, string assemblyUID, int priority = -1)
        {
            this.Type = type;
            this.Name = name;
            this.AssemblyUID = assemblyUID;
            this.Priority = priority;
            // Stays null until WriteAttribute creates the attribute. Reference, AddToConnections,
            // RepairMissingReferences and ReplaceSingleComponentReference depend on it.
            attribute = null;

            this.Data = new Dictionary<string, string>();

            this.Components = new Dictionary<string, Component>();
            this.Faces = new Dictionary<string, Face>();
            this.Edges = new Dictionary<string, Edge>();
            this.Features = new Dictionary<string, Feature>();
            this.StandardParts = new Dictionary<string, Component>();
            this.SketchSegments = new Dictionary<string, SketchSegment>();

            Boltings = new List<System.Xml.Linq.XElement>();
        }

        /// <summary>
        /// Load the connection from an attribute in the assembly.
        /// </summary>
        /// <param name="attribute">the XmlAttribute to load the connection from</param>
        /// <param name="assemblyUID"></param>
        /// <exception cref="ArgumentException">Thrown when the connection could not be loaded</exception>
        public ConnectionAttribute(XmlAttribute attribute, string assemblyUID)
        {
            if (attribute.XmlTree.Name != "connection")
            {
                throw new ArgumentException("Attribute does not represent a connection");
            }

            this.attribute = attribute;
            this.Name = attribute.Name;
            // With a null UID the actors are resolved against the active assembly.
            this.AssemblyUID = assemblyUID ?? ActiveAssembly.GetOrCreateUid();

            var element = attribute.XmlTree;
            Boltings = new List<System.Xml.Linq.XElement>();
            Type = element.Element("type").Value;
            // A missing priority element reads as 0, not -1, so CreateXMLTree keeps it and does
            // not recalculate it.
            Priority = int.Parse(element.Element("priority")?.Value ?? "0");

            try
            {
                Data = XElementToDictionary(element.Element("data"), entry => entry);
                // An empty reference string gives the role a null value instead of failing.
                // RepairMissingReferences then looks for the entity through role attributes on the
                // components. A role that stays null is dropped on the next write, because
                // DictionaryToXElement skips null values.
                Components = XElementToDictionary(element.Element("components"), (string reference) => reference != string.Empty ? PersistReference.FromHexString(reference).GetObject<Component>(AssemblyUID) : null);
                Faces = XElementToDictionary(element.Element("faces"), (string reference) => reference != string.Empty ? PersistReference.FromHexString(reference).GetObject<Face>(AssemblyUID) : null);
                Edges = XElementToDictionary(element.Element("edges"), (string reference) => reference != string.Empty ? PersistReference.FromHexString(reference).GetObject<Edge>(AssemblyUID) : null);
                Features = XElementToDictionary(element.Element("features"), (string reference) => reference != string.Empty ? PersistReference.FromHexString(reference).GetObject<Feature>(AssemblyUID) : null);
                StandardParts = XElementToDictionary(element.Element("standardparts"), (string reference) => reference != string.Empty ? PersistReference.FromHexString(reference).GetObject<Component>(AssemblyUID) : null);
                SketchSegments = XElementToDictionary(element.Element("sketchsegments"), (string reference) => reference != string.Empty ? PersistReference.FromHexString(reference).GetObject<SketchSegment>(AssemblyUID) : null);


                // Descendants finds the first "Boltings" element at any depth, not only as a
                // direct child.
                var bolting = element.Descendants("Boltings").FirstOrDefault();
                if (bolting is not null)
                {
                    foreach (System.Xml.Linq.XElement overhead in bolting.Elements())
                    {
                        // The elements keep their parent here. When CreateXMLTree adds them to a
                        // new element, LINQ to XML clones them.
                        Boltings.Add(overhead);
                    }
                }
                RepairMissingReferences();
            }
            catch (Exception ex)
            {
                LogService.Warn($"Attribute {attribute.Name} has been compromised:\n{ex.Message}");
                // Set only by this constructor. A compromised connection is still returned and not
                // thrown, so callers must check this flag.
                Compromised = true;
                Faces ??= new Dictionary<string, Face>();
                Edges ??= new Dictionary<string, Edge>();
                Features ??= new Dictionary<string, Feature>();
            }

            // Null entries are roles that could not be resolved or repaired and are skipped.
            foreach (Face face in Faces.Values) { face?.MakeSafeEntity(); }
            foreach (Edge edge in Edges.Values) { edge?.MakeSafeEntity(); }
            foreach (Feature feature in Features.Values) { feature?.MakeSafeEntity(); }
        }

        /// <summary>
        /// Loads all connections of the assembly.
        /// </summary>
        /// <param name="assembly">The assembly to load the connections from</param>
        /// <returns>The loaded connections</returns>
        public static List<ConnectionAttribute> LoadFromAssembly(AssemblyDoc assembly)
        {
            var connectionFolder = assembly.GetFeatureByName("Connections")?.GetAsSpecificFeature<FeatureFolder>();

            if (connectionFolder is not null)
            {
                // Every feature in the folder must be an XmlAttribute whose tree is a
                // "connection". Otherwise the constructor throws ArgumentException and no list is
                // returned.
                return connectionFolder.GetFeatures().Select(feat => new ConnectionAttribute(feat.GetAsSpecificFeature<XmlAttribute>(), assembly.GetOrCreateUid())).ToList();
            }

            // No "Connections" folder means the assembly has no connections, so an empty list is
            // returned.
            return new List<ConnectionAttribute>();
        }

        /// <summary>
        /// Load a connection from an owner.
        /// </summary>
        /// <param name="owner">the owner of the connection</param>
        /// <returns>the loaded connection</returns>
        /// <exception cref="ArgumentNullException">Thrown when owner is null</exception>
        /// <exception cref="ArgumentException">Thrown when the assembly given by the owner could not be opened or the owner is not a connection</exception>
        public static ConnectionAttribute LoadOwner(Owner owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException(nameof(owner));
            }

            if (!AssemblyDoc.TryGetByUid(owner.AssemblyUid, out var assembly))
            {
                throw new ArgumentException("Could not load owning assembly", nameof(owner));
            }

            if (!XmlAttribute.TryReadAttributeFromAssembly(assembly, owner.Name, out var xml))
            {
                throw new ArgumentException("Could not load attribute", nameof(owner));
            }

            return new ConnectionAttribute(xml, owner.AssemblyUid);
        }

        /// <summary>
        /// Load a connection from the attribute in the assembly
        /// </summary>
        /// <param name="xmlAttribute">The xmlAttribute to load from</param>
        public ConnectionAttribute(XmlAttribute xmlAttribute) : this(xmlAttribute, ActiveAssembly.GetOrCreateUid())
        {

        }

        public static ConnectionAttribute CopyAttribute(ConnectionAttribute existingConnection, string assemblyUID)
        {
            if (!AssemblyDoc.TryGetByUid(assemblyUID, out var Assembly))
            {
                Assembly = ActiveAssembly;
            }
            // A fresh GUID in the name keeps the copy from clashing with existing attribute names.
            XmlAttribute newAttribute = XmlAttribute.CreateAttributeInAssembly(Assembly, $"{existingConnection.Type}_{Guid.NewGuid()}");
            // The copy gets the whole stored tree, including priority, type and actor references.
            // It resolves them against the target assembly's UID.
            newAttribute.XmlTree = existingConnection.attribute.XmlTree;

            return new ConnectionAttribute(newAttribute, Assembly.GetOrCreateUid());
        }

        /// <summary>
        /// Load a connection from an assembly and connection name. If the connection is not found, false is returned.
        /// </summary>
        /// <param name="assembly">The assembly where the connection attribute is located.</param>
        /// <param name="connectionName">The name of the connection.</param>
        /// <param name="connection">The loaded connection (if the connection could be loaded).</param>
        /// <returns>True, if the connection attribute has been loaded, otherwise false.</returns>
        public static bool TryGetConnection(AssemblyDoc assembly, string connectionName, out ConnectionAttribute connection)
        {
            connection = null;
            if (!XmlAttribute.TryReadAttributeFromAssembly(assembly, connectionName, out XmlAttribute attribute))
            {
                return false;
            }

            try
            {
                connection = new ConnectionAttribute(attribute, assembly.GetOrCreateUid());
            }
            catch
            {
                // Only loading errors that escape the constructor land here. A compromised
                // connection still returns true.
                connection = null;
                return false;
            }

            return true;
        }


        /// <summary>
        /// Write the connection into the assembly
        /// </summary>
        /// <param name="writeReferences">If true, references are written using AddToConnection()</param>
        public void WriteAttribute(bool writeReferences = true)
        {
            if (attribute == null)
            {
                if (!AssemblyDoc.TryGetByUid(AssemblyUID, out AssemblyDoc assembly))
                {
                    // A new attribute can only be created in an assembly that is found by UID.
                    throw new LoggedException("Error writing Attribute " + Name + ": Could not find assembly with UID " + AssemblyUID);
                }
                attribute = XmlAttribute.CreateAttributeInAssembly(assembly, Name);
            }

            // The whole tree is rebuilt from the dictionaries, so anything not held in them is
            // lost from the stored XML.
            attribute.XmlTree = CreateXMLTree();

            if (writeReferences)
            {
                WriteReferenceAttributes();
            }

        }

        internal void ReplaceSingleComponentReference(Component component, string role)
        {
            var xml = attribute.XmlTree;
            var componentReference = PersistReference.Create(component);
            // The role must already exist under "components". Only the stored XML changes, not the
            // Components dictionary or any back-reference.
            var attr = xml?.Element("components")?.Attribute(role);
            if (attr == null)
            {
                throw new LoggedException($"Attribute for component with role {role} does not exits in connection {Name}.");
            }
            attr.Value = componentReference.ToHexString();
            // Writing the tree back stores the changed reference in the attribute.
            attribute.XmlTree = xml;
        }

        /// <summary>
        /// Add this attribute to the connection folder.
        /// </summary>
        public void AddToConnections()
        {
            var doc = ActiveDoc;
            // The active document must be an assembly, otherwise the cast throws
            // InvalidCastException.
            var assembly = (AssemblyDoc)doc;
            var connectionFolder = assembly.GetFeatureByName("Connections");

            if (connectionFolder is null)
            {
                // The attribute feature must already exist, so WriteAttribute has to run first.
                // When the folder is missing, it is created around that feature.
                connectionFolder = doc.GetFeatureManager().CreateFolder("Connections", new Feature[] { assembly.GetFeatureByName(attribute.Name) });
            }
            else
            {
                doc.ReorderFeature(assembly.GetFeatureByName(attribute.Name), connectionFolder, swMoveLocation_e.swMoveToFolder);
            }
        }


        /// <summary>
        /// Create a data tree for this connection
        /// </summary>
        /// <returns>System.Xml.Linq.XElement with the data</returns>
        private System.Xml.Linq.XElement CreateXMLTree()
        {
            System.Xml.Linq.XElement data = DictionaryToXElement(Data, x => x, "data");
            System.Xml.Linq.XElement components = DictionaryToXElement(Components, PersistReferenceWrapper, "components");
            System.Xml.Linq.XElement features = DictionaryToXElement(Features, PersistReferenceWrapper, "features");
            System.Xml.Linq.XElement faces = DictionaryToXElement(Faces, PersistReferenceWrapper, "faces");
            System.Xml.Linq.XElement edges = DictionaryToXElement(Edges, PersistReferenceWrapper, "edges");
            System.Xml.Linq.XElement standardParts = DictionaryToXElement(StandardParts, PersistReferenceWrapper, "standardparts");
            System.Xml.Linq.XElement sketchSegments = DictionaryToXElement(SketchSegments, PersistReferenceWrapper, "sketchsegments");
            System.Xml.Linq.XElement boltings = new System.Xml.Linq.XElement("Boltings");
            foreach (var bolt in Boltings)
            {
                boltings.Add(bolt);
            }

            // The priority is calculated only while it is negative. Once stored, it stays fixed on
            // every later write.
            Priority = Priority < 0 ? CalculatePriority() : Priority;
            // Version 2.0 applies to the connection tree. Reference trees written on entities
            // carry version 1.0.
            return new System.Xml.Linq.XElement("connection", new System.Xml.Linq.XElement("version", "2.0"), new System.Xml.Linq.XElement("priority", Priority.ToString()), new System.Xml.Linq.XElement("type", Type), data, components, features, faces, edges, standardParts, sketchSegments, boltings);
        }

        /// <summary>
        /// Calculates the priority for the connection. It is one higher than the maximum priority level of the existing connections.
        /// </summary>
        /// <returns>Priority level</returns>
        private int CalculatePriority()
        {
            var priority = -1;
            foreach (var component in Components.Values)
            {
                var cra = new ConnectionReferenceAttribute(component);
                foreach (var reference in cra.References)
                {
                    if (AssemblyDoc.TryGetByUid(reference.AssemblyUid, out var assembly) &&
                        TryGetConnection(assembly, reference.ConnectionName, out var connection))
                    {
                        priority = Math.Max(connection.Priority, priority);
                    }
                }
            }
            // Example: if the components are referenced by connections with priorities 0 and 2,
            // the result is 3. With no referenced connections the result is 0.
            return priority + 1;
        }


        /// <summary>
        /// Creates a <see cref="XmlAttribute"/> containing a reference to this connection, if the connections faces, edges or features are missing!
        /// If none are missing, no references will be created.
        /// </summary>
        public void RepairMissingReferences()
        {
            // Requires attribute to be set. The loading constructor calls this before anything can
            // replace it.
            var xml = attribute.XmlTree;
            var repaired = false;

            var missingFeatures = Features.Where(pair => pair.Value == null).Select(pair => pair.Key).ToList();
            var missingFaces = Faces.Where(pair => pair.Value == null).Select(pair => pair.Key).ToList();
            var missingEdges = Edges.Where(pair => pair.Value == null).Select(pair => pair.Key).ToList();

            foreach (var feature in missingFeatures)
            {
                if (TryGetRoleAttribute(feature, out var attr))
                {
                    Features[feature] = attr.GetEntity<Feature>();
                    repaired = true;
                }
            }

            foreach (var face in missingFaces)
            {
                if (TryGetRoleAttribute(face, out var attr))
                {
                    Faces[face] = attr.GetEntity<Face>();
                    repaired = true;
                }
            }

            foreach (var edge in missingEdges)
            {
                if (TryGetRoleAttribute(edge, out var attr))
                {
                    Edges[edge] = attr.GetEntity<Edge>();
                }
            }

            if (repaired)
            {
                attribute.XmlTree = xml;
            }
        }

        private bool TryGetRoleAttribute(string role, out XmlAttribute attribute)
        {
            attribute = null;
            // Example: connection "Weld_1" with role "top" gives "Weld_1$top". Components are
            // searched in dictionary order, and the first match wins.
            string name = CreateAttributeName(role);

            foreach (var comp in Components.Values)
            {
                var comp_attr = comp?.GetFeatureByName(name);
                if (comp_attr != null)
                {
                    attribute = comp_attr.GetAsSpecificFeature<XmlAttribute>();
                    return true;
                }
            }
            return false;
        }

        private void WriteReferenceAttributes()
        {
            System.Xml.Linq.XElement CreateReferenceTree(string role)
            {
                // Each entity attribute names only the connection and the role. The owning
                // assembly is not stored.
                return new System.Xml.Linq.XElement("reference",
                    new System.Xml.Linq.XElement("data", // Data Block
                    new System.Xml.Linq.XElement("version", "1.0"),
                    new System.Xml.Linq.XElement("connection", Name),
                    new System.Xml.Linq.XElement("role", role)
                ));
            }

            foreach (var (role, component) in Components.Select(pair => (pair.Key, pair.Value)))
            {
                var attr = new ConnectionReferenceAttribute(component);
                if (!attr.References.Any(reference => reference.ConnectionName == Name && reference.Roles.Contains(role)))
                {
                    // The check above skips components that already list this connection with this
                    // role, so repeated writes add no duplicate back-references.
                    attr.AddConnection(this, role);
                }
            }

            // The key serves as both the attribute name part and the role, so both tuple parts
            // hold the same string.
            foreach (var (feature, (role, entity)) in Features.Where(pair => pair.Value != null).Select(pair => (pair.Key, (pair.Key, pair.Value))))
            {
                var component = Features[role].GetComponentOfEntity();
                // Entities on components that IsNewBentBeam accepts get no back-reference
                // attribute.
                if (component != null && BeamUtility.IsNewBentBeam(component))
                {
                    continue;
                }

                string attrName = CreateAttributeName(feature);
                // An entity without its own component falls back to the assembly's edit target
                // component. If both are null, this throws InvalidOperationException.
                var comp = entity.GetComponentOfEntity() ?? ActiveAssembly?.GetEditTargetComponent() ?? throw new InvalidOperationException("Could not create attribute: Owning component is null");

                // An existing role attribute is reused and overwritten, so writing again does not
                // create a second attribute with the same name.
                var attr = XmlAttribute.ReadAttributeFromComponent(comp, attrName)
                    ?? XmlAttribute.CreateAttributeOnFeature(entity, attrName);
                attr.XmlTree = CreateReferenceTree(role);
            }

            foreach (var (face, (role, entity)) in Faces.Where(pair => pair.Value != null).Select(pair => (pair.Key, (pair.Key, pair.Value))))
            {
                var component = Faces[role].GetComponentOfEntity();
                if (component != null && BeamUtility.IsNewBentBeam(component))
                {
                    continue;
                }

                string attrName = CreateAttributeName(role);

                var attr = XmlAttribute.ReadAttributeFromComponent(entity.GetComponentOfEntity(), attrName)
                    ?? XmlAttribute.CreateAttributeOnFace(entity, attrName);
                attr.XmlTree = CreateReferenceTree(role);
            }

            foreach (var (edge, (role, entity)) in Edges.Where(pair => pair.Value != null).Select(pair => (pair.Key, (pair.Key, pair.Value))))
            {
                var component = Edges[role].GetComponentOfEntity();
                if (component != null && BeamUtility.IsNewBentBeam(component))
                {
                    continue;
                }

                string attrName = CreateAttributeName(role);
                var attr = XmlAttribute.ReadAttributeFromComponent(entity.GetComponentOfEntity(), attrName)
                    ?? XmlAttribute.CreateAttributeOnEdge(entity, attrName);
                attr.XmlTree = CreateReferenceTree(role);
            }
        }

        public void ClearReferenceAttributes(bool onlyEntityAttributes = false)
        {
            var doc = ActiveDoc;

            // Only components whose model document is available have their back-references
            // cleared.
            var actives = Components.Where(pair => pair.Value != null).Where(pair => pair.Value.GetModelDoc() != null).Select(pair => new ConnectionReferenceAttribute(pair.Value)).Distinct().ToList();

            var attributes = new List<XmlAttribute>();

            // Add all Entity attributes
            var Features_keys = Features.Keys;
            var Faces_keys = Faces.Keys;
            var Edges_keys = Edges.Keys;
            List<string> entityRoles = Features_keys.Concat(Faces_keys).Concat(Edges_keys).ToList();
            foreach (var role in entityRoles)
            {
                // This is the same name format as CreateAttributeName: connection name, "$", role.
                string searchName = $"{Name}${role}";

                attributes.AddRange(Components.Values.Select(comp => XmlAttribute.ReadAttributeFromComponent(comp, searchName)).Where(attr => attr != null).Distinct(new XmlAttribute.ReferenceComparer()));
            }

            foreach (var reference in actives)
            {
                // Back-references on the components are removed before the entity attributes are
                // selected and deleted.
                reference.RemoveConnection(Name);
            }

            var selData = SelectionManager.CreateSelectData(512);
            SelectionManager.ClearSelection();
            // Because of the && in the aggregate, Select is not called again after the first
            // failure. Nothing is deleted unless every attribute was selected.
            if (attributes.Aggregate(true, (acc, next) => acc && next.Select(true, selData)))
            {
                doc.DeleteSelection(true, true);
            }
        }

        private System.Xml.Linq.XElement DictionaryToXElement<T>(Dictionary<string, T> dictionary, Func<T, string> converter, string elementName)
        {
            // Entries with null values are left out, and each key becomes an XML attribute name. A
            // key that is not a valid XML name makes the XAttribute constructor throw.
            var attributes = dictionary.Where(pair => pair.Value != null).Select(pair => new System.Xml.Linq.XAttribute(pair.Key, converter(pair.Value)));
            return new System.Xml.Linq.XElement(elementName, attributes);
        }

        private Dictionary<string, T> XElementToDictionary<T>(System.Xml.Linq.XElement element, Func<string, T> converter)
        {
            if (element == null)
            {
                return new Dictionary<string, T>();
            }
            // XML does not allow duplicate attribute names on one element, so ToDictionary cannot
            // meet a duplicate key here.
            return element.Attributes().ToDictionary(attr => attr.Name.ToString(), attr => converter(attr.Value));
        }

        private string CreateAttributeName(string role)
        {
            return $"{Name}${role}";
        }

        public bool Equals(ConnectionAttribute other)
        {
            if (other is null)
                return false;

            // Identity is name plus assembly UID, ignoring case. Type, priority and actors are not
            // compared.
            return Name.Equals(other.Name, StringComparison.OrdinalIgnoreCase)
                && AssemblyUID.Equals(other.AssemblyUID, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj) => Equals(obj as ConnectionAttribute);

        public override int GetHashCode()
        {
            unchecked
            {
                // Lowercasing both parts makes names that differ only in case hash alike, in line
                // with the case-insensitive Equals. The unchecked block lets the multiplication
                // wrap around.
                return (16777619 * 524287 + Name.ToLowerInvariant().GetHashCode()) * 524287 + AssemblyUID.ToLowerInvariant().GetHashCode();
            }
        }

        internal static string PersistReferenceWrapper(IWrapper wrapper) => PersistReference.Create(wrapper).ToHexString();
    }
}
