using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Zenledex.Core;
using Zenledex.Core.ModelObjects;

namespace Zenledex.Alu
{
    /// <summary>
    /// The record of one connection, kept as an attribute in the "Connections" folder of its
    /// assembly: its type, data entries and persistent references to the components, features
    /// and faces it consists of.
    /// </summary>
    public class ConnectionAttribute
    {
        internal const string FolderName = "Connections";
        private const string ComponentKey = "component";
        private const string StandardPartKey = "standardpart";
        private const string FeatureKey = "feature";
        private const string FaceKey = "face";
        private const string DataKey = "data";

        /// <summary>
        /// Name prefix per connection type; new attributes are named prefix plus the first free number.
        /// </summary>
        private static readonly Dictionary<string, string> Prefixes = new Dictionary<string, string>
        {
            ["ButtCut"] = "BC", ["FaceCut"] = "FC", ["TConnection"] = "TC", ["Foot"] = "FT",
        };

        /// <summary>
        /// Cuts change beam ends, so they are updated before the joints placed at those ends.
        /// </summary>
        private static readonly Dictionary<string, int> Priorities = new Dictionary<string, int>
        {
            ["ButtCut"] = 0, ["FaceCut"] = 0, ["TConnection"] = 1, ["Foot"] = 1,
        };

        private readonly AluAssembly assembly;
        private readonly XElement xml;
        private IAttribute? attribute;

        /// <summary>
        /// A new, not yet written connection of the given type.
        /// </summary>
        public ConnectionAttribute(string type, AluAssembly assembly)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            this.assembly = assembly ?? throw new ArgumentNullException(nameof(assembly));
            xml = new XElement("connection", new XAttribute("type", type));
        }

        /// <summary>
        /// Reads a written connection.
        /// </summary>
        /// <exception cref="InvalidAttributeException">The content is no connection record.</exception>
        public ConnectionAttribute(IAttribute attribute, AluAssembly assembly)
        {
            this.attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            this.assembly = assembly ?? throw new ArgumentNullException(nameof(assembly));
            try
            {
                xml = XElement.Parse(attribute.GetContent());
            }
            catch (XmlException e)
            {
                throw new InvalidAttributeException(e);
            }
            if (xml.Attribute("type") == null) throw new InvalidAttributeException(InternalStrings.InvalidAttribute);
        }

        /// <summary>
        /// Null until the attribute is written.
        /// </summary>
        public string? GetName() => attribute?.GetName();

        public string GetConnectionType() => xml.Attribute("type").Value;

        public int GetPriority() => Priorities.TryGetValue(GetConnectionType(), out int priority) ? priority : int.MaxValue;

        public string? GetDataEntry(string key) => Get(DataKey, key);
        public void SetDataEntry(string key, string value) => Set(DataKey, key, value);

        public IComponent? GetComponent(string key) => (IComponent?)Restore(ComponentKey, key);
        public void SetComponent(string key, IComponent component) => Set(ComponentKey, key, component.GetPersistRef());

        public IComponent? GetStandardPart(string key) => (IComponent?)Restore(StandardPartKey, key);
        public void SetStandardPart(string key, IComponent component) => Set(StandardPartKey, key, component.GetPersistRef());
        public IEnumerable<string> GetStandardPartKeys() => Keys(StandardPartKey);

        public IFeature? GetFeature(string key) => (IFeature?)Restore(FeatureKey, key);
        public void SetFeature(string key, IFeature feature) => Set(FeatureKey, key, feature.GetPersistRef());
        public IEnumerable<string> GetFeatureKeys() => Keys(FeatureKey);

        public IFace? GetFace(string key) => (IFace?)Restore(FaceKey, key);
        public void SetFace(string key, IFace face) => Set(FaceKey, key, face.GetPersistRef());

        /// <summary>
        /// Writes the record. The first write names the attribute, puts it into the "Connections"
        /// folder and adds a reference to this connection to every component set.
        /// </summary>
        public void Write()
        {
            IAssemblyModel model = assembly.AssemblyModel;
            if (attribute == null)
            {
                string prefix = Prefixes.TryGetValue(GetConnectionType(), out string p) ? p : "C";
                string name = Enumerable.Range(1, int.MaxValue - 1).Select(i => prefix + i).First(n => model.GetAttributeByName(n) == null);
                attribute = model.AddAttribute(name);
                if (model.GetFeatureByName(FolderName) is IFolder folder)
                    model.MoveToFolder(folder, attribute);
                else
                    model.AddFolder(FolderName, new HashSet<IAttribute> { attribute });
            }
            attribute.SetContent(xml.ToString(SaveOptions.DisableFormatting));

            Guid uid = assembly.GetOrCreateUid();
            foreach (string key in Keys(ComponentKey))
            {
                IComponent? component = GetComponent(key);
                if (component == null) continue;
                var refs = new ConnectionRefAttribute(component);
                refs.AddConnectionRef(attribute.GetName(), uid, key);
                refs.Write(component);
            }
        }

        public void Delete()
        {
            attribute?.Delete();
            attribute = null;
        }

        private IEnumerable<string> Keys(string kind) => xml.Elements(kind).Select(e => (string)e.Attribute("key")).ToArray();

        private string? Get(string kind, string key) =>
            xml.Elements(kind).FirstOrDefault(e => (string)e.Attribute("key") == key)?.Value;

        private void Set(string kind, string key, string value)
        {
            xml.Elements(kind).Where(e => (string)e.Attribute("key") == key).Remove();
            xml.Add(new XElement(kind, new XAttribute("key", key), value));
        }

        /// <summary>
        /// Null when the key is not set; PersistRefException when the object is gone.
        /// </summary>
        private IModelObject? Restore(string kind, string key)
        {
            string? persistRef = Get(kind, key);
            return persistRef == null ? null : assembly.AssemblyModel.RestorePersistRef(persistRef);
        }
    }
}
