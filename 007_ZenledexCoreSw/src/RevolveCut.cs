using System;

using Zenledex.Core.Enums;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Sw.Internal;

namespace Zenledex.Core.Sw {
    /// <summary>
    /// Represents a revolved cut.
    /// </summary>
    public class RevolveCut : Feature, IRevolveCut {
        #region Internal

        /// <summary>
        /// Gets the <see cref="SolidWorks.Interop.sldworks.RevolveFeatureData2"/> object.
        /// </summary>
        internal SolidWorks.Interop.sldworks.RevolveFeatureData2 ApiRevolveCutData { get; }

        /// <summary>
        /// Initializes a new instance of <see cref="RevolveCut"/>.
        /// </summary>
        /// <param name="apiFeature">The wrapped feature object.</param>
        /// <param name="context">The owner of the feature.</param>
        internal RevolveCut ( SolidWorks.Interop.sldworks.Feature apiFeature, ModelDoc context )
            : base ( apiFeature, context, ObjectType.RevolveCut ) {
            try {
                // Extract definition
                string? featureType = apiFeature.GetTypeName2 ();
                // Type names are checked before the definition is read, so a wrong feature type
                // fails with an argument error instead of a bad cast.
                if ( featureType is null ) {
                    throw new CadCallException ( nameof ( SolidWorks.Interop.sldworks.Feature.GetTypeName2 ) );
                }
                if ( featureType != "RevCut" ) {
                    throw new ArgumentException ( "The feature is not a revolved cut." );
                }
                // The definition is cast dynamically to the revolve data interface; a null
                // definition is a failed call.
                ApiRevolveCutData = (dynamic) apiFeature.GetDefinition() ?? throw new CadCallException( nameof( SolidWorks.Interop.sldworks.Feature.GetDefinition ) );
            } catch ( System.Runtime.InteropServices.ExternalException ex ) {
                throw new CadInteropException ( ex );
            }
        }

        #endregion
    }
}
