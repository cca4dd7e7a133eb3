/*
 * Wraps a SolidWorks edge as a line edge tagged ObjectType.LineEdge; construction fails with
 * ArgumentException when the edge's curve is not a line, and COM failures during that check become
 * CadInteropException.
 */
using System;

using Zenledex.Core.Enums;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;

namespace Zenledex.Core.Sw
{
    /// <summary>
    /// Represents a SolidWorks line edge.
    /// </summary>
    /// <seealso cref="Zenledex.Core.Sw.Edge" />
    /// <seealso cref="Zenledex.Core.ModelObjects.ILineEdge" />
    public class LineEdge : Edge, ILineEdge
    {
        internal LineEdge(SolidWorks.Interop.sldworks.Edge apiEdge, ModelDoc context)
            : base(apiEdge, context, ObjectType.LineEdge)
        {
            try { if (!ApiCurve.IsLine()) { throw new ArgumentException("The edge is not a line."); } }
            catch (System.Runtime.InteropServices.ExternalException ex) { throw new CadInteropException(ex); }
        }
    }
}
