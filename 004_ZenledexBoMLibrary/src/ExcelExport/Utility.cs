/*
 * Applies a BoMStyle to cells and ranges of one ClosedXML worksheet and converts column numbers
 * into letters. Entry and header cells get font flags, size and an outside border from the style
 * tuples; headers also get a grey or white fill. SetGroupStyle borders a block of rows and
 * columns, applies header font flags to its first row and merges that row, building range
 * addresses with GetColumnRef.
 */
using ClosedXML.Excel;
using Zenledex.BoMLibrary.Templates;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.BoMLibrary.ExcelExport
{
    internal class Utility
    {
        private readonly IXLWorksheet worksheet;
        private readonly BoMStyle styles;

        internal Utility(IXLWorksheet worksheet, BoMStyle styles)
        {
            this.worksheet = worksheet;
            this.styles = styles;
        }
        internal void SetEntryStyle(IXLCell cell)
        {
            // EntityStyle is read as font flags, border style and font size, in that order.
            cell.Style.Font.Bold = styles.EntityStyle.Item1.HasFlag(BoMStyle.FontStyle.Bold);
            cell.Style.Font.Italic = styles.EntityStyle.Item1.HasFlag(BoMStyle.FontStyle.Italic);
            cell.Style.Font.Underline = styles.EntityStyle.Item1.HasFlag(BoMStyle.FontStyle.Underline) ? XLFontUnderlineValues.Single : XLFontUnderlineValues.None;
            cell.Style.Font.FontSize = Convert.ToDouble(styles.EntityStyle.Item3);
            // Border values not listed leave the cell's border unchanged.
            switch (styles.EntityStyle.Item2)
            {
                case BoMStyle.BorderStyle.None:
                    {
                        cell.Style.Border.OutsideBorder = XLBorderStyleValues.None;
                        break;
                    }
                case BoMStyle.BorderStyle.Thin:
                    {
                        cell.Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        break;
                    }
                case BoMStyle.BorderStyle.Medium:
                    {
                        cell.Style.Border.OutsideBorder = XLBorderStyleValues.Medium;
                        break;
                    }
                case BoMStyle.BorderStyle.Thick:
                    {
                        cell.Style.Border.OutsideBorder = XLBorderStyleValues.Thick;
                        break;
                    }
                default:
                    break;
            }
        }
        internal void SetHeaderStyle(IXLCell cell)
        {
            // HeaderStyle uses a different tuple order from EntityStyle: font flags, background,
            // border, then font size.
            cell.Style.Font.Bold = styles.HeaderStyle.Item1.HasFlag(BoMStyle.FontStyle.Bold);
            cell.Style.Font.Italic = styles.HeaderStyle.Item1.HasFlag(BoMStyle.FontStyle.Italic);
            cell.Style.Font.Underline = styles.HeaderStyle.Item1.HasFlag(BoMStyle.FontStyle.Underline) ? XLFontUnderlineValues.Single : XLFontUnderlineValues.None;
            cell.Style.Font.FontSize = Convert.ToDouble(styles.HeaderStyle.Item4);
            switch(styles.HeaderStyle.Item3)
            {
                case BoMStyle.BorderStyle.None:
                    {
                        cell.Style.Border.OutsideBorder = XLBorderStyleValues.None;
                        break;
                    }
                case BoMStyle.BorderStyle.Thin:
                    {
                        cell.Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        break;
                    }
                case BoMStyle.BorderStyle.Medium:
                    {
                        cell.Style.Border.OutsideBorder = XLBorderStyleValues.Medium;
                        break;
                    }
                case BoMStyle.BorderStyle.Thick:
                    {
                        cell.Style.Border.OutsideBorder = XLBorderStyleValues.Thick;
                        break;
                    }
                default:
                    break;
            }
            // Any background other than Grey gives white.
            if (styles.HeaderStyle.Item2 == BoMStyle.Background.Grey)
                cell.Style.Fill.SetBackgroundColor(XLColor.AshGrey);
            else
                cell.Style.Fill.SetBackgroundColor(XLColor.White);
        }

        /// <summary>
        /// range holds worksheet row numbers, columnOffset is the 1-based first column and width
        /// the column count; offset 2, width 3 and rows 5 to 9 give the block B5:D9 with header
        /// B5:D5.
        /// </summary>
        internal void SetGroupStyle((uint firstLine, uint lastLine) range, uint columnOffset, uint width)
        {
            // Builds an address such as B5:D9 from two column letter and row pairs.
            string RangeIndex((string column, uint row) identifier1, (string column, uint row) identifier2)
            {
                var index1 = identifier1.column + identifier1.row.ToString();
                var index2 = identifier2.column + identifier2.row.ToString();
                return index1 + ":" + index2;
            }
            var rangeStart = GetColumnRef(columnOffset);
            var rangeEnd = GetColumnRef(columnOffset + width -1);
            var start = (rangeStart, range.firstLine);
            var end = (rangeEnd, range.lastLine);
            var headerEnd = (rangeEnd, range.firstLine);
            var workRange = worksheet.Range(RangeIndex(start, end));
            // Set Border
            switch (styles.GroupStyle.Item2)
            {
                case BoMStyle.BorderStyle.None:
                    {
                        workRange.Style.Border.OutsideBorder = XLBorderStyleValues.None;
                        break;
                    }
                case BoMStyle.BorderStyle.Thin:
                    {
                        workRange.Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                        break;
                    }
                case BoMStyle.BorderStyle.Medium:
                    {
                        workRange.Style.Border.OutsideBorder = XLBorderStyleValues.Medium;
                        break;
                    }
                case BoMStyle.BorderStyle.Thick:
                    {
                        workRange.Style.Border.OutsideBorder = XLBorderStyleValues.Thick;
                        break;
                    }
                default:
                    break;
            }
            // Header
            var headerRange = worksheet.Range(RangeIndex(start, headerEnd));
            // Header Styling
            headerRange.Style.Font.Bold = styles.HeaderStyle.Item1.HasFlag(BoMStyle.FontStyle.Bold);
            headerRange.Style.Font.Italic = styles.HeaderStyle.Item1.HasFlag(BoMStyle.FontStyle.Italic);
            headerRange.Style.Font.Underline = styles.HeaderStyle.Item1.HasFlag(BoMStyle.FontStyle.Underline) ? XLFontUnderlineValues.Single : XLFontUnderlineValues.None;


            // Merging joins the header row across all columns of the group.
            headerRange.Merge();
        }
        /// <summary>
        /// Converts a 1-based column number to letters in base 26 without a zero digit: 1 gives A,
        /// 26 gives Z and 28 gives AB.
        /// </summary>
        internal string GetColumnRef(uint index)
        {
            List<uint> rawChars = new List<uint>();
            do
            {
                // Every digit is reduced by one because spreadsheet letters have no zero digit:
                // for 27, the digits become 0 and 0, which is "AA".
                index--;
                rawChars.Add(index % 26);
                index /= 26;
            } while (index != 0);
            rawChars.Reverse();
            // Digits become letters by offset from 'a' and are then upper-cased.
            return new string(rawChars.Select(c => (char)(c + 'a')).Select(char.ToUpper).ToArray());
        }

    }
}
