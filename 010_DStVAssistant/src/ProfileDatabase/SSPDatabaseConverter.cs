/*
 * Fills a profiles .sqlite file from a steel beam catalogue by walking region, type, series and
 * size. Each combination becomes one BeamIdentifier, which CreateDbEntry turns into a
 * ProfileDatabaseEntry or null. Non-null entries are added to a ProfileDatabase opened on the
 * output path. They are kept in the context until one SaveDatabase call at the end writes them.
 */
using Zenledex.Core.Common.Steel;
using Zenledex.Database;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using Zenledex.Part.Beams.Allarel;
using Zenledex.Part.Beams.Specific;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace DStVAssistant.ProfileDatabase
{
    /// <summary>
    /// Class wrapper for converting steel .db3 databases to profiles.sqlite.
    /// </summary>
    public static class SSPDatabaseConverter
    {
        /// <summary>
        /// Method for converting steel .db3 database to profiles.sqlite.
        /// </summary>
        /// <param name="cachePath">Relative path to .db3 databases.</param>
        /// <param name="outputPath">Path to .sqlite database file to be created.</param>
        public static void ConvertDatabase(string cachePath, string outputPath)
        {
            if (cachePath == null)
                throw new ArgumentNullException(nameof(cachePath));

            // A missing directory raises FileNotFoundException rather than an argument exception.
            if (!Directory.Exists(cachePath))
                throw new FileNotFoundException(nameof(cachePath));

            if (outputPath == null)
                throw new ArgumentNullException(nameof(outputPath));

            NewConnection steelConnection = new NewConnection(cachePath);
            SteelBeamSource beamSource = new SteelBeamSource(steelConnection);
            // Opening the output path creates the tables in the file through
            // ProfileDatabaseContext, so an empty or new file is usable.
            ProfileDatabase source = new ProfileDatabase(outputPath);

            // The four nested loops yield at most one entry per region, type, series and size
            // combination.
            IEnumerable<string> regions = beamSource.GetRegions();
            foreach (string region in regions)
            {
                IEnumerable<BeamType> types = beamSource.GetTypes(region);
                foreach (BeamType type in types)
                {
                    IEnumerable<string> cases = beamSource.GetSeries(region, type);
                    foreach (string series in cases)
                    {
                        IEnumerable<string> sizes = beamSource.GetSizes(region, type, series);
                        foreach (string size in sizes)
                        {
                            BeamIdentifier beamId = new BeamIdentifier(region, type, series, size);
                            // Null marks a type with no NC counterpart; such sizes are skipped.
                            ProfileDatabaseEntry? entry = SSPDatabaseConverter.CreateDbEntry(beamId);
                            if (entry != null)
                            {
                                // AddEntry also creates a TypeEntry the first time a beam type
                                // appears.
                                source.AddEntry(entry);
                            }
                        }
                    }
                }
            }

            // Added entries are written only here; if a lookup throws earlier, no entries from
            // this run reach the file.
            source.SaveDatabase();
        }

        /// <summary>
        /// Create new DB entry specified by <paramref name="beamId"/>.
        /// </summary>
        private static ProfileDatabaseEntry? CreateDbEntry(BeamIdentifier beamId)
        {
            ProfileDatabaseEntry entry = new ProfileDatabaseEntry();
            entry.Name = beamId.Size;
            // The region becomes the standard, which is what TryGetMatchingProfiles filters on.
            entry.Standard = beamId.Region;
            // Several catalogue types collapse onto one NC type: round and rectangular tubes both
            // become RO, and flat bar and sheet both become B. Z-sections, rails, sheet piles and
            // Other become Custom. An unlisted enum value throws ArgumentException.
            entry.BeamType = beamId.Type switch
            {
                BeamType.IBeam => NcBeamType.I,
                BeamType.RoundTube => NcBeamType.RO,
                BeamType.FlatBar => NcBeamType.B,
                BeamType.RoundBar => NcBeamType.RU,
                BeamType.CSection => NcBeamType.C,
                BeamType.Angle => NcBeamType.L,
                BeamType.Channel => NcBeamType.U,
                BeamType.Tee => NcBeamType.T,
                BeamType.ZSection => NcBeamType.Custom,
                BeamType.Rail => NcBeamType.Custom,
                BeamType.SheetPile => NcBeamType.Custom,
                BeamType.RectangularTube => NcBeamType.RO,
                BeamType.Sheet => NcBeamType.B,
                BeamType.Other => NcBeamType.Custom,
                _ => throw new ArgumentException($"Invalid beam type", nameof(beamId))
            };

            if (entry.BeamType == NcBeamType.Custom)
                return null;
            
            // Only RU keeps the axes as given. Every other type swaps them: with WidthInX 200 and
            // HeightInY 100, Height becomes 200 and Width becomes 100.
            entry.Width = entry.BeamType == NcBeamType.RU ? beamId.Dimensions.WidthInX : beamId.Dimensions.HeightInY;
            entry.Height = entry.BeamType == NcBeamType.RU ? beamId.Dimensions.HeightInY : beamId.Dimensions.WidthInX;

            // Cases are tested in order, and the first pattern matching the runtime dimension type
            // wins.
            switch (beamId.Dimensions)
            {
                // Flat bar stores its thickness (HeightInY) as web thickness and zero as flange
                // thickness.
                case DimensionsFL dimensionsFL:
                    entry.FlangeThickness = 0;
                    entry.WebThickness = dimensionsFL.HeightInY;
                    break;

                case DimensionsI dimensionsI:
                    entry.FlangeThickness = dimensionsI.FlangeThickness;
                    entry.WebThickness = dimensionsI.WebThickness;
                    break;

                case DimensionsL dimensionsL:
                    entry.FlangeThickness = dimensionsL.FlangeThickness;
                    entry.WebThickness = dimensionsL.WebThickness;
                    break;

                // Single-thickness shapes copy the one thickness into both fields.
                case DimensionsLSheet dimensionsLSheet:
                    entry.FlangeThickness = dimensionsLSheet.Thickness;
                    entry.WebThickness = dimensionsLSheet.Thickness;
                    break;

                case DimensionsUSheet dimensionsUSheet:
                    entry.FlangeThickness = dimensionsUSheet.Thickness;
                    entry.WebThickness = dimensionsUSheet.Thickness;
                    break;

                case DimensionsRERO dimensionsRERO:
                    entry.FlangeThickness = dimensionsRERO.Thickness;
                    entry.WebThickness = dimensionsRERO.Thickness;
                    break;

                case DimensionsRURO dimensionsRURO:
                    entry.FlangeThickness = dimensionsRURO.Thickness;
                    entry.WebThickness = dimensionsRURO.Thickness;
                    break;

                // Round bars store the diameter in both thickness fields.
                case DimensionsRUND dimensionsRUND:
                    entry.FlangeThickness = dimensionsRUND.Diameter;
                    entry.WebThickness = dimensionsRUND.Diameter;
                    break;

                // Flange and web thickness are swapped for T sections.
                case DimensionsT dimensionsT: // T is reversed in CAD
                    entry.FlangeThickness = dimensionsT.WebThickness;
                    entry.WebThickness = dimensionsT.FlangeThickness;
                    break;

                case DimensionsU dimensionsU:
                    entry.FlangeThickness = dimensionsU.FlangeThickness;
                    entry.WebThickness = dimensionsU.WebThickness;
                    break;

                // Any other dimension type gets zero thicknesses, which matching then compares
                // against as 0.
                default:
                    entry.FlangeThickness = 0;
                    entry.WebThickness = 0;
                    break;
            }

            // The catalogue mass is stored unchanged as the weight per meter.
            entry.WeightPerMeter = beamId.Dimensions.Mass;

            return entry;
        } 
    }
}
