using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;

using log4net;

namespace Zenledex.Database {
    /// <summary>
    /// Utility class
    /// </summary>
    public static class StaticData {
        /// <summary>
        /// Creates a database log.
        /// </summary>
        public static ILog log = LogManager.GetLogger(typeof(StaticData));

        /// <summary>
        /// The user has write permissions on the domain directories.
        /// </summary>
        public static bool Permissions { get; private set; }

        /// <summary>
        /// Table Domains with the associated TableIds.
        /// </summary>
        public static IReadOnlyDictionary<string, IReadOnlyList<string>> TableDomains = new Dictionary<string, IReadOnlyList<string>>() {
            { "profiles", new List<string>() { "region", "type", "series" } },
            { "endplates", new List<string>() { "region", "series" } },
            { "angles", new List<string>() { "region", "series" } },
            { "presets", new List<string>(){ "type" } },
            { "facades", new List<string>() { "region", "type", "series" } },
        };

        /// <summary>
        /// Table Domains to read from files
        /// </summary>
        public static IReadOnlyList<string> SyncDomains = new List<string>() {
            "presets"
        };

        /// <summary>
        /// Collect all table files in the <paramref name="databasePath"/>.
        /// </summary>
        /// <param name="databasePath">Database path.</param>
        /// <returns>List of table file paths.</returns>
        public static IEnumerable<string> CollectTableFiles(string databasePath) {
            // Every non-hidden, non-system .xlsx that has a sibling .txt with the same base name
            // counts as a table. Paths are returned without extension, e.g. "a/b/T1.xlsx" yields
            // "a/b/T1".
            IEnumerable<string> xlsxPaths = Directory.EnumerateFiles(databasePath, "*.xlsx", SearchOption.AllDirectories);

            List<string> tblPaths = new List<string>();
            foreach (var item in xlsxPaths) {
                var attributes = File.GetAttributes(item);
                if (attributes.HasFlag(FileAttributes.Hidden) || attributes.HasFlag(FileAttributes.System)) {
                    continue;
                }
                string TableInfoPath(string tablePath) {
                    string directory = Path.GetDirectoryName(tablePath);
                    string name = Path.GetFileNameWithoutExtension(tablePath);

                    return Path.Combine(directory, name);
                }
                string tblPath = TableInfoPath(item);
                string tblFile = tblPath + ".txt";
                if (File.Exists(tblFile)) {
                    tblPaths.Add(tblPath);
                }
            }

            return tblPaths;
        }

