/*
 * Wraps a component that holds a new-style steel beam; a legacy beam is rejected with
 * ArgumentException. Its line, identifier, offsets and owner UID all come from a BeamPart, which
 * is built on first access and then cached.
 */
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Part.Attributes;
using Zenledex.Part.Geometry;
using Zenledex.Types.Beams;

namespace Zenledex.Part.Beams.Allarel
{
	public class SteelBeam : ModifiableBeam, ISteelBeam
	{
		#region Properties

		private BeamPart part;

		/// <summary>
		/// Built once on first access from the component, with the stored ignore flag passed
		/// through.
		/// </summary>
		internal BeamPart Part => part ?? (part = new BeamPart(Component, ignoreMissingConstructionLine, false));

		public string OwnerUID => Part.PartAttribute.AssemblyUID;

		/// <summary>
		/// A NullReferenceException raised while reading the line yields null instead of
		/// propagating.
		/// </summary>
		public IConstructionLine ConstructionLine
		{
			get
			{
				try
				{
					return Part.ConstructionLine;
				}
				catch (System.NullReferenceException)
				{
					return null;
				}
			}
		}

		public BeamIdentifier Identifier => Part.Identifier;

		public BeamOffsets Offsets => Part.Offsets;
		#endregion

		private readonly bool ignoreMissingConstructionLine;
		public SteelBeam(Component component, bool ignoreMissingConstructionLine = false)
			: base(component)
		{
			this.ignoreMissingConstructionLine = ignoreMissingConstructionLine;
			if (BeamUtility.IsLegacyBeam(component))
			{
				throw new System.ArgumentException($"Component {component.Name} is not a new Steelbeam!");
			}
		}		
	}

}
