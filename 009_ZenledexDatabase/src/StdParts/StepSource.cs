/*
 * Answers step-part lookups by turning step identifiers and selection choices into key/value
 * filters on the standard part database for the Steps domain. The four identifier keys form a
 * selection cascade: first regions, then standards within a region, then series within a region
 * and standard, then sizes within all three. GetDimensions reads the real and text dimension maps
 * for one identified step. It combines them, with a variable number of hole positions, into a
 * StepDimensions. The string constants are the column keys that both the maps and the filters use.
 */
using System;
using System.Collections.Generic;

using Zenledex.Core.Numerics;
using Zenledex.Types.Stairs;

namespace Zenledex.Database.StdParts
{
    public class StepSource : IStepSource
    {
        public const string StepsDomain = "steps";
        /// <summary>
        /// Region, standard, series and size identify a step, serve as filter columns, and double
        /// as parameter names in the ArgumentNullExceptions below; the remaining constants name
        /// dimension columns.
        /// </summary>
        public const string RegionKey = "region";
        public const string StandardKey = "standard";
        public const string SeriesKey = "series";
        public const string SizeKey = "size";
        public const string WidthStr = "width";
        public const string DepthStr = "depth";
        public const string HeightStr = "height";
        public const string SideXStr = "sidex";
        public const string SideYStr = "sidey";
        public const string SideZStr = "sidez";
        public const string GoingXStr = "goingx";
        public const string GoingYStr = "goingy";
        public const string GoingZStr = "goingz";
        public const string RiseXStr = "risex";
        public const string RiseYStr = "risey";
        public const string RiseZStr = "risez";
        public const string OriginXStr = "originx";
        public const string OriginYStr = "originy";
        public const string OriginZStr = "originz";
        public const string HoleGoingStr = "holegoing";
        public const string HoleRiseStr = "holerise";
        public const string GripLengthStr = "screwgrip";
        public const string ThreadStr = "screwthread";
        public const string ScrewIdStr = "screw";

        private readonly StdPartDb database;

        public StepSource(StdPartDb database)
        {
            this.database = database ?? throw new ArgumentNullException(nameof(database));
        }

        /// <summary>
        /// Builds the full four-key filter for one step. GetDimensions and GetTemplatePath share
        /// it, so both address the same step.
        /// </summary>
        private static Dictionary<string, string> BuildId(StepId stepId)
        {
            return new Dictionary<string, string>
            {
                { RegionKey, stepId.Region },
                { StandardKey, stepId.Standard },
                { SeriesKey, stepId.Series },
                { SizeKey, stepId.Size },
            };
        }

        public StepDimensions GetDimensions(StepId stepId)
        {
            if (stepId == null)
            {
                throw new ArgumentNullException(nameof(stepId));
            }

            Dictionary<string, string> id = BuildId(stepId);
            // Both maps are read with the same id. Any key read below that is absent throws
            // KeyNotFoundException from the dictionary indexer.
            Dictionary<string, double> realDims = database.GetRealDims(StdPartDomain.Steps, id);
            Dictionary<string, string> textDims = database.GetTextDims(StdPartDomain.Steps, id);

            // Hole columns are numbered from 1, as in holegoing1 and holerise1. The loop stops at
            // the first number with no going column, so a gap after hole 2 hides hole 4. A going
            // column without its rise column throws.
            List<(double going, double rise)> holes = new();
            for (int i = 1; ; i++)
            {
                string holeGoingKey = HoleGoingStr + i;
                string holeRiseKey = HoleRiseStr + i;

                if (!realDims.ContainsKey(holeGoingKey))
                {
                    break;
                }

                holes.Add((realDims[holeGoingKey], realDims[holeRiseKey]));
            }

            // Arguments are positional, so their order, including the rise vector before the going
            // vector, must match the StepDimensions constructor's parameter order.
            return new StepDimensions(
                realDims[WidthStr],
                realDims[DepthStr],
                realDims[HeightStr],
                new Vector(realDims[SideXStr], realDims[SideYStr], realDims[SideZStr]),
                new Vector(realDims[RiseXStr], realDims[RiseYStr], realDims[RiseZStr]),
                new Vector(realDims[GoingXStr], realDims[GoingYStr], realDims[GoingZStr]),
                new Point(realDims[OriginXStr], realDims[OriginYStr], realDims[OriginZStr]),
                realDims[GripLengthStr],
                textDims[ThreadStr],
                textDims[ScrewIdStr],
                holes
            );
        }

        public List<string> GetRegions()
        {
            // An empty filter asks for region values across every step row.
            return database.QueryDomain(StdPartDomain.Steps, new Dictionary<string, string>(), RegionKey);
        }

        public List<string> GetSeries(string region, string standard)
        {
            if (region == null)
            {
                throw new ArgumentNullException(RegionKey);
            }

            if (standard == null)
            {
                throw new ArgumentNullException(StandardKey);
            }

            // Each level is filtered by every choice above it, so series are limited to the given
            // region and standard.
            Dictionary<string, string> filter = new()
            {
                { RegionKey, region },
                { StandardKey, standard },
            };

            return database.QueryDomain(StdPartDomain.Steps, filter, SeriesKey);
        }

        public List<string> GetSizes(string region, string standard, string series)
        {
            if (region == null)
            {
                throw new ArgumentNullException(RegionKey);
            }

            if (standard == null)
            {
                throw new ArgumentNullException(StandardKey);
            }

            if (series == null)
            {
                throw new ArgumentNullException(SeriesKey);
            }

            Dictionary<string, string> filter = new()
            {
                { RegionKey, region },
                { StandardKey, standard },
                { SeriesKey, series },
            };

            // Size is the last level; with the three filter values it completes a StepId.
            return database.QueryDomain(StdPartDomain.Steps, filter, SizeKey);
        }

        public List<string> GetStandards(string region)
        {
            if (region == null)
            {
                throw new ArgumentNullException(RegionKey);
            }

            Dictionary<string, string> filter = new()
            {
                { RegionKey, region },
            };

            return database.QueryDomain(StdPartDomain.Steps, filter, StandardKey);
        }

        public string GetTemplatePath(StepId stepId)
        {
            if (stepId == null)
            {
                throw new ArgumentNullException(nameof(stepId));
            }

            Dictionary<string, string> filter = BuildId(stepId);
            // Uses the same four-key filter as GetDimensions, so the template and the dimensions
            // describe the same step.
            return database.GetTemplatePath(StdPartDomain.Steps, filter);
        }
    }
}
