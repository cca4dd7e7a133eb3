/*
 * Declares a stair-step catalog narrowed from region through standard and series to size, with
 * each list method taking all earlier choices.
 */
using System.Collections.Generic;

namespace Zenledex.Types.Stairs
{
    public interface IStepSource
    {
        List<string> GetRegions();
        List<string> GetStandards(string region);
        List<string> GetSeries(string region, string standard);
        List<string> GetSizes(string region, string standard, string series);

        /// <summary>
        /// A complete step identifier yields dimensions and a template path.
        /// </summary>
        StepDimensions GetDimensions(StepId id);
        string GetTemplatePath(StepId id);
    }
}