        /// <summary>
        /// Scan files and update database. Wipe database-cache.
        /// </summary>
        /// <param name="databasePath">Database path.</param>
        /// <param name="database">Database to update.</param>
        /// <param name="errors">Erros reading list of files to update.</param>
        public static void SynchronizeCache(string databasePath, NewConnection database, out List<string> errors) {
            // parameter verification
            {
                if (databasePath == null) {
                    throw new ArgumentNullException("databasePath");
                }
                if (database == null) {
                    throw new ArgumentNullException("database");
                }
            }

            // Permissions is a static flag reset on every call; it decides whether files in
            // databasePath are written back later.
            Permissions = true;
            errors = new List<string>();

            // Check filesystem permissions
            try {
                // Write access is probed by creating and deleting a random directory. Only
                // UnauthorizedAccessException clears the flag; other IO errors propagate out of
                // this method.
                string path = Path.Combine(databasePath, Path.GetRandomFileName());
                Directory.CreateDirectory(path);
                Directory.Delete(path);
            } catch (UnauthorizedAccessException) {
                Permissions = false;
            }

            var xlsxPaths = CollectTableFiles(databasePath);

            var changedTables = new List<string>();

            // Tables of domains not listed in SyncDomains are wiped first and reloaded from files
            // below as read/write tables.
            RemoveStandardTables(database);

            // Load tables that should be updated.
            foreach (var tablePath in xlsxPaths) {

                // check if table is from read-only domain
                try {
                    string domain = DimTable.ParseTableInfo(tablePath + ".txt", out var _, out var _);
                    // Tables of sync domains are only collected here and handled later, after
                    // pending database edits are merged into them.
                    if (SyncDomains.Contains(domain.ToLower())) {
                        changedTables.Add(tablePath);
                        continue;
                    }
                } catch (IOException e) {
                    log.Error(e.ToString());
                    errors.Add(tablePath);
                } catch (FileFormatException) {
                    // Do nothing
                }

                // Table is read/write.
                try {
                    var table = new DimTable(Path.GetDirectoryName(tablePath), Path.GetFileName(tablePath));
                    database.InsertTable(table, false);

                    // Import sldprt template for table
                    string partPath = tablePath + ".SLDPRT";
                    if (File.Exists(partPath)) {
                        string tempPath = Path.Combine(database.CachePath, "templates20181120", table.TableGuid + ".SLDPRT");
                        File.Copy(partPath, tempPath, true);
                    }
                } catch (ArgumentException e) {
                    log.Error(e.ToString());
                    errors.Add(tablePath);
                } catch (IOException e) {
                    log.Error(e.ToString());
                    errors.Add(tablePath);
                } catch (UnauthorizedAccessException e) {
                    log.Error(e.ToString());
                    errors.Add(tablePath);
                } catch (KeyNotFoundException e) {
                    log.Error(e.ToString());
                    errors.Add(tablePath);
                } catch (FormatException) {
                    // Table was marked as read-only.
                    // Do nothing.
                }
            }

            // Keyed by table guid: the parsed file table, its file path, and the timestamp stored
            // in the database.
            var tablesInDb = new Dictionary<string, DimTable>();
            var tablesInDbFiles = new Dictionary<string, string>();
            var tablesInDbUtc = new Dictionary<string, DateTime>();

            // synchronize cache and database
            foreach (var tablePath in changedTables) {
                try {
                    var table = new DimTable(Path.GetDirectoryName(tablePath), Path.GetFileName(tablePath));
                    var guid = database.GetTableInfo(table.Domain, table.TableIds, out var utc);
                    // If the database already knows this table, the file table takes its guid so
                    // sync entries, keyed by guid, can find it.
                    if (guid != null) {
                        table.TableGuid = guid;
                        tablesInDbUtc[guid] = utc;
                    }
                    tablesInDb[table.TableGuid] = table;
                    tablesInDbFiles[table.TableGuid] = tablePath;
                } catch (IOException e) {
                    log.Error(e.ToString());
                    errors.Add(tablePath);
                } catch (UnauthorizedAccessException e) {
                    log.Error(e.ToString());
                    errors.Add(tablePath);
                } catch (FormatException e) {
                    log.Error(e.ToString());
                    errors.Add(tablePath);
                }
            }

            var syncEntries = database.GetSyncEntries();
            var existingTables = new HashSet<string>();

            foreach (var entry in syncEntries) {
                if (tablesInDb.TryGetValue(entry.Key, out DimTable table)) {
                    // Insert changed rows
                    foreach (var rowName in entry.Value) {
                        // A row edited in the database is written into the file table when the
                        // file lacks it, or when the database copy is not older than the file.
                        // Rows changed in a newer file keep the file value.
                        if (!table.Rows.Select(r => r.Value.Item1).Contains(rowName) || !(tablesInDbUtc[entry.Key] < table.UtcDate)) {
                            var realData = database.GetRealEntry(table.Domain, table.TableIds, rowName);
                            var textData = database.GetTextEntry(table.Domain, table.TableIds, rowName);

                            table.InsertRow(rowName, realData, textData);

                            table.Update = true;
                        }
                    }

                    // Update changed tables
                    if (table.Update && Permissions) {
                        // The file gets the database timestamp so the next run sees both sides as
                        // equal.
                        table.UtcDate = tablesInDbUtc[entry.Key];
                        // Update data and leave file intact
                        try {
                            string directory = Path.GetDirectoryName(tablesInDbFiles[table.TableGuid]);
                            string filename = Path.GetFileName(tablesInDbFiles[table.TableGuid]);
                            table.Export(directory, filename);

                        } catch (ArgumentException e) {
                            log.Error(e.ToString());
                            errors.Add(tablesInDbFiles[table.TableGuid]);
                        } catch (IOException e) {
                            log.Error(e.ToString());
                            errors.Add(tablesInDbFiles[table.TableGuid]);
                        } catch (UnauthorizedAccessException e) {
                            log.Error(e.ToString());
                            errors.Add(tablesInDbFiles[table.TableGuid]);
                        }
                    }
                } else {
                    // We know the tableguid must exist in the database
                    table = database.GetTable(entry.Key);
                    // Update data, but no need to change table.UtcDate
                    if (Permissions) {
                        string directory = Path.Combine(databasePath, table.Domain);
                        try {
                            Directory.CreateDirectory(directory);

                            table.Export(directory, table.TableGuid);
                        } catch (ArgumentException e) {
                            log.Error(e.ToString());
                            errors.Add(Path.Combine(directory, table.TableGuid));
                        } catch (IOException e) {
                            log.Error(e.ToString());
                            errors.Add(Path.Combine(directory, table.TableGuid));
                        } catch (UnauthorizedAccessException e) {
                            log.Error(e.ToString());
                            errors.Add(Path.Combine(directory, table.TableGuid));
                        }
                    }
                    existingTables.Add(table.TableGuid);
                }
            }

            // Sync entries are only cleared when the changes could be written to files; otherwise
            // they are kept for a later run.
            if (Permissions) {
                database.ClearSyncEntries();
            }

            // Insert tables into database.
            foreach (var tablePath in changedTables) {
                {
                    // The file is reread after any export; without write permissions the merged
                    // table is used, so the database receives the merged content.
                    var fileGuid = tablesInDbFiles.FirstOrDefault(f => f.Value == tablePath).Key;
                    if (fileGuid == null) {
                        // Reading failed above; the path is already in errors.
                        continue;
                    }
                    var table = Permissions ? new DimTable(Path.GetDirectoryName(tablePath), Path.GetFileName(tablePath)) : tablesInDb[fileGuid];
                    try {
                        database.InsertTable(table, true);
                        existingTables.Add(table.TableGuid);
                    } catch (ArgumentException) {
                        errors.Add(tablePath);
                    }
                }
            }

            // Remove unused tables
            foreach (var domain in SyncDomains) {
                foreach (var guid in database.QueryTables(domain, new Dictionary<string, string>(), "tableId", false)) {
                    if (!existingTables.Contains(guid)) {
                        database.RemoveTable(guid);
                    }
                }
            }

            // Removing this temp cache forces it to be rebuilt; a failed delete is ignored.
            string txtcachepath = Path.Combine(Path.GetTempPath(), "txt.sqlite");
            try {
                File.Delete(txtcachepath);
            } catch (IOException) {
                // File not deleted. Can happen if file is already in use, or not even created.
                // Ignoring this helps with testing with Visual Studio
            } catch (UnauthorizedAccessException) {
                // File not deleted. Can happen if file is already in use, or not even created.
                // Ignoring this helps with testing with Visual Studio
            }
        }

        /// <summary>
        /// Remove tables of the standard domains that are not read from files (profiles, ...).
        /// </summary>
        /// <param name="database">Cache database to remove tables from.</param>
        public static void RemoveStandardTables(NewConnection database) {
            foreach (var domain in TableDomains.Keys) {
                if (!SyncDomains.Contains(domain)) {
                    // find tableids in read-only domain to remove them
                    var paths = database.QueryTables(domain, new Dictionary<string, string>(), "tableId", false);
                    // The query above must run before the removal, because afterwards the template
                    // names could no longer be found.
                    database.RemoveTable(domain, new Dictionary<string, string>());
                    foreach (var path in paths) {
                        File.Delete(Path.Combine(database.CachePath, "templates20181120", path + ".SLDPRT"));
                    }
                }
            }
        }
    }
}
