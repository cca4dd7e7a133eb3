/*
 * Loads a dimensional table from a key=value info file and a spreadsheet of the same name, and
 * writes both back. The constructor reads the info file through ParseTableInfo, which yields the
 * domain, the domain's required IDs and any leftover pairs. It then reads the spreadsheet cells,
 * turns the header row into column keys, and sorts each column into RealDims if every value parses
 * as a number or TextDims otherwise; leftover pairs become extra columns holding one value.
 * InsertRow adds or overwrites a row by name, creating column keys for names it has not seen.
 * Export writes the domain and IDs, rebuilds the spreadsheet from Columns, Rows and both dimension
 * maps, and stamps both files with UtcDate.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;


namespace Zenledex.Database {

    /// <summary>Base class containing data for a dimensional table.</summary>
    public class DimTable {

        /// <summary>
        /// Backing field for TableIds; the constructor fills it directly as an out argument of
        /// ParseTableInfo, so the domain's ID pairs land here without going through the setter.
        /// </summary>
        private Dictionary<String, String> tableIds;

        /// <summary>
        /// Column key to header name; keys are zero-based, and Export writes them in key order.
        /// </summary>
        public Dictionary<UInt32, String> Columns { get; set; }
        /// <summary>
        /// Header name back to column key; InsertRow uses it to find or create a column by name.
        /// </summary>
        public Dictionary<String, UInt32> ReverseColumns { get; set; }
        /// <summary>
        /// Row key to the name taken from column A, plus whether the spreadsheet row was hidden.
        /// </summary>
        public Dictionary<UInt32, (String Name, Boolean Hidden)> Rows { get; set; }

        /// <summary>
        /// Cells by row key, then column key. After loading, each column sits wholly in RealDims or
        /// wholly in TextDims, never in both.
        /// </summary>
        public Dictionary<UInt32, Dictionary<UInt32, String>> TextDims { get; set; }
        public Dictionary<UInt32, Dictionary<UInt32, Double>> RealDims { get; set; }

        /// <summary>
        /// Newer of the two source files' write times; Export stamps both written files with it.
        /// </summary>
        public DateTime UtcDate { get; set; }
        /// <summary>
        /// Created anew on each load, so two loads of the same files get different values.
        /// </summary>
        public String TableGuid { get; set; }
        /// <summary>
        /// Lowercased domain name returned by ParseTableInfo.
        /// </summary>
        public String Domain { get; set; }
        public Boolean Update { get; set; }

        public Dictionary<String, String> TableIds {
            get { return this.tableIds; }
            set {
                this.tableIds = value;
            }
        }


        /// <summary>Create empty instance.</summary>
        public DimTable() { }


        /// <summary>Load table data from files.</summary>
        /// <param name="directory">The directory to load from.</param>
        /// <param name="name">The name of the table to load.</param>
        public DimTable(String directory, String name) {

            if(directory == null) throw new ArgumentNullException("directory");
            if(name == null)      throw new ArgumentNullException("name");

            // Build file paths
            String textPath = Path.Combine(directory, name + ".txt");
            String xlPath = Path.Combine(directory, name + ".xlsx");

            // Set Utc date to the newest file write date
            DateTime textDate = File.GetLastWriteTimeUtc(textPath);
            DateTime xlDate = File.GetLastWriteTimeUtc(xlPath);
            this.UtcDate = (textDate > xlDate) ? textDate : xlDate;
            this.TableGuid = Guid.NewGuid().ToString();

            // Parse table info file
            Dictionary<String, String> content;
            // ParseTableInfo throws FileFormatException if the domain or a required ID is missing;
            // content receives the remaining pairs, which become extra columns further down.
            this.Domain = ParseTableInfo(textPath, out this.tableIds, out content);

            // Parse Excel file
            Dictionary<UInt32, Dictionary<UInt32, String>> rows = 
                Excel.XlHandling.ParseXlFile(xlPath, out HashSet<UInt32> hiddenRows, out HashSet<UInt32> lastTextRows);

            // Pick columns out of excel file
            HashSet<UInt32> toText = new HashSet<UInt32>();

            this.TextDims = new Dictionary<UInt32, Dictionary<UInt32, String>>();
            this.RealDims = new Dictionary<UInt32, Dictionary<UInt32, Double>>();
            this.Rows     = new Dictionary<UInt32, (String, Boolean)>();
            this.Columns  = new Dictionary<UInt32, String>();
            this.ReverseColumns = new Dictionary<String, UInt32>();

            // The spreadsheet's first row holds the column names; cell column N becomes column key
            // N-1, and the row-name column A is skipped so data column B lands at key 0.
            foreach(KeyValuePair<UInt32, String> kv in rows[0]) {
                if(kv.Key == 0) continue;
                UInt32 key = kv.Key - 1;

                this.Columns[key] = kv.Value;
                this.ReverseColumns[kv.Value] = key;
            }
            // The header row is dropped so the loop below sees only data rows.
            rows.Remove(0);

            foreach(KeyValuePair<UInt32, Dictionary<UInt32, String>> row in rows) {
                // Cell 0 of each data row is the row name; it is taken out before the cells are
                // sorted so it never becomes a dimension.
                this.Rows[row.Key] = (row.Value[0], hiddenRows.Contains(row.Key));
                row.Value.Remove(0);

                Dictionary<UInt32, Double> realRow = new Dictionary<UInt32, Double>();
                Dictionary<UInt32, String> textRow = new Dictionary<UInt32, String>();

                foreach(KeyValuePair<UInt32, String> col in row.Value) {
                    // When the column is already text, the TryParse is skipped by short-circuit,
                    // so test stays 0 but is not used.
                    Double test = 0.0;

                    // Does this column only contain real numbers?
                    if(!toText.Contains(col.Key-1) && 
                      !Double.TryParse(col.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out test)) {

                        // The first value that fails to parse marks its column as text for good:
                        // later rows put it straight into TextDims, and numbers stored from
                        // earlier rows are moved there after this loop. Example: values 3, 4, x in
                        // rows 1 to 3 leave rows 1 and 2 real until the move.
                        toText.Add(col.Key-1);
                    }

                    if(toText.Contains(col.Key-1)) textRow[col.Key-1] = col.Value;
                    else                           realRow[col.Key-1] = test;
                }
                
                // Every data row gets an entry in both maps, possibly empty.
                this.RealDims[row.Key] = realRow;
                this.TextDims[row.Key] = textRow;
            }

            // Move real values of columns that turned out to hold text into the text dimensions
            HashSet<UInt32> emptyRows = new HashSet<UInt32>();
            // Only the inner dictionaries change while RealDims is enumerated; rows emptied here
            // are collected and removed after the loop, since removing from RealDims during
            // enumeration would throw.
            foreach(KeyValuePair<UInt32, Dictionary<UInt32, Double>> kv in this.RealDims) {

                foreach(UInt32 key in toText) {
                    if(kv.Value.ContainsKey(key)) {
                        if(!this.TextDims.ContainsKey(kv.Key)) this.TextDims[kv.Key] = new Dictionary<UInt32, String>();
                        // The moved text is the invariant-culture form of the parsed number, not
                        // the original cell string.
                        this.TextDims[kv.Key][key] = kv.Value[key].ToString(CultureInfo.InvariantCulture);
                        kv.Value.Remove(key);

                        if(kv.Value.Count == 0) emptyRows.Add(kv.Key);
                    }
                }
            }
            // Only rows emptied by the move are dropped; rows that never had a real cell keep
            // their empty entry.
            foreach(UInt32 key in emptyRows) this.RealDims.Remove(key);

            // Add extra columns from table info file
            UInt32 newColumn = (this.Columns.Keys.Count > 0) ? this.Columns.Keys.Max() + 1 : 0;
            // Extra columns start after the highest header key, e.g. keys 0 to 4 put the first
            // extra pair at 5; each pair becomes one column holding the same value in every row.
            foreach(KeyValuePair<String, String> kv in content) {
                Double val = 0.0;

                // Put in real dimensions?
                if(Double.TryParse(kv.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out val)) {
                    // Only rows that already have a RealDims entry receive the value, and the text
                    // branch likewise fills only rows present in TextDims; rows dropped at the
                    // move step have no RealDims entry.
                    foreach(KeyValuePair<UInt32, Dictionary<UInt32, Double>> row in this.RealDims) {
                        row.Value[newColumn] = val;
                    }
                }

                // No, put in text dimensions
                else {
                    foreach(KeyValuePair<UInt32, Dictionary<UInt32, String>> row in this.TextDims) {
                        row.Value[newColumn] = kv.Value;
                    }
                }

                this.Columns[newColumn] = kv.Key;
                newColumn++;
            }
        }


        /// <summary>Write table to files.</summary>
        /// <param name="directory">The directory to write the files to.</param>
        /// <param name="name">The name of the table.</param>
        public void Export(String directory, String name) {

            // Write to table info file
            String textPath = Path.Combine(directory, name + ".txt");
            // File.CreateText overwrites any existing info file; lines are written as key=value,
            // the form ParseTableInfo reads, with the domain first.
            using(StreamWriter tiWrite = File.CreateText(textPath)) {

                tiWrite.WriteLine("domain=" + this.Domain.ToLower());
                foreach(KeyValuePair<String, String> kv in this.TableIds) {
                    tiWrite.WriteLine(kv.Key + "=" + kv.Value);
                }
            }

            // Set Utc date
            File.SetLastWriteTimeUtc(textPath, this.UtcDate);

            // Excel file
            String xlPath = Path.Combine(directory, name + ".xlsx");

            // The old workbook is deleted so the new package is created at that path.
            if(File.Exists(xlPath)) File.Delete(xlPath);

            using(DocumentFormat.OpenXml.Packaging.SpreadsheetDocument theDoc =
                DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Create(
                    xlPath, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook)) {

                DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart = theDoc.AddWorkbookPart();
                workbookPart.Workbook = new DocumentFormat.OpenXml.Spreadsheet.Workbook();

                DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart = 
                    workbookPart.AddNewPart<DocumentFormat.OpenXml.Packaging.WorksheetPart>();

                worksheetPart.Worksheet = new DocumentFormat.OpenXml.Spreadsheet.Worksheet(
                    new DocumentFormat.OpenXml.Spreadsheet.SheetData());

                DocumentFormat.OpenXml.Spreadsheet.Sheets sheets = workbookPart.Workbook.AppendChild(
                    new DocumentFormat.OpenXml.Spreadsheet.Sheets());

                // A single sheet entry, tied to the worksheet part added above through its
                // relationship ID.
                DocumentFormat.OpenXml.Spreadsheet.Sheet sheet = new DocumentFormat.OpenXml.Spreadsheet.Sheet() {
                    Id = workbookPart.GetIdOfPart(worksheetPart),
                    SheetId = 1,
                    Name = "Dimensions"
                };
                sheets.Append(sheet);
                
                DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData = worksheetPart.
                    Worksheet.GetFirstChild<DocumentFormat.OpenXml.Spreadsheet.SheetData>();

                // Insert header for this document
                var colKeys = this.Columns.Keys.OrderBy(k => k);   // Need to enum the correct columns

                // The header row has no cell in column A, since column names start at key 0, which
                // becomes column number 1.
                DocumentFormat.OpenXml.Spreadsheet.Row headerRow = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = 1 };
                foreach(UInt32 key in colKeys) {                // Forward correct amount of columns

                    String columnRef = GetColumnRef(key + 1);   // Get column reference for this column

                    DocumentFormat.OpenXml.Spreadsheet.Cell cell = new DocumentFormat.OpenXml.Spreadsheet.Cell() {
                        CellReference = columnRef + "1",
                        CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(this.Columns[key]),
                        DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String
                    };

                    headerRow.Append(cell);
                }
                sheetData.Append(headerRow);

                // Now add the dims
                UInt32 rowIndex = 2;
                // Data rows are numbered from 2 in Rows enumeration order, not by row key, so keys
                // with gaps come back out as consecutive spreadsheet rows.
                foreach(KeyValuePair<UInt32, (String Name, Boolean Hidden)> row in this.Rows) {
                    // headerRow is reused to hold each data row.
                    headerRow = new DocumentFormat.OpenXml.Spreadsheet.Row() {
                        RowIndex = rowIndex,
                        Hidden = row.Value.Hidden
                    };

                    // Insert name of row
                    String strRowIndex = rowIndex.ToString(CultureInfo.InvariantCulture);
                    DocumentFormat.OpenXml.Spreadsheet.Cell cell2 = new DocumentFormat.OpenXml.Spreadsheet.Cell() {
                        CellReference = "A" + strRowIndex,
                        CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(row.Value.Name),
                        DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String
                    };
                    headerRow.Append(cell2);

                    // Insert mapped data
                    foreach(UInt32 key in colKeys) {
                        String columnRef = GetColumnRef(key + 1);   // Get column reference for this column

                        cell2 = new DocumentFormat.OpenXml.Spreadsheet.Cell() {
                            CellReference = columnRef + strRowIndex
                        };

                        // A real value wins if a row has both kinds for the same key; a cell with
                        // neither keeps a null CellValue and is left out by the check below.
                        Double rVal;
                        String sVal;

                        // Real values?
                        if(this.RealDims.ContainsKey(row.Key) && this.RealDims[row.Key].TryGetValue(key, out rVal)) {
                            cell2.CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(
                                        rVal.ToString(CultureInfo.InvariantCulture));
                            cell2.DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.Number;
                        }

                        // No? Then text
                        else if(this.TextDims.ContainsKey(row.Key) && this.TextDims[row.Key].TryGetValue(key, out sVal)) {
                            cell2.CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(sVal);
                            cell2.DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.String;
                        }

                        if(cell2.CellValue != null) headerRow.Append(cell2);
                    }

                    sheetData.Append(headerRow);
                    rowIndex++;
                }
            }
            
            // Set Utc date
            File.SetLastWriteTimeUtc(xlPath, this.UtcDate);
        }


        /// <summary>
        /// Turns a 1-based column number into letters, as XlHandling.GetColumnRef does, so key 0
        /// (column number 1) is column "B", after the row-name column A. Example: 28 gives "AC".
        /// </summary>
        public static String GetColumnRef(UInt32 index) => Excel.XlHandling.GetColumnRef(index);


        /// <summary>
        /// Reads key=value lines into a map with lowercased keys, skipping blank lines and letting
        /// a repeated key overwrite the earlier one. Returns the lowercased domain, which must be a
        /// key of StaticData.TableDomains; every ID listed for that domain must be present and is
        /// moved into ids, and what remains, minus the domain, comes back in content.
        /// </summary>
        public static String ParseTableInfo(String path, out Dictionary<String, String> ids, out Dictionary<String, String> content) {

            if(path == null) throw new ArgumentNullException("path");
            content = new Dictionary<String, String>();

            // Read raw values from file
            using(StreamReader sr = new StreamReader(path)) {
                String line = sr.ReadLine();

                while(line != null) {

                    // Empty line?
                    if(String.IsNullOrWhiteSpace(line)) {
                        line = sr.ReadLine();
                        continue;
                    }

                    // Try splitting line and check format
                    String[] split = line.Split('=');

                    // A line without '=' aborts the whole parse.
                    if(split.Length < 2) throw new FileFormatException(
                        new Uri(path), "Malformed line '" + line + "'.");

                    // Add to content dictionary
                    content[split[0].ToLower()] = String.Concat(split.Skip(1));

                    line = sr.ReadLine();
                }
            }

            // Check domain
            if(!content.TryGetValue("domain", out String domain) ||
                !StaticData.TableDomains.ContainsKey(domain.ToLower())) {

                throw new FileFormatException(new Uri(path), "The key 'domain' is missing or has a bad value.");
            }
            // Removed so the caller does not turn the domain into an extra column.
            content.Remove("domain");

            // Now extract all IDs
            ids = new Dictionary<String, String>();
            foreach(String id in StaticData.TableDomains[domain.ToLower()]) {
                if(!content.TryGetValue(id, out String value))
                    throw new FileFormatException(new Uri(path), "The key '" + id + "' is missing.");
                
                ids[id] = value;
                content.Remove(id);
            }

            return domain.ToLower();
        }


        /// <summary>Adds a new row to the table and fills in data.</summary>
        /// <param name="name">The name of the new row.</param>
        /// <param name="realDims">The real dimensions for the new row.</param>
        /// <param name="textDims">The text dimensions for the new row.</param>
        public void InsertRow(String name, Dictionary<String, Double> realDims, Dictionary<String, String> textDims) {

            UInt32 newRowKey;
            // First throws InvalidOperationException when no row has the name, and the catch then
            // picks one past the largest key, or 1 for an empty table. An existing name reuses its
            // key, so that row is overwritten.
            try { newRowKey = this.Rows.First(r => r.Value.Name == name).Key; }
            catch(InvalidOperationException) { newRowKey = (this.Rows.Count != 0) ? this.Rows.Keys.Max() + 1 : 1; }

            // Re-inserting a row resets its hidden flag to false.
            this.Rows[newRowKey] = (name, false);

            // Looks up a column by name and, when absent, creates it at one past the highest key,
            // updating both column maps.
            UInt32 GetKey(String key) {
                if(!this.ReverseColumns.TryGetValue(key, out UInt32 newKey)) {
                    newKey = this.Columns.Keys.Max() + 1;
                    this.Columns[newKey] = key;
                    this.ReverseColumns[key] = newKey;
                }

                return newKey;
            }

            if(realDims.Count > 0) {
                // A fresh dictionary replaces any earlier real cells of this row, e.g.
                // re-inserting a row with only w = 2 drops its old h value; when realDims is empty
                // the old real cells stay.
                this.RealDims[newRowKey] = new Dictionary<UInt32, Double>();

                foreach(KeyValuePair<String, Double> dim in realDims) {
                    UInt32 realKey = GetKey(dim.Key);

                    this.RealDims[newRowKey][realKey] = dim.Value;
                }
            }

            if(textDims.Count > 0) {
                // Text cells follow the same rule: a non-empty textDims replaces the row's earlier
                // text cells, and an empty one leaves them as they were.
                this.TextDims[newRowKey] = new Dictionary<UInt32, String>();

                foreach(KeyValuePair<String, String> dim in textDims) {
                    UInt32 textKey = GetKey(dim.Key);

                    this.TextDims[newRowKey][textKey] = dim.Value;
                }
            }
        }
    }
}
