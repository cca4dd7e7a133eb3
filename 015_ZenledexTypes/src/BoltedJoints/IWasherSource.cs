/*
 * Declares a washer catalog browsed from region to surface, with each list method taking all
 * earlier choices.
 */
using System.Collections.Generic;

namespace Zenledex.Types.BoltedJoints
{
    public interface IWasherSource
    {
        List<string> GetRegions();
        List<string> GetStandards(string region);
        /// <summary>
        /// Washers are narrowed by the screw diameter they fit rather than by a thread.
        /// </summary>
        List<string> GetScrewDiameters(string region, string standard);
        List<string> GetMaterials(string region, string standard, string screwDiameter);
        List<string> GetSurfaces(string region, string standard, string screwDiameter, string material);

        WasherDimensions GetDimensions(WasherId washerId);
        string GetTemplatePath(WasherId washerId);
        string FindStandardByAlternative(string altStandard);
    }
}
