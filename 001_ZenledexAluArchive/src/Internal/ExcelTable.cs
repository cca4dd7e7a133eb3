using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Linq;

using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml;

using Spreadsheet = DocumentFormat.OpenXml.Spreadsheet;

namespace Zenledex.AluArchive.Internal
{
    /// <summary>
    /// Internal type for working with spreadsheet files.
    /// The file itself is handled by the
    /// DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.
    /// Data is read from the first sheet in the spreadsheet.
    /// For the table types the first row is always extracted as the headers.
    /// 
    /// Cells are strings.
    /// Numbers should be read as doubles or integers (depending on intended type).
    /// Dates are DateTimes.
    /// </summary>
    internal class ExcelTable: IEquatable<ExcelTable>
    {
        internal const string Extension = ".xlsx";
        private readonly FileInfo file;
        private readonly Uri uri;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelTable"/> class.
        /// </summary>
        /// <param name="file">The source <see cref="FileInfo"/>.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="file"/> is <see langword="null"/>.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="file"/> has the wrong extension.</exception>
        internal ExcelTable(FileInfo file)
        {
            this.file = file ?? throw new ArgumentNullException(nameof(file));

            // Compared ignoring case, so ".XLSX" is accepted but any other extension, such as
            // ".xlsm", is rejected.
            if (!file.Extension.Equals(Extension, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException(Resources.InternalStrings.FileNotExcelFile, nameof(file));
            }
            
            // Built once here so every FileFormatException raised by this instance reports the
            // same absolute file location.
            uri = new Uri(file.FullName);
        }

        /// <summary>
        /// Extracts the first row of excel-table data as the headers.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <returns>The headers.</returns>
        private Dictionary<int, string> ExtractHeaders(Dictionary<int, Dictionary<int, string>> content)
        {
            try
            {
                // Row key 0 is spreadsheet row 1, because GetSheetContent subtracts one from each
                // row index. Header text is lower-cased, so lookups by header name must use lower
                // case.
                var headers = content[0].ToDictionary(c => c.Key, c => c.Value.ToLowerInvariant());
                // Removing the header row leaves only data rows for GetRows to convert.
                content.Remove(0);

                return headers;
            }
            catch (KeyNotFoundException e)
            {
                // Raised when the file stores no row 1, for example when the sheet is empty.
                throw new FileFormatException(uri, Resources.InternalStrings.TableFileNoHeaders, e);
            }
        }

        /// <summary>
        /// Gets the content of the table.
        /// </summary>
        /// <returns>The content as dictionary of [rowIndex, content].</returns>
        /// <exception cref="Exceptions.CorruptFileException">The file was corrupt.</exception>
        private Dictionary<int, Dictionary<int, string>> GetContent()
        {
            try
            {
                // The document is opened read-only and disposed on return. This works because
                // GetSheetContent builds its dictionaries in full before the using block ends.
                using var spreadsheetDocument = SpreadsheetDocument.Open(file.FullName, false);
                var workbookPart = spreadsheetDocument.WorkbookPart;

                var sharedStrings = GetSharedStrings(workbookPart);

                // The first worksheetpart is the contents.
                var worksheetPart = workbookPart.WorksheetParts.First();

                return GetSheetContent(worksheetPart, sharedStrings);
            }
            catch (Exception e) when (e is OpenXmlPackageException
                                    or NullReferenceException
                                    or InvalidOperationException
                                    or KeyNotFoundException
                                    or ArgumentException
                                    or FormatException)
            {
                // A missing shared string table or row index surfaces as NullReferenceException. A
                // sheet with no worksheet part surfaces as InvalidOperationException from First().
                // A repeated row or column index surfaces as ArgumentException from ToDictionary.
                // All of these are reported as one corrupt-file error.
                throw new Exceptions.CorruptFileException(Resources.InternalStrings.TableFileCorrupt, file.FullName, e);
            }
        }

        /// <summary>
        /// Gets the rows of excel-table data.
        /// Data is read from the first sheet in the spreadsheet.
        /// The first row is always extracted as the headers.
        /// Headers are not case-sensitive.
        /// 
        /// Cells are strings.
        /// Numbers should be read as <see cref="double"/> or <see cref="int"/> (depending on intended type).
        /// Dates are <see cref="DateTime"/>.
        /// </summary>
        /// <returns>The rows.</returns>
        /// <exception cref="FileNotFoundException">The file doesn't exist.</exception>
        /// <exception cref="FileFormatException">The spreadsheet is missing, or is otherwise not formatted correctly.</exception>
        /// <exception cref="Exceptions.CorruptFileException">The file is corrupt.</exception>
        internal List<Dictionary<string, string>> GetRows()
        {
            if (!file.Exists)
            {
                throw new FileNotFoundException(Resources.InternalStrings.TableFileNotFound);
            }

            var content = GetContent();
            // Must follow GetContent, since ExtractHeaders removes the header row from the same
            // dictionary that is enumerated below.
            var headers = ExtractHeaders(content);

            try
            {
                // Each data cell takes the header of its column as its key. A cell in a column
                // whose header cell has no value raises KeyNotFoundException below.
                return content.Select(r => r.Value.ToDictionary(c => headers[c.Key], c => c.Value)).ToList();
            }
            catch (KeyNotFoundException e)
            {
                throw new FileFormatException(uri, Resources.InternalStrings.TableFileCellNoHeader, e);
            }
            catch (ArgumentException e)
            {
                // Headers are lower-cased first, so "Name" and "NAME" in one header row count as
                // duplicate columns.
                throw new FileFormatException(uri, Resources.InternalStrings.TableFileDuplicateColumns, e);
            }
        }

        /// <summary>
        /// Gets the shared strings of the excel document.
        /// The content of a cell is in fact be the index of the shared string.
        /// </summary>
        /// <param name="workbookPart">The workbook part (the content).</param>
        /// <returns>The shared strings.</returns>
        private string[] GetSharedStrings(WorkbookPart workbookPart)
        {
            // Array position matches the index stored in shared-string cells, so the item order
            // must be kept.
            return workbookPart.SharedStringTablePart.SharedStringTable
                .Elements<Spreadsheet.SharedStringItem>()
                .Select(i => i.Text?.Text ?? string.Concat(i.Elements<Spreadsheet.Run>().Select(r => r.Text?.Text)))
                .ToArray();
        }

        /// <summary>
        /// Gets the contents of the sheet.
        /// Column "indexes" of each row are stored as Headers{int,string} in the returned dictionary.
        /// </summary>
        /// <param name="worksheetPart">The worksheet part.</param>
        /// <param name="sharedStrings">The shared strings of the workbook (is read before this step).</param>
        /// <returns>The row indexes of the spreadsheet as a dictionary of [rowIndex, content].</returns>
        private Dictionary<int, Dictionary<int, string>> GetSheetContent(WorksheetPart worksheetPart, string[] sharedStrings)
        {
            // Row indexes in the file start at 1; subtracting one makes the header row key 0. Only
            // the first SheetData element is read.
            return worksheetPart.Worksheet
                .Elements<Spreadsheet.SheetData>()
                .First()
                .Elements<Spreadsheet.Row>()
                .ToDictionary(r => (int)r.RowIndex.Value - 1,
                              r => GetRowContent(r, sharedStrings));
        }

        /// <summary>
        /// Gets the content of an individual row.
        /// Column "indexes" of each row are stored as Headers{int,string} in the returned dictionary.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="sharedStrings">The shared strings of the workbook (is read before this step).</param>
        /// <returns>The row content as a dictionary of [columnIndex, content].</returns>
        private Dictionary<int, string> GetRowContent(Spreadsheet.Row row, string[] sharedStrings)
        {
            // ParseCellIndex runs for every cell, including ones later dropped for having no
            // value. Every cell therefore needs a cell reference.
            return row.Elements<Spreadsheet.Cell>()
                      .Select(c => (cellIndex: ParseCellIndex(c).colIndex, content: GetCellContent(c, sharedStrings)))
                      // Empty cells are not saved in the xlsx-files, but some cells can still be empty.
                      .Where(c => c.content != null)
                      .ToDictionary(c => c.cellIndex, c => c.content);
        }

        /// <summary>
        /// Gets the content of a cell.
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <param name="sharedStrings">The shared strings of the workbook (is read before this step).</param>
        /// <returns>The content of the cell as a string.</returns>
        private string GetCellContent(Spreadsheet.Cell cell, string[] sharedStrings)
        {
            // A cell with no value element yields null, which GetRowContent filters out.
            string cellContent = cell.CellValue?.Text;

            if (cellContent == null)
            {
                return null;
            }
            
            if (cell.DataType?.Value == Spreadsheet.CellValues.SharedString)
            {
                // For shared-string cells the stored value is an index into the shared string
                // table, so "3" maps to sharedStrings[3].
                int index = int.Parse(cellContent, NumberStyles.Integer, CultureInfo.InvariantCulture);

                return sharedStrings[index];
            }

            // Any other cell type returns its stored text unchanged, so numeric cells come back as
            // the text written in the file.
            return cellContent;
        }

        /// <summary>
        /// Parses the "row and column indexes" of a cell.
        /// The row index is the actual index of the row, which starts at 1.
        /// The column index is a number reprresenation of the letter index (which in excel corresponds to a
        /// base 26 number with the digits 1 to 26) which starts at 0.
        /// Warning: The output of the final accumulation reduction operation is column index + 1. This is corrected
        /// in the return call.
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <returns>The row and column indexes.</returns>
        private (int rowIndex, int colIndex) ParseCellIndex(Spreadsheet.Cell cell)
        {
            // Worked example: "AB12" gives row 12. The letters reversed are B, A, so 2 * 26^0 + 1
            // * 26^1 = 28, and the returned column index is 27.
            string cellReference = cell.CellReference.Value;

            int ind = 0;
            var digits = new List<char>();
            foreach (char c in cellReference)
            {
                // The letter prefix ends at the first digit, and everything after it is parsed as
                // the row number. A reference with no digits makes int.Parse throw
                // FormatException, which GetContent reports as corruption.
                if (char.IsDigit(c))
                {
                    break;
                }
                digits.Add(c);
                ind++;
            }
            int rowInd = int.Parse(cellReference.Substring(ind), NumberStyles.Integer, CultureInfo.InvariantCulture);
            // Reversing puts the least significant letter first so it pairs with exponent 0 in the
            // Zip below.
            digits.Reverse();
            // Subtracting 64 maps 'A' (65) to 1 and 'Z' to 26. The digits have no zero, which is
            // why the sum is one more than the zero-based index.
            int colInd = digits.Select(c => char.ToUpper(c)) // capitalize if lower
                      .Select(c => c - 64) // Ascii-cardinality to int
                      .Zip(InfRange(), (a, b) => a * Exp(26, b)) // Multiply by 26^i
                      .Aggregate(0, (acc, next) => acc + next); // Sum

            return (rowInd, colInd - 1);
        }

        /// <summary>
        /// Endless sequence of exponents 0, 1, 2, and so on. It is only usable because Zip stops at
        /// the end of the shorter letter list.
        /// </summary>
        private static IEnumerable<int> InfRange()
        {
            for (int current = 0; ; current++)
            {
                yield return current;
            }
        }

        /// <summary>
        /// Repeated multiplication with seed 1, so an exponent of 0 gives 1. The int result
        /// overflows from 26^7 on, well beyond three-letter column references.
        /// </summary>
        private static int Exp(int number, int exponent)
        {
            return Enumerable.Repeat(number, exponent).Aggregate(1, (acc, next) => acc * next);
        }

        /// <summary>
        /// Determines whether the specified <see cref="ExcelTable" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="ExcelTable" /> to compare with this instance.</param>
        /// <returns><see langword="true"/> if the specified <see cref="ExcelTable" /> is equal to this instance; otherwise, <see langword="false"/>.</returns>
        public bool Equals(ExcelTable other)
        {
            // FileInfo does not override Equals, so two tables are equal only when they share the
            // same FileInfo instance, not merely the same path.
            return other != null &&
                   file.Equals(other.file);
        }

        /// <summary>
        /// Determines whether the specified object is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with this instance.</param>
        /// <returns><see langword="true"/> if the specified object is equal to this instance; otherwise, <see langword="false"/>.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as ExcelTable);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            return file.GetHashCode();
        }
    }
}
