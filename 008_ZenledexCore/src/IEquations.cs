using System.Collections.Generic;
using System.Linq;

namespace Zenledex.Core {
    /// <summary>
    /// Represents a collection of Equations which correlate with each other.
    /// </summary>
    public interface IEquations {
        /// <summary>
        /// Sets whether a partial collection of equations should automatically be recalculated it the correlation of a variable changes.
        /// </summary>
        /// <param name="enable"><c>true</c> to enable the auto solve order.</param>
        /// <returns>The old setting for auto solving.</returns>
        bool EnableAutoSolveOrder(bool enable);

        /// <summary>
        /// Sets whether the collection of equations should automatically rebuild the model this collection is part of.
        /// </summary>
        /// <param name="enable"><c>true</c> to enable the auto rebuild of the host.</param>
        /// <returns>The old setting for auto rebuilding.</returns>
        bool EnableAutoRebuild(bool enable);

        /// <summary>
        /// Sets whether the collection of equations should use degrees or radians for angles (which therefore implies a unit). Does _not_ change
        /// the default, only for the current collection.
        /// </summary>
        /// <param name="useDegrees"><c>true</c> to enable degrees for angles, <c>false</c> to use radians.</param>
        /// <returns>The old setting for using degrees or radians.</returns>
        bool UseAngleDegrees(bool useDegrees);

        /// <summary>
        /// Gets a list of variable names from the equations.
        /// </summary>
        /// <returns>A list of variable names.</returns>
        List<string> GetEquationNames();

        /// <summary>
        /// Gets an equation inside the collection by its name.
        /// </summary>
        /// <param name="name">The name of the equation to get.</param>
        /// <returns>The equation associated with the name.</returns>
        string GetEquation(string name);

        /// <summary>
        /// Sets an equation inside the collection by its name.
        /// </summary>
        /// <param name="name">The name of the equation to set.</param>
        /// <param name="value">The equation to set.</param>
        void SetEquation(string name, string value);
    }
}
