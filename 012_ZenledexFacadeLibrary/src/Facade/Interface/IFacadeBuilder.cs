using ProfileManager.Models.Facade;
using System.Collections.Generic;
using Zenledex.FacadeLibrary.Geometry;

namespace Zenledex.FacadeLibrary.Facade.Interface
{
    /// <summary>
    /// Builds facade parts from one facade element and a list of tiles, which are set before
    /// CreateFacadeElements is called. It also deletes facades.
    /// </summary>
    public interface IFacadeBuilder
    {
        /// <summary>
        /// Selects facade or roof-extension building. See FacadeBuilderType.
        /// </summary>
        FacadeBuilderType BuilderType { get; set; }

        /// <summary>
        /// Sets the facade element to build.
        /// </summary>
        /// <param name="facadeElement">The facade element.</param>
        void SetFacadeElement(FacadeElement facadeElement);

        /// <summary>
        /// Sets the tiles to build.
        /// </summary>
        /// <param name="tiles">The tiles to build.</param>
        void SetTiles(List<FacadeTile> tiles);

        /// <summary>
        /// Creates the facade elements from the configuration.
        /// </summary>
        /// <param name="isChangePlacementOfReferencePart">Should the placement of the reference Part be changed.</param>
        /// <returns>The created facade elements.</returns>
        List<IFacadePart> CreateFacadeElements(bool isChangePlacementOfReferencePart = true);

        /// <summary>
        /// Sets the reference part.
        /// </summary>
        /// <param name="part">The part.</param>
        void SetReferencePart(IFacadePart part);

        /// <summary>
        /// Deletes the facade.
        /// </summary>
        /// <param name="facadeParts">The facade parts to delete.</param>
        void DeleteFacade(IEnumerable<IFacadePart> facadeParts);
    }
}
