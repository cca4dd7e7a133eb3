/*
 * Represents a sketch line, reading its start and end sketch points from the API. It returns them
 * either in sketch-local coordinates or transformed through SketchPoint.GetPoint. Both public
 * methods share one private helper that fetches and wraps the two endpoints, so each call queries
 * the API afresh.
 */
using System;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using Zenledex.Core.Sw.Internal;

namespace Zenledex.Core.Sw
{
    /// <inheritdoc cref="ISketchLine" />
    public class SketchLine : SketchSegment, ISketchLine
    {
        /// <summary>
        /// Typed view of the same API object that the base class holds as a SketchSegment, needed
        /// for the endpoint getters.
        /// </summary>
        internal SolidWorks.Interop.sldworks.SketchLine ApiSketchLine { get; }

        /// <exception cref="ArgumentNullException"><paramref name="apiSketchLine"/> is <see langword="null" />.</exception>
        internal SketchLine(SolidWorks.Interop.sldworks.SketchLine apiSketchLine, ModelDoc context) : 
            base(apiSketchLine as SolidWorks.Interop.sldworks.SketchSegment, context, Enums.ObjectType.Line)
        {
            ApiSketchLine = apiSketchLine ?? throw new ArgumentNullException(nameof(apiSketchLine));
        }

        /// <exception cref="CadCallException">An error occurred while calling the CAD application.</exception>
        /// <exception cref="CadInteropException">A COM exception occurred.</exception>
        private (SketchPoint, SketchPoint) GetSketchPoints()
        {
            try
            {
                // The start point is fetched first and is always the first tuple item. A null from
                // either getter becomes a CadCallException naming that getter.
                SolidWorks.Interop.sldworks.SketchPoint apiPoint1 = ApiSketchLine.GetStartPoint2();
                if (apiPoint1 == null)
                {
                    throw new CadCallException(Functions.GetFullMemberName(ApiSketchLine, nameof(ApiSketchLine.GetStartPoint2)));
                }

                var sketchPoint1 = new SketchPoint(apiPoint1, Context);

                SolidWorks.Interop.sldworks.SketchPoint apiPoint2 = ApiSketchLine.GetEndPoint2();
                if (apiPoint2 == null)
                {
                    throw new CadCallException(Functions.GetFullMemberName(ApiSketchLine, nameof(ApiSketchLine.GetEndPoint2)));
                }

                var pointB = new SketchPoint(apiPoint2, Context);

                return (sketchPoint1, pointB);
            }
            catch (System.Runtime.InteropServices.ExternalException e)
            {
                throw new CadInteropException(e);
            }
        }

        /// <inheritdoc />
        /// <exception cref="CadInteropException">A COM exception occurred.</exception>
        public override (Point, Point) GetLocalPoints()
        {
            var (point1, point2) = GetSketchPoints();
            // Coordinates as stored in the sketch, with no sketch or component transform applied.
            return (point1.GetLocalPoint(), point2.GetLocalPoint());
        }

        /// <inheritdoc />
        /// <exception cref="CadInteropException">A COM exception occurred.</exception>
        public override (Point, Point) GetPoints()
        {
            var (point1, point2) = GetSketchPoints();
            // Each endpoint looks up its own sketch and transforms separately, so one call makes
            // several API round trips.
            return (point1.GetPoint(), point2.GetPoint());
        }
    }
}
