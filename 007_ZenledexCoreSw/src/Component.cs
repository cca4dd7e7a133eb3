/*
 * Wraps one SolidWorks assembly component as a model object tied to the document context it was
 * found in, and exposes its placement, name, suppression, visibility, features, attributes,
 * bodies, color and assembly-editing operations. Nearly every interop call sits in a try block
 * that turns ExternalException into CadInteropException, and null or false API results become
 * CadCallException. Assembly-level operations such as rename, make independent, activate, replace
 * model, set configuration and dissolve first select this component through Context.Select, then
 * call an assembly API method that acts on that selection, so the select must come right before
 * the call. Reads that need a loaded model first call Resolve when IsResolved is false, and some
 * of them also require the context to be the active document.
 */
using Zenledex.Core.Exceptions;
using Zenledex.Core.Enums;
using Zenledex.Core.Sw.Internal;
using Zenledex.Core.Sw.Resources;
using Zenledex.Core.Numerics;
using Zenledex.Core.Params;
using Zenledex.Core.ModelObjects;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using swconst = SolidWorks.Interop.swconst;
using sldworks = SolidWorks.Interop.sldworks;

namespace Zenledex.Core.Sw
{
    /// <summary>
    /// Every wrapper shares the owning document as Context, and child, parent and independent
    /// components are wrapped with that same Context, so assembly casts on Context assume it is an
    /// assembly document.
    /// </summary>
    public class Component : ModelObject, IComponent, IAttributeRef
    {
        /// <summary>
        /// The underlying interop component; never null once construction succeeds, and every query
        /// and edit in the class goes through it.
        /// </summary>
        internal sldworks.Component2 ApiComponent { get; }
        /// <summary>
        /// Read once in the constructor and never reassigned, so GetName and ToString keep
        /// returning the construction-time value even after SetName writes a new name to the API
        /// object.
        /// </summary>
        private readonly string name;

