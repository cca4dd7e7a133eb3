using Zenledex.Core;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Wrapper;

using System;
using System.Xml.Linq;

namespace Zenledex.Part.BamfPart
{
	public class PartAttribute
	{
		public const string XmlPartKey = "part";
		public const string XmlVersionKey = "version";
		public const string AttributeVersion = "2.0";

		public const string XmlDataKey = "data";
		public const string XmlPartUidKey = "partid";
		public const string XmlTypeKey = "type";
		public const string XmlAssemblyUidKey = "assemUID";
		public const string AttributeName = "KlPart";

		private string type;

		public string Type
		{
			get => type;
			set => type = value ?? throw new ArgumentNullException(nameof(value));
		}

		public string PartUid { get; private set; }
		public string AssemblyUid { get; set; }

		public PartAttribute(string type)
		{
			// Reports the XML key rather than the parameter name in the exception.
			this.type = type ?? throw new ArgumentNullException(XmlTypeKey);
			GeneratePartUid();
		}

		public PartAttribute(Component component)
		{
			if (component is null)
			{
				throw new ArgumentNullException(nameof(component));
			}

			XmlAttribute attribute = component.GetFeatureByName(AttributeName)
				?.GetAsSpecificFeature<XmlAttribute>();

			if (attribute is null)
			{
				throw new ArgumentException("The component has no part attribute.");
			}

			// Missing data element, partid or type attribute throws NullReferenceException; only
			// assemUID may be absent.
			XElement data = attribute.XmlTree.Element(XmlDataKey);

			//The partUid is required for all parts because it is used to identify them efficiently.
			PartUid = data.Attribute(XmlPartUidKey).Value;

			//The type is required for all parts, it is the main difference between them.
			type = data.Attribute(XmlTypeKey).Value;

			//The assemblyUid seems to be missing for some parts in SW23.
			//It will get written correctly when the part (or a new part) is added to an assembly.
			AssemblyUid = data.Attribute(XmlAssemblyUidKey)?.Value;
		}

		public void GeneratePartUid()
		{
			PartUid = Guid.NewGuid().ToString();
		}

		public void WriteAttribute(Component component)
		{
			if (component is null)
			{
				throw new ArgumentNullException(nameof(component));
			}

			// A missing assembly uid is taken from the active assembly, which is then assumed to
			// be an AssemblyDoc.
			if (AssemblyUid is null)
			{
				AssemblyDoc doc = (AssemblyDoc) Solidworks.ActiveDoc;
				AssemblyUid = doc.GetOrCreateUid();
			}

			XElement part = new XElement(XmlPartKey,
				new XElement(XmlVersionKey, AttributeVersion)
			);

			XElement data = new XElement(XmlDataKey,
				new XAttribute(XmlPartUidKey, PartUid),
				new XAttribute(XmlTypeKey, type),
				new XAttribute(XmlAssemblyUidKey, AssemblyUid)
			);

			part.Add(data);

			// An existing attribute is reused and fully overwritten, so the write never leaves two
			// part attributes.
			XmlAttribute attribute = component.GetFeatureByName(AttributeName)
				?.GetAsSpecificFeature<XmlAttribute>();

			if (attribute is null)
			{
				attribute = XmlAttribute.CreateAttributeOnComponent(component, AttributeName);
			}

			attribute.XmlTree = part;
		}
	}
}
