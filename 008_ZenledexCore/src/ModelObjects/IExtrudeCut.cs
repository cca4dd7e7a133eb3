using Zenledex.Core.Enums;

namespace Zenledex.Core.ModelObjects
{
    /// <summary>
    /// Needed for further manipulation of a feature
    /// </summary>
    public interface IExtrudeCut : IFeature
    {
        /// <summary>
        /// Depth applies to the first direction only.
        /// </summary>
        double GetDepth();
        ExtrudeEnd GetEnd();
    }
}
