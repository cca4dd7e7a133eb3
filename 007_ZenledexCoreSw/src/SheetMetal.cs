/*
 * Wraps a SolidWorks feature whose type name is "SheetMetal". The constructor loads its
 * SheetMetalFeatureData definition, so thickness can be read straight from it. Changing the
 * thickness follows the API's edit sequence: gain selection access, set the value, apply it with
 * ModifyDefinition, then release access.
 */
using System;

using Zenledex.Core.Enums;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Sw;
using Zenledex.Core.Sw.Internal;

namespace Zenledex.Core.Sw {

    /// <summary>
    /// Represents a SW sheet metal object and implements the <see cref="ISheetMetal"/> interface.
    /// </summary>
    public class SheetMetal : Feature, ISheetMetal {
        #region Internal

        /// <summary>
        /// Gets the underlying <see cref="SolidWorks.Interop.sldworks.SheetMetalFeatureData"/> object.
        /// </summary>
        internal SolidWorks.Interop.sldworks.SheetMetalFeatureData ApiSheetMetalData { get; }

        /// <summary>
        /// The base constructor runs first and caches the name; the type check and definition load
        /// follow.
        /// </summary>
        internal SheetMetal ( SolidWorks.Interop.sldworks.Feature apiFeature, ModelDoc context )
            : base ( apiFeature, context, ObjectType.SheetMetal ) {
            try {
                var typeName = apiFeature.GetTypeName2 ();
                if ( typeName is null ) {
                    throw new CadCallException ( apiFeature.GetFullMemberName ( nameof ( SolidWorks.Interop.sldworks.Feature.GetTypeName2 ) ) );
                }
                // Other feature types are rejected with ArgumentException; this exception is not
                // caught by the interop handler.
                if ( typeName != "SheetMetal" ) {
                    throw new ArgumentException ( "The feature is not a sheet metal." );
                }
                // GetDefinition returns an untyped object, which is converted through dynamic to
                // the sheet metal data type; a null definition is a call failure.
                ApiSheetMetalData = (dynamic) apiFeature.GetDefinition() ?? throw new CadCallException( apiFeature.GetFullMemberName( nameof( SolidWorks.Interop.sldworks.Feature.GetDefinition ) ) );
            } catch ( System.Runtime.InteropServices.ExternalException ex ) {
                throw new CadInteropException ( ex );
            }
        }
        #endregion

        #region Public

        /// <inheritdoc />
        public double GetThickness () {
            try {
                // Reads from the definition captured at construction, without fetching it again.
                return ApiSheetMetalData.Thickness;
            } catch ( System.Runtime.InteropServices.ExternalException ex ) {
                throw new CadInteropException ( ex );
            }
        }

        /// <inheritdoc />
        public void SetThickness ( double thickness) {
            try {
                // Yields null outside an assembly context, and the null component is then passed
                // to both API calls.
                var tmp = this.GetComponent () as Component;
                // AccessSelections must succeed before the definition is edited; false aborts
                // before anything changes.
                if ( !ApiSheetMetalData.AccessSelections ( Context.ApiModelDoc, tmp?.ApiComponent ) ) {
                    throw new CadCallException ( ApiSheetMetalData.GetFullMemberName ( nameof ( ApiSheetMetalData.AccessSelections ) ) );
                }
                // Setting the property alone changes nothing in the model until ModifyDefinition
                // applies the definition.
                ApiSheetMetalData.Thickness = thickness;
                if ( !ApiFeature.ModifyDefinition ( ApiSheetMetalData, Context.ApiModelDoc, tmp?.ApiComponent ) ) {
                    throw new CadCallException ( ApiFeature.GetFullMemberName ( nameof ( ApiFeature.ModifyDefinition ) ) );
                }
                // Access is released only after the modification has been applied successfully.
                ApiSheetMetalData.ReleaseSelectionAccess ();
            } catch ( System.Runtime.InteropServices.ExternalException ex ) {
                throw new CadInteropException ( ex );
            }
        }

        #endregion
    }
}
