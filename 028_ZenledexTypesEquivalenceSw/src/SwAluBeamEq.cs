using System;
using Zenledex.Alu;
using Zenledex.Core.Sw;

namespace Zenledex.Types.Equivalence.Sw
{
	/// <summary>
	/// Class implementing the IEqRelation interface for the ALU-BOM 'AluBeam' class. Use this class to compare ALU-BOM beams for equality. The ALU-BOM beams do not need to be defined in SOLIDWORKS,
	/// but their components need to be SOLIDWORKS components.
	/// </summary>
	public class SwAluBeamEq : IEqRelation<AluBeam>
	{
		/// <summary>
		/// Method checking for equality of two ALU-BOM beams by comparing the geometry of their SOLIDWORKS components.
		/// </summary>
		/// <param name="element1">The first beam.</param>
		/// <param name="element2">The second beam.</param>
		/// <returns>True, if the beams are equal to each other, false otherwise.</returns>
		/// <exception cref="ArgumentNullException">Thrown, when one of the arguments is null.</exception>
		/// <exception cref="ArgumentException">Thrown, when one of the beams is not a SOLIDWORKS component.</exception>
		public bool AreElementsEqual(AluBeam element1, AluBeam element2)
		{
			if (element1 == null)
			{
				throw new ArgumentNullException(nameof(element1));
			}

			if (element2 == null)
			{
				throw new ArgumentNullException(nameof(element2));
			}

			// The geometric check works only on SOLIDWORKS components, so any other IComponent
			// implementation is rejected here.
			if (!(element1.Component is Component comp1))
			{
				throw new ArgumentException("The beam is not a SOLIDWORKS component.", nameof(element1));
			}

			if (!(element2.Component is Component comp2))
			{
				throw new ArgumentException("The beam is not a SOLIDWORKS component.", nameof(element2));
			}

			// Only the geometry of the components is compared; the beam database and any beam
			// attributes play no part.
			SwComponentGeoEq eqRelation = new SwComponentGeoEq();

			return eqRelation.AreElementsEqual(comp1, comp2);
		}
	}
}
