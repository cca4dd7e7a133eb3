/*
 * Abstract base for wrappers over a SolidWorks feature: it caches the feature's selection name at
 * construction and offers naming, dimension lookup, sub-feature and face enumeration, reference
 * attributes, visibility, selection, deletion and mapping into an assembly context. Deletion,
 * selection and attribute lookup are delegated to the owning ModelDoc held as Context. Child API
 * objects are wrapped through SwObject, which picks the concrete wrapper type. Its
 * ThrowUnsupported flag decides whether unrecognized types are skipped or raise an error. COM
 * ExternalExceptions are rethrown as CadInteropException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zenledex.Core.Enums;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using IAttribute = Zenledex.Core.ModelObjects.IAttribute;
using IFeature = Zenledex.Core.ModelObjects.IFeature;
using Zenledex.Core.Sw.Internal;
using Zenledex.Core.Sw.Resources;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Sw {
    /// <summary>
    /// Feature class implementing the <see cref="IFeature"/> interface.
    /// </summary>
    public abstract class Feature : ModelObject, IFeature {

        #region Private

        /// <summary>
        /// Stores the name of the feature.
        /// </summary>
        private readonly string name;

        /// <summary>
        /// Gets the corresponding SolidWorks API feature object.
        /// </summary>
        internal SolidWorks.Interop.sldworks.Feature ApiFeature { get; }

        #endregion

        #region Protected

        /// <summary>
        /// Initializes a new instance of <see cref="Feature"/>.
        /// </summary>
        /// <param name="apiFeature">The wrapped feature object.</param>
        /// <param name="context">The owner of the feature.</param>
        /// <param name="type">The object type of the feature.</param>
        protected Feature ( SolidWorks.Interop.sldworks.Feature apiFeature, ModelDoc context, ObjectType type )
            : base ( apiFeature, context, type ) {
            // The base constructor has already received apiFeature by the time this null check
            // runs.
            ApiFeature = apiFeature ?? throw new ArgumentNullException ( nameof ( apiFeature ) );
            try {
                // Only the returned selection name is stored; GetFullName and ToString return this
                // cached value.
                name = apiFeature.GetNameForSelection ( out string objectType );
                if ( name == null ) throw new CadCallException ( apiFeature.GetFullMemberName ( nameof ( apiFeature.GetNameForSelection ) ) );
            } catch ( System.Runtime.InteropServices.ExternalException ex ) {
                throw new CadInteropException ( ex );
            }
        }

        #endregion

        #region Public

        /// <inheritdoc />
        public override string ToString () {
            // Combines the cached selection name with the object type passed to the base class.
            return string.Format ( InternalStrings.FeatureWithNameAndType, name, Type );
        }

        /// <inheritdoc />
        public IComponent? GetComponent () {
            try {
                // The feature is cast to Entity to reach GetComponent; null is returned whenever
                // that call does not yield a Component2.
                var entity = ( SolidWorks.Interop.sldworks.Entity ) ApiFeature;
                if ( entity.GetComponent () is SolidWorks.Interop.sldworks.Component2 c ) {
                    return new Component ( c, Context );
                }
                return null;
            } catch ( System.Runtime.InteropServices.ExternalException ex ) {
                throw new CadInteropException ( ex );
            }
        }

        /// <inheritdoc />
        public string GetName () {
            try {
                // Read live on each call, so it can differ from the selection name cached at
                // construction.
                string featureName = ApiFeature.Name;
                if ( featureName == null ) throw new CadCallException ( ApiFeature.GetFullMemberName ( nameof ( ApiFeature.Name ) ) );
                return featureName;
            } catch ( System.Runtime.InteropServices.ExternalException ex ) {
                throw new CadInteropException ( ex );
            }
        }

        /// <inheritdoc />
        public void SetName ( string name ) {
            throw new NotImplementedException ();
        }

        /// <inheritdoc />
        public IDimension? GetDimension ( string name ) {
            if ( name is null ) {
                throw new ArgumentNullException ( nameof ( name ) );
            }

            try {
                // Parameter returns an untyped object, and the as-cast turns a missing parameter
                // or a non-dimension into null. The method returns null for that case instead of
                // throwing.
                var dimension = ApiFeature.Parameter ( name ) as SolidWorks.Interop.sldworks.Dimension;
                if ( dimension != null ) {
                    return new Dimension ( dimension );
                }
                return null;
            } catch ( System.Runtime.InteropServices.ExternalException ex ) {
                throw new CadInteropException ( ex );
            }
        }

        /// <inheritdoc />
        public void Suppress () {
            throw new NotImplementedException ();
        }

        /// <inheritdoc />
        public void Resolve () {
            throw new NotImplementedException ();
        }

        /// <inheritdoc />
        public List<IFeature> GetSubFeatures () {
            var list = new List<IFeature> ();
            try {
                // Sub-features form a linked chain walked with GetFirstSubFeature and
                // GetNextSubFeature until null.
                SolidWorks.Interop.sldworks.Feature subFeature = this.ApiFeature.GetFirstSubFeature ();
                while ( subFeature != null ) {
                    // ThrowUnsupported is false, so an unrecognized sub-feature yields no Feature
                    // and is skipped instead of aborting the walk.
                    if ( new SwObject ( subFeature, Context ) { ThrowUnsupported = false }.GetObject () is Feature feature ) {
                        list.Add ( feature ); // Note: This list will only contain recognized features.
                    }
                    subFeature = subFeature.GetNextSubFeature ();
                }
                return list;
            } catch ( System.Runtime.InteropServices.ExternalException ex ) {
                throw new CadInteropException ( ex );
            }
        }

        /// <inheritdoc />
        public void Delete ( bool includeChildren, bool includeAbsorbed ) {
            // Wraps this feature in a one-element set so the document-level delete handles it.
            Context.DeleteObjects ( new HashSet<INamedObject> { this }, includeChildren, includeAbsorbed );
        }

        /// <inheritdoc />
        public IAttribute AddRefAttribute ( string name ) {
            if ( name is null ) {
                throw new ArgumentNullException ( nameof ( name ) );
            }

            // The name is checked against existing features first, so a clash is reported as an
            // ArgumentException before the API is asked to create anything.
            if ( Context.GetApiFeatureByName ( name ) != null ) {
                throw new ArgumentException ( $"An attribute or feature named {name} already exists.", nameof ( name ) );
            }

            // Creates the attribute instance on this feature in the document, applied to all
            // configurations; a null result means creation failed.
            if ( Context.Instance.ApiXmlAttributeDef.CreateInstance5 ( Context.ApiModelDoc, ApiFeature, name,
                1, ( int ) swInConfigurationOpts_e.swAllConfiguration
                ) == null ) {
                string member = nameof ( Context.Instance.ApiXmlAttributeDef.CreateInstance5 );
                // The diagnostic text carries the document title, the cached selection name and
                // the requested attribute name.
                string parameters = $"Owner = {Context.GetTitle ()}, Feature = {this.name}, Name = {name}";
                throw new CadCallException ( member, parameters );
            }

            // The new attribute is not built from the CreateInstance5 result; it is found again by
            // name through the document.
            IAttribute? attribute = Context.GetAttributeByName ( name );
            return attribute;
        }

        /// <inheritdoc />
        public string GetFullName () {
            return this.name;
        }

        /// <inheritdoc />
        public void SetVisible ( bool visible ) {
            try {
                // The API flag means hidden, so visible is negated: SetVisible(true) passes false
                // for swIsHiddenInFeatureMgr.
                ApiFeature.SetUIState ( ( int ) swUIStates_e.swIsHiddenInFeatureMgr, !visible );
            } catch ( System.Runtime.InteropServices.ExternalException ex ) {
                throw new CadInteropException ( ex );
            }
        }

        /// <inheritdoc />
        public IFace [] GetFaces () {
            try {
                // A null face array is replaced by an empty one, so a feature without faces
                // returns an empty array.
                object [] faces = ApiFeature.GetFaces () ?? Array.Empty<object> ();
                // Each face is wrapped with ThrowUnsupported false, and null results are filtered
                // out after the cast.
                return faces.Select ( ( object f )
                    => new SwObject ( f, Context ) { ThrowUnsupported = false } )
                     .Select ( o => ( Face ) o.GetObject () )
                     .Where ( f => f != null ).ToArray ();
            } catch ( System.Runtime.InteropServices.ExternalException ex ) {
                throw new CadInteropException ( ex );
            }
        }

        /// <inheritdoc />
        public override void Select ( int mark, bool append ) {
            var selection = new HashSet<INamedObject> { this };
            Context.Select ( selection, mark, append );
        }

        /// <inheritdoc />
        public IEnumerable<IAttribute> GetRefAttributes () {
            return Functions.GetRefAttributes ( this );
        }

        /// <inheritdoc />
        public override IModelObject? GetAssemblyObject ( IComponent component ) {
            if ( component is null )
                throw new ArgumentNullException ( nameof ( component ) );

            // The caller must pass the SolidWorks Component wrapper, because its API component
            // object is needed below.
            var comp = ( Component ) component;
            try {
                // GetCorresponding maps this feature to its counterpart in the component's
                // context; null means there is none, and null is returned.
                SolidWorks.Interop.sldworks.Feature myFeature = comp.ApiComponent.GetCorresponding ( this.ApiFeature );
                if ( myFeature == null )
                    return null;
                // ThrowUnsupported is true here, so an unrecognized counterpart raises an error,
                // unlike the skipping used for sub-features and faces.
                return ( IModelObject ) new SwObject ( myFeature, comp.Context ) { ThrowUnsupported = true }.GetObject ();
            } catch ( System.Runtime.InteropServices.ExternalException ex ) {
                throw new CadInteropException ( ex );
            }
        }

        #endregion
    }
}
