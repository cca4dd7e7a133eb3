using Zenledex.Core.Enums;
using System;

namespace Zenledex.Core.ModelObjects
{
    /// <summary>
    /// Common base for all model objects; equality compares the underlying CAD entity.
    /// </summary>
    public interface IModelObject : IEquatable<IModelObject>
    {
        IModel GetContext();
        ObjectType GetObjectType();
        /// <summary>
        /// Stable string that IModel.RestorePersistRef turns back into this object.
        /// </summary>
        string GetPersistRef();
        /// <summary>
        /// Returns the object inside assembly based on the component.
        /// If the component is virtual, returns the corresponding object inside the virtual component.
        /// If the component is not resolved, returns null
        /// If resolved, returns the local instance of this object inside the target component.
        /// </summary>
        IModelObject GetAssemblyObject(IComponent component);
    }
}
