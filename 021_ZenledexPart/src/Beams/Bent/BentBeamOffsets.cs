/*
 * Holds the placement settings of a bent beam (parallel offset flags, start and end offsets,
 * rotation angle and a direction flip) and converts them to and from one XML element. Writing and
 * reading both use the invariant culture, so a value such as 12.5 is stored as "12.5" and read
 * back the same on any machine locale.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using Zenledex.Types.Beams;

namespace Zenledex.Part.Beams.Bent
	{
	public class BentBeamOffsets
		{
		public ParallelOffsetFlags ParallelOffsets { get; set; }
		public double StartOffset { get; set; }
		public double EndOffset { get; set; }
		public double RotationAngle { get; set; }
		public bool FlipDirection { get; set; }

		public BentBeamOffsets(ParallelOffsetFlags parallelOffsets, double startOffset, double endOffset, double rotationAngle, bool flipDirection)
			{
			ParallelOffsets = parallelOffsets;
			StartOffset = startOffset;
			EndOffset = endOffset;
			RotationAngle = rotationAngle;
			FlipDirection = flipDirection;
			}

		/// <summary>
		/// Defaults are no parallel offsets, zero offsets and rotation, and no flip.
		/// </summary>
		public BentBeamOffsets()
			{
			ParallelOffsets = ParallelOffsetFlags.None;
			StartOffset = 0.0;
			EndOffset = 0.0;
			RotationAngle = 0.0;
			FlipDirection = false;
			}

		/// <summary>
		/// Returns false instead of throwing when the element has another name, an attribute is
		/// missing (the null Attribute faults inside the try) or a value does not parse; offsets is
		/// then null.
		/// </summary>
		public static bool TryParse(XElement xmlElement, out BentBeamOffsets offsets)
			{
			offsets = null;
			if (xmlElement.Name != XmlData.XElementName)
				{
				return false;
				}
			try
				{
				// The flags are stored as their integer value, so a combination of flags
				// round-trips as one number.
				var parallelOffsets = (ParallelOffsetFlags)Int32.Parse(xmlElement.Attribute(XmlData.ParallelOffsetsName).Value);
				var startOffset = Double.Parse(xmlElement.Attribute(XmlData.StartOffsetName).Value, CultureInfo.InvariantCulture);
				var endOffset = Double.Parse(xmlElement.Attribute(XmlData.EndOffsetName).Value, CultureInfo.InvariantCulture);
				var rotationAngle = Double.Parse(xmlElement.Attribute(XmlData.RotationName).Value, CultureInfo.InvariantCulture);
				// Boolean.Parse accepts the True/False text that ToXmlElement writes, ignoring
				// case.
				var flipDirection = Boolean.Parse(xmlElement.Attribute(XmlData.FlipDirectionName).Value);
				
				offsets = new BentBeamOffsets(parallelOffsets, startOffset, endOffset, rotationAngle, flipDirection);
				return true;
				}
			catch (Exception)
				{
				return false;
				}
			}

		public XElement ToXmlElement()
			{
			return new XElement(XmlData.XElementName,
				new XAttribute(XmlData.ParallelOffsetsName, ((Int32)ParallelOffsets).ToString(CultureInfo.InvariantCulture)),
				new XAttribute(XmlData.StartOffsetName, StartOffset.ToString(CultureInfo.InvariantCulture)),
				new XAttribute(XmlData.EndOffsetName, EndOffset.ToString(CultureInfo.InvariantCulture)),
				new XAttribute(XmlData.RotationName, RotationAngle.ToString(CultureInfo.InvariantCulture)),
				new XAttribute(XmlData.FlipDirectionName, FlipDirection.ToString(CultureInfo.InvariantCulture)));
			}

		/// <summary>
		/// Element and attribute names shared by TryParse and ToXmlElement; renaming one stops XML
		/// that was already written from being read.
		/// </summary>
		public class XmlData
			{
			public const string XElementName = "BeamOffsets";
			public const string StartOffsetName = "StartOffset";
			public const string EndOffsetName = "EndOffset";
			public const string ParallelOffsetsName = "ParallelOffsets";
			public const string RotationName = "RotationAngle";
			public const string FlipDirectionName = "FlipDirection";
			}
		}
	}
