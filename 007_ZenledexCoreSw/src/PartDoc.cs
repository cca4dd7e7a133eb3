/*
 * Wraps a SolidWorks part document so callers can look up features by name, read the part's
 * bounding box, list its bodies and read its material name. Each public call goes straight to the
 * wrapped PartDoc interface held in ApiPartDoc. Any ExternalException from that COM interop is
 * rethrown as CadInteropException, so callers see one exception type for interop failures. The
 * same interface is handed to the ModelDoc base as a ModelDoc2, so base-class members and this
 * class act on one document.
 */
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using Zenledex.Core.Sw.Internal;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using SwApi = SolidWorks.Interop.sldworks;

namespace Zenledex.Core.Sw
{
    /// <summary>
    /// Represents a CAD part document (*.SLDPRT)
    /// </summary>
    public class PartDoc : ModelDoc, IPartModel
    {
        #region Properties

        internal SwApi.PartDoc ApiPartDoc { get; }

        #endregion

        #region Constructor

        internal PartDoc(SwApi.PartDoc apiPartDoc, SwInstance instance) : base(apiPartDoc as SwApi.ModelDoc2, instance)
        {
            // A null part document ends construction with ArgumentNullException.
            ApiPartDoc = apiPartDoc ?? throw new ArgumentNullException(nameof(apiPartDoc));
        }

        #endregion

        #region Methods

        public override IFeature GetFeatureByName(string name)
        {
            // A null name throws before any COM call; an unknown name is not an error and yields
            // null below.
            if (name == null)
            { throw new ArgumentNullException(nameof(name)); }

            try
            {
                SwApi.Feature feature = ApiPartDoc.FeatureByName(name);
                if (feature != null)
                {
                    // The raw feature is wrapped through SwObject with ThrowUnsupported set to
                    // false; the as-cast returns null when GetObject yields something that is not
                    // a Feature.
                    return new SwObject(feature, this) { ThrowUnsupported = false }.GetObject() as Feature;
                }
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }

            return null;
        }

        /// <summary>
        /// Returns the model bounds (smallest box which surrounds all features) in global coordinates.
        /// </summary>
        public (Point, Point) GetBounds()
        {
            try
            {
                double[] bounds = ApiPartDoc.GetPartBox(true);

                // Anything but exactly six values counts as a failed call; the first three values
                // become one corner and the last three the other.
                if (bounds == null || bounds.Length != 6)
                { throw new CadCallException(Functions.GetFullMemberName(ApiPartDoc, nameof(ApiPartDoc.GetPartBox))); }

                return (new Point(bounds[0], bounds[1], bounds[2]), new Point(bounds[3], bounds[4], bounds[5]));
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public IBody[] GetSolidBodies()
        {
            try
            {
                // The type code is passed to GetBodies2 as is; a null result becomes an empty
                // array, so a part with no bodies returns zero elements rather than null.
                int bodyType = 0;

                return ((object[])(ApiPartDoc.GetBodies2(bodyType, false) ?? Array.Empty<object>()))
                    .Select(b => (SwApi.Body2)b)
                    .Select(b => new Body(b, this))
                    .ToArray();
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        public string GetMaterialName()
        {
            string db;
            string matName;

            try
            {
                db = ApiPartDoc.GetMaterialPropertyName2(null, out matName);
                // The string returned by the call, not the out value, is what this method returns;
                // a null or empty return becomes null.
                matName = string.IsNullOrEmpty(db) ? null : db;
            }
            catch (ExternalException ex)
            {
                throw new CadInteropException(ex);
            }

            return matName;
        }

        public override Enums.ModelType GetModelType()
        { return Enums.ModelType.Part; }

        #endregion

        #region Non-Public Methods

        internal override SwApi.Feature GetApiFeatureByName(string name)
        {
            // Raw lookup for base-class use, with no null check on name, no wrapping and no
            // exception translation.
            return ApiPartDoc.FeatureByName(name);
        }

        #endregion
    }
}
