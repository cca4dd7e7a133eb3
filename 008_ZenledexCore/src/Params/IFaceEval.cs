using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using System.Linq;

namespace Zenledex.Core.Params
{
    /// <summary>
    /// Used to evaluate whether a face from another model/assembly is "the same" as this face
    /// </summary>
    public interface IFaceEval
    {
        /// <summary>
        /// Compares geometry, not identity, so faces from other models can match.
        /// </summary>
        bool Matches(IFace face);
    }
}
