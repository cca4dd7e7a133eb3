/*
 * Decides whether a component or part document is a beam by looking for a feature named
 * BaseBeam.AttributeName, and builds steel beam wrappers from such components. Version checks read
 * the XML tree stored under that attribute and compare its version with
 * BeamAttribute.CurrentVersion. The BaseBeam constructor calls EnsureIsBaseBeam, so a component
 * without the attribute is rejected before any beam object exists.
 */
using System;
using Zenledex.Core.Common.Steel;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Wrapper;
using Zenledex.Part.Beams.Allarel;
using Zenledex.Part.Resources;

namespace Zenledex.Part.Beams
{
	public static class BeamUtility
	{
		#region Check Types

		/// <summary>
		/// Returns false without reading any XML when the attribute is missing. Otherwise a stored
		/// version below the current one marks the beam as legacy.
		/// </summary>
		public static bool IsLegacyBeam(Component component)
		{
			if (!HasBeamAttribute(component))
				return false;

			var xmlTree = new XmlTree(component, BaseBeam.AttributeName);
			return xmlTree.Version < BeamAttribute.CurrentVersion;
		}

		/// <summary>
		/// Returns null for non-beams. This loader and the next differ only in the flag they pass
		/// to the SteelBeam constructor.
		/// </summary>
		public static IBaseBeam? LoadBeam(Component component)
		{
			if (!IsBaseBeam(component))
				return null;

			return new SteelBeam(component, false);
		}
		
		public static IBaseBeam? LoadBeamIgnoreMissingConstructionLine(Component component)
		{
			if (!IsBaseBeam(component))
				return null;

			return new SteelBeam(component, true);
		}

		public static bool IsBaseBeam(Component component) => HasBeamAttribute(component);

		public static bool IsBaseBeam(PartDoc partDoc) => HasBeamAttribute(partDoc);
        
		public static bool IsBentBeam(Component component) => component.GetFeatureByName("KlBentBeam") != null;
		
		public static bool IsNewBentBeam(Component component) => component.GetFeatureByName("NewBentBeamAttribute") != null;

		/// <summary>
		/// Unlike IsLegacyBeam, this does not check for the attribute first, and it accepts only an
		/// exact version match.
		/// </summary>
		private static bool IsSteelBeam(Component component)
		{
			var xmlTree = new XmlTree(component, BaseBeam.AttributeName);
			return xmlTree.Version == BeamAttribute.CurrentVersion;
		}

		public static void EnsureIsBaseBeam(Component component)
		{
			if (!IsBaseBeam(component))
				throw new ArgumentException("Component " + component.Name + " is not a beam", nameof(component));
		}
		
		/// <summary>
		/// Reports a legacy beam by throwing a UserInfoException built from the beam resource
		/// strings, so the calling operation ends here unless it catches the exception.
		/// </summary>
		public static void WarnIfLegacyBeam(Component component)
		{
			if (IsLegacyBeam(component))
			{
				throw new UserInfoException(BeamRes.oldBeamTitle, BeamRes.oldBeamMessage);
			}
		}

		/// <summary>
		/// Null-tolerant: a null component or document yields false.
		/// </summary>
		public static bool HasBeamAttribute(Component? component)
			=> component?.GetFeatureByName(BaseBeam.AttributeName) != null;
		
		public static bool HasBeamAttribute(PartDoc? partDoc)
			=> partDoc?.GetFeatureByName(BaseBeam.AttributeName) != null;

		#endregion
	}
}
