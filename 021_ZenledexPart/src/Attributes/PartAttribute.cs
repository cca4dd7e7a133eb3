/*
 * Reads and writes part metadata kept as an XML tree in a component's XmlAttribute named by Name:
 * part ID, type, assembly UID and an optional owner. Constructors either build a new tree with a
 * fresh GUID and attach a new attribute, or load an existing attribute's tree into the properties.
 * Every change edits the cached xmlTree and then assigns it back through attribute.XmlTree.
 */
using System;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;

using _Feature = Zenledex.Core.Wrapper.Entities.Feature;
using System.Xml.Linq;

namespace Zenledex.Part.Attributes
{
	public class PartAttribute
	{
		public const string Name = "KlPart";

		private readonly XmlAttribute attribute;
		/// <summary>
		/// Cached tree; edits to it reach the component only after assignment to attribute.XmlTree.
		/// </summary>
		private XElement xmlTree;

		/// <summary>
		/// Part ID as Guid string
		/// </summary>
		public string PartID { get; private set; }

		/// <summary>
		/// Part type
		/// </summary>
		public string Type { get; private set; }

		/// <summary>
		/// Assembly UID
		/// </summary>
		public string AssemblyUID { get; private set; }

		/// <summary>
		/// Owner name
		/// </summary>
		public string OwnerName { get; private set; }

		/// <summary>
		/// Owner type
		/// </summary>
		public string OwnerType { get; private set; }

		/// <summary>
		/// Assembly name of Owner
		/// </summary>
		public string OwnerAssembly { get; private set; }

		public PartAttribute(Component component, string type, string assemblyUID)
		{
			xmlTree = CreateXmlTree(type, assemblyUID);
			attribute = XmlAttribute.CreateAttributeOnComponent(component, Name);
			attribute.XmlTree = xmlTree;
			// The GUID is generated inside CreateXmlTree, so it is read back from the tree.
			PartID = xmlTree.Element("data").Attribute("partid").Value;
			Type = type;
			AssemblyUID = assemblyUID;
		}

		public PartAttribute(XmlAttribute attribute)
		{
			this.attribute = attribute;
			Initialize();
		}

		public PartAttribute(Component part)
		{
			// A component without a feature named Name is rejected with ArgumentException.
			_Feature feature = part.GetFeatureByName(Name);
			if (feature is null)
				throw new ArgumentException("Component is not a valid part", "part");

			attribute = feature.GetAsSpecificFeature<XmlAttribute>();
			Initialize();
		}

		private void Initialize()
		{
			xmlTree = attribute.XmlTree;

			XElement data = xmlTree.Element("data");
			// A missing partid gives a null PartID, while a missing type or assemUID throws
			// NullReferenceException.
			PartID = data.Attribute("partid")?.Value;
			Type = data.Attribute("type").Value;
			AssemblyUID = data.Attribute("assemUID").Value;

			XElement owner = xmlTree.Element("owner");
			// The owner element is optional; without it the Owner properties stay null.
			if(owner != null)
			{
				OwnerName = owner.Attribute("name").Value;
				OwnerType = owner.Attribute("type").Value;
				OwnerAssembly = owner.Attribute("assembly").Value;
			}
		}

		private static XElement CreateXmlTree(string type, string assemblyUID)
		{
			string partId = Guid.NewGuid().ToString();

			return new XElement("part",
				new XElement("version", "2.0"),
				new XElement("data",
					new XAttribute("partid", partId),
					new XAttribute("type", type),
					new XAttribute("assemUID", assemblyUID)));
		}

		/// <summary>
		/// Replaces the ID in both the tree and PartID, leaving type, UID and owner unchanged.
		/// </summary>
		public static void GenerateNewPartId(PartAttribute partAttribute)
		{
			string partId = Guid.NewGuid().ToString();
			partAttribute.xmlTree.Element("data").SetAttributeValue("partid", partId);
			partAttribute.attribute.XmlTree = partAttribute.xmlTree;
			partAttribute.PartID = partId;
		}

		public static void ChangePartId(Component component)
		{
			PartAttribute partAttribute = new PartAttribute(component);
			GenerateNewPartId(partAttribute);
		}

		public void SetOwner(string name, string type, string assembly)
		{
			// A null argument throws before the tree is edited, but owner properties assigned
			// earlier keep their new values.
			OwnerName = name ?? throw new ArgumentNullException(nameof(name));
			OwnerType = type ?? throw new ArgumentNullException(nameof(type));
			OwnerAssembly = assembly ?? throw new ArgumentNullException(nameof(assembly));
			XElement version = xmlTree.Element("version");
			if (version.Value != "2.0")
				version.SetValue("2.0");

			XElement owner = new XElement("owner",
				new XAttribute("name", name),
				new XAttribute("type", type),
				new XAttribute("assembly", assembly));
			// Removing any earlier owner first keeps a single owner element.
			xmlTree.Element("owner")?.Remove();
			xmlTree.Add(owner);
			attribute.XmlTree = xmlTree;
		}
	}
}
