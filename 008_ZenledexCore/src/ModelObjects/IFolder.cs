using System.Collections.Generic;

namespace Zenledex.Core.ModelObjects
{
    /// <summary>
    /// A folder in the feature tree; which getter works depends on the document type.
    /// </summary>
    public interface IFolder : IFeature
    {
        /// <summary>
        /// Works only for DocumentModels
        /// </summary>
        /// <returns>Features contained in the folder</returns>
        IFeature[] GetFeatures();
        /// <summary>
        /// Does not work on DocumentModels
        /// </summary>
        /// <returns>Attributes contained in the folder</returns>
        IList<IAttribute> GetAttributes();
    }
}
