/*
 * Reads the first worksheet part of a spreadsheet package into a sparse grid of cell text, keyed
 * by zero-based row and then zero-based column, and converts between column letters and column
 * numbers. ParseXlFile opens the package without write access and reads the shared-string table
 * once. It calls GetColumnIndex on each cell reference to place the value. Hidden rows and hidden
 * column ranges come back through the out sets, in the same zero-based numbering. GetColumnIndex
 * and GetColumnRef are inverses, so 0 is A, 25 is Z and 26 is AA.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;



namespace Zenledex.Database.Excel
{
    public static class XlHandling
    {
        public static Dictionary<uint, Dictionary<uint, string>> ParseXlFile(string file, out HashSet<uint> hiddenRows, out HashSet<uint> hiddenCols)
        {
            if (file == null)
            {
                throw new ArgumentNullException(nameof(file));
            }

            // Sparse result: only rows with at least one valued cell get an entry, so callers must
            // treat a missing row or column key as empty.
            Dictionary<uint, Dictionary<uint, string>> result = new();
            hiddenRows = new HashSet<uint>();
            hiddenCols = new HashSet<uint>();

            // Passing true opens the package without edit rights, because OpenDocument hands
            // !readOnly to SpreadsheetDocument.Open; the using block closes the package before the
            // result is returned.
            using (SpreadsheetDocument document = OpenDocument(file, true))
            {
                WorkbookPart workbookPart = document.WorkbookPart;

                // Items built from rich-text runs have no single Text child, so InnerText joins
                // their runs. The array position matches the number stored in "s" cells.
                string[] sharedStrings = workbookPart.SharedStringTablePart?.SharedStringTable
                        .Elements<SharedStringItem>()
                        .Select(s => s.Text?.Text ?? s.InnerText)
                        .ToArray();

                Worksheet worksheet = workbookPart.WorksheetParts.First().Worksheet;
                SheetData sheetData = worksheet.GetFirstChild<SheetData>();

                foreach (Row row in sheetData.Elements<Row>())
                {
                    Dictionary<uint, string> rowCells = new();

                    foreach (Cell cell in row.Elements<Cell>())
                    {
                        // Cells with no CellValue are skipped, including inline-string cells,
                        // which keep their text in a separate element.
                        if (cell.CellValue != null)
                        {
                            // Cells of other types keep their stored text as is, for example
                            // numbers in raw invariant form and booleans as 0 or 1.
                            string value = cell.CellValue.Text;

                            if (cell.DataType != null && (string)cell.DataType == "s")
                            {
                                int index = int.Parse(value, CultureInfo.InvariantCulture);
                                value = sharedStrings[index];
                            }

                            uint column = GetColumnIndex(cell.CellReference.Value);

                            // A later cell with the same column replaces an earlier one.
                            rowCells[column] = value;
                        }
                    }

                    if (rowCells.Count > 0)
                    {
                        // RowIndex is one-based in the file, so spreadsheet row 1 becomes key 0.
                        uint rowIndex = uint.Parse(row.RowIndex, CultureInfo.InvariantCulture) - 1;
                        result[rowIndex] = rowCells;

                        // A hidden row is only reported when it holds a value, because this check
                        // sits inside the non-empty branch.
                        if (row.Hidden?.Value ?? false)
                        {
                            hiddenRows.Add(rowIndex);
                        }
                    }
                }

                Columns columns = worksheet.GetFirstChild<Columns>();
                if (columns != null)
                {
                    foreach (Column col in columns.Elements<Column>())
                    {
                        if (col.Hidden?.Value ?? false)
                        {
                            // Min and Max are one-based and inclusive, so Min 2, Max 4 marks
                            // columns 1, 2 and 3.
                            uint start = col.Min - 1;
                            uint end = col.Max - 1;

                            for (uint j = start; j <= end; j++)
                            {
                                hiddenCols.Add(j);
                            }
                        }
                    }
                }
            }

            return result;
        }

        private static SpreadsheetDocument OpenDocument(string file, bool readOnly)
        {
            try
            {
                // Package format errors become an IOException that names the file and keeps the
                // original as inner exception.
                return SpreadsheetDocument.Open(file, !readOnly);
            }
            catch (OpenXmlPackageException e)
            {
                throw new IOException("Failed to open Excel-file " + file + ".", e);
            }
        }

        /// <summary>
        /// Only uppercase letters followed by digits match, so lowercase or absolute references
        /// such as $A$1 throw FormatException.
        /// </summary>
        private static readonly Regex cellRefPattern = new(
            "^[A-Z]+\\d+$",
            RegexOptions.CultureInvariant
        );

        public static uint GetColumnIndex(string cellRef)
        {
            if (!cellRefPattern.IsMatch(cellRef))
            {
                throw new FormatException();
            }

            // Each leading letter becomes a digit from 0 to 25, with A as 0.
            List<uint> tsv = cellRef
                .TakeWhile(char.IsLetter)
                .Select(c => (uint)(c - 'A'))
                .ToList();

            if (tsv.Count > 1)
            {
                // Every letter except the last counts 1 higher, because letter columns have no
                // zero digit. For "ZZ", the first Z counts 26, giving 676 + 25 = 701.
                for (int i = 0; i < tsv.Count - 1; i++)
                {
                    tsv[i]++;
                }
            }

            uint index = 0;
            for (int i = 0; i != tsv.Count; i++)
            {
                int expo = tsv.Count - i - 1;

                // The Aggregate multiplies expo copies of 26, which gives 26 to the power expo.
                // For "AB", the digits [0,1] become [1,1], so the result is 1*26 + 1 = 27.
                index += tsv[i] * Enumerable.Repeat(26u, expo).Aggregate(1u, (n, acc) => n * acc);
            }

            return index;
        }

        public static string GetColumnRef(uint index)
        {
            List<uint> tsv = new();

            // Undoes the +1 that GetColumnIndex applies to every letter but the last.
            index++;
            do
            {
                index--;
                // For 26: index becomes 27, then 26, which gives digit 0 and leaves 1. That 1
                // drops to 0 and gives a second 0, so the reversed digits read AA.
                tsv.Add(index % 26);
                index /= 26;
            } while (index != 0);
            tsv.Reverse();

            // Digits map to lowercase letters and are then upper-cased, producing the uppercase
            // form that GetColumnIndex accepts.
            return new string(tsv
                .Select(c => (char)(c + 'a'))
                .Select(char.ToUpper)
                .ToArray());
        }
    }
}
