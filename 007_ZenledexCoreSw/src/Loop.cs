/*
 * Wraps a host face loop together with the ModelDoc it belongs to, and every wrapper it returns is
 * created with that same context. Each host call turns a COM ExternalException into a
 * CadInteropException. The face and the edges are resolved through SwObject.GetObject with
 * ThrowUnsupported off, while vertices are wrapped directly as Vertex.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Sw.Internal;

namespace Zenledex.Core.Sw
{
    /// <summary>
    /// Wraps an API loop of a face: its edges and vertices.
    /// </summary>
    public class Loop : ILoop
    {
        internal SolidWorks.Interop.sldworks.Loop2 ApiLoop { get; }

        internal ModelDoc Context { get; }

        internal Loop(SolidWorks.Interop.sldworks.Loop2 apiLoop, ModelDoc context)
        {
            ApiLoop = apiLoop ?? throw new ArgumentNullException(nameof(apiLoop));
            Context = context ?? throw new ArgumentNullException(nameof(context));
        }

        public bool IsOuter()
        {
            try { return ApiLoop.IsOuter(); }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }

        public IFace GetFace()
        {
            try
            {
                // A null face is raised as CadCallException, named after the member, and is not
                // returned.
                object face = ApiLoop.GetFace() ?? throw new CadCallException(ApiLoop.GetFullMemberName(nameof(ApiLoop.GetFace)));
                // The cast throws InvalidCastException if GetObject returns a non-face object; a
                // null result passes through as null.
                return (IFace)new SwObject(face, Context) { ThrowUnsupported = false }.GetObject();
            }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }

        public IEdge[] GetEdges()
        {
            try
            {
                // A null edge array gives an empty result. Each cast throws InvalidCastException
                // for a non-edge object, unlike Vertex.Wrap, which drops such items.
                return ((object[])ApiLoop.GetEdges() ?? Array.Empty<object>()).Select(e => (IEdge)new SwObject(e, Context) { ThrowUnsupported = false }.GetObject()).ToArray();
            }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }

        public IVertex[] GetVertices()
        {
            try
            {
                // Each element is cast straight to the host Vertex, so a null array gives an empty
                // result and a non-vertex element throws InvalidCastException.
                return ((object[])ApiLoop.GetVertices() ?? Array.Empty<object>()).Select(v => (IVertex)new Vertex((SolidWorks.Interop.sldworks.Vertex)v, Context)).ToArray();
            }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }
    }
}
