using System.Collections.Generic;
using Zenledex.Core.Common.Geometry.Faces;

namespace Zenledex.Core.Common.Geometry.Tesselation
{
    /// <summary>
    ///     A tesselator is a way to approximate geometry using many discrete facets.
    /// </summary>
    public interface ITesselation
    {
        /// <summary>
        ///     Gets the tesslation of a single face.
        /// </summary>
        /// <param name="face">Face to generated tesselation for.</param>
        /// <returns>Facets to describe the input face.</returns>
        IEnumerable<IFacet> GetFaceTesselation(IFace face);

        /// <summary>
        ///     Gets the tesslation of a body.
        /// </summary>
        /// <param name="body">Body to the generated tesselation for.</param>
        /// <returns>IEnumerable of IEnumerable containing the facets describing the input bodies faces.</returns>
        IEnumerable<IEnumerable<IFacet>> GetBodyTesselation(IBody body);

        /// <summary>
        ///     Creates a sheet body out of all given facets.
        /// </summary>
        /// <param name="facets">Facets out of which to build the sheet.</param>
        /// <returns>Body representing the sheet.</returns>
        IBody CreateSheetFromFacets(IEnumerable<IFacet> facets);

        /// <summary>
        ///     Creates a solid body out of all given facets. Given facets are expected to represent a solid mesh. That is any
        ///     edge is part of only two facets.
        /// </summary>
        /// <param name="facets">Facets out of which to build the solid.</param>
        /// <returns>Body representing the solid.</returns>
        IBody CreateSolidFromFacets(IEnumerable<IEnumerable<IFacet>> facets);
    }
}