        /// <summary>
        /// A null component throws ArgumentNullException, a null Name2 throws CadCallException, and
        /// a COM failure while reading the name becomes CadInteropException, so no instance exists
        /// without a cached name.
        /// </summary>
        internal Component(sldworks.Component2 apiComponent, ModelDoc context)
            : base(apiComponent, context, ObjectType.Component)
        {
            ApiComponent = apiComponent ?? throw new ArgumentNullException(nameof(apiComponent));
            try
            {
                name = apiComponent.Name2;
                if (name == null)
                    throw new CadCallException(Functions.GetFullMemberName(apiComponent, nameof(apiComponent.Name2)));
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public override string ToString()
        {
            // The text comes from a resource format string filled with the cached name, not a
            // fresh read from the API.
            return string.Format(InternalStrings.ComponentWithName, name);
        }

        public Matrix GetTransform()
        {
            // The root component has no placement inside a parent, so both transform accessors
            // reject it before touching the API.
            if (IsRoot())
                throw new InvalidOperationException(InternalStrings.ComponentIsRoot);

            try
            {
                var apiMatrix = ApiComponent.Transform2 ?? throw new CadCallException(Functions.GetFullMemberName(ApiComponent, nameof(ApiComponent.Transform2)));
                // SwMatrix converts the API's transform array into the library's Matrix type; a
                // null Transform2 fails earlier with CadCallException.
                var swMatrix = new SwMatrix(apiMatrix);
                return swMatrix.Matrix;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public void SetTransform(Matrix transform)
        {
            if (IsRoot())
                throw new InvalidOperationException(InternalStrings.ComponentIsRoot);

            // The conversion and the math-utility lookup run outside the try, so only the property
            // assignment has its COM errors rewrapped.
            var swMatrix = new SwMatrix(transform);
            var apiMathUtility = Context.Instance.ApiMathUtility;

            try
            {
                // The API needs a MathTransform object built by the application's math utility,
                // not a raw array, which is why the instance's utility is passed in.
                ApiComponent.Transform2 = swMatrix.GetApiMatrix(apiMathUtility);
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public string GetName()
        {
            return name;
        }

        public void SetName(string name)
        {
            // Checks run in order: null name, then characters that Path.GetInvalidPathChars
            // rejects, then active context, then the virtual test, so argument errors are reported
            // before any state is inspected.
            if (name == null)
                throw new ArgumentNullException(nameof(name));

            if (name.IndexOfAny(Path.GetInvalidPathChars()) != -1)
                throw new ArgumentException(InternalStrings.NameContainsIllegalChars);

            if (!Context.IsActive())
                throw new ModelContextException(Context.GetTitle(), Context.Instance.GetActiveModel()?.GetTitle());

            if (!IsVirtual())
                throw new InvalidOperationException(InternalStrings.ComponentNotVirtual);

            // The component is selected with mark 1 and no append, replacing any current
            // selection, before the new name is assigned.
            var objects = new HashSet<INamedObject>() { this };
            Context.Select(objects, 1, false);

            try
            {
                // Only the API object is renamed; the cached name field keeps its old value.
                ApiComponent.Name2 = name;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public bool IsVirtual()
        {
            try
            {
                return ApiComponent.IsVirtual;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public bool IsResolved()
        {
            try
            {
                // Fully resolved and resolved map to true; suppressed, lightweight and fully
                // lightweight map to false; any other returned value is treated as a failed call.
                switch ((swconst.swComponentSuppressionState_e)ApiComponent.GetSuppression())
                {
                    case swconst.swComponentSuppressionState_e.swComponentFullyResolved:
                    case swconst.swComponentSuppressionState_e.swComponentResolved:
                        return true;

                    case swconst.swComponentSuppressionState_e.swComponentSuppressed:
                    case swconst.swComponentSuppressionState_e.swComponentLightweight:
                    case swconst.swComponentSuppressionState_e.swComponentFullyLightweight:
                        return false;

                    default:
                        throw new CadCallException(Functions.GetFullMemberName(ApiComponent, nameof(ApiComponent.GetSuppression)));
                }
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public IComponent[] GetChildComponents(bool recursive)
        {
            try
            {
                // A null child list is treated as empty, so a component without children yields an
                // empty array rather than null.
                var apiChildren = (object[])(ApiComponent.GetChildren() ?? Array.Empty<object>());
                var children = new List<IComponent>();

                // Depth-first pre-order: each child is added, then, when recursive, its whole
                // subtree before the next sibling. With children B (which holds C) and D, the
                // result is B, C, D. Each call creates new wrappers.
                foreach (sldworks.Component2 apiChild in apiChildren)
                {
                    var child = new Component(apiChild, Context);
                    children.Add(child);

                    if (recursive)
                        children.AddRange(child.GetChildComponents(true));
                }

                return children.ToArray();
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public IModel GetModel()
        {
            // A component that is not resolved is resolved non-recursively first, which is only
            // allowed when this document is active; otherwise ModelContextException reports this
            // title and the active one.
            if (!IsResolved())
            {
                if (!Context.IsActive())
                    throw new ModelContextException(Context.GetTitle(), Context.Instance.GetActiveModel()?.GetTitle());

                Resolve(false);
            }

            try
            {
                // A null model document from the API yields null rather than an exception.
                sldworks.ModelDoc2 apiModel = ApiComponent.GetModelDoc2();
                if (apiModel != null)
                {
                    // Assemblies and parts get new wrappers bound to the same application
                    // instance; drawings, layouts, imported and the remaining listed types return
                    // null; an unlisted type code throws CadCallException.
                    switch ((swconst.swDocumentTypes_e)((sldworks.IModelDoc2)apiModel).GetType())
                    {
                        case swconst.swDocumentTypes_e.swDocASSEMBLY:
                            return new AssemblyDoc((sldworks.AssemblyDoc)apiModel, Context.Instance);

                        case swconst.swDocumentTypes_e.swDocPART:
                            return new PartDoc((sldworks.PartDoc)apiModel, Context.Instance);

                        case swconst.swDocumentTypes_e.swDocSDM:
                        case swconst.swDocumentTypes_e.swDocLAYOUT:
                        case swconst.swDocumentTypes_e.swDocDRAWING:
                        case swconst.swDocumentTypes_e.swDocIMPORTED_ASSEMBLY:
                        case swconst.swDocumentTypes_e.swDocIMPORTED_PART:
                            return null;

                        default:
                            throw new CadCallException(Functions.GetFullMemberName(apiModel, "GetType"));
                    }
                }

                return null;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public IComponent GetParent()
        {
            try
            {
                // A top-level component has no parent component, so null is passed through as
                // null; otherwise a fresh wrapper in the same context is returned.
                sldworks.Component2 apiComponent = ApiComponent.GetParent();
                return apiComponent != null ? new Component(apiComponent, Context) : null;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public void Resolve(bool recursive)
        {
            // Recursive asks for fully resolved so sub-components are resolved too; non-recursive
            // asks for plain resolved.
            var suppression = recursive ? swconst.swComponentSuppressionState_e.swComponentFullyResolved : swconst.swComponentSuppressionState_e.swComponentResolved;

            try
            {
                // Only the explicit change-failed code raises SuppressionException; any other
                // return value is accepted.
                if (ApiComponent.SetSuppression2((int)suppression) == (int)swconst.swSuppressionError_e.swSuppressionChangeFailed)
                    throw new SuppressionException(ApiComponent.Name2);
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public void MakeVirtual(bool includeChildren)
        {
            // Resolving uses includeChildren as the recursion flag, so when children are made
            // virtual too they are also resolved first.
            if (!IsResolved())
            {
                if (!Context.IsActive())
                    throw new ModelContextException(Context.GetTitle(), Context.GetCadInstance().GetActiveModel()?.GetTitle());

                Resolve(includeChildren);
            }

            try
            {
                // A false return from MakeVirtual2 becomes CadCallException naming that member.
                if (!ApiComponent.MakeVirtual2(includeChildren))
                    throw new CadCallException(Functions.GetFullMemberName(ApiComponent, nameof(ApiComponent.MakeVirtual2)));
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public bool IsRoot()
        {
            try
            {
                return ApiComponent.IsRoot();
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public IFeature GetFeatureByName(string name)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));

            // Resolves non-recursively first, without checking the active document, so the feature
            // lookup runs on a loaded component.
            if (!IsResolved())
                Resolve(false);

            try
            {
                sldworks.Feature apiFeature = ApiComponent.FeatureByName(name);
                // ThrowUnsupported false lets unsupported feature kinds come back without
                // throwing; the as-cast then turns anything that is not a Feature wrapper into
                // null.
                return apiFeature != null ? (new SwObject(apiFeature, Context) { ThrowUnsupported = false }).GetObject() as Feature : null;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public IAttribute GetAttributeByName(string name)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));

            try
            {
                // Uses the same feature-name lookup as GetFeatureByName, but keeps only results
                // that wrap to Attribute, so a plain feature with that name gives null.
                sldworks.Feature apiFeature = ApiComponent.FeatureByName(name);
                return apiFeature != null ? (new SwObject(apiFeature, Context) { ThrowUnsupported = false }).GetObject() as Attribute : null;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public bool IsPatternInstance()
        {
            try
            {
                return ApiComponent.IsPatternInstance();
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public bool IsVisible(bool visible)
        {
            try
            {
                // Sets the visibility and returns the previous value.
                bool previous = ApiComponent.Visible == (int)swconst.swComponentVisibilityState_e.swComponentVisible;
                ApiComponent.Visible = (int)(visible ? swconst.swComponentVisibilityState_e.swComponentVisible : swconst.swComponentVisibilityState_e.swComponentHidden);
                return previous;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public void Suppress()
        {
            // The root cannot be suppressed; as with Resolve, only the change-failed code throws.
            if (IsRoot())
                throw new InvalidOperationException(InternalStrings.ComponentIsRoot);

            try
            {
                if (ApiComponent.SetSuppression2((int)swconst.swComponentSuppressionState_e.swComponentSuppressed) == (int)swconst.swSuppressionError_e.swSuppressionChangeFailed)
                    throw new SuppressionException(ApiComponent.Name2);
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public void Dissolve()
        {
            if (IsRoot())
                throw new InvalidOperationException(InternalStrings.ComponentIsRoot);

            // The sub-assembly is selected and then dissolved into its parent.
            Context.Select(new HashSet<INamedObject>() { this }, 0, false);
            try
            {
                // The dissolve acts on the current selection through the assembly API, so Context
                // must be an assembly document; a false return throws CadCallException.
                if (!((AssemblyDoc)Context).ApiAssemblyDoc.DissolveSubAssembly())
                    throw new CadCallException(Functions.GetFullMemberName(((AssemblyDoc)Context).ApiAssemblyDoc, "DissolveSubAssembly"));
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        // The component's feature tree, from FirstFeature through GetNextFeature, as wrapped objects.
        private IEnumerable<object> GetFeatureObjects()
        {
            // Resolves first, without an active-document check, so the traversal sees the features
            // of a loaded component.
            if (!IsResolved())
                Resolve(false);

            var objects = new List<object>();
            try
            {
                var apiFeature = (sldworks.Feature)ApiComponent.FirstFeature();
                while (apiFeature != null)
                {
                    // Each feature is wrapped without throwing on unsupported kinds; callers
                    // filter the mixed list by type.
                    objects.Add(new SwObject(apiFeature, Context) { ThrowUnsupported = false }.GetObject());
                    apiFeature = apiFeature.GetNextFeature();
                }
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
            // The list is built completely before returning, so COM errors surface inside this
            // method rather than later while a caller enumerates.
            return objects;
        }

        public List<IFeature> GetFeatures()
        {
            // Each call walks the whole feature tree again; only items that wrap to Feature are
            // kept.
            return GetFeatureObjects().OfType<Feature>().Cast<IFeature>().ToList();
        }

        public IList<IAttribute> GetAttributes()
        {
            // Same traversal as GetFeatures, keeping items that implement IAttribute.
            return GetFeatureObjects().OfType<IAttribute>().ToList();
        }

        public IComponent MakeIndependent(FileInfo file)
        {
            // Preconditions in order: file given, file not already on disk, component not root,
            // this document active.
            if (file == null)
                throw new ArgumentNullException(nameof(file));

            if (file.Exists)
                throw new ArgumentException(InternalStrings.ModelFileAlreadyExists);

            if (IsRoot())
                throw new InvalidOperationException(InternalStrings.ComponentIsRoot);

            if (!Context.IsActive())
                throw new ModelContextException(Context.GetTitle(), Context.Instance.GetActiveModel()?.GetTitle());

            var objects = new HashSet<INamedObject>() { this };
            // The component is selected with mark 1 because MakeIndependent acts on the selected
            // component of the assembly.
            Context.Select(objects, 1, false);
            // The context's API document is cast to the assembly interface, so this only works
            // when Context is an assembly.
            var apiAssemblyDoc = (sldworks.AssemblyDoc)Context.ApiModelDoc;

            try
            {
                if (!apiAssemblyDoc.MakeIndependent(file.FullName))
                    throw new CadCallException(Functions.GetFullMemberName(apiAssemblyDoc, nameof(apiAssemblyDoc.MakeIndependent)));

                // The new component is looked up by a name built from the file name: extension
                // removed, then "-1" appended. Example: "bracket.sldprt" has extension ".sldprt"
                // of length 7, leaving "bracket" and the name "bracket-1". A file without an
                // extension keeps its whole name.
                var fileName = file.Name;
                var lenFileName = fileName.Length;
                var lenExt = file.Extension.Length;
                var fileNameNoExt = fileName.Substring(0, lenFileName - lenExt);
                var newComponentName = $"{fileNameNoExt}-1";

                sldworks.Component2 apiComponent = apiAssemblyDoc.GetComponentByName(newComponentName);
                // If no component has the built name, null is returned even though the file was
                // created.
                return apiComponent != null ? new Component(apiComponent, Context) : null;

            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public void Activate()
        {
            // For the root, only an assembly context calls CloseAll on the assembly wrapper; a
            // root in a part context does nothing.
            if (IsRoot())
            {
                if (Context.GetModelType() == ModelType.Assembly)
                    ((AssemblyDoc)Context).CloseAll();
            }
            else
            {
                var objects = new HashSet<INamedObject>() { this };
                // Non-root components are selected with mark 1 before the edit command, which acts
                // on that selection.
                Context.Select(objects, 1, false);
                var assemblyDoc = (AssemblyDoc)Context;

                try
                {
                    // GetModel may resolve the component first; part models go into part editing,
                    // any other model into assembly editing.
                    if (GetModel().GetModelType() == ModelType.Part)
                    {
                        int result = 0;
                        // A non-zero return means the edit failed; the status written to result
                        // picks the message, with unlisted codes reported as an undefined error.
                        if (assemblyDoc.ApiAssemblyDoc.EditPart2(true, false, ref result) != 0)
                        {
                            var status = (swconst.swEditPartCommandStatus_e)result;
                            var message = status switch
                            {
                                swconst.swEditPartCommandStatus_e.swEditPartCompMustHaveWriteAccess => InternalStrings.ComponentReadOnly,
                                swconst.swEditPartCommandStatus_e.swEditPartAsmMustBeSaved => InternalStrings.AssemblyNotSaved,
                                swconst.swEditPartCommandStatus_e.swEditPartCompNotPositioned => InternalStrings.ComponentPositionUndefined,
                                _ => InternalStrings.UndefinedError
                            };

                            throw new CadCallException(Functions.GetFullMemberName(assemblyDoc.ApiAssemblyDoc, nameof(assemblyDoc.ApiAssemblyDoc.EditPart2)), message);
                        }
                    }
                    else
                    {
                        assemblyDoc.ApiAssemblyDoc.EditAssembly();
                    }
                }
                catch (ExternalException ex)
                {
                    throw new CadInteropException(ex);
                }
            }
        }

        public void Fix()
        {
            // Fix, Unfix and SetTransparent reject the root, then pass a one-element set to the
            // assembly wrapper's set-based method, so Context must be an assembly.
            if (IsRoot())
                throw new InvalidOperationException(InternalStrings.ComponentIsRoot);

            var comps = new HashSet<IComponent>() { this };
            ((AssemblyDoc)Context).FixComponents(comps);
        }

        public void Unfix()
        {
            if (IsRoot())
                throw new InvalidOperationException(InternalStrings.ComponentIsRoot);

            var comps = new HashSet<IComponent>() { this };
            ((AssemblyDoc)Context).UnfixComponents(comps);
        }

        public void SetTransparent(bool transparent)
        {
            if (IsRoot())
                throw new InvalidOperationException(InternalStrings.ComponentIsRoot);

            var comps = new HashSet<IComponent>() { this };
            ((AssemblyDoc)Context).SetComponentsTransparent(comps, transparent);
        }

        public IBody[] GetBodies()
        {
            try
            {
                // The body-type argument 0 is passed as shown and the visibility output is
                // ignored; a null result gives an empty array, and each body is wrapped in this
                // context.
                Body[] bodies = ((object[])(ApiComponent.GetBodies3(0, out object visibility) ?? Array.Empty<object>())).Cast<sldworks.Body2>().Select(b => new Body(b, Context)).ToArray();
                return bodies;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public void Delete()
        {
            var objects = new HashSet<INamedObject>() { this }; 
            // Deletion is delegated to the context with a one-element set and both flags false.
            Context.DeleteObjects(objects, false, false);
        }

        public ColorProperties GetColorProperties()
        {
            try
            {
                // A null value array means no color values are set at component level, and null is
                // returned.
                double[] apiColor = ApiComponent.MaterialPropertyValues;
                if (apiColor != null)
                {
                    try
                    {
                        var swColorProperties = new SwColorProperties(apiColor);
                        return swColorProperties.ColorProperties;
                    }
                    catch (ArgumentException ex)
                    {
                        // SwColorProperties signals a value array it rejects with
                        // ArgumentException, which is rethrown as CadCallException carrying the
                        // original message.
                        throw new CadCallException(Functions.GetFullMemberName(ApiComponent, nameof(ApiComponent.MaterialPropertyValues)), ex.Message);
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public void SetColorProperties(ColorProperties colorProperties)
        {
            try
            {
                // A non-null argument writes its converted array; null removes the component's
                // material property in every configuration, and a false result throws
                // CadCallException.
                if (colorProperties != null)
                {
                    var swColorProperties = new SwColorProperties(colorProperties);
                    ApiComponent.MaterialPropertyValues = swColorProperties.GetApiColor();
                }
                else if (!ApiComponent.RemoveMaterialProperty2((int)swconst.swInConfigurationOpts_e.swAllConfiguration, null))
                {
                    throw new CadCallException(Functions.GetFullMemberName(ApiComponent, nameof(ApiComponent.RemoveMaterialProperty2)));
                }
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public IAttribute AddRefAttribute(string name)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));

            if (IsRoot())
                throw new InvalidOperationException(InternalStrings.ComponentIsRoot);

            // The name must be unused among the features of the context document, since the new
            // attribute instance is created there with this component as its owner.
            if (Context.GetApiFeatureByName(name) != null)
                throw new ArgumentException($"An attribute or feature named {name} already exists.", nameof(name));

            // Runs outside a try block, so COM errors from the creation call are not rewrapped; a
            // null result throws CadCallException listing owner title, cached component name and
            // attribute name.
            if (Context.Instance.ApiXmlAttributeDef.CreateInstance5(Context.ApiModelDoc, ApiComponent, name, 1, (int)swconst.swInConfigurationOpts_e.swAllConfiguration) == null)
            {
                var method = nameof(Context.Instance.ApiXmlAttributeDef.CreateInstance5);
                var parameters = $"Owner = {Context.GetTitle()}, Component = {this.name}, Name = {name}";
                throw new CadCallException(method, parameters);
            }

            // The new attribute is read back from the context document, not from the component.
            return Context.GetAttributeByName(name);
        }

        public IAttribute AddAttribute(string name)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));

            // The attribute goes into the component's own model, which GetModel may resolve first;
            // uniqueness is checked against that model's features.
            var apiModelDoc = (ModelDoc)GetModel();

            if (apiModelDoc.GetApiFeatureByName(name) != null)
                throw new ArgumentException($"An attribute or feature named {name} already exists.", nameof(name));

            // Passing null as the owner creates the instance on the model document itself rather
            // than on a component.
            if (Context.Instance.ApiXmlAttributeDef.CreateInstance5(apiModelDoc.ApiModelDoc, null, name, 1, (int)swconst.swInConfigurationOpts_e.swAllConfiguration) == null)
            {
                var method = nameof(Context.Instance.ApiXmlAttributeDef.CreateInstance5);
                var parameters = $"Owner = {apiModelDoc.GetTitle()}, Name = {name}";
                throw new CadCallException(method, parameters);
            }

            // Read back through this component's feature lookup, so the result comes as seen from
            // the assembly context.
            return GetAttributeByName(name);
        }

        public string GetFullName()
        {
            try
            {
                // The select-by-ID string serves as the full name; null from the API throws
                // CadCallException.
                return ApiComponent.GetSelectByIDString() ?? throw new CadCallException(Functions.GetFullMemberName(ApiComponent, nameof(ApiComponent.GetSelectByIDString)));
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public override void Select(int mark, bool append)
        {
            // Wraps this component in a one-element set so the context's shared selection routine
            // handles it.
            var objects = new HashSet<INamedObject>() { this };
            Context.Select(objects, mark, append);
        }

        public IEnumerable<IAttribute> GetRefAttributes()
        {
            return Functions.GetRefAttributes(this);
        }

        public override IModelObject GetAssemblyObject(IComponent component)
        {
            if (component == null)
                throw new ArgumentNullException(nameof(component));

            try
            {
                // The argument must be a Component wrapper; its Name2 and this component's Name2
                // are read fresh, not from the cached field.
                var componentCopy = (Component)component;
                var parentName = componentCopy.ApiComponent.Name2 ?? throw new CadCallException(Functions.GetFullMemberName(componentCopy.ApiComponent, nameof(componentCopy.ApiComponent.Name2)));
                var childName = ApiComponent.Name2 ?? throw new CadCallException(Functions.GetFullMemberName(ApiComponent, nameof(ApiComponent.Name2)));

                var apiAssemblyDoc = (AssemblyDoc)componentCopy.Context;
                // The path is the given component's name, a slash, then this component's name.
                // Example: "Sub-1" and "Bolt-2" give "Sub-1/Bolt-2", looked up in the given
                // component's assembly.
                var fullName = $"{parentName}/{childName}";
                return apiAssemblyDoc.GetComponentByName(fullName);
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public void ReplaceModel(IModel newModel)
        {
            if (newModel == null)
                throw new ArgumentNullException(nameof(newModel));

            // Checks run in order: not null, not the current model (GetModel may resolve and
            // require the active document), not root, and top-level only, since GetParent must
            // return null.
            if (newModel.Equals(GetModel()))
                throw new ArgumentException("The new model is the same as the current model.", nameof(newModel));

            if (IsRoot())
                throw new InvalidOperationException("The component is the model root.");

            if (GetParent() != null)
                throw new InvalidOperationException("The component is not a top-level component.");

            Select(1, false);
            var assemblyDoc = (AssemblyDoc)Context;
            var filePath = newModel.GetPath().FullName;
            try
            {
                // The selected component is replaced by the new model's file path with an empty
                // configuration name and the manual configuration option; a false result throws
                // CadCallException carrying the path.
                if (!assemblyDoc.ApiAssemblyDoc.ReplaceComponents2(filePath, string.Empty, false, (int)swconst.swReplaceComponentsConfiguration_e.swReplaceComponentsConfiguration_ManuallySelect, true))
                    throw new CadCallException(Functions.GetFullMemberName(assemblyDoc.ApiAssemblyDoc, nameof(assemblyDoc.ApiAssemblyDoc.ReplaceComponents2)), filePath);
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public void SetConfig(string name)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));

            // Selects this component with mark 1, then sets its properties through the assembly
            // API, which acts on the selection.
            Select(1, false);
            var assemblyDoc = (AssemblyDoc)Context;
            try
            {
                // The given name is passed as the configuration together with fully resolved
                // suppression and rigid solving; a false result throws CadCallException.
                if (!assemblyDoc.ApiAssemblyDoc.CompConfigProperties5((int)swconst.swComponentSuppressionState_e.swComponentFullyResolved, (int)swconst.swComponentSolvingOption_e.swComponentRigidSolving, true, false, name, false, false))
                    throw new CadCallException(Functions.GetFullMemberName(assemblyDoc.ApiAssemblyDoc, nameof(assemblyDoc.ApiAssemblyDoc.CompConfigProperties5)));
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public IModelObject GetLocalObject(IModelObject assemblyObject)
        {
            if (assemblyObject == null)
                throw new ArgumentNullException(nameof(assemblyObject));

            // The object must be a ModelObject from this same context; a different context throws
            // ArgumentContextException with both titles.
            ModelObject mo = (ModelObject)assemblyObject;
            if (!mo.Context.Equals(Context))
                throw new ArgumentContextException(nameof(assemblyObject), Context.GetTitle(), mo.Context.GetTitle());

            // The lookup runs in the component's own model, which GetModel may resolve first.
            ModelDoc activeModel = (ModelDoc)GetModel();
            var type = assemblyObject.GetObjectType();
            object correspondingObject;
            switch (type)
            {
                case ObjectType.Plane:
                case ObjectType.Axis:
                case ObjectType.Point:
                case ObjectType.Edge:
                case ObjectType.Face:
                case ObjectType.Vertex:
                case ObjectType.Body:
                case ObjectType.Digitized:
                case ObjectType.Surface:
                    // These object types have entities as their corresponding interface instead of features.
                    correspondingObject = activeModel.GetExtension().GetCorrespondingEntity2(mo.apiObject);
                    break;

                default:
                    // All other object types are mapped through the feature-oriented corresponding
                    // call.
                    correspondingObject = activeModel.GetExtension().GetCorresponding2(mo.apiObject);
                    break;
            }

            // No matching object in the component model yields null.
            if (correspondingObject == null)
                return null;

            // Wrapped in the component's model context with ThrowUnsupported true, so an
            // unsupported object kind throws instead of returning an unusable value.
            return (ModelObject)(new SwObject(correspondingObject, activeModel)
            {
                ThrowUnsupported = true
            }.GetObject());
        }
    }
}
