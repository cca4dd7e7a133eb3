using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Wrapper;

using System.Xml.Linq;
using System;

namespace Zenledex.Part.Beams.Bent.New
{
	/// <summary>
	/// XmlAttribute which holds the information for bent beams
	/// </summary>
	public class NewBentBeamAttribute
	{
		/// <summary>
		/// Element and attribute names of the stored XML tree; changing them makes attributes
		/// already saved on beams unreadable.
		/// </summary>
		public static class XmlData
		{
			public const string RootElementName = "BentBeam";

			public const string DataElementName = "Data";
			public const string ReferencesElementName = "References";

			public const string CurveAttributeName = "Curve";
		}


		/// <summary>
		/// The name of the attribute feature on the beam component
		/// </summary>
		public const string AttributeName = "NewBentBeamAttribute";

		/// <summary>
		/// The <see cref="Wrapper.XmlAttribute"/> corresponding to this instance
		/// </summary>
		private readonly XmlAttribute attribute = null;



		/// <summary>
		/// The <see cref="Bent.New.ConstructionPath"/> this beam is built upon
		/// </summary>
		internal ConstructionPath ConstructionPath { get; private set; }

		/// <summary>
		/// The <see cref="Part.Beams.Allarel.BeamIdentifier"/> of the beam
		/// </summary>
		internal Beams.Allarel.BeamIdentifier Identifier { get; private set; }

		/// <summary>
		/// The <see cref="BentBeamOffsets"/> of the beam
		/// </summary>
		internal BentBeamOffsets Offsets { get; private set; }



		/// <summary>
		/// The current version of this XmlAttribute
		/// </summary>
		public static readonly Version CurrentVersion = new Version(1, 0);



		/// <summary>
		/// Creates a new <see cref="NewBentBeamAttribute"/>, see sub functions for more implications
		/// </summary>
		/// <param name="beamComponent">The beam that is built with this information</param>
		/// <param name="path">The <see cref="Bent.New.ConstructionPath"/> the beam is built upon</param>
		/// <param name="identifier">The <see cref="Beams.Allarel.BeamIdentifier"/> as required for the sspBentBeam component</param>
		/// <param name="offsets">The <see cref="BentBeamOffsets"/> that effect the translation of the beam</param>
		internal NewBentBeamAttribute(Component beamComponent,
			ConstructionPath path,
			Beams.Allarel.BeamIdentifier identifier,
			BentBeamOffsets offsets)
		{
			if (beamComponent is null)
			{
				throw new ArgumentNullException(nameof(beamComponent));
			}

			this.ConstructionPath = path ?? throw new ArgumentNullException(nameof(path));
			Identifier = identifier ?? throw new ArgumentNullException(nameof(identifier));
			Offsets = offsets ?? throw new ArgumentNullException(nameof(offsets));

			// The attribute feature is created before the tree is built, so a failing XML build
			// still leaves an empty attribute on the component.
			attribute = XmlAttribute.CreateAttributeOnComponent(beamComponent, AttributeName);
			// Setting XmlTree writes the whole tree, so every save replaces the previous contents
			// rather than merging.
			attribute.XmlTree = CreateXMLTree();
		}

		/// <summary>
		/// Changes the dimensions of the <see cref="NewBentBeamAttribute"/>
		/// </summary>
		/// <param name="newOffsets">The new offsets of the beam</param>
		/// <param name="newIdentifier">The possible new identifier of the beam</param>
		internal void ChangeDimensions(BentBeamOffsets newOffsets,
			Allarel.BeamIdentifier newIdentifier)
		{
			// Both values are assigned before the tree is rebuilt; if the identifier is null the
			// new offsets are already kept in memory but never written.
			Offsets = newOffsets ?? throw new ArgumentNullException(nameof(newOffsets));
			Identifier = newIdentifier ?? throw new ArgumentNullException(nameof(newIdentifier));

			// The construction path is not changed here, so the rewritten tree keeps the path
			// given at creation or read from the attribute.
			attribute.XmlTree = CreateXMLTree();
		}

