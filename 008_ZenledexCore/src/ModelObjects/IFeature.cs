using System.Collections.Generic;

namespace Zenledex.Core.ModelObjects
{
    /// <summary>
    /// Model instance needs to be refreshed manually in order for this feature to become aware of the underlying CAD state
    /// </summary>
    public interface IFeature : IAttributeRef, INamedObject
    {
        string GetName();
        void SetName(string name);
        /// <summary>
        /// Name is a dimension name local to this feature.
        /// </summary>
        IDimension GetDimension(string name);
        void Suppress();
        void Resolve();
        List<IFeature> GetSubFeatures();
        void SetVisible(bool visible);
        /// <summary>
        /// Flags match those of IModel.DeleteObjects.
        /// </summary>
        void Delete(bool includeChildren, bool includeAbsorbed);
        IFace[] GetFaces();
        /// <summary>
        /// If a feature is not from a part but from an assembly, a non-null reference is returned
        /// </summary>
        IComponent GetComponent();
    }
}
