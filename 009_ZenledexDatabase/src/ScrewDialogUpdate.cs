/*
 * Copies screw, nut and washer rows from a source SQLite database into a destination database, but
 * only for libids the destination does not yet have. Each copied part also brings along its data
 * row and that row's description. Update first reads everything it needs from the source, which is
 * opened read-only. It then makes all destination inserts in one transaction: data rows first,
 * then the part rows, which point at the new data ids through a map from source data ids to
 * destination data ids. Each helper creates its own command and disposes its reader in a finally
 * block, so a failed read still frees it.
 */
using System.Collections.Generic;
using System.Data.SQLite;

namespace Zenledex.Database {
    public static class ScrewDialogUpdate {
        /// <summary>
        /// One source data row together with the text of its joined description; InsertDataEntry
        /// recreates it in the destination, where the row gets a fresh id.
        /// </summary>
        struct DataEntry {
            internal long Id { get; set; }
            internal string KlId { get; set; }
            internal string Std { get; set; }
            internal string OldStd { get; set; }
            internal string Geo { get; set; }
            internal string DataClass { get; set; }
            internal string DataSubClass { get; set; }
            internal string ImgFileName { get; set; }
            internal double Density { get; set; }
            internal string Description { get; set; }
        }

        /// <summary>
        /// Reads one data row by id, along with its description text. The id must exist, and none
        /// of the selected columns may be NULL, because every value is read with a typed getter.
        /// </summary>
        static DataEntry GetDataEntry(SQLiteConnection db, long id) {
            using (var c = db.CreateCommand()) {
                SQLiteDataReader r = null;
                try {
                    // The subquery renames data_description.id to description_id so it does not
                    // collide with data.id; a natural join pairs rows on every column name both
                    // sides share.
                    c.CommandText = @"SELECT klid, standard, geo, class, subclass, image, standard_old, density, description
FROM data NATURAL JOIN (
	SELECT id AS description_id, description
	FROM data_description)
WHERE id = :id;";
                    c.Parameters.AddWithValue(":id", id);

                    r = c.ExecuteReader();
                    // The result of Read is not checked: if no row matches, the getters below
                    // throw instead of returning an empty entry.
                    r.Read();

                    // Reader indices follow the SELECT list, not the struct order; standard_old is
                    // column 6, so OldStd is read from index 6.
                    return new DataEntry() {
                        Id = id,
                        KlId = r.GetString(0),
                        Std = r.GetString(1),
                        Geo = r.GetString(2),
                        DataClass = r.GetString(3),
                        DataSubClass = r.GetString(4),
                        ImgFileName = r.GetString(5),
                        OldStd = r.GetString(6),
                        Density = r.GetDouble(7),
                        Description = r.GetString(8)
                    };
                } finally {
                    r?.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns a destination description id, reusing an existing row when one has the same klid
        /// and the same text. For example, two data rows with equal klid and description share one
        /// description row, and only the first call inserts it.
        /// </summary>
        static long InsertDescription(SQLiteConnection db, DataEntry entry) {
            using (var c = db.CreateCommand()) {
                SQLiteDataReader r = null;
                try {
                    c.CommandText = @"SELECT id
FROM data_description
WHERE klid = :klid AND description = :description;";
                    c.Parameters.AddWithValue(":klid", entry.KlId);
                    c.Parameters.AddWithValue(":description", entry.Description);

                    r = c.ExecuteReader();
                    if (r.Read()) {
                        return r.GetInt64(0);
                    }
                } finally {
                    // The lookup reader is closed before the insert below runs a second command on
                    // the same connection.
                    r?.Close();
                }
            }
            using (var c = db.CreateCommand()) {
                // VALUES without a column list fills the columns by their position in the table;
                // the NULL goes to the first column. LastInsertRowId then yields the id of the row
                // just inserted.
                c.CommandText = @"INSERT INTO data_description VALUES (
	NULL,
	:klid,
	:description);";
                c.Parameters.AddWithValue(":klid", entry.KlId);
                c.Parameters.AddWithValue(":description", entry.Description);

                c.ExecuteNonQuery();

                return db.LastInsertRowId;
            }
        }

        /// <summary>
        /// Inserts the description first, because the data row must store the description's
        /// destination id. entry.Id is not written; the new row's id comes from LastInsertRowId and
        /// is returned so the caller can remap part rows to it.
        /// </summary>
        static long InsertDataEntry(SQLiteConnection db, DataEntry entry) {
            long descriptionId = InsertDescription(db, entry);
            using (var c = db.CreateCommand()) {
                // The literal 0 fills the column between density and the description id. Values
                // are matched to columns purely by position.
                c.CommandText = @"INSERT INTO data VALUES (
	NULL,
	:klid,
	:std,
	:geo,
	:class,
	:subclass,
	:image,
	:oldstd,
	:density,
	0,
	:descriptionid);";
                c.Parameters.AddWithValue(":klid", entry.KlId);
                c.Parameters.AddWithValue(":std", entry.Std);
                c.Parameters.AddWithValue(":geo", entry.Geo);
                c.Parameters.AddWithValue(":class", entry.DataClass);
                c.Parameters.AddWithValue(":subclass", entry.DataSubClass);
                c.Parameters.AddWithValue(":image", entry.ImgFileName);
                c.Parameters.AddWithValue(":oldstd", entry.OldStd);
                c.Parameters.AddWithValue(":density", entry.Density);
                c.Parameters.AddWithValue(":descriptionid", descriptionId);

                c.ExecuteNonQuery();

                return db.LastInsertRowId;
            }
        }

        /// <summary>
        /// Returns the distinct libids already present in a destination table. Update uses this set
        /// to skip parts that were copied before.
        /// </summary>
        static HashSet<string> GetEntryLibIds(SQLiteConnection db, string table) {
            using (var c = db.CreateCommand()) {
                SQLiteDataReader r = null;
                try {
                    c.CommandText =
@"SELECT DISTINCT libid
FROM {0};";
                    // The table name is formatted into the SQL text because a command parameter
                    // cannot name a table; callers pass only fixed names.
                    c.CommandText = string.Format(c.CommandText, table);

                    r = c.ExecuteReader();

                    HashSet<string> result = new HashSet<string>();
                    while (r.Read()) {
                        result.Add(r.GetString(0));
                    }
                    return result;
                } finally {
                    r?.Dispose();
                }
            }
        }

        /// <summary>
        /// Identifies one part row: LibId is its library key, Id its row id in the source part
        /// table, and DataId the source data row it refers to.
        /// </summary>
        struct EntryId {
            internal string LibId { get; set; }
            internal long DataId { get; set; }
            internal long Id { get; set; }
        }

        /// <summary>
        /// Returns one entry per libid. When several rows share a libid, SQLite takes the bare id
        /// column from the row that holds MIN(dataid). For example, rows (id 5, dataid 9) and (id
        /// 6, dataid 3) with the same libid give Id 6, DataId 3.
        /// </summary>
        static List<EntryId> GetEntryIds(SQLiteConnection db, string table) {
            using (var c = db.CreateCommand()) {
                SQLiteDataReader r = null;
                try {
                    c.CommandText =
@"SELECT libid, id, MIN(dataid)
FROM {0}
GROUP BY libid;";
                    c.CommandText = string.Format(c.CommandText, table);

                    r = c.ExecuteReader();

                    var result = new List<EntryId>();
                    while (r.Read()) {
                        result.Add(new EntryId() {
                            LibId = r.GetString(0),
                            Id = r.GetInt64(1),
                            DataId = r.GetInt64(2)
                        });
                    }
                    return result;
                } finally {
                    r?.Dispose();
                }
            }
        }

        struct ScrewEntry {
            internal EntryId Id { get; set; }
            internal double Diameter { get; set; }
            internal string Thread { get; set; }
            internal string Surface { get; set; }
            internal string Material { get; set; }
            internal double Length { get; set; }
            internal string EndType { get; set; }
            internal string Description { get; set; }
        }

        /// <summary>
        /// Reads the part columns of the screw row whose source id is id.Id, and keeps the whole
        /// EntryId so the caller can later look up its data mapping. The row must exist and the
        /// text columns must be non-null.
        /// </summary>
        static ScrewEntry GetScrewEntry(SQLiteConnection db, EntryId id) {
            using (var c = db.CreateCommand()) {
                SQLiteDataReader r = null;
                try {
                    c.CommandText = @"SELECT diameter, thread, surface, material, length, endform, description
FROM screw
WHERE id = :id;";
                    c.Parameters.AddWithValue(":id", id.Id);

                    r = c.ExecuteReader();
                    r.Read();

                    return new ScrewEntry() {
                        Id = id,
                        Diameter = r.GetDouble(0),
                        Thread = r.GetString(1),
                        Surface = r.GetString(2),
                        Material = r.GetString(3),
                        Length = r.GetDouble(4),
                        EndType = r.GetString(5),
                        Description = r.GetString(6)
                    };
                } finally {
                    r?.Dispose();
                }
            }
        }

        /// <summary>
        /// dataId must already be a destination data id, not the source one. The trailing 1, '' and
        /// 0 fill the remaining columns by position.
        /// </summary>
        static void InsertScrewEntry(SQLiteConnection db, ScrewEntry entry, long dataId) {
            using (var c = db.CreateCommand()) {
                c.CommandText = @"INSERT INTO screw VALUES (
	NULL,
	:libid,
	:diameter,
	:thread,
	:surface,
	:material,
	:length,
	:endtype,
	:dataid,
	:description,
	1,
	'',
	0);";
                c.Parameters.AddWithValue(":libid", entry.Id.LibId);
                c.Parameters.AddWithValue(":diameter", entry.Diameter);
                c.Parameters.AddWithValue(":thread", entry.Thread);
                c.Parameters.AddWithValue(":surface", entry.Surface);
                c.Parameters.AddWithValue(":material", entry.Material);
                c.Parameters.AddWithValue(":length", entry.Length);
                c.Parameters.AddWithValue(":endtype", entry.EndType);
                c.Parameters.AddWithValue(":dataid", dataId);
                c.Parameters.AddWithValue(":description", entry.Description);

                c.ExecuteNonQuery();
            }
        }

