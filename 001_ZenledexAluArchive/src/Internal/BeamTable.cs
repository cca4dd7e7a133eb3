/*
 * Reads a beam catalogue from an .xlsx file and turns each spreadsheet row into an
 * AluBeamTableEntry. GetEntries loads the rows, overlays values from a same-named .txt file beside
 * the workbook, then passes each row through ParseRow, which builds the id, template path, scaled
 * section size and optional property map. Parse failures are rethrown as FileFormatException
 * carrying the workbook's URI. ImperialUnits is read during parsing, so it must be set before
 * GetEntries is called.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Zenledex.Alu;
using Zenledex.Core;
using Zenledex.Core.Enums;
using Zenledex.AluArchive.Resources;

namespace Zenledex.AluArchive.Internal
{
    /// <summary>
    /// Represents a Beam Table in Excel format.
    /// </summary>
    internal class BeamTable: IEquatable<BeamTable>
    {
        /// <summary>
        /// Multiplies raw width and height values: with ImperialUnits false, a width of 50 becomes
        /// 0.05; with it true, 2 becomes 0.0508.
        /// </summary>
        private const double MetricFactor = 0.001;
        private const double ImperialFactor = 0.0254;

        /// <summary>
        /// Column names looked up in each row dictionary; the first four together form the entry
        /// id.
        /// </summary>
        private const string ManufacturerKey = "manufacturer";
        private const string SlotSizeKey = "slotsize";
        private const string GridSizeKey = "gridsize";
        private const string NameKey = "name";
        private const string FileKey = "file";

        private const string WidthKey = "width";
        private const string HeightKey = "height";

        /// <summary>
        /// Optional column whose value names other columns, separated by PropertyKeySeparator, to
        /// copy into the entry's properties.
        /// </summary>
        private const string PropertiesKey = "properties";
        private const char PropertyKeySeparator = ',';

        private readonly FileInfo excelFile;
        private readonly Uri uri;

        internal bool ImperialUnits { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BeamTable"/> class.
        /// </summary>
        internal BeamTable(FileInfo excelFile)
        {
            this.excelFile = excelFile ?? throw new ArgumentNullException(nameof(excelFile));
            // The comparison ignores case, so "Beams.XLSX" is accepted too.
            if (!excelFile.Extension.Equals(".xlsx", StringComparison.OrdinalIgnoreCase)) {
                throw new ArgumentException(InternalStrings.FileNotExcelFile, nameof(excelFile));
            }
            // Kept only to identify the workbook in every FileFormatException raised while
            // parsing.
            uri = new Uri(excelFile.FullName, UriKind.Absolute);
        }

        /// <summary>
        /// Parses the Beam Table file and returns a <see cref="HashSet"/> 
        /// of <see cref="AluBeamTableEntry"/> objects.
        /// </summary>
        internal HashSet<AluBeamTableEntry> GetEntries(ICadInstance cadInstance)
        {
            if (cadInstance is null) {
                throw new ArgumentNullException(nameof(cadInstance));
            }
            if (!excelFile.Exists) {
                throw new FileNotFoundException(InternalStrings.TableFileNotFound, excelFile.FullName);
            }

            // The workbook must exist before it is read, which the check above guarantees.
            ExcelTable table = new(excelFile);
            List<Dictionary<string, string>> rows = table.GetRows();

            string directory = excelFile.DirectoryName!;
            string filename = Path.GetFileNameWithoutExtension(excelFile.Name);
            string textFilename = $"{filename}.txt";
            FileInfo textFile = new(Path.Combine(directory, textFilename));
            // Each line of "<name>.txt" overwrites or adds the same key in every row, so a
            // "manufacturer" line there replaces each row's manufacturer column.
            if (textFile.Exists) {
                TextFile text = new(textFile);
                Dictionary<string, string> textDict = text.GetLines();
                foreach (Dictionary<string, string> row in rows) {
                    foreach (KeyValuePair<string, string> pair in textDict) {
                        row[pair.Key] = pair.Value;
                    }
                }
            }

            // The set compares entries by id only, so when two rows share an id, only the first is
            // kept.
            return rows
                .Select(r => ParseRow(r, cadInstance))
                .ToHashSet();
        }

        private AluBeamTableEntry ParseRow(Dictionary<string, string> row, ICadInstance cadInstance)
        {
            try {
                // Any missing required column raises KeyNotFoundException, which the catch below
                // reports as missing columns.
                AluBeamId id = new(row[ManufacturerKey], row[SlotSizeKey], row[GridSizeKey], row[NameKey]);

                // The template column holds a path without extension; the CAD instance supplies
                // the part extension.
                string extension = cadInstance.GetModelTypeExtension(ModelType.Part);
                string fileRow = row[FileKey];
                FileInfo templateFile = GetTemplatePath(fileRow, extension);
                
                (double width, double height) = GetSectionSize(row[WidthKey], row[HeightKey]);

                // Without a properties column, the entry gets an empty dictionary.
                var properties = row.TryGetValue(PropertiesKey, out string? propertiesValue)
                    ? ParseProperties(propertiesValue!, row)
                    : new Dictionary<string, string>();

                return new(id, templateFile, (width, height), properties);
            }
            catch (KeyNotFoundException e) {
                throw new FileFormatException(uri, InternalStrings.TableMissingColumns, e);
            }
            catch (ArgumentOutOfRangeException e) {
                // Raised by the entry constructor when a scaled size is below 1e-6, for example a
                // width of "0".
                throw new FileFormatException(uri, InternalStrings.SectionSizeInvalid, e);
            }
        }

        private (double, double) GetSectionSize(string widthStr, string heightStr)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            double factor = ImperialUnits ? ImperialFactor : MetricFactor;
            try {
                // Invariant culture with NumberStyles.Float accepts "12.5" and "1e2" but rejects
                // "12,5", which becomes a malformed-size error.
                return (
                    double.Parse(widthStr, NumberStyles.Float, ci) * factor,
                    double.Parse(heightStr, NumberStyles.Float, ci) * factor
                );
            }
            catch (FormatException e) {
                throw new FileFormatException(uri, InternalStrings.SectionSizeMalformed, e);
            }
        }

        private Dictionary<string, string> ParseProperties(
            string propertyKeys,
            Dictionary<string, string> row)
        {
            try {
                // "alloy, finish" yields keys "alloy" and "finish", each mapped to that column's
                // value in the same row.
                return propertyKeys
                    .Split(PropertyKeySeparator)
                    .Select(k => k.Trim())
                    .ToDictionary(k => k, k => row[k]);
            }
            catch (ArgumentException e) {
                // ToDictionary throws ArgumentException when a key repeats after trimming, such as
                // "a,a".
                throw new FileFormatException(uri, InternalStrings.TableDuplicateProperties, e);
            }
            catch (KeyNotFoundException e) {
                throw new FileFormatException(uri, InternalStrings.TableMissingPropertyColumns, e);
            }
        }

        private FileInfo GetTemplatePath(string fileRow, string extension)
        {
            // The extension is appended directly, so "b40" with ".prt" gives "b40.prt".
            var path = $"{fileRow}{extension}";

            if (!Path.IsPathRooted(path)) {
                // Relative template paths are resolved against the workbook's folder, not the
                // working directory.
                path = Path.Combine(excelFile.DirectoryName!, path);
            }

            try {
                // Only the path's form is checked here; the template file may still not exist.
                return new(path);
            }
            catch (Exception e) when (e is ArgumentException or PathTooLongException or NotSupportedException) {
                throw new FileFormatException(
                    uri,
                    InternalStrings.TableTemplatePathMalformed,
                    e
                );
            }
        }

        /// <inheritdoc/>
        public bool Equals(BeamTable? other) => other is not null && excelFile.Equals(other.excelFile);

        /// <inheritdoc/>
        public override bool Equals(object? obj) => Equals(obj as BeamTable);

        /// <inheritdoc/>
        public override int GetHashCode() => excelFile.GetHashCode();
    }
}
