using ProfileManager.Models.EdgeSheet;
using System.Collections.Generic;

namespace Zenledex.FacadeLibrary.EdgeSheet.Interface
{
    /// <summary>
    /// Builds, updates and deletes the parts of one edge sheet. The element, placement data and
    /// manager are handed in through the Set methods before parts are created.
    /// </summary>
    public interface IEdgeSheetBuilder
    {
        /// <summary>
        /// Settings used by the builder while creating parts.
        /// </summary>
        Settings Settings { get; set; }

        /// <summary>
        /// Sets the EdgeSheetElement to build.
        /// </summary>
        /// <param name="edgeSheetElement">The EdgeSheetElement.</param>
        void SetEdgeSheetElement(ProfileManager.Models.EdgeSheet.EdgeSheetElement edgeSheetElement);

        /// <summary>
        /// Sets the placement data.
        /// </summary>
        /// <param name="placementData">The PlacementData.</param>
        void SetPlacementData(PlacementData placementData);

        /// <summary>
        /// Sets the edge sheet manager.
        /// </summary>
        /// <param name="edgeSheetManager">The edge sheet manager.</param>
        void SetEdgeSheetManager(EdgeSheetManager edgeSheetManager);

        /// <summary>
        /// Creates the edge sheet elements from the configuration.
        /// </summary>
        /// <returns>The created EdgeSheet elements.</returns>
        IEnumerable<IEdgeSheetPart> CreateEdgeSheetElements();

        /// <summary>
        /// Updates the edge sheet elements.
        /// </summary>
        /// <param name="edgeSheetParts">The EdgeSheet elements to update.</param>
        /// <returns>The updated EdgeSheet elements.</returns>
        IEnumerable<IEdgeSheetPart> UpdateEdgeSheetElements(IEnumerable<IEdgeSheetPart> edgeSheetParts, EdgeSheetManager edgeSheetManager);

        /// <summary>
        /// Deletes the edge sheet elements.
        /// </summary>
        /// <param name="edgeSheetParts">The edge sheet elements.</param>
        void DeleteEdgeSheetElements(IEnumerable<IEdgeSheetPart> edgeSheetParts);

        /// <summary>
        /// Creates and configures the configurationsheet of the edgeSheet.
        /// </summary>
        /// <returns>The created configurationsheet.</returns>
        IEdgeSheetPart CreateConfigPart();
        /// <summary>
        /// Updates the configurationsheet of the edgeSheet.
        /// </summary>
        void UpdateConfigPart(EdgeSheetElement edgeSheetElement, bool BigUpdate);

        /// <summary>
        /// Removes the configuration sheet made by CreateConfigPart.
        /// </summary>
        void DeleteConfigPart();

}
}