        struct NutEntry {
            internal EntryId Id { get; set; }
            internal double Diameter { get; set; }
            internal string Thread { get; set; }
            internal string Surface { get; set; }
            internal string Material { get; set; }
            internal string Description { get; set; }
        }

        /// <summary>
        /// Same pattern as GetScrewEntry for the nut table, which has no length or end type.
        /// </summary>
        static NutEntry GetNutEntry(SQLiteConnection db, EntryId id) {
            using (var c = db.CreateCommand()) {
                SQLiteDataReader r = null;
                try {
                    c.CommandText = @"SELECT diameter, thread, surface, material, description
FROM nut
WHERE id = :id;";
                    c.Parameters.AddWithValue(":id", id.Id);

                    r = c.ExecuteReader();
                    r.Read();

                    return new NutEntry() {
                        Id = id,
                        Diameter = r.GetDouble(0),
                        Thread = r.GetString(1),
                        Surface = r.GetString(2),
                        Material = r.GetString(3),
                        Description = r.GetString(4)
                    };
                } finally {
                    r?.Dispose();
                }
            }
        }

        /// <summary>
        /// Like InsertScrewEntry, with the nut table's column order; dataId is the destination data
        /// id.
        /// </summary>
        static void InsertNutEntry(SQLiteConnection db, NutEntry entry, long dataId) {
            using (var c = db.CreateCommand()) {
                c.CommandText = @"INSERT INTO nut VALUES (
	NULL,
	:libid,
	:diameter,
	:thread,
	:surface,
	:material,
	:dataid,
	:description,
	1,
	'',
	0);";
                c.Parameters.AddWithValue(":libid", entry.Id.LibId);
                c.Parameters.AddWithValue(":diameter", entry.Diameter);
                c.Parameters.AddWithValue(":thread", entry.Thread);
                c.Parameters.AddWithValue(":surface", entry.Surface);
                c.Parameters.AddWithValue(":material", entry.Material);
                c.Parameters.AddWithValue(":dataid", dataId);
                c.Parameters.AddWithValue(":description", entry.Description);

                c.ExecuteNonQuery();
            }
        }

