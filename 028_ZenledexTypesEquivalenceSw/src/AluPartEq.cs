using System;
using Zenledex.Alu;

namespace Zenledex.Types.Equivalence.Sw
{
    /// <summary>
    /// Class implementing the IEqRelation interface for the ALU-BOM 'AluPart' class. Use this class to compare ALU-BOM parts for equality. The ALU-BOM parts do not need to be defined in SOLIDWORKS,
    /// but their component-models need to.
    /// </summary>
    public class AluPartEq : IEqRelation<AluPart>
    {
        /// <summary>
        /// Method checking for equality of two ALU-BOM parts. The ALU-BOM parts do not need to be defined in SOLIDWORKS, but their component-models need to.
        /// </summary>
        /// <param name="element1">The first part.</param>
        /// <param name="element2">The second part.</param>
        /// <returns>True, if the parts are equal to each other, false otherwise.</returns>
        /// <exception cref="ArgumentNullException">Thrown when one of the arguments is null.</exception>
        public bool AreElementsEqual(AluPart element1, AluPart element2)
        {
            if (element1 == null)
            {
                throw new ArgumentNullException(nameof(element1));
            }

            if (element2 == null)
            {
                throw new ArgumentNullException(nameof(element2));
            }

            // Parts count as equal exactly when their component models are equal, so placement of
            // the parts in the assembly plays no role here.
            ComponentModelEq eqRelation = new ComponentModelEq();

            // A null Component on either part is passed on, and the ComponentModelEq check then
            // throws ArgumentNullException for it.
            return eqRelation.AreElementsEqual(element1.Component, element2.Component);
        }
    }
}
