using ProfileManager.Models.Facade;
using System.Collections.Generic;
using Zenledex.FacadeLibrary.Geometry;

namespace Zenledex.FacadeLibrary.Facade.Interface
{
    /// <summary>
    /// Interface for facade elements.
    /// </summary>
    public interface IFacadePart
    {
        /// <summary>
        /// Identifies this single part. FacadeIdentifier identifies the facade it belongs to.
        /// </summary>
        string PartIdentifier { get; set; }
        /// <summary>
        /// Read-only, so a part cannot be moved to another facade through this property.
        /// </summary>
        string FacadeIdentifier { get; }

        /// <summary>
        /// The facade element this part was built from.
        /// </summary>
        FacadeElement FacadeElement { get; }

        /// <summary>
        /// Creates this facade element instance.
        /// </summary>
        void Create();

        /// <summary>
        /// Deletes this facade element instance.
        /// </summary>
        void Delete();

        /// <summary>
        /// Cuts this facade element.
        /// </summary>
        void Cut();

        /// <summary>
        /// Deletes a cut in this facade element instance.
        /// </summary>
        void DeleteCut();

        /// <summary>
        /// Deletes the cut.
        /// </summary>
        /// <param name="CutID">The cut identifier.</param>
        void DeleteCut(string CutID);

        /// <summary>
        /// IDs of the cuts on this part. Each one can be passed to DeleteCut(string).
        /// </summary>
        List<string> GetCutIDs();

        /// <summary>
        /// Gets the tile of this facade element.
        /// </summary>
        /// <returns>The facade element tile.</returns>
        FacadeTile GetTile();

        /// <summary>
        /// Sets the tile of this facade element.
        /// </summary>
        /// <param name="facadeTile">The facade tile.</param>
        /// <param name="withRebuild">if set to <c>true</c> [with rebuild].</param>
        void SetTile(FacadeTile facadeTile, bool withRebuild = true);

        /// <summary>
        /// Creates a cut.
        /// </summary>
        /// <param name="Cut">The cut.</param>
        void CreateCut(IFacadeCut Cut);

        /// <summary>
        /// Gets the JointlineManager of the facade element.
        /// </summary>
        /// <returns></returns>
        IJointLineManager GetJointlineManager();

        /// <summary>
        /// Returns a hard copy of the facadeElement sans placement.
        /// </summary>
        /// <returns></returns>
        IFacadePart Copy();

        /// <summary>
        /// Returns the weight of the facade element in kg based on its width and height, does not take account of cuts
        /// </summary>
        double Weight { get; }

        /// <summary>
        /// Returns the width of the facade element .
        /// </summary>
        double Width { get; }

        /// <summary>
        /// Returns the start offset.
        /// </summary>
        double StartOffset { get; }

        /// <summary>
        /// Returns the end offset.
        /// </summary>
        double EndOffset { get; }

        /// <summary>
        /// Creates the facade builder.
        /// </summary>
        /// <returns></returns>
        IFacadeBuilder CreateFacadeBuilder();

        /// <summary>
        /// Gets the cuts.
        /// </summary>
        /// <returns></returns>
        IEnumerable<IFacadeCut> GetCuts();
        /// <summary>
        /// Returns a polygon with the actual size of the facade part (without cuts).
        /// </summary>
        /// <returns></returns>
        Polygon GetRealSizePolygon();

        /// <summary>
        /// Returns the facade contour
        /// </summary>
        /// <returns></returns>
        Polygon GetFacadeContour();

        /// <summary>
        /// Gets the complete facade.
        /// </summary>
        /// <returns></returns>
        List<IFacadePart> GetCompleteFacade();

        /// <summary>
        /// Contour and inner geometry selection that the part was built against.
        /// </summary>
        IFacadeContourSelection FacadeContourSelection { get; }

        /// <summary>
        /// Re-applies an existing cut after it has changed. CreateCut adds a new one instead.
        /// </summary>
        void UpdateCut(IFacadeCut cut);
    }
}
