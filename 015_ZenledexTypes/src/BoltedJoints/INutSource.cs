/*
 * Declares a nut catalog browsed level by level. Each list method takes the values chosen at every
 * earlier level, from region through standard, thread and material.
 */
using System.Collections.Generic;

namespace Zenledex.Types.BoltedJoints
{
    public interface INutSource
    {
        List<string> GetRegions();
        List<string> GetStandards(string region);
        List<string> GetThreads(string region, string standard);
        List<string> GetMaterials(string region, string standard, string thread);
        List<string> GetSurfaces(string region, string standard, string thread, string material);

        /// <summary>
        /// A complete nut identifier resolves to its dimensions or to a template path.
        /// </summary>
        NutDimensions GetDimensions(NutId nutId);
        string GetTemplatePath(NutId nutId);
        string FindStandardByAlternative(string altStandard);
    }
}
