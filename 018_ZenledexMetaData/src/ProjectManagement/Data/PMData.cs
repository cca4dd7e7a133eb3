using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zenledex.Core.Wrapper;

namespace Zenledex.MetaData.ProjectManagement.Data
{
    /// <summary>
    /// The project data of an assembly: order number, author, customer, default folders and further key/value data.
    /// </summary>
    public class PMData
    {
        public string OrderNumber { get; set; }
        public PartyData Author { get; set; }
        public PartyData Customer { get; set; }
        /// <summary>
        /// Folder name to path.
        /// </summary>
        public Dictionary<string, string> Folders { get; set; }
        public Dictionary<string, string> CustomData { get; set; }

        public PMData() : this("", new PartyData(), new PartyData(), new Dictionary<string, string>(), new Dictionary<string, string>())
        {
        }

        public PMData(string orderNumber, PartyData author, PartyData customer, Dictionary<string, string> folders, Dictionary<string, string> customData)
        {
            OrderNumber = orderNumber ?? "";
            Author = author ?? new PartyData();
            Customer = customer ?? new PartyData();
            Folders = folders ?? new Dictionary<string, string>();
            CustomData = customData ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// Reads a tree written by <see cref="CreateXMLTree"/>.
        /// </summary>
        public PMData(XElement tree) : this(tree.Element("OrderNumber")?.Value, new PartyData(tree.Element("Author")), new PartyData(tree.Element("Customer")),
            ReadEntries(tree.Element("Folders")), ReadEntries(tree.Element("CustomData")))
        {
        }

        public XElement CreateXMLTree() => new XElement("PMData",
            new XElement("OrderNumber", OrderNumber ?? ""),
            Author.ToXElement("Author"),
            Customer.ToXElement("Customer"),
            WriteEntries("Folders", Folders),
            WriteEntries("CustomData", CustomData));

        /// <summary>
        /// Writes the data as custom properties of the assembly document: "OrderNumber", the party values as
        /// "Author…"/"Customer…" (e.g. "AuthorName"), and each custom entry under its key.
        /// </summary>
        public void SaveAsMetadata(AssemblyDoc assembly)
        {
            CustomPropertyManager manager = ((ModelDoc)assembly).GetCustomPropertyManager("");
            manager.AddStringProperty("OrderNumber", OrderNumber);
            foreach (var element in Author.ToXElement("Author").Elements().Concat(Customer.ToXElement("Customer").Elements()))
                manager.AddStringProperty(element.Parent.Name.LocalName + element.Name.LocalName, element.Value);
            foreach (var pair in CustomData)
                manager.AddStringProperty(pair.Key, pair.Value);
        }

        private static Dictionary<string, string> ReadEntries(XElement element) =>
            element?.Elements("Entry").ToDictionary(e => (string)e.Attribute("Key"), e => e.Value) ?? new Dictionary<string, string>();

        private static XElement WriteEntries(string name, Dictionary<string, string> entries) =>
            new XElement(name, entries.Select(pair => new XElement("Entry", new XAttribute("Key", pair.Key), pair.Value ?? "")));
    }
}
