using System;
using System.Collections.Generic;

using Zenledex.Core.Enums;
using Zenledex.Core.ModelObjects;
using IAttribute = Zenledex.Core.ModelObjects.IAttribute;
using IFeature = Zenledex.Core.ModelObjects.IFeature;

using SolidWorks.Interop.sldworks;

namespace Zenledex.Core.Sw {
    /// <summary>
    /// Represents a SolidWorks feature folder and implements the <see cref="IFolder"/> interface.
    /// </summary>
    public class FeatureFolder : Feature, IFolder {
        #region Internal

        /// <summary>
        /// Gets the corresponding SolidWorks C# API <see cref="SolidWorks.Interop.sldworks.FeatureFolder"/> object.
        /// </summary>
        internal SolidWorks.Interop.sldworks.FeatureFolder ApiFeatureFolder { get; }

        /// <summary>
        /// Initializes a new instance of <see cref="FeatureFolder"/>.
        /// </summary>
        /// <param name="apiFeatureFolder">The corresponding <see cref="SolidWorks.Interop.sldworks.FeatureFolder"/> object.</param>
        /// <param name="context">The owner of the folder.</param>
        internal FeatureFolder ( SolidWorks.Interop.sldworks.FeatureFolder apiFeatureFolder, ModelDoc context )
            : base ( apiFeatureFolder as SolidWorks.Interop.sldworks.Feature, context, ObjectType.FeatureFolder ) {
            // The base receives the same object cast to a feature; this check only guards the
            // folder reference.
            ApiFeatureFolder = apiFeatureFolder ?? throw new ArgumentNullException ( nameof ( apiFeatureFolder ) );
        }

        #endregion

        #region Public

        /// <inheritdoc />
        public IFeature [] GetFeatures () {
            throw new NotImplementedException ();
        }

        /// <inheritdoc />
        public IList<IAttribute> GetAttributes () {
            // A null result from the folder is treated as empty.
            object [] objs = this.ApiFeatureFolder.GetFeatures () ?? Array.Empty<object> ();
            var features = new List<IAttribute> ();
            // The foreach casts each element to a feature, so a non-feature entry would throw an
            // invalid cast here.
            foreach ( SolidWorks.Interop.sldworks.Feature swFeature in objs ) {
                var typeName = swFeature.GetTypeName2 ();
                if ( typeName is null ) {
                    throw new Zenledex.Core.Exceptions.CadCallException ( nameof ( SolidWorks.Interop.sldworks.Feature.GetTypeName2 ) );
                }
                // Only entries whose type name is exactly "Attribute" are returned; all other
                // features in the folder are ignored.
                if ( typeName == "Attribute" ) {
                    features.Add ( new Attribute ( swFeature, this.Context ) );
                }
            }

            return features;
        }
        #endregion
    }
}