        struct WasherEntry {
            internal EntryId Id { get; set; }
            internal double Diameter { get; set; }
            internal double Thickness { get; set; }
            internal string Surface { get; set; }
            internal string Material { get; set; }
            internal string Description { get; set; }
        }

        /// <summary>
        /// Same pattern as GetScrewEntry for the washer table, which has a thickness instead of a
        /// thread.
        /// </summary>
        static WasherEntry GetWasherEntry(SQLiteConnection db, EntryId id) {
            using (var c = db.CreateCommand()) {
                SQLiteDataReader r = null;
                try {
                    c.CommandText = @"SELECT diameter, thickness, surface, material, description
FROM washer
WHERE id = :id;";
                    c.Parameters.AddWithValue(":id", id.Id);

                    r = c.ExecuteReader();
                    r.Read();

                    return new WasherEntry() {
                        Id = id,
                        Diameter = r.GetDouble(0),
                        Thickness = r.GetDouble(1),
                        Surface = r.GetString(2),
                        Material = r.GetString(3),
                        Description = r.GetString(4)
                    };
                } finally {
                    r?.Dispose();
                }
            }
        }

        /// <summary>
        /// Like InsertScrewEntry, with the washer table's column order; dataId is the destination
        /// data id.
        /// </summary>
        static void InsertWasherEntry(SQLiteConnection db, WasherEntry entry, long dataId) {
            using (var c = db.CreateCommand()) {
                c.CommandText = @"INSERT INTO washer VALUES (
	NULL,
	:libid,
	:diameter,
	:thickness,
	:surface,
	:material,
	:dataid,
	:description,
	1,
	'',
	0);";
                c.Parameters.AddWithValue(":libid", entry.Id.LibId);
                c.Parameters.AddWithValue(":diameter", entry.Diameter);
                c.Parameters.AddWithValue(":thickness", entry.Thickness);
                c.Parameters.AddWithValue(":surface", entry.Surface);
                c.Parameters.AddWithValue(":material", entry.Material);
                c.Parameters.AddWithValue(":dataid", dataId);
                c.Parameters.AddWithValue(":description", entry.Description);

                c.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// src and dst are file paths, quoted inside the connection strings. The source is opened
        /// with Read Only=True, so only the destination is written.
        /// </summary>
        public static void Update(string src, string dst) {
            string srcConnectionString = $"Data Source=\"{src}\"; Read Only=True";
            string dstConnectionString = $"Data Source=\"{dst}\"";
            using (var srcCon = new SQLiteConnection(srcConnectionString))
            using (var dstCon = new SQLiteConnection(dstConnectionString)) {
                SQLiteTransaction t = null;
                try {
                    srcCon.Open();
                    dstCon.Open();

                    // dataEntries is keyed by source data id, so a data row shared by several
                    // parts, even parts of different kinds, is read and inserted only once.
                    var dataEntries = new Dictionary<long, DataEntry>();
                    var screwEntries = new List<ScrewEntry>();
                    var nutEntries = new List<NutEntry>();
                    var washerEntries = new List<WasherEntry>();

                    // The source list holds one entry per libid; any libid already found in the
                    // destination's screw table is skipped entirely.
                    var allScrewIds = GetEntryIds(srcCon, "screw");
                    var knownScrewLibIds = GetEntryLibIds(dstCon, "screw");
                    foreach (var id in allScrewIds) {
                        if (!knownScrewLibIds.Contains(id.LibId)) {
                            screwEntries.Add(GetScrewEntry(srcCon, id));
                            // This check fetches a data row only the first time its source id
                            // appears.
                            if (!dataEntries.ContainsKey(id.DataId)) {
                                dataEntries[id.DataId] = GetDataEntry(srcCon, id.DataId);
                            }
                        }
                    }

                    var allNutIds = GetEntryIds(srcCon, "nut");
                    var knownNutLibIds = GetEntryLibIds(dstCon, "nut");
                    foreach (var id in allNutIds) {
                        if (!knownNutLibIds.Contains(id.LibId)) {
                            nutEntries.Add(GetNutEntry(srcCon, id));
                            if (!dataEntries.ContainsKey(id.DataId)) {
                                dataEntries[id.DataId] = GetDataEntry(srcCon, id.DataId);
                            }
                        }
                    }

                    var allWasherIds = GetEntryIds(srcCon, "washer");
                    var knownWasherLibIds = GetEntryLibIds(dstCon, "washer");
                    foreach (var id in allWasherIds) {
                        if (!knownWasherLibIds.Contains(id.LibId)) {
                            washerEntries.Add(GetWasherEntry(srcCon, id));
                            if (!dataEntries.ContainsKey(id.DataId)) {
                                dataEntries[id.DataId] = GetDataEntry(srcCon, id.DataId);
                            }
                        }
                    }

                    // The transaction starts only after all source reads are done. If any insert
                    // throws, Commit is never reached and disposing the transaction rolls back
                    // every insert.
                    t = dstCon.BeginTransaction();

                    // Maps each source data id to the id its copy received in the destination. For
                    // example, source data 3 inserted as destination row 120 gives dataMap[3] =
                    // 120.
                    var dataMap = new Dictionary<long, long>();
                    foreach (var entry in dataEntries) {
                        dataMap[entry.Key] = InsertDataEntry(dstCon, entry.Value);
                    }

                    // The lookup always finds a key, because every queued part added its DataId to
                    // dataEntries, and therefore to dataMap, above.
                    foreach (var entry in screwEntries) {
                        InsertScrewEntry(dstCon, entry, dataMap[entry.Id.DataId]);
                    }

                    foreach (var entry in nutEntries) {
                        InsertNutEntry(dstCon, entry, dataMap[entry.Id.DataId]);
                    }

                    foreach (var entry in washerEntries) {
                        InsertWasherEntry(dstCon, entry, dataMap[entry.Id.DataId]);
                    }

                    t.Commit();
                } finally {
                    // Disposal without a prior Commit rolls the transaction back; t is null if an
                    // exception occurred before BeginTransaction.
                    t?.Dispose();
                }
            }
        }
    }
}
