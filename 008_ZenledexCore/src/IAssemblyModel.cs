using System.Collections.Generic;

using Zenledex.Core.ModelObjects;
using System;
using Zenledex.Core.Numerics;

namespace Zenledex.Core {
    /// <summary>
    /// Describes a model which consists of other models.
    /// </summary>
    public interface IAssemblyModel : IModel, IEquatable<IModel> {
        /// <summary>
        /// Gets all components from the assembly.
        /// </summary>
        /// <param name="recursive">If <c>true</c>, gets all components recursive. If <c>false</c> only gets the components of the first level.</param>
        /// <returns>The collection of components.</returns>
        IComponent[] GetComponents(bool recursive);

        /// <summary>
        /// Adds a new component to the active assembly.
        /// </summary>
        /// <param name="model">The model to use as the component.</param>
        /// <returns>The component which was created.</returns>
        IComponent AddComponent(IModel model);

        /// <summary>
        /// Adds a new component to the active assembly.
        /// </summary>
        /// <param name="model">The model to use as the component.</param>
        /// <param name="config">The configuration to use for the new <see cref="IComponent"/>.</param>
        /// <returns>The component which was created.</returns>
        IComponent AddComponent(IModel model, string config);

        /// <summary>
        /// Adds a new, full assembly as component to the assembly.
        /// <para>Is only supported in <see cref="Enums.ModelType.Assembly"/>, a <see cref="NotSupportedException"/> will be thrown otherwise.</para>
        /// </summary>
        /// <returns>The component which was created.</returns>
        IComponent AddNewAssembly();

        /// <summary>
        /// Adds a new part document as component to the assembly.
        /// <para>Is only supported in <see cref="Enums.ModelType.Assembly"/>, a <see cref="NotSupportedException"/> will be thrown otherwise.</para>
        /// </summary>
        /// <returns>The component which was created.</returns>
        IComponent AddNewPart();

        /// <summary>
        /// Closes the assembly, including all files that it references.
        /// </summary>
        void CloseAll();

        /// <summary>
        /// Fix a set of components in place (absolute position).
        /// </summary>
        /// <param name="components">The set of components to fix.</param>
        void FixComponents(ISet<IComponent> components);

        /// <summary>
        /// Defloats a set of components in place.
        /// </summary>
        /// <param name="components">The set of components to defloat.</param>
        void UnfixComponents(ISet<IComponent> components);

        /// <summary>
        /// Changes the transparent state of the components.
        /// </summary>
        /// <param name="components">The set of components to change the transparent state for.</param>
        /// <param name="transparent">The new transparent state of the components.</param>
        void SetComponentsTransparent(ISet<IComponent> components, bool transparent);

        /// <summary>
        /// Gets a component by its name.
        /// </summary>
        /// <param name="name">The component name. Must follow the format "Instance of Part-3<3>@Assembly-1", where "3" describes the active count and "1" the reference count.</param>
        /// <returns>The component if it exists, otherwise an exception.</returns>
        IComponent GetComponentByName(string name);

        /// <summary>
        /// Changes the component to be a child of another component.
        /// </summary>
        /// <param name="target">The new parent component.</param>
        /// <param name="component">The component to move.</param>
        void Reorganize(IComponent target, IComponent component);

        /// <summary>
        /// Changes multiple components to be children of another component.
        /// </summary>
        /// <param name="target">The new parent component.</param>
        /// <param name="components">The components to move.</param>
        void Reorganize(IComponent target, ISet<IComponent> components);

        /// <summary>
        /// Converts a "lightweight" object to a fully loaded object, including all features and children.
        /// <para>Should be used as one last resort only when a method call isn't working with a lightweight object.
        /// For example when the model is not visible as they don't update automatically in such a state.</para>
        /// </summary>
        void ResolveLightweight();

        /// <summary>
        /// Gets the active component in the assembly.
        /// </summary>
        /// <param name="includeRoot">If <c>true</c> the result will include the root, this means the base model might be returned.
        /// If <c>false</c>, it gets the active component or <c>null</c> if not active. The method does not return any children inside the assembly.</param>
        /// <returns>The active component or <c>null</c> if either not active or <see cref="includeRoot"/> was <c>false</c>.</returns>
        IComponent GetActiveComponent(bool includeRoot);

        /// <summary>
        /// Adds a folder to the set of components.
        /// </summary>
        /// <param name="name">The folder name.</param>
        /// <param name="components">The collection of components to put in the folder.</param>
        /// <returns>The folder that was created.</returns>
        IFolder AddFolder(string name, ISet<IComponent> components);

        /// <summary>
        /// Moves components to a folder.
        /// </summary>
        /// <param name="folder">The folder that the components will be moved in.</param>
        /// <param name="component">The component to move in the folder.</param>
        void MoveToFolder(IFolder folder, IComponent component);

        /// <summary>
        /// Moves components to a folder.
        /// </summary>
        /// <param name="folder">The folder that the components will be moved in.</param>
        /// <param name="components">The collection of components to put in the folder.</param>
        void MoveToFolder(IFolder folder, ISet<IComponent> components);

        /// <summary>
        /// Gets the bounding box of the model.
        /// </summary>
        /// <returns>A tuple of two points, representing a 3D AABB coordinate system. All children are recursively incorporated in the calculation.</returns>
        (Point min, Point max) GetBounds();

        void RefreshGraphics();
    }
}
