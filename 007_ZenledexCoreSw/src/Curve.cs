using System;

using Zenledex.Core.Exceptions;
using Zenledex.Core.Numerics;
using Zenledex.Core.Sw.Internal;


namespace Zenledex.Core.Sw {
    /// <summary>
    /// SolidWorks curve class wrapping the API curve object.
    /// </summary>
    public class Curve {

        #region Internal

        /// <summary>
        /// Gets the encapsulated <see cref="SwInstance"/>object.
        /// </summary>
        internal SwInstance SwInstance { get; }

        /// <summary>
        /// Gets the corresponding SolidWorks API curve object.
        /// </summary>
        internal SolidWorks.Interop.sldworks.Curve ApiCurve { get; }

        /// <summary>
        /// Initializes a new instance of the SwCurve class.
        /// </summary>
        /// <param name="apiCurve">The SOLIDWORKS API curve object to be encapsulated.</param>
        /// <param name="swInstance">The SOLIDWORKS instance object to be encapsulated.</param>
        internal Curve ( SolidWorks.Interop.sldworks.Curve apiCurve, SwInstance swInstance ) {
            // Both references are required because every trimmed curve created from this one
            // carries the same instance.
            ApiCurve = apiCurve ?? throw new ArgumentNullException ( nameof ( apiCurve ) );
            SwInstance = swInstance ?? throw new ArgumentNullException ( nameof ( swInstance ) );
        }

        #endregion

        #region Public

        /// <summary>
        /// Creates a trimmed curve between the given start and end points.
        /// </summary>
        public TrimmedCurve CreateTrimmedCurve ( Point start, Point end ) {
            try {
                // The points are passed as separate coordinates; a null result counts as a failed
                // call.
                var curve2 = ApiCurve.CreateTrimmedCurve2 ( start.X, start.Y, start.Z, end.X, end.Y, end.Z );
                if ( curve2 == null ) {
                    throw new CadCallException ( ApiCurve.GetFullMemberName ( nameof ( ApiCurve.CreateTrimmedCurve2 ) ) );
                }
                // The new curve shares this curve's instance rather than receiving its own.
                return new TrimmedCurve ( curve2, SwInstance );
            } catch ( System.Runtime.InteropServices.ExternalException ex ) {
                throw new CadInteropException ( ex );
            }
        }
        #endregion
    }
}
