/*
 * Writes a bill-of-materials root entity into an Excel workbook through ClosedXML, with one
 * worksheet per parsed template. The constructor opens or creates the workbook. Export builds a
 * WorksheetEnvironment per template. It then points currentEnvironment at each one in turn, so the
 * template, utility and worksheet properties resolve to that sheet. For each sheet the entity
 * becomes an EntityListing, ConvertListing flattens it into ExportRow values, group ranges are
 * computed, and the rows are written from the template's Position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;

using ClosedXML.Excel;

using Zenledex.BoMLibrary.DataAccess;
using Zenledex.BoMLibrary.Entities;
using Zenledex.BoMLibrary.Templates;

namespace Zenledex.BoMLibrary.ExcelExport
{
    internal class Exporter : IDisposable
    {
        private readonly string exportPath;
        /// <summary>
        /// Assigned only by OpenDocument during construction. It holds either a blank workbook or
        /// the one loaded from exportPath.
        /// </summary>
        private XLWorkbook workbook;

        private readonly List<TemplateDocument> templates;

        /// <summary>
        /// Null until Export assigns it. The three properties below dereference it, so every write
        /// helper must run inside Export's loop.
        /// </summary>
        private WorksheetEnvironment currentEnvironment;


        private TemplateDocument template
        {
            get
            {
                return currentEnvironment.Template;
            }
        }

        private Utility utility
        {
            get
            {
                return currentEnvironment.Utility;
            }
        }

        private IXLWorksheet worksheet
        {
            get
            {
                return currentEnvironment.Worksheet;
            }
        }


        /// <summary>
        /// Bundles the template, the Utility built from its style, and the target sheet. The
        /// constructor rejects null for each.
        /// </summary>
        private class WorksheetEnvironment
        {
            public TemplateDocument Template { get; }
            public Utility Utility { get; }
            public IXLWorksheet Worksheet { get; }

            public WorksheetEnvironment(TemplateDocument template, Utility utility, IXLWorksheet worksheet)
            {
                Template = template ?? throw new ArgumentNullException(nameof(template));
                Utility = utility ?? throw new ArgumentNullException(nameof(utility));
                Worksheet = worksheet ?? throw new ArgumentNullException(nameof(worksheet));
            }
        }


        internal Exporter(string path, bool overwrite, List<TemplateDocument> templates)
        {
            exportPath = path ?? throw new ArgumentNullException(nameof(path));
            this.templates = templates ?? throw new ArgumentNullException(nameof(templates));
            OpenDocument(overwrite);
        }


        internal void Export(IBoMRootEntity entity)
        {
            List<WorksheetEnvironment> environments = new List<WorksheetEnvironment>();

            foreach(TemplateDocument tDoc in templates)
            {
                // An existing sheet of the same name is reused. If two templates share a
                // SheetName, they write into one sheet and the later template's cells replace
                // overlapping ones.
                if(!workbook.TryGetWorksheet(tDoc.SheetName, out IXLWorksheet worksheet))
                {
                    worksheet = workbook.AddWorksheet(tDoc.SheetName);
                }

                Utility utility = new Utility(worksheet, tDoc.Style);
                environments.Add(new WorksheetEnvironment(tDoc, utility, worksheet));
            }

            foreach(WorksheetEnvironment env in environments)
            {
                // Must be set first, because every helper called below reads the template, utility
                // and worksheet through it.
                currentEnvironment = env;

                EntityListing rootListing = EntityListing.ConstructListing(entity, template);

                // The index of each row in this list is its offset from Position.row.
                // GetGroupRanges and WriteCurrentSheet both rely on that numbering.
                List<ExportRow> rows = new List<ExportRow>
                {
                    CreateHeaderRow(),
                    new ExportRow(ExportRow.RowStyle.Blank)
                };

                // Wraps the single root listing in a one-element grouping to fit ConvertListing's
                // parameter.
                rows.AddRange(
                    ConvertListing(new[] { rootListing }
                    .GroupBy(lst => lst.definingEntity.PosNumber)
                    .First()));

                List<(uint, uint)> groupRanges = GetGroupRanges(rows);

                WriteHeaderData(entity);
                WriteCurrentSheet(rows, groupRanges);
            }

            workbook.SaveAs(exportPath);
        }


        private void OpenDocument(bool overwrite)
        {
            // If overwrite is false and the file exists, its existing sheets and cells are loaded
            // and kept. Otherwise a blank workbook replaces the file on save.
            workbook = (overwrite || !File.Exists(exportPath)) ? new XLWorkbook() : new XLWorkbook(exportPath);
        }

        /// <summary>
        /// Row i is written to sheet row Position.row + i. Each group range is then styled across
        /// Data.Count columns, and columns Position.column through Position.column + Data.Count are
        /// auto-sized.
        /// </summary>
        private void WriteCurrentSheet(List<ExportRow> rows, List<(uint startRowIndex, uint endRowIndex)> groupRanges)
        {
            uint currentRowOffset = 0;
            foreach (ExportRow row in rows)
                WriteRow(row, currentRowOffset++);

            foreach ((uint startRowIndex, uint endRowIndex) range in groupRanges)
                utility.SetGroupStyle(range, template.Position.column, Convert.ToUInt32(template.Data.Count));

            worksheet.Columns(
                Convert.ToInt32(template.Position.column), 
                Convert.ToInt32(template.Position.column + template.Data.Count)).AdjustToContents();
        }


        /// <summary>
        /// A group runs from a GroupHeader row to the row before the next Blank row, or to the last
        /// row if no Blank follows. Example: rows [caption, blank, listing header, blank, group
        /// header, entry, entry, blank, entry] give local range (4, 6); with Position.row 3 the
        /// returned range is (7, 9).
        /// </summary>
        private List<(uint, uint)> GetGroupRanges(List<ExportRow> rows)
        {
            List<(uint, uint)> groupRanges = new List<(uint, uint)>();

            uint globalRowOffset = currentEnvironment.Template.Position.row;
            uint currentRowIndex = 0;
            uint groupRowIndex = 0;
            bool groupFlag = false;

            foreach(ExportRow row in rows)
            {
                // Blank is tested before GroupHeader. If a GroupHeader follows another with no
                // Blank between them, the open start is moved rather than a range being closed.
                if(row.Style == ExportRow.RowStyle.Blank & groupFlag)
                {
                    groupRanges.Add((groupRowIndex, currentRowIndex - 1));
                    groupFlag = false;
                }

                if(row.Style == ExportRow.RowStyle.GroupHeader)
                {
                    groupRowIndex = currentRowIndex;
                    groupFlag = true;
                }

                currentRowIndex += 1;
            }

            if(groupFlag)
            {
                groupRanges.Add((groupRowIndex, currentRowIndex - 1));
            }

            return groupRanges.Select(pair => (pair.Item1 + globalRowOffset, pair.Item2 + globalRowOffset)).ToList();
        }

        /// <summary>
        /// Header values go to the absolute cell each key names, not relative to Position. Empty or
        /// null values are skipped, so a loaded workbook keeps that cell's old content.
        /// </summary>
        private void WriteHeaderData(IBoMRootEntity entity)
        {
            foreach(HeaderDataKey key in template.HeaderData)
            {
                string content = entity.GetHeaderData(key);

                if(!string.IsNullOrEmpty(content))
                {
                    WriteCell(key.column, key.row, content);
                }
            }
        }

        /// <summary>
        /// Cells fill rightward from Position.column, one per tuple in the row. Only Entry and
        /// ListingHeader rows are styled cell by cell here; GroupHeader rows are covered by
        /// SetGroupStyle, and Blank rows get no styling.
        /// </summary>
        private void WriteRow(ExportRow row, uint offset)
        {
            uint entryIndex = 0;

            List<IXLCell> cells = new List<IXLCell>();

            foreach ((string ValueToWrite, bool text) in row)
            {
                cells.Add(WriteCell(
                    template.Position.column + entryIndex, 
                    template.Position.row + offset, 
                    ValueToWrite, 
                    text));

                entryIndex += 1;
            }

            switch(row.Style)
            {
                case ExportRow.RowStyle.Entry:
                    foreach (IXLCell cell in cells) utility.SetEntryStyle(cell);
                    break;

                case ExportRow.RowStyle.ListingHeader:
                    foreach (IXLCell cell in cells) utility.SetHeaderStyle(cell);
                    break;

            }
        }

        /// <summary>
        /// Builds an A1-style address from the utility's column reference plus the row number. The
        /// tuple's text flag chooses SetValue over assigning Value.
        /// </summary>
        private IXLCell WriteCell(uint columnIndex, uint rowIndex, string value, bool forceText = false)
        {
            string columnReference = utility.GetColumnRef(columnIndex);

            IXLCell cell = worksheet.Cell(columnReference + rowIndex.ToString());

            if (forceText)
                cell.SetValue(value);
            else
                cell.Value = value;

            return cell;
        }


        /// <summary>
        /// Captions follow the order of the template's Data keys. When showUnitInHeader is set,
        /// each key's unit abbreviation is appended to its caption.
        /// </summary>
        private ExportRow CreateHeaderRow() => new ExportRow(
                ExportRow.RowStyle.ListingHeader,
                currentEnvironment.Template.Data
                .Select(key => 
                    (template.Options.showUnitInHeader) ? 
                        (key.DisplayName + Unit.GetAccessKeyAbbreviation(key)) : 
                        (key.DisplayName))
                .ToArray());

        /// <summary>
        /// Recursively flattens a listing into rows in this order: the defining entity's header,
        /// each group, the single entities, then each sub-listing. A Blank spacer precedes every
        /// block. Only the grouping's first listing supplies groups, singles and sub-listings.
        /// </summary>
        internal List<ExportRow> ConvertListing(IGrouping<uint, EntityListing> listingGroup)
        {
            List<ExportRow> rows = new List<ExportRow>();

            IGrouping<uint, IStructuralBoMEntity> definingEntityGroup = listingGroup
                .Select(listing => listing.definingEntity)
                .GroupBy(entity => entity.PosNumber)
                .First();

            ExportRow headerRow = new ExportRow(
                ExportRow.RowStyle.ListingHeader,
                definingEntityGroup,
                template.Data,
                template);

            // A single instance is added at every spacer position. These Blank rows are what let
            // GetGroupRanges close a group.
            ExportRow spacerRow = new ExportRow(ExportRow.RowStyle.Blank);

            List<List<ExportRow>> groupRows = listingGroup
                .First()
                .groups
                .Values
                .Select(ConvertGroup)
                .ToList();

            // Entities sharing a PosNumber become one Entry row, ordered by PosNumber ascending.
            List<ExportRow> singleRows = listingGroup
                .First()
                .singleEntities
                .GroupBy(entity => entity.PosNumber)
                .OrderBy(group => group.Key)
                .Select(group => new ExportRow(ExportRow.RowStyle.Entry, group, template.Data, template))
                .ToList();

            // Sub-listings with equal defining PosNumber go to one recursive call, in ascending
            // order of that number.
            List<List<ExportRow>> subListingRows = listingGroup
                .First()
                .subListings
                .GroupBy(lst => lst.definingEntity.PosNumber)
                .OrderBy(grp => grp.Key)
                .Select(ConvertListing)
                .ToList();

            rows.Add(headerRow);

            foreach(List<ExportRow> group in groupRows)
            {
                rows.Add(spacerRow);
                rows.AddRange(group);
            }

            if(singleRows.Count > 0)
            {
                rows.Add(spacerRow);
                rows.AddRange(singleRows);
            }

            foreach(List<ExportRow> subListing in subListingRows)
            {
                rows.Add(spacerRow);
                rows.AddRange(subListing);
            }

            return rows;
        }

        /// <summary>
        /// An empty group yields no rows, not even a header, though ConvertListing still adds its
        /// spacer.
        /// </summary>
        private List<ExportRow> ConvertGroup(EntityGroup group)
        {
            if(!group.Any())
            {
                return new List<ExportRow>();
            }

            List<ExportRow> result = new List<ExportRow>();

            result.Add(new ExportRow(ExportRow.RowStyle.GroupHeader, group.GroupName));

            result.AddRange(group.GroupBy(entity => entity.PosNumber)
                .OrderBy(grouping => grouping.Key)
                .Select(grouping => new ExportRow(ExportRow.RowStyle.Entry, grouping, template.Data, template)));

            return result;
        }

        /// <summary>
        /// Saves to exportPath before releasing the workbook, so disposing after Export writes the
        /// file a second time.
        /// </summary>
        public void Dispose()
        {
            workbook.SaveAs(exportPath);
            workbook.Dispose();
        }
    }
}
