/*
 * Wraps a SolidWorks sketch contour so callers get its closure state, its sketch segments and its
 * edges as the library's own wrapper types. The converter sets the raw object through
 * IWrapper.Data into SwSketchContour, and every query forwards to that object.
 */
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;
using SolidWorks.Interop.sldworks;
using System.Collections.Generic;
using System.Linq;
using Edge = Zenledex.Core.Wrapper.Entities.Edge;

namespace Zenledex.Core.Wrapper.Sketches
{
    public sealed class SketchContour : IWrapper, IHasConverter<SketchContour>
    {
        public SketchContour() { }

        internal SolidWorks.Interop.sldworks.SketchContour SwSketchContour { get; private set; }

        object IWrapper.Data
        {
            get
            {
                return SwSketchContour;
            }
            set
            {
                SwSketchContour = (SolidWorks.Interop.sldworks.SketchContour)value;
            }
        }
        public bool IsClosed()
        {
            return SwSketchContour.IsClosed();
        }

        #region Converter
        /// <summary>
        /// Because this is expression-bodied, each read of Converter builds a fresh
        /// WrapperConverter instead of reusing one.
        /// </summary>
        internal static IConverter<SketchContour> Converter => new WrapperConverter<SolidWorks.Interop.sldworks.SketchContour, SketchContour>();
        IConverter<SketchContour> IHasConverter<SketchContour>.GetConverter() => Converter;
        #endregion

        public List<SketchSegment> GetSketchSegments()
        {
            // A null result from the interop call becomes an empty array, so a contour with no
            // segments yields an empty list instead of failing the cast.
            var output = from object s in (object[])(SwSketchContour.GetSketchSegments() ?? System.Array.Empty<object>())
                         select SketchSegment.Converter.Convert(s);

            return output.ToList();
        }
        public List<Edge> GetEdges()
        {
            var output = from object s in (object[])(SwSketchContour.GetEdges() ?? System.Array.Empty<object>())
                         select Edge.Converter.Convert(s);

            return output.ToList();
        }
        public int GetEdgeCount()
        {
            return SwSketchContour.GetEdgesCount();
        }

    }
}
