/*
 * Stores a beam's profile, construction line and offsets as key/value data in an XML attribute
 * feature named "KlBeam" on a component, and reads them back. One constructor adds the attribute
 * to a new component and writes the full tree at once. The other reads an existing tree, accepts
 * only CurrentVersion, and rebuilds Identifier, Offsets and ConstructionLine; it accepts both
 * whole-vector offset keys and separate per-axis offset keys. SetIdentifier and SetOffsets change
 * memory only, so WriteXmlTree must follow to persist them, while ChangeConstructionLine writes
 * its entry at once. A line or face that cannot be loaded can be recorded in the two public flags
 * instead of failing the read.
 */
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Part.Attributes;
using Zenledex.Part.Geometry;
using Zenledex.Types.Beams;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Zenledex.Part.Beams.Allarel
{
	public class BeamAttribute
	{
		#region Properties

		public IConstructionLine ConstructionLine { get; private set; }

		public BeamIdentifier Identifier { get; private set; }

		public BeamOffsets Offsets { get; private set; }


		#endregion

		/// <summary>
		/// Most key names of the XML tree; the reading constructor and CreateXmlTree both use them,
		/// so the two stay in step.
		/// </summary>
		public static class Lookup
		{
			public const string RootStr = "profile";
			public const string RegionStr = "Region";
			public const string TypeStr = "Type";
			public const string SeriesStr = "Series";
			public const string SizeStr = "Size";
			public const string ParallelStr = "Parallel";
			public const string StartOffsetStr = "StartOffset";
			public const string EndOffsetStr = "EndOffset";
			public const string AngleStr = "Angle";
			public const string FlipStr = "Flip";
			public const string OptionalFaceStr = "OptionalFace";

			public const string RightDir = "RightDirection";
			public const string TopDir = "TopDirection";
			public const string FrontDir = "FrontDirection";

		}

		/// <summary>
		/// Written into every new tree and the only version the reading constructor accepts; any
		/// other stored version throws ArgumentException.
		/// </summary>
		public static readonly Version CurrentVersion = new Version(0, 3);

		/// <summary>
		/// The attribute feature on the component; every write replaces its whole XmlTree rather
		/// than editing it in place.
		/// </summary>
		private readonly XmlAttribute attribute;
		/// <summary>
		/// Set only by the reading constructor, when loading the stored line threw and
		/// ignoreMissingConstructionLine was true; ConstructionLine is then null.
		/// </summary>
		public bool ConstructionLineLoadingFailed = false;
		/// <summary>
		/// Set when an OptionalFace entry exists but parsing or resolving it threw;
		/// Offsets.UpOrientation is then left unset and construction still succeeds.
		/// </summary>
		public bool OrientationFailed = false;
		#region Constructors

		public BeamAttribute(Component Beam, IConstructionLine line, BeamIdentifier identifier, BeamOffsets offsets)
		{
			if (Beam == null)
			{
				throw new ArgumentNullException(nameof(Beam));
			}
			this.ConstructionLine = line ?? throw new System.ArgumentNullException(nameof(line));
			this.Identifier = identifier ?? throw new ArgumentNullException(nameof(identifier));
			this.Offsets = offsets ?? throw new ArgumentNullException(nameof(offsets));

			// The three properties must already be assigned here, because CreateXmlTree reads all
			// of them.
			attribute = XmlAttribute.CreateAttributeOnComponent(Beam, "KlBeam", null);
			attribute.XmlTree = CreateXmlTree();
		}

		public BeamAttribute(Component component, bool ignoreMissingConstructionLine = false)
		{
			if (component == null)
			{
				throw new ArgumentNullException(nameof(component));
			}
			Feature attrFeat = component.GetFeatureByName("KlBeam");
			if (attrFeat == null)
			{
				throw new ArgumentException($"Component is not a KlBeam {component.Name}");
			}
			attribute = attrFeat.GetAsSpecificFeature<XmlAttribute>();
			XmlTree data = new XmlTree(attribute.XmlTree);

			if (data.Version != CurrentVersion)
			{
				throw new ArgumentException("Component has the wrong attribute version!");
			}

			Dictionary<string, string> properties = data.GetDataAsDictionary();

			// The line entry is optional: when it is absent, ConstructionLine stays null without
			// setting ConstructionLineLoadingFailed.
			if (properties.TryGetValue("SystemAxisRef", out var constructionLineDataStr))
			{
				// The owning assembly UID comes from the component's part attribute and is handed
				// to the line loader.
				string assemblyUid = new PartAttribute(component)?.AssemblyUID;
				try
				{
					ConstructionLine = LineFunctions.LoadLine(constructionLineDataStr, assemblyUid, true);
				}
				catch (Exception ex)
				{
					if (ignoreMissingConstructionLine)
					{
						ConstructionLine = null;
						ConstructionLineLoadingFailed = true;
					}
					else
					{
						throw ex;
					}
				}
			}


			// These four keys are required; a missing one throws KeyNotFoundException from the
			// dictionary indexer.
			Identifier = new BeamIdentifier(properties[Lookup.RegionStr], properties[Lookup.TypeStr], properties[Lookup.SeriesStr], properties[Lookup.SizeStr]);

			// The stored text must parse as a ParallelOffset value, or the read fails with
			// ArgumentException.
			if (!Enum.TryParse(properties[Lookup.ParallelStr], out ParallelOffset parallel))
			{
				throw new ArgumentException($"{properties[Lookup.ParallelStr]} could not be converted to ParallelOffset");
			}
			(Vector rightDir, Vector topDir, Vector frontDir) directions;
			// Only RightDirection is checked; when it is present, TopDirection and FrontDirection
			// must be present too. Trees without it fall back to the unit X, Y and Z axes.
			if (properties.ContainsKey(Lookup.RightDir))
			{
				directions = (Vector.Parse(properties[Lookup.RightDir]), Vector.Parse(properties[Lookup.TopDir]), Vector.Parse(properties[Lookup.FrontDir]));
			}
			else
			{
				directions = (Vector.UnitX, Vector.UnitY, Vector.UnitZ);
			}
			// Invariant culture with Float style makes a stored "1.5" parse the same under any
			// system locale.
			System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;
			System.Globalization.NumberStyles styles = System.Globalization.NumberStyles.Float;

			Offsets = new BeamOffsets
			{
				ParallelOffset = parallel,
				AxisRotation = double.Parse(properties[Lookup.AngleStr], styles, System.Globalization.CultureInfo.InvariantCulture),
				FlipStartToEnd = bool.Parse(properties[Lookup.FlipStr]),
				Coordinates = directions
			};

			// Current trees hold one StartOffset vector. Otherwise the vector is built from
			// StartOffsetX, StartOffsetY and StartLengthOffset, with the length offset as Z.
			// EndOffset below follows the same rule.
			if (properties.TryGetValue(Lookup.StartOffsetStr, out var startOffsetStr))
			{
				Offsets.StartOffset = Vector.Parse(startOffsetStr);
			}
			else
			{
				Offsets.StartOffset = new Vector(double.Parse(properties["StartOffsetX"], styles, ci),
					double.Parse(properties["StartOffsetY"], styles, ci),
					double.Parse(properties["StartLengthOffset"], styles, ci));
			}

			if (properties.TryGetValue(Lookup.EndOffsetStr, out var endOffsetStr))
			{
				Offsets.EndOffset = Vector.Parse(endOffsetStr);
			}
			else
			{
				Offsets.EndOffset = new Vector(double.Parse(properties["EndOffsetX"], styles, ci),
					double.Parse(properties["EndOffsetY"], styles, ci),
					double.Parse(properties["EndLengthOffset"], styles, ci));
			}

			// The face is stored as a hex persistent reference; any exception while decoding or
			// resolving it is swallowed and sets OrientationFailed.
			if (properties.TryGetValue(Lookup.OptionalFaceStr, out var optionalFaceIdHex))
			{
				try
				{
					PersistReference reference = PersistReference.FromHexString(optionalFaceIdHex);
					Offsets.UpOrientation = reference.GetObjectStrict<Face>();
				}
				catch
				{
					OrientationFailed = true;
				}
			}
		}

		#endregion


		#region Methods

		/// <summary>
		/// Builds a complete tree from the current properties. When ConstructionLine is null, as
		/// after a tolerated load failure, the SystemAxisRef already stored is carried over, so
		/// rewriting keeps the beam's line reference.
		/// </summary>
		private XElement CreateXmlTree()
		{
			XmlTree xml = new XmlTree("profile", CurrentVersion);
			if (ConstructionLine != null)
			{
				xml.SetData("SystemAxisRef", ConstructionLine.GetDataString());
			}
			else if (attribute?.XmlTree != null)
			{
				string storedLine = new XmlTree(attribute.XmlTree).GetStringData("SystemAxisRef");
				if (!string.IsNullOrEmpty(storedLine))
				{
					xml.SetData("SystemAxisRef", storedLine);
				}
			}
			xml.SetData(Lookup.RegionStr, Identifier.Region);
			xml.SetData(Lookup.TypeStr, Identifier.Type);
			xml.SetData(Lookup.SeriesStr, Identifier.Series);
			xml.SetData(Lookup.SizeStr, Identifier.Size);
			xml.SetData(Lookup.ParallelStr, Offsets.ParallelOffset.ToString());
			xml.SetData(Lookup.StartOffsetStr, Offsets.StartOffset);
			xml.SetData(Lookup.EndOffsetStr, Offsets.EndOffset);
			xml.SetData(Lookup.AngleStr, Offsets.AxisRotation);
			xml.SetData(Lookup.FlipStr, Offsets.FlipStartToEnd);
			// OptionalFace is written only when a face is set; readers treat its absence as no up
			// orientation.
			if (Offsets.UpOrientation != null)
			{
				PersistReference reference = PersistReference.Create(Offsets.UpOrientation);
				xml.SetData(Lookup.OptionalFaceStr, reference.ToHexString());
			}
			// The directions are always written, so a tree saved here never needs the reading
			// side's default axes.
			xml.SetData(Lookup.RightDir, Offsets.Coordinates.rightDir);
			xml.SetData(Lookup.TopDir, Offsets.Coordinates.topDir);
			xml.SetData(Lookup.FrontDir, Offsets.Coordinates.frontDir);
			// The start value is negated and the end value is not. Example: StartOffset.Z = 5 and
			// EndOffset.Z = 5 store ResetStartOffset -5 and ResetEndOffset 5.
			xml.SetData("ResetStartOffset", -Offsets.StartOffset.Z);
			xml.SetData("ResetEndOffset", Offsets.EndOffset.Z);

			return xml.Root;
		}

		/// <summary>
		/// Returns early when the new line equals the current one. Otherwise only the SystemAxisRef
		/// entry of the stored tree is replaced and other entries keep their stored values. line
		/// must be non-null, since its data string is written.
		/// </summary>
		internal void ChangeConstructionLine(IConstructionLine line)
		{
			if (ConstructionLine != null && ConstructionLine.Equals(line))
			{
				return;
			}
			ConstructionLine = line;

			XmlTree xml = new XmlTree(attribute.XmlTree);
			xml.SetData("SystemAxisRef", line.GetDataString());
			attribute.XmlTree = xml.Root;
		}

		/// <summary>
		/// Changes memory only; call WriteXmlTree to persist it. SetOffsets below behaves the same.
		/// </summary>
		internal void SetIdentifier(BeamIdentifier identifier)
		{
			Identifier = identifier ?? throw new ArgumentNullException(nameof(identifier));
		}

		internal void SetOffsets(BeamOffsets offsets)
		{
			Offsets = offsets ?? throw new ArgumentNullException(nameof(offsets));
		}
		#endregion

		/// <summary>
		/// Overwrites the stored tree with one rebuilt from the current properties, including any
		/// SetIdentifier or SetOffsets changes.
		/// </summary>
		public void WriteXmlTree()
		{
			attribute.XmlTree = CreateXmlTree();
		}

		/// <summary>
		/// Used for speedup during updating
		/// </summary>
		public static bool HasUpOrientation(Component component)
		{
			try
			{
				Feature attrFeat = component?.GetFeatureByName("KlBeam");
				if (attrFeat == null)
				{
					return false;
				}
				XmlAttribute attr = attrFeat.GetAsSpecificFeature<XmlAttribute>();
				XElement root = attr.XmlTree;
				if (root == null)
				{
					return false;
				}
				XmlTree data = new XmlTree(root);

				string optionalFaceIdHex = data.GetStringData(Lookup.OptionalFaceStr);
				if (string.IsNullOrEmpty(optionalFaceIdHex))
				{
					return false;
				}
				PersistReference reference = PersistReference.FromHexString(optionalFaceIdHex);
				return reference.GetObject<Face>() != null;

			}
			catch
			{
				return false;
			}
		}
	}
}
