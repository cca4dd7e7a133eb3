/*
 * Declares a screw catalog narrowed step by step. Each list method needs every earlier choice:
 * region, standard, thread, length, material and surface.
 */
using System.Collections.Generic;

namespace Zenledex.Types.BoltedJoints
{
    public interface IScrewSource
    {
        List<string> GetRegions();
        List<string> GetStandards(string region);
        List<string> GetThreads(string region, string standard);
        List<string> GetLengths(string region, string standard, string thread);
        List<string> GetMaterials(string region, string standard, string thread, string length);
        List<string> GetSurfaces(string region, string standard, string thread, string length, string material);
        /// <summary>
        /// Tips are the deepest level, so this call needs all six earlier selections.
        /// </summary>
        List<string> GetTips(string region, string standard, string thread, string length, string material, string surface);

        /// <summary>
        /// Once a full screw identifier is built, it yields dimensions and a template path.
        /// </summary>
        ScrewDimensions GetDimensions(ScrewId screwId);
        string GetTemplatePath(ScrewId screwId);
        /// <summary>
        /// Takes an alternative standard name and returns a string standard, so it can be used in
        /// the selection chain.
        /// </summary>
        string FindStandardByAlternative(string altStandard);
    }
}
