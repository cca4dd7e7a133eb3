using Zenledex.Core;
using Zenledex.Core.ModelObjects;
using System;

namespace Zenledex.Types.Equivalence.Sw
{
    /// <summary>
    /// Class implementing the IEqRelation interface for the IComponent-interface of the CoreTypes library. This class considers only the models that the instances correspond to, and ignores any
    /// placement information.
    /// </summary>
    public class ComponentModelEq : IEqRelation<IComponent>
    {
        /// <summary>
        /// Method checking if two IComponent instances are equal to each other by comparing the models that they correspond to. The models must be of the type that is implemented by the class.
        /// </summary>
        /// <param name="element1">The first component.</param>
        /// <param name="element2">The second component.</param>
        /// <returns>True, if the models are equal, false otherwise.</returns>
        /// <exception cref="ArgumentNullException">Thrown, when one of the arguments is null.</exception>
        public bool AreElementsEqual(IComponent element1, IComponent element2)
        {
            if (element1 == null)
            {
                throw new ArgumentNullException(nameof(element1));
            }

            if (element2 == null)
            {
                throw new ArgumentNullException(nameof(element2));
            }
            // Only the models are compared; the placement or transform of each component is never
            // read.
            IModel model1 = element1.GetModel();
            IModel model2 = element2.GetModel();

            // Equality rests on the model's own Equals, so two separate models with identical
            // geometry still count as different here.
            return model1.Equals(model2);
        }
    }
}
