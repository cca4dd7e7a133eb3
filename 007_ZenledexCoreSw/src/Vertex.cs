/*
 * Wraps a host vertex as a model object bound to the ModelDoc it was read from. Adjacent edges and
 * faces come from the host and are resolved through SwObject by the Wrap helper. Selection and
 * reference attributes are handed to Functions. GetAssemblyObject maps the vertex into a
 * component's context, and ExternalExceptions from the edge, face and assembly lookups become
 * CadInteropException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Zenledex.Core.Enums;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Sw.Internal;

namespace Zenledex.Core.Sw
{
    /// <summary>
    /// Wraps an API vertex.
    /// </summary>
    public class Vertex : ModelObject, IVertex
    {
        internal SolidWorks.Interop.sldworks.Vertex ApiVertex { get; }

        internal Vertex(SolidWorks.Interop.sldworks.Vertex apiVertex, ModelDoc context) : base(apiVertex, context, ObjectType.Vertex)
        {
            ApiVertex = apiVertex ?? throw new ArgumentNullException(nameof(apiVertex));
        }

        private T[] Wrap<T>(object objects) where T : class
        {
            // A null array gives an empty result, and items that SwObject does not resolve to T
            // are dropped instead of thrown, so the result can be shorter than the host's list.
            return ((object[])objects ?? Array.Empty<object>()).Select(o => new SwObject(o, Context) { ThrowUnsupported = false }.GetObject() as T).Where(o => o != null).ToArray();
        }

        public IEdge[] GetEdges()
        {
            try { return Wrap<IEdge>(ApiVertex.GetEdges()); }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }

        public IFace[] GetFaces()
        {
            try { return Wrap<IFace>(ApiVertex.GetAdjacentFaces()); }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }

        public override void Select(int mark, bool append) => Functions.SelectEntity(this, mark, append);

        public IAttribute AddRefAttribute(string name) => Functions.AddRefAttribute(this, name);

        public IEnumerable<IAttribute> GetRefAttributes() => Functions.GetRefAttributes(this);

        public override IModelObject GetAssemblyObject(IComponent component)
        {
            if (component == null) throw new ArgumentNullException(nameof(component));
            // The cast throws InvalidCastException for an IComponent that is not this library's
            // Component.
            var c = (Component)component;
            try
            {
                // A null result means the component has no matching vertex, and the method then
                // returns null instead of throwing.
                SolidWorks.Interop.sldworks.Vertex v2 = c.ApiComponent.GetCorrespondingEntity(ApiVertex);
                // The new vertex is bound to the component's context, not to this vertex's.
                return v2 == null ? null : new Vertex(v2, c.Context);
            }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }
    }
}