		/// <summary>
		/// Uses the given <see cref="Component"/> to discover if it has a <see cref="NewBentBeamAttribute"/>,
		/// if so, try to read the <see cref="NewBentBeamAttribute"/> and set the locally available information to their
		/// according values
		/// </summary>
		/// <param name="beamComponent">The <see cref="Core.Wrapper.Component"/> to be checked for a
		/// <see cref="NewBentBeamAttribute"/></param>
		/// <exception cref="ArgumentNullException">Thrown, when the given <see cref="Component"/> is null</exception>
		/// <exception cref="ArithmeticException">Thrown, when the current <see cref="Component"/> doesn't have a
		/// <see cref="NewBentBeamAttribute"/></exception>
		/// <exception cref="InvalidOperationException">Thrown, when something is wrong with
		/// reading the possible <see cref="NewBentBeamAttribute"/></exception>
		internal NewBentBeamAttribute(Component beamComponent)
		{
			if (beamComponent is null)
			{
				throw new ArgumentNullException(nameof(beamComponent));
			}

			// The attribute is found by feature name only, so any feature named like AttributeName
			// is taken as a bent beam attribute.
			Core.Wrapper.Entities.Feature feature = beamComponent.GetFeatureByName(AttributeName);
			if (feature is null)
			{
				throw new ArithmeticException("Component is not a Bent Beam: " + beamComponent.ShortName);
			}

			attribute = feature.GetAsSpecificFeature<XmlAttribute>();

			// The result of ReadXMLTree is ignored; a malformed tree leaves some or all properties
			// null without throwing.
			ReadXMLTree();
		}

		/// <summary>
		/// Creates a <see cref="XElement"/> hierarchy
		/// </summary>
		private XElement CreateXMLTree()
		{
			XElement root = new XElement(XmlData.RootElementName);

			XElement data = new XElement(XmlData.DataElementName);
			// Data holds the identifier and offsets while References holds the path; ReadXMLTree
			// looks for exactly this layout.
			data.Add(Identifier.ToXElement());
			data.Add(Offsets.ToXmlElement());

			XElement references = new XElement(XmlData.ReferencesElementName);
			references.Add(ConstructionPath.ToXElement());

			root.Add(data);
			root.Add(references);

			return root;
		}

		/// <summary>
		/// Reads the local <see cref="XmlAttribute"/> and tries to set local variables to their according values
		/// </summary>
		/// <returns>True, if all reads went through correctly, else false</returns>
		private bool ReadXMLTree()
		{
			XElement root = attribute.XmlTree;

			// A wrong root name stops the read before any property is set.
			if (root.Name != XmlData.RootElementName)
			{
				return false;
			}

			XElement data = root.Element(XmlData.DataElementName);
			XElement references = root.Element(XmlData.ReferencesElementName);

			if (data is null || references is null)
			{
				return false;
			}

			try
			{
				// Properties are assigned one by one, so an early return leaves earlier ones set
				// from the tree and later ones null.
				Identifier = new Beams.Allarel.BeamIdentifier(data.Element("BeamIdentifier"));

				if (!BentBeamOffsets.TryParse(data.Element("BeamOffsets"), out BentBeamOffsets offsets))
				{
					return false;
				}
				Offsets = offsets;

				if (!Bent.New.ConstructionPath.TryParse(references.Element("ConstructionPath"), out ConstructionPath path))
				{
					return false;
				}
				this.ConstructionPath = path;
			}
			catch (Exception ex)
			{
				LogService.Warn(ex.Message, nameof(ReadXMLTree));
				return false;
			}

			// Offsets is not checked here because a failed TryParse has already returned false.
			return Identifier is not null
				&& this.ConstructionPath is not null;
		}
	}
}
