/*
 * Wraps a SolidWorks assembly document and implements IAssemblyModel on top of it: listing, adding
 * and looking up components, fixing, unfixing and transparency, resolving lightweight components,
 * feature lookup and the bounding box. Every API call is wrapped so that a COM ExternalException
 * comes out as CadInteropException, and a null or error result from the API becomes
 * CadCallException. Operations on several components first check that this document is active,
 * then select the components through the inherited Select, then call an API command that acts on
 * the current selection. The current edit target from GetActiveComponent ties these together:
 * CloseAll uses it to leave in-context editing, and fix and unfix require every component to sit
 * directly under it. Adding new parts, reorganizing and folder operations throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using Zenledex.Core.Enums;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using Zenledex.Core.Sw.Internal;
using Zenledex.Core.Sw.Resources;

namespace Zenledex.Core.Sw
{
    /// <summary>
    /// Represents a SolidWorks <see href="langref://SolidWorks.Interop.sldworks.AssemblyDoc">AssemblyDoc</see> object.
    /// </summary>
    public class AssemblyDoc : ModelDoc, IAssemblyModel
    {
        /// <summary>
        /// Gets the underlying SolidWorks AssemblyDoc object.
        /// </summary>
        /// <remarks>Internally, the COM object referenced by the property is the same as the one
        /// referenced by the <see cref="ModelDoc.ApiModelDoc"/> property.</remarks>
        internal SolidWorks.Interop.sldworks.AssemblyDoc ApiAssemblyDoc { get; }

        /// <summary>
        /// The same COM object is passed to the base as ModelDoc2, so ApiModelDoc and
        /// ApiAssemblyDoc refer to one object; a null argument is rejected only after the base
        /// constructor has run.
        /// </summary>
        internal AssemblyDoc(SolidWorks.Interop.sldworks.AssemblyDoc apiAssemblyDoc, SwInstance instance)
            : base(apiAssemblyDoc as SolidWorks.Interop.sldworks.ModelDoc2, instance) { ApiAssemblyDoc = apiAssemblyDoc ?? throw new ArgumentNullException(nameof(apiAssemblyDoc)); }


        // Component configuration

        /// <inheritdoc/>
        public IComponent[] GetComponents(bool recursive)
        {
            try
            {
                // The SolidWorks call takes a top-level-only flag, hence the negation: recursive =
                // true passes false and returns components at every level; a null result becomes
                // an empty array.
                object[] objects = ApiAssemblyDoc.GetComponents(!recursive) ?? Array.Empty<object>();
                // Each element is cast to Component2 and wrapped with this document as its
                // context.
                return objects.Select(o => (SolidWorks.Interop.sldworks.Component2)o)
                    .Select(c => new Component(c, this))
                    .ToArray();
            }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }
        /// <inheritdoc/>
        public IComponent AddComponent(IModel model) => AddComponent(model, null);
        /// <inheritdoc/>
        public IComponent AddComponent(IModel model, string config)
        {
            _ = model ?? throw new ArgumentNullException(nameof(model));
            // Inserting this assembly into itself is rejected before any API call is made.
            if (Equals(model)) { throw new ArgumentException(InternalStrings.RecursiveModelAttempt); }

            // The model's full file path is passed to AddComponent5; the title is used only when
            // no path is available.
            var path = model.GetPath()?.FullName ?? model.GetTitle();
            try
            {
                // The configuration flag is true only when a configuration name is given, and the
                // last three arguments place the new component at the origin.
                var component = ApiAssemblyDoc.AddComponent5(path, 0, null, config is not null, config, 0, 0, 0);
                // A null return means the insertion failed; the exception names the API member
                // that failed.
                if (component is null) { throw new CadCallException(Functions.GetFullMemberName(ApiAssemblyDoc, nameof(SolidWorks.Interop.sldworks.AssemblyDoc.AddComponent5))); }

                return new Component(component, this);
            }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }
        /// <inheritdoc/>
        public IComponent AddNewAssembly()
        {
            try
            {
                ApiModelDoc.ClearSelection2(true); // Better safe than sorry.

                // The API returns an integer error code and hands back the new component through
                // the out parameter; the cast lets the code compare it and put its name in the
                // exception.
                var result = (SolidWorks.Interop.swconst.swInsertNewPartErrorCode_e)ApiAssemblyDoc.InsertNewVirtualAssembly(out SolidWorks.Interop.sldworks.Component2 component);
                // Both a component and a no-error code are required; either one missing counts as
                // failure.
                if (component is null || result != SolidWorks.Interop.swconst.swInsertNewPartErrorCode_e.swInsertNewPartError_NoError)
                { throw new CadCallException(Functions.GetFullMemberName(ApiAssemblyDoc, nameof(SolidWorks.Interop.sldworks.AssemblyDoc.InsertNewVirtualAssembly)), result.ToString()); }

                return new Component(component, this);
            }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }
        /// <inheritdoc/>
        public IComponent AddNewPart()
        {
            throw new NotSupportedException();
        }
        /// <inheritdoc/>
        public void CloseAll()
        {
            // The exception carries this document's title and the title of the active model, or
            // null when no model is active.
            if (!IsActive()) { throw new ModelContextException(GetTitle(), Instance.GetActiveModel()?.GetTitle()); }

            // With includeRoot false, the result is null while the top level is being edited, so
            // EditAssembly runs only when a sub-component is the edit target, and it returns
            // editing to this assembly.
            if (GetActiveComponent(includeRoot: false) is not null)
            {
                try
                {
                    ApiModelDoc.ClearSelection2(true); // Better safe than sorry.
                    ApiAssemblyDoc.EditAssembly();
                }
                catch (ExternalException ex) { throw new CadInteropException(ex); }
            }
        }
        /// <inheritdoc/>
        public void FixComponents(ISet<IComponent> components)
        {
            _ = components ?? throw new ArgumentNullException(nameof(components));
            if (!IsActive()) { throw new ModelContextException(GetTitle(), Instance.GetActiveModel()?.GetTitle()); }

            // Null here means the top-level assembly is the edit target.
            var target = GetActiveComponent(includeRoot: false); // Can be null;
            var set = new HashSet<INamedObject>();
            foreach (var component in components)
            {
                // Components belonging to another document are rejected.
                if (!component.GetContext().Equals(this)) { throw new ArgumentContextException(nameof(components)); }

                var swFeature = component.GetParent();
                // A component's parent must equal the edit target; both null (top-level editing,
                // top-level component) passes, while a null target with a subassembly parent, or a
                // set target with a top-level component, throws.
                if (target is not null || swFeature is not null)
                { if (target is null || !target.Equals(swFeature)) { throw new ArgumentContextException(nameof(components)); } }

                // The cast assumes this library's Component class; another IComponent
                // implementation fails with InvalidCastException.
                var c = (Component)component;
                set.Add(c);
            }

            // FixComponent acts on the current selection, so the validated set is selected first
            // with mark 1 and append set to false.
            Select(set, 1, append: false);
            try { ApiAssemblyDoc.FixComponent(); }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }
        /// <inheritdoc/>
        public void UnfixComponents(ISet<IComponent> components)
        {
            _ = components ?? throw new ArgumentNullException(nameof(components));
            if (!IsActive()) { throw new ModelContextException(GetTitle(), Instance.GetActiveModel()?.GetTitle()); }

            // The same context and parent checks as in FixComponents apply before the selection is
            // made.
            var target = GetActiveComponent(includeRoot: false); // Can be null;
            var set = new HashSet<INamedObject>();
            foreach (var component in components)
            {
                if (!component.GetContext().Equals(this)) { throw new ArgumentContextException(nameof(components)); }

                var swFeature = component.GetParent();
                if (target is not null || swFeature is not null)
                { if (target is null || !target.Equals(swFeature)) { throw new ArgumentContextException(nameof(components)); } }

                var c = (Component)component;
                set.Add(c);
            }

            Select(set, 1, append: false);
            try { ApiAssemblyDoc.UnfixComponent(); }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }
        /// <inheritdoc/>
        public void SetComponentsTransparent(ISet<IComponent> components, bool transparent)
        {
            _ = components ?? throw new ArgumentNullException(nameof(components));
            if (!IsActive()) { throw new ModelContextException(GetTitle(), Instance.GetActiveModel()?.GetTitle()); }

            // Unlike fix and unfix, this path performs no per-component context or parent check
            // before selecting.
            var set = components.Cast<INamedObject>().ToHashSet();
            Select(set, 1, append: false);
            try { ApiAssemblyDoc.SetComponentTransparent(transparent); }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }
        /// <inheritdoc/>
        public IComponent GetComponentByName(string name)
        {
            _ = name ?? throw new ArgumentNullException(nameof(name));

            try
            {
                var component = ApiAssemblyDoc.GetComponentByName(name);
                // A name that matches nothing yields null rather than an exception.
                return component is not null ? new Component(component, this) : null;
            }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }
        /// <inheritdoc/>
        public void Reorganize(IComponent target, IComponent component)
        {
            throw new NotSupportedException();
        }
        /// <inheritdoc/>
        public void Reorganize(IComponent target, ISet<IComponent> components)
        {
            throw new NotSupportedException();
        }
        /// <inheritdoc/>
        public void ResolveLightweight()
        {
            try { ApiAssemblyDoc.ResolveAllLightWeightComponents(false); }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }
        /// <inheritdoc/>
        public IComponent GetActiveComponent(bool includeRoot)
        {
            try
            {
                var component = ApiAssemblyDoc.GetEditTargetComponent();
                // A null edit target is treated as a failed call rather than as "no target".
                if (component is null) { throw new CadCallException(Functions.GetFullMemberName(ApiAssemblyDoc, nameof(SolidWorks.Interop.sldworks.AssemblyDoc.GetEditTargetComponent))); }

                var target = new Component(component, this);
                // The root component maps to null unless includeRoot is true; any other edit
                // target is returned as is.
                return target.IsRoot() ? (includeRoot ? target : null) : target;
            }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }
        /// <inheritdoc/>
        public IFolder AddFolder(string name, ISet<IComponent> components)
        {
            throw new NotSupportedException();
        }
        /// <inheritdoc/>
        public void MoveToFolder(IFolder folder, IComponent component)
        {
            throw new NotSupportedException();
        }
        /// <inheritdoc/>
        public void MoveToFolder(IFolder folder, ISet<IComponent> components)
        {
            throw new NotSupportedException();
        }

        /// <inheritdoc/>
        public override IFeature GetFeatureByName(string name)
        {
            _ = name ?? throw new ArgumentNullException(nameof(name));

            SolidWorks.Interop.sldworks.Feature feature = ApiAssemblyDoc.FeatureByName(name);
            if (feature is not null)
            {
                SwObject swObject = new(feature, this) { ThrowUnsupported = false };
                var obj = (ModelObject)swObject.GetObject();

                // The method returns null when the object is missing, is of the Root type, or is
                // not a Feature, so callers only ever receive genuine features.
                return obj?.GetObjectType() == ObjectType.Root ? null : obj as Feature;
            }
            return null;
        }
        /// <inheritdoc/>
        public (Point min, Point max) GetBounds()
        {
            try
            {
                // The six values are the minimum x, y, z followed by the maximum x, y, z; for
                // example, [0, 0, 0, 0.1, 0.2, 0.05] gives min (0, 0, 0) and max (0.1, 0.2, 0.05).
                double[] values = ApiAssemblyDoc.GetBox(0);
                // A null array or any length other than six is reported as a failed call.
                if (values is null || values.Length != 6) { throw new CadCallException(Functions.GetFullMemberName(ApiAssemblyDoc, nameof(SolidWorks.Interop.sldworks.AssemblyDoc.GetBox))); }

                return (new Point(values[0], values[1], values[2]), new Point(values[3], values[4], values[5]));
            }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }

        /// <inheritdoc/>
        public override ModelType GetModelType() => ModelType.Assembly;

        /// <summary>
        /// It returns the raw API feature, or null when there is no match, without the wrapping or
        /// Root filtering that GetFeatureByName applies.
        /// </summary>
        internal override SolidWorks.Interop.sldworks.Feature GetApiFeatureByName(string name) => ApiAssemblyDoc.FeatureByName(name);
    }
}
