using Zenledex.Core.Numerics;
using Zenledex.Core.Params;
using System.Collections.Generic;
using System.IO;

namespace Zenledex.Core.ModelObjects
{
    /// <summary>
    /// One placed instance of a model inside an assembly, carrying its transform and state.
    /// </summary>
    public interface IComponent : IAttributeRef, INamedObject
    {
        Matrix GetTransform();
        void SetTransform(Matrix transform);
        string GetName();
        /// <summary>
        /// Renaming may fail if the name clashes with a sibling component.
        /// </summary>
        void SetName(string name);
        /// <summary>
        /// Virtual components are stored in the assembly. Contents from actual components are copied to virtual components
        /// </summary>
        bool IsVirtual();
        /// <summary>
        /// Resolved components are components that have been opened. Changes are propagated to underlying components
        /// </summary>
        bool IsResolved();
        /// <summary>
        /// With recursive false only direct children are returned.
        /// </summary>
        IComponent[] GetChildComponents(bool recursive);
        IModel GetModel();
        IComponent GetParent();
        /// <summary>
        /// Recursion turned off components cannot be resolved. This is the case for large assemblies
        /// </summary>
        void Resolve(bool recursive);
        void MakeVirtual(bool includeChildren);
        bool IsRoot();
        bool IsPatternInstance();
        IFeature GetFeatureByName(string name);
        IAttribute AddAttribute(string name);
        IAttribute GetAttributeByName(string name);
        List<IFeature> GetFeatures();
        IList<IAttribute> GetAttributes();
        /// <summary>
        /// returns previous value
        /// </summary>
        bool IsVisible(bool visible);
        /// <summary>
        /// Saves a copy of the model to the given file so this instance stops sharing it with
        /// others.
        /// </summary>
        IComponent MakeIndependent(FileInfo file);
        void Activate();
        void Fix();
        void Unfix();
        void Suppress();
        void SetTransparent(bool transparent);
        IBody[] GetBodies();
        /// <summary>
        /// Removes the subassembly level and moves its children to the parent.
        /// </summary>
        void Dissolve();
        /// <summary>
        /// Virtual instances only !!!!
        /// </summary>
        void Delete();
        ColorProperties GetColorProperties();
        void SetColorProperties(ColorProperties colorProperties);
        /// <summary>
        /// The configuration of the new model cannot depend on the current configuration of the active model
        /// </summary>
        void ReplaceModel(IModel newModel);
        void SetConfig(string name);
        /// <summary>
        /// Returns a model object that is part of an underlying part/assembly
        /// </summary>
        IModelObject GetLocalObject(IModelObject assemblyObject);
    }
}
