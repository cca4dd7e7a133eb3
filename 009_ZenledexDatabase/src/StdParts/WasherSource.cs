/*
 * Serves washer lookups by turning washer identifiers and selection choices into key/value filters
 * for the Washers domain of the standard part database. Selection runs as a cascade of five keys:
 * region, then standard within a region, then screw diameter, material and finally surface. Each
 * list is filtered by all choices made before it. GetDimensions and GetTemplatePath use the full
 * five-key identifier from BuildId. FindStandardByAlternative maps an alternative standard name
 * back to the standard used in identifiers. Keys are written as literals in each method, so they
 * must match the database column names and each other.
 */
using System;
using System.Collections.Generic;

using Zenledex.Core.Numerics;
using Zenledex.Types.BoltedJoints;


namespace Zenledex.Database.StdParts
{
    public class WasherSource : IWasherSource
    {
        private readonly StdPartDb database;

        public WasherSource(StdPartDb database)
        {
            this.database = database ?? throw new ArgumentNullException(nameof(database));
        }

        /// <summary>
        /// Together the five keys select one washer. GetDimensions and GetTemplatePath share this
        /// filter, so both address the same part.
        /// </summary>
        private static Dictionary<string, string> BuildId(WasherId washerId)
        {
            return new Dictionary<string, string>
            {
                { "region", washerId.Region },
                { "standard", washerId.Standard },
                { "screwdiameter", washerId.ScrewDiameter },
                { "material", washerId.Material },
                { "surface", washerId.Surface },
            };
        }

        /// <summary>
        /// Returns null when no matching row has an alternative standard equal to the given text, compared
        /// case-sensitively and ordinally. The first such row wins.
        /// </summary>
        public string FindStandardByAlternative(string altStandard)
        {
            if (altStandard == null)
            {
                throw new ArgumentNullException(nameof(altStandard));
            }

            // Filters on the single altstandard column rather than a full identifier, so several
            // rows can match.
            List<Dictionary<string, string>> result = database.GetFilteredParts(
                StdPartDomain.Washers, "altstandard", altStandard
            );

            // Stays null when the query returns no rows.
            string standard = null;

            foreach (Dictionary<string, string> row in result)
            {
                // The query already matched the alternative standard, and a row holds only the id
                // columns, so the first row's standard is taken.
                standard = row["standard"];
                break;
            }

            return standard;
        }

        public WasherDimensions GetDimensions(WasherId washerId)
        {
            if (washerId == null)
            {
                throw new ArgumentNullException(nameof(washerId));
            }

            Dictionary<string, string> id = BuildId(washerId);
            Dictionary<string, double> realDims = database.GetRealDims(StdPartDomain.Washers, id);
            Dictionary<string, string> textDims = database.GetTextDims(StdPartDomain.Washers, id);

            // When the database yields no map for this id, null is returned instead of an
            // exception, so callers must check the result before use.
            if (realDims == null || textDims == null)
            {
                return null;
            }

            // Origin and direction are each read from separate x, y and z columns, and altstandard
            // is the only text dimension used. A missing key throws KeyNotFoundException.
            return new WasherDimensions(
                new Point(realDims["originx"], realDims["originy"], realDims["originz"]),
                new Vector(realDims["directionx"], realDims["directiony"], realDims["directionz"]),
                textDims["altstandard"]
            );
        }

        public List<string> GetMaterials(string region, string standard, string screwDiameter)
        {
            if (region == null)
            {
                throw new ArgumentNullException(nameof(region));
            }

            if (standard == null)
            {
                throw new ArgumentNullException(nameof(standard));
            }

            if (screwDiameter == null)
            {
                throw new ArgumentNullException(nameof(screwDiameter));
            }

            // Materials are the fourth level, narrowed by region, standard and screw diameter;
            // after this, only surface is left to choose.
            Dictionary<string, string> filter = new()
            {
                { "region", region },
                { "standard", standard },
                { "screwdiameter", screwDiameter },
            };

            return database.QueryDomain(StdPartDomain.Washers, filter, "material");
        }

        public List<string> GetRegions()
        {
            // An empty filter lists regions across all washer rows.
            return database.QueryDomain(StdPartDomain.Washers, new Dictionary<string, string>(), "region");
        }

        public List<string> GetScrewDiameters(string region, string standard)
        {
            if (region == null)
            {
                throw new ArgumentNullException(nameof(region));
            }

            if (standard == null)
            {
                throw new ArgumentNullException(nameof(standard));
            }

            // Screw diameters are the third level, narrowed by region and standard.
            Dictionary<string, string> filter = new()
            {
                { "region", region },
                { "standard", standard },
            };

            return database.QueryDomain(StdPartDomain.Washers, filter, "screwdiameter");
        }

        public List<string> GetStandards(string region)
        {
            if (region == null)
            {
                throw new ArgumentNullException(nameof(region));
            }

            Dictionary<string, string> filter = new()
            {
                { "region", region },
            };

            // Standards are the second level, narrowed only by region.
            return database.QueryDomain(StdPartDomain.Washers, filter, "standard");
        }

        public List<string> GetSurfaces(string region, string standard, string screwDiameter, string material)
        {
            if (region == null)
            {
                throw new ArgumentNullException(nameof(region));
            }

            if (standard == null)
            {
                throw new ArgumentNullException(nameof(standard));
            }

            if (screwDiameter == null)
            {
                throw new ArgumentNullException(nameof(screwDiameter));
            }

            if (material == null)
            {
                throw new ArgumentNullException(nameof(material));
            }

            // Surface is the last level; with the four filter values it completes a WasherId.
            Dictionary<string, string> filter = new Dictionary<string, string>
            {
                { "region", region },
                { "standard", standard },
                { "screwdiameter", screwDiameter },
                { "material", material },
            };

            return database.QueryDomain(StdPartDomain.Washers, filter, "surface");
        }

        public string GetTemplatePath(WasherId washerId)
        {
            if (washerId == null)
            {
                throw new ArgumentNullException(nameof(washerId));
            }

            // Uses the same five-key filter as GetDimensions, so the template belongs to the same
            // part as the dimensions.
            Dictionary<string, string> filter = BuildId(washerId);
            return database.GetTemplatePath(StdPartDomain.Washers, filter);
        }
    }
}
