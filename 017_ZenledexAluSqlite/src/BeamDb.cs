/*
 * Stores beam templates as rows in an SQLite database plus template files in a Beams subfolder,
 * each file named after the beam's GUID. A beam is found either by that GUID or by its four-part
 * id (manufacturer, slot size, grid size, name), and reads combine the header row in beams with
 * the beamchannels, beamslots and beamproperties rows joined to it. An insert writes all rows for
 * one GUID in a transaction and only then copies the template file, removing the header row again
 * if the copy fails. A delete removes the files first and the row last. Every method opens its own
 * connection from the shared Database object.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Security;
namespace Zenledex.Alu.Sqlite
{
    /// <summary>
    /// Keeps no connection open between calls: every method opens, uses and disposes its own, so
    /// the only state shared across calls is the two readonly fields set in the constructor.
    /// </summary>
    public class BeamDb : IBeamDb
    {
        /// <summary>
        /// Connection source built from the BeamDatabaseInfo; each GetConnection result is disposed
        /// by the calling method's using block, and CreateRuntimeErrorMessage turns an SQLite error
        /// code into the text of the wrapped exception.
        /// </summary>
        readonly Database connectionBase;
        /// <summary>
        /// Absolute path of the database folder; template files live in its Beams subfolder, so a
        /// folder D gives files such as D\Beams\&lt;uid&gt;.&lt;ext&gt;.
        /// </summary>
        readonly string folder;


        public BeamDb(BeamDatabaseInfo data)
        {
            // Rejected before use because both the connection source and the folder path are taken
            // from this object.
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            connectionBase = new Database(data);
            // Captured once as a full path string, so every later Path.Combine builds from the
            // same absolute root.
            folder = data.GetFolder().FullName;
        }
        /// <summary>
        /// Removes the header row for one GUID from beams only. The uid is matched in its ToString
        /// text, the same form every insert writes, and a uid with no row deletes nothing without
        /// raising an error.
        /// </summary>
        void DeleteBeam(Guid uid)
        {
            using (SQLiteConnection connection = connectionBase.GetConnection())
            {
                const string Command =
@"DELETE FROM beams WHERE uid = :uid;";

                SQLiteCommand dbCommand = connection.CreateCommand();
                dbCommand.CommandText = Command;
                dbCommand.Parameters.AddWithValue(":uid", uid.ToString());
                try
                {
                    dbCommand.ExecuteNonQuery();
                }
                catch (SQLiteException ex)
                {
                    // A read-only database is reported as SecurityException; every other SQLite
                    // error becomes AluBeamDbException carrying the message built from its error
                    // code and the original exception as inner exception.
                    var error = (SQLiteErrorCode)ex.ErrorCode;
                    if (error == SQLiteErrorCode.ReadOnly)
                        throw new SecurityException("Write access to the database was denied.", ex);
                    string message = connectionBase.CreateRuntimeErrorMessage(error);
                    throw new AluBeamDbException(message, ex);
                }
            }
        }

        /// <summary>
        /// Finds the four-part id for a GUID, reading manufacturer, slot size, grid size and name
        /// in the order AluBeamId's constructor takes them here. Returns null when no row has that
        /// uid; if several rows matched, only the first would be used.
        /// </summary>
        AluBeamId GetId(Guid uid)
        {
            using (SQLiteConnection connection = connectionBase.GetConnection())
            {
                const string Command =
@"SELECT manufacturer, slotsize, gridsize, name
FROM beams
WHERE uid = :uid;";

                SQLiteCommand dbCommand = connection.CreateCommand();
                dbCommand.CommandText = Command;
                dbCommand.Parameters.AddWithValue(":uid", uid.ToString());
                // Declared outside the try so the finally block can close it; it stays null when
                // ExecuteReader itself throws, which is why Close is called null-conditionally.
                SQLiteDataReader reader = null;
                try
                {
                    reader = dbCommand.ExecuteReader();
                    AluBeamId result = null;
                    if (reader.Read())
                    {
                        result = new AluBeamId(
                            reader.GetString(0),
                            reader.GetString(1),
                            reader.GetString(2),
                            reader.GetString(3));
                    }
                    return result;
                }
                catch (SQLiteException ex)
                {
                    string message = connectionBase.CreateRuntimeErrorMessage((SQLiteErrorCode)ex.ErrorCode);
                    throw new AluBeamDbException(message, ex);
                }
                finally
                {
                    // Closing here releases the reader on success and on error alike, before the
                    // using block disposes the connection.
                    reader?.Close();
                }
            }
        }

        (double Width, double Height) GetSectionSize(AluBeamId id)
        {
            if (id == null)
                throw new ArgumentNullException(nameof(id));
            // Matches the beam by all four id parts rather than by uid, so callers need no GUID to
            // read a section size.
            using (SQLiteConnection connection = connectionBase.GetConnection())
            {
                const string Command =
@"SELECT sectionwidth, sectionheight
FROM beams
WHERE
	manufacturer = :manufacturer AND
	slotsize = :slotsize AND
	gridsize = :gridsize AND
	name = :name;";
                SQLiteCommand dbCommand = connection.CreateCommand();
                dbCommand.CommandText = Command;
                // The id parts are bound as parameters, so quotes or other characters in a
                // manufacturer or name cannot alter the SQL text.
                dbCommand.Parameters.AddWithValue(":manufacturer", id.Manufacturer);
                dbCommand.Parameters.AddWithValue(":slotsize", id.SlotSize);
                dbCommand.Parameters.AddWithValue(":gridsize", id.GridSize);
                dbCommand.Parameters.AddWithValue(":name", id.Name);
                SQLiteDataReader reader = null;
                try
                {
                    reader = dbCommand.ExecuteReader();
                    (double, double) sectionSize = (0, 0);
                    // With no matching row the tuple stays (0, 0), so an unknown id returns a zero
                    // section size rather than null or an exception.
                    if (reader.Read())
                    {
                        sectionSize = (
                            reader.GetDouble(0),
                            reader.GetDouble(1));
                    }
                    return sectionSize;
                }
                catch (SQLiteException ex)
                {
                    string message = connectionBase.CreateRuntimeErrorMessage((SQLiteErrorCode)ex.ErrorCode);
                    throw new AluBeamDbException(message, ex);
                }
                finally
                {
                    reader?.Close();
                }
            }
        }

        List<AluChannelData> GetChannels(AluBeamId id)
        {
            if (id == null)
                throw new ArgumentNullException(nameof(id));
            using (SQLiteConnection connection = connectionBase.GetConnection())
            {
                // NATURAL JOIN links beamchannels to beams on every column name the two tables
                // share, which lets channel rows be filtered by the four id parts; ORDER BY no
                // returns them in ascending channel number.
                const string Command =
@"SELECT no, pointx, pointy
FROM beamchannels NATURAL JOIN beams
WHERE
	manufacturer = :manufacturer AND
	slotsize = :slotsize AND
	gridsize = :gridsize AND
	name = :name
ORDER BY no;";
                SQLiteCommand dbCommand = connection.CreateCommand();
                dbCommand.CommandText = Command;
                dbCommand.Parameters.AddWithValue(":manufacturer", id.Manufacturer);
                dbCommand.Parameters.AddWithValue(":slotsize", id.SlotSize);
                dbCommand.Parameters.AddWithValue(":gridsize", id.GridSize);
                dbCommand.Parameters.AddWithValue(":name", id.Name);
                SQLiteDataReader reader = null;
                try
                {
                    reader = dbCommand.ExecuteReader();
                    var result = new List<AluChannelData>();
                    // HasRows only guards the loop; with no match the method still returns an
                    // empty list, never null.
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            // Each channel carries the caller's id, its number read as text, and
                            // its location as an (x, y) pair taken from pointx and pointy.
                            var item = new AluChannelData(
                                id,
                                reader.GetString(0),
                                (reader.GetDouble(1), reader.GetDouble(2)));
                            result.Add(item);
                        }
                    }
                    return result;
                }
                catch (SQLiteException ex)
                {
                    string message = connectionBase.CreateRuntimeErrorMessage((SQLiteErrorCode)ex.ErrorCode);
                    throw new AluBeamDbException(message, ex);
                }
                finally
                {
                    reader?.Close();
                }
            }
        }

        List<AluSlotData> GetSlots(AluBeamId id)
        {
            if (id == null)
                throw new ArgumentNullException(nameof(id));
            using (SQLiteConnection connection = connectionBase.GetConnection())
            {
                // Same join and ordering as the channel query, here for slot rows, adding the
                // direction columns and the blocked flag.
                const string Command =
@"SELECT no, pointx, pointy, dirx, diry, blocked
FROM beamslots NATURAL JOIN beams
WHERE
	manufacturer = :manufacturer AND
	slotsize = :slotsize AND
	gridsize = :gridsize AND
	name = :name
ORDER BY no;";
                SQLiteCommand dbCommand = connection.CreateCommand();
                dbCommand.CommandText = Command;
                dbCommand.Parameters.AddWithValue(":manufacturer", id.Manufacturer);
                dbCommand.Parameters.AddWithValue(":slotsize", id.SlotSize);
                dbCommand.Parameters.AddWithValue(":gridsize", id.GridSize);
                dbCommand.Parameters.AddWithValue(":name", id.Name);
                SQLiteDataReader reader = null;
                try
                {
                    reader = dbCommand.ExecuteReader();
                    var result = new List<AluSlotData>();
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            // blocked is stored as an integer that the insert writes as 1 or 0;
                            // any nonzero value reads as true, so 1 gives true and 0 gives false.
                            bool blocked = reader.GetInt32(5) != 0;
                            // Location comes from pointx and pointy, direction from dirx and diry,
                            // each as an (x, y) tuple.
                            AluSlotData item = new AluSlotData(
                                id,
                                reader.GetString(0),
                                (reader.GetDouble(1), reader.GetDouble(2)),
                                (reader.GetDouble(3), reader.GetDouble(4)),
                                blocked);
                            result.Add(item);
                        }
                    }
                    return result;
                }
                catch (SQLiteException ex)
                {
                    string message = connectionBase.CreateRuntimeErrorMessage((SQLiteErrorCode)ex.ErrorCode);
                    throw new AluBeamDbException(message, ex);
                }
                finally
                {
                    reader?.Close();
                }
            }
        }

        /// <summary>
        /// Collects every key/value property row of the beam. The query has no ORDER BY, and if two
        /// rows share a key the indexer assignment keeps whichever is read last instead of throwing
        /// as Add would.
        /// </summary>
        Dictionary<string, string> GetUserProperties(AluBeamId id)
        {
            if (id == null)
                throw new ArgumentNullException(nameof(id));
            using (SQLiteConnection connection = connectionBase.GetConnection())
            {
                const string Command =
@"SELECT key, value
FROM beamproperties NATURAL JOIN beams
WHERE
	manufacturer = :manufacturer AND
	slotsize = :slotsize AND
	gridsize = :gridsize AND
	name = :name;";
                SQLiteCommand dbCommand = connection.CreateCommand();
                dbCommand.CommandText = Command;
                dbCommand.Parameters.AddWithValue(":manufacturer", id.Manufacturer);
                dbCommand.Parameters.AddWithValue(":slotsize", id.SlotSize);
                dbCommand.Parameters.AddWithValue(":gridsize", id.GridSize);
                dbCommand.Parameters.AddWithValue(":name", id.Name);
                SQLiteDataReader reader = null;
                try
                {
                    reader = dbCommand.ExecuteReader();
                    var result = new Dictionary<string, string>();
                    while (reader.Read())
                    {
                        string key = reader.GetString(0);
                        string value = reader.GetString(1);
                        result[key] = value;
                    }
                    return result;
                }
                catch (SQLiteException ex)
                {
                    string message = connectionBase.CreateRuntimeErrorMessage((SQLiteErrorCode)ex.ErrorCode);
                    throw new AluBeamDbException(message, ex);
                }
                finally
                {
                    reader?.Close();
                }
            }
        }

        /// <summary>
        /// Runs all inserts for one beam in a single transaction: if any insert throws, Commit is
        /// skipped and disposing the transaction rolls back the rows already written, so no partial
        /// beam remains in the database.
        /// </summary>
        internal void InsertBeam(AluTemplateData beam, FileInfo templateFile, Guid uid)
        {
            if (beam == null)
                throw new ArgumentNullException(nameof(beam));
            if (templateFile == null)
                throw new ArgumentNullException(nameof(templateFile));
            // GetConnection is called outside the try, so a failure to open the connection is not
            // converted by the catch below.
            using (SQLiteConnection connection = connectionBase.GetConnection())
            {
                try
                {
                    using var transaction = connection.BeginTransaction();
                    InsertBeam(beam, templateFile, connection, uid);
                    transaction.Commit();
                }
                catch (SQLiteException ex)
                {
                    // The private overload already converts its own SQLite errors, so this catch
                    // handles failures from beginning or committing the transaction; read-only
                    // again maps to SecurityException.
                    SQLiteErrorCode error = (SQLiteErrorCode)ex.ErrorCode;
                    if (error == SQLiteErrorCode.ReadOnly)
                        throw new SecurityException("No write access to the beam database.", ex);
                    string message = connectionBase.CreateRuntimeErrorMessage(error);
                    throw new AluBeamDbException(message, ex);
                }
            }
        }

        /// <summary>
        /// Writes the header row, then one row per property, channel and slot, all tagged with the
        /// same uid text; it runs on the caller's connection inside the caller's transaction so the
        /// rows commit or roll back together.
        /// </summary>
        void InsertBeam(AluTemplateData data, FileInfo templateFile, SQLiteConnection connection, Guid uid)
        {
            // VALUES is positional, so the beams columns must be in the order uid, manufacturer,
            // slotsize, gridsize, name, sectionwidth, sectionheight, filename.
            const string InsertHeaderCommand =
@"INSERT INTO beams VALUES (:uid, :manufacturer, :slotsize, :gridsize, :name,
:sectionwidth, :sectionheight, :filename);";


            SQLiteCommand dbCommand = connection.CreateCommand();
            dbCommand.CommandText = InsertHeaderCommand;
            dbCommand.Parameters.AddWithValue(":uid", uid.ToString());
            dbCommand.Parameters.AddWithValue(":manufacturer", data.Id.Manufacturer);
            dbCommand.Parameters.AddWithValue(":slotsize", data.Id.SlotSize);
            dbCommand.Parameters.AddWithValue(":gridsize", data.Id.GridSize);
            dbCommand.Parameters.AddWithValue(":name", data.Id.Name);
            dbCommand.Parameters.AddWithValue(":sectionwidth", data.SectionSize.Item1);
            dbCommand.Parameters.AddWithValue(":sectionheight", data.SectionSize.Item2);
            // Only the file name, such as <uid> plus the template's extension, is stored, not its
            // folder.
            dbCommand.Parameters.AddWithValue(":filename", templateFile.Name);
            try
            {
                dbCommand.ExecuteNonQuery();
            }
            catch (SQLiteException ex)
            {
                SQLiteErrorCode error = (SQLiteErrorCode)ex.ErrorCode;
                // A constraint violation on the header row is reported as ConstraintException with
                // the Errors.BeamUid text; the child-row inserts below report constraint errors as
                // AluBeamDbException instead.
                if (error == SQLiteErrorCode.Constraint)
                    throw new ConstraintException(Errors.BeamUid, ex);
                if (error == SQLiteErrorCode.ReadOnly)
                    throw new SecurityException("No write access to the beam database.", ex);
                string message = connectionBase.CreateRuntimeErrorMessage(error);
                throw new AluBeamDbException(message, ex);
            }

            const string InsertUserPropertyCommand =
@"INSERT INTO beamproperties VALUES (:uid, :key, :value);";

            // Each property gets a freshly created command with its own three parameters rather
            // than rebinding the previous command.
            foreach (var item in data.Properties)
            {
                dbCommand = connection.CreateCommand();
                dbCommand.CommandText = InsertUserPropertyCommand;
                dbCommand.Parameters.AddWithValue(":uid", uid.ToString());
                dbCommand.Parameters.AddWithValue(":key", item.Key);
                dbCommand.Parameters.AddWithValue(":value", item.Value);
                try
                {
                    dbCommand.ExecuteNonQuery();
                }
                catch (SQLiteException ex)
                {
                    SQLiteErrorCode error = (SQLiteErrorCode)ex.ErrorCode;
                    if (error == SQLiteErrorCode.ReadOnly)
                        throw new SecurityException("Write access to the database was denied.", ex);
                    string message = connectionBase.CreateRuntimeErrorMessage(error);
                    throw new AluBeamDbException(message, ex);
                }
            }

            const string InsertChannelCommand =
@"INSERT INTO beamchannels VALUES (:uid, :no, :pointx, :pointy);";

            // The channel index goes into no and the location tuple is split into pointx and
            // pointy, the columns GetChannels reads back in no order.
            foreach (var item in data.ChannelParams)
            {
                dbCommand = connection.CreateCommand();
                dbCommand.CommandText = InsertChannelCommand;
                dbCommand.Parameters.AddWithValue(":uid", uid.ToString());
                dbCommand.Parameters.AddWithValue(":no", item.Index);
                dbCommand.Parameters.AddWithValue(":pointx", item.Location.Item1);
                dbCommand.Parameters.AddWithValue(":pointy", item.Location.Item2);
                try
                {
                    dbCommand.ExecuteNonQuery();
                }
                catch (SQLiteException ex)
                {
                    SQLiteErrorCode error = (SQLiteErrorCode)ex.ErrorCode;
                    if (error == SQLiteErrorCode.ReadOnly)
                        throw new SecurityException("Write access to the database was denied.", ex);
                    string message = connectionBase.CreateRuntimeErrorMessage(error);
                    throw new AluBeamDbException(message, ex);
                }
            }

            const string InsertSlotCommand =
@"INSERT INTO beamslots VALUES (:uid, :no, :pointx, :pointy, :dirx, :diry, :blocked);";

            foreach (var item in data.SlotParams)
            {
                dbCommand = connection.CreateCommand();
                dbCommand.CommandText = InsertSlotCommand;
                dbCommand.Parameters.AddWithValue(":uid", uid.ToString());
                dbCommand.Parameters.AddWithValue(":no", item.Index);
                dbCommand.Parameters.AddWithValue(":pointx", item.Location.Item1);
                dbCommand.Parameters.AddWithValue(":pointy", item.Location.Item2);
                dbCommand.Parameters.AddWithValue(":dirx", item.Direction.Item1);
                dbCommand.Parameters.AddWithValue(":diry", item.Direction.Item2);
                // Written as 1 or 0 because GetSlots reads the column with GetInt32 and treats
                // nonzero as blocked.
                dbCommand.Parameters.AddWithValue(":blocked", item.Blocked ? 1 : 0);
                try
                {
                    dbCommand.ExecuteNonQuery();
                }
                catch (SQLiteException ex)
                {
                    SQLiteErrorCode error = (SQLiteErrorCode)ex.ErrorCode;
                    if (error == SQLiteErrorCode.ReadOnly)
                        throw new SecurityException("Write access to the database was denied.", ex);
                    string message = connectionBase.CreateRuntimeErrorMessage(error);
                    throw new AluBeamDbException(message, ex);
                }
            }
        }

        /// <summary>
        /// Allocates a new GUID, names the target file after it with the source file's extension,
        /// commits the database rows, and only then copies the file, returning the GUID on success.
        /// </summary>
        Guid InsertBeam(AluTemplateData templateData, FileInfo template)
        {
            Guid uid = Guid.NewGuid();

            string beamFolder = Path.Combine(folder, "Beams");
            // CreateDirectory returns without error when Beams already exists, so it runs on every
            // insert.
            Directory.CreateDirectory(beamFolder);

            // GetExtension keeps the leading dot, so Rail.SLDPRT gives <uid>.SLDPRT; a source
            // without an extension yields a bare GUID as file name.
            string extension = Path.GetExtension(template.Name);
            string filename = $"{uid.ToString()}{extension}";
            string targetFile = Path.Combine(beamFolder, filename);

            // The rows are committed before the file exists; if the copy then fails, DeleteBeam
            // removes the header row again.
            InsertBeam(templateData, new FileInfo(targetFile), uid);

            try
            {
                // File.Copy without overwrite throws IOException when the target already exists;
                // that and access-denied errors both undo the header row and report
                // Errors.BeamFileCreationFailure with the original exception inside.
                File.Copy(template.FullName, targetFile);
            }
            catch (IOException ex)
            {
                DeleteBeam(uid);
                throw new AluBeamDbException(Errors.BeamFileCreationFailure, ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                DeleteBeam(uid);
                throw new AluBeamDbException(Errors.BeamFileCreationFailure, ex);
            }

            return uid;
        }

        /// <summary>
        /// Resolves the four-part id to a uid and deletes through the Guid overload; an id with no
        /// row is ignored without error.
        /// </summary>
        public void DeleteTemplate(AluBeamId aluBeamId)
        {
            if (aluBeamId is null)
                throw new ArgumentNullException(nameof(aluBeamId));

            var uid = GetUid(aluBeamId);
            if(uid != null)
                DeleteTemplate(uid.Value);
        }

        /// <summary>
        /// Deletes every file in Beams named after the uid, then the database row. A file that
        /// cannot be deleted aborts with AluBeamDbException and leaves the row in place; when the
        /// Beams folder does not exist, only the row is removed.
        /// </summary>
        public void DeleteTemplate(Guid uid)
        {
            var folder = new DirectoryInfo(Path.Combine(this.folder, "Beams"));
            if (folder.Exists)
            {
                // The mask <uid>.* matches the stored copy whatever extension it kept from its
                // source.
                string mask = $"{uid.ToString()}.*";
                foreach (FileInfo file in folder.GetFiles(mask))
                {
                    try
                    {
                        file.Delete();
                    }
                    catch (IOException ex)
                    {
                        throw new AluBeamDbException(ex);
                    }
                    catch (SecurityException ex)
                    {
                        throw new AluBeamDbException(ex);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        throw new AluBeamDbException(ex);
                    }
                }
            }
            // Runs last, after the files are gone, and throws SecurityException or
            // AluBeamDbException on database failure.
            DeleteBeam(uid);
        }

        public AluBeamId GetAluBeamId(Guid uid)
        {
            // Returns null for an unknown uid, as GetId does.
            return GetId(uid);
        }

        /// <summary>
        /// Starts the selection chain: a manufacturer from here feeds GetSlotSizes, a slot size
        /// feeds GetGridSizes, and a grid size feeds GetNames, each step narrowing beams by one
        /// more id part.
        /// </summary>
        public List<string> GetManufacturers()
        {
            using (SQLiteConnection connection = connectionBase.GetConnection())
            {
                // DISTINCT collapses the many beams of one manufacturer into a single entry.
                const string Command =
@"SELECT DISTINCT manufacturer
FROM beams
ORDER BY manufacturer;";

                SQLiteCommand dbCommand = connection.CreateCommand();
                dbCommand.CommandText = Command;
                SQLiteDataReader reader = null;
                try
                {
                    reader = dbCommand.ExecuteReader();
                    var result = new List<string>();
                    while (reader.Read())
                    {
                        result.Add(reader.GetString(0));
                    }
                    return result;
                }
                catch (SQLiteException ex)
                {
                    string message = connectionBase.CreateRuntimeErrorMessage((SQLiteErrorCode)ex.ErrorCode);
                    throw new AluBeamDbException(message, ex);
                }
                finally
                {
                    reader?.Close();
                }
            }
        }

        /// <summary>
        /// Lists beam names for the first three id parts; each name completes a four-part id usable
        /// with GetTemplateData, GetUid or DeleteTemplate. Null filters are rejected before any
        /// query runs.
        /// </summary>
        public List<string> GetNames(string manufacturer, string slotSize, string gridSize)
        {
            if (manufacturer == null)
                throw new ArgumentNullException(nameof(manufacturer));
            if (slotSize == null)
                throw new ArgumentNullException(nameof(slotSize));
            if (gridSize == null)
                throw new ArgumentNullException(nameof(gridSize));
            using (SQLiteConnection connection = connectionBase.GetConnection())
            {
                const string Command =
@"SELECT name
FROM beams
WHERE
	manufacturer = :manufacturer AND
	slotsize = :slotsize AND
	gridsize = :gridsize
ORDER BY name;";

                SQLiteCommand dbCommand = connection.CreateCommand();
                dbCommand.CommandText = Command;
                dbCommand.Parameters.AddWithValue(":manufacturer", manufacturer);
                dbCommand.Parameters.AddWithValue(":slotsize", slotSize);
                dbCommand.Parameters.AddWithValue(":gridsize", gridSize);
                SQLiteDataReader reader = null;
                try
                {
                    reader = dbCommand.ExecuteReader();
                    var result = new List<string>();
                    while (reader.Read())
                    {
                        result.Add(reader.GetString(0));
                    }
                    return result;
                }
                catch (SQLiteException ex)
                {
                    string message = connectionBase.CreateRuntimeErrorMessage((SQLiteErrorCode)ex.ErrorCode);
                    throw new AluBeamDbException(message, ex);
                }
                finally
                {
                    reader?.Close();
                }
            }
        }

        /// <summary>
        /// Returns each grid size once for the given manufacturer and slot size, ordered by the
        /// database's sort of the gridsize column.
        /// </summary>
        public List<string> GetGridSizes(string manufacturer, string slotSize)
        {
            if (manufacturer == null)
                throw new ArgumentNullException(nameof(manufacturer));
            if (slotSize == null)
                throw new ArgumentNullException(nameof(slotSize));
            using (SQLiteConnection connection = connectionBase.GetConnection())
            {
                const string Command =
@"SELECT DISTINCT gridsize
FROM beams
WHERE
	manufacturer = :manufacturer AND
	slotsize = :slotsize
ORDER BY gridsize;";

                SQLiteCommand dbCommand = connection.CreateCommand();
                dbCommand.CommandText = Command;
                dbCommand.Parameters.AddWithValue(":manufacturer", manufacturer);
                dbCommand.Parameters.AddWithValue(":slotsize", slotSize);
                SQLiteDataReader reader = null;
                try
                {
                    reader = dbCommand.ExecuteReader();
                    var result = new List<string>();
                    while (reader.Read())
                    {
                        result.Add(reader.GetString(0));
                    }
                    return result;
                }
                catch (SQLiteException ex)
                {
                    string message = connectionBase.CreateRuntimeErrorMessage((SQLiteErrorCode)ex.ErrorCode);
                    throw new AluBeamDbException(message, ex);
                }
                finally
                {
                    reader?.Close();
                }
            }
        }

        /// <summary>
        /// Returns each slot size once for the manufacturer; an unknown manufacturer yields an
        /// empty list.
        /// </summary>
        public List<string> GetSlotSizes(string manufacturer)
        {
            if (manufacturer == null)
                throw new ArgumentNullException(nameof(manufacturer));
            using (SQLiteConnection connection = connectionBase.GetConnection())
            {
                const string Command =
@"SELECT DISTINCT slotsize
FROM beams
WHERE manufacturer = :manufacturer
ORDER BY slotsize;";

                SQLiteCommand dbCommand = connection.CreateCommand();
                dbCommand.CommandText = Command;
                dbCommand.Parameters.AddWithValue(":manufacturer", manufacturer);
                SQLiteDataReader reader = null;
                try
                {
                    reader = dbCommand.ExecuteReader();
                    var result = new List<string>();
                    while (reader.Read())
                    {
                        result.Add(reader.GetString(0));
                    }
                    return result;
                }
                catch (SQLiteException ex)
                {
                    string message = connectionBase.CreateRuntimeErrorMessage((SQLiteErrorCode)ex.ErrorCode);
                    throw new AluBeamDbException(message, ex);
                }
                finally
                {
                    reader?.Close();
                }
            }
        }

        /// <summary>
        /// Builds a full template from four separate queries, each on its own connection and
        /// outside any transaction. For an id with no row the section size is (0, 0) and the lists
        /// and dictionary are empty, so a non-null result still comes back.
        /// </summary>
        public AluTemplateData GetTemplateData(AluBeamId aluBeamId)
        {
            if (aluBeamId == null)
                throw new ArgumentNullException(nameof(aluBeamId));
            var sectionSize = GetSectionSize(aluBeamId);
            var channels = GetChannels(aluBeamId);
            var slots = GetSlots(aluBeamId);
            var userProperties = GetUserProperties(aluBeamId);
            if (channels is null || slots is null || userProperties is null)
                return null;
            return new AluTemplateData(aluBeamId, sectionSize, channels, slots, userProperties);
        }

        public AluTemplateData GetTemplateData(Guid uid)
        {
            // An unknown uid gives a null id and therefore a null result; otherwise the four-part
            // overload does the work.
            var id = GetId(uid);
            return id is null ? null : GetTemplateData(id);
        }

        public FileInfo GetTemplatePath(AluBeamId aluBeamId)
        {
            if (aluBeamId is null)
                throw new ArgumentNullException(nameof(aluBeamId));
            // Returns null when the id has no row; otherwise the path comes from the Guid
            // overload.
            var uid = GetUid(aluBeamId);
            return uid is null ? null : GetTemplatePath(uid.Value);
        }

        /// <summary>
        /// Returns the stored file named after the uid with the extension kept by InsertBeam; when
        /// no such file exists, builds the path with the .SLDPRT extension, which may point at a
        /// file that does not exist.
        /// </summary>
        public FileInfo GetTemplatePath(Guid uid)
        {
            var folder = Path.Combine(this.folder, "Beams");
            if (Directory.Exists(folder))
            {
                // If several files share the uid prefix, the first one returned by
                // Directory.GetFiles is used.
                string[] files = Directory.GetFiles(folder, $"{uid.ToString()}.*");
                if (files.Length > 0)
                    return new FileInfo(files[0]);
            }
            var filename = $"{uid.ToString()}.SLDPRT";
            return new FileInfo(Path.Combine(folder, filename));
        }

        /// <summary>
        /// Finds the uid for a four-part id, the reverse of GetId; returns null when no row matches
        /// and uses the first row if several do.
        /// </summary>
        public Guid? GetUid(AluBeamId id)
        {
            if (id == null)
                throw new ArgumentNullException(nameof(id));
            using (SQLiteConnection connection = connectionBase.GetConnection())
            {
                const string Command =
@"SELECT uid
FROM beams
WHERE
	manufacturer = :manufacturer AND
	slotsize = :slotsize AND
	gridsize = :gridsize AND
	name = :name;";

                SQLiteCommand dbCommand = connection.CreateCommand();
                dbCommand.CommandText = Command;
                dbCommand.Parameters.AddWithValue(":manufacturer", id.Manufacturer);
                dbCommand.Parameters.AddWithValue(":slotsize", id.SlotSize);
                dbCommand.Parameters.AddWithValue(":gridsize", id.GridSize);
                dbCommand.Parameters.AddWithValue(":name", id.Name);
                SQLiteDataReader reader = null;
                try
                {
                    reader = dbCommand.ExecuteReader();
                    Guid? result = null;
                    if (reader.Read())
                    {
                        // The stored text was written with Guid.ToString, whose default format the
                        // Guid string constructor accepts.
                        result = new Guid(reader.GetString(0));
                    }
                    return result;
                }
                catch (SQLiteException ex)
                {
                    string message = connectionBase.CreateRuntimeErrorMessage((SQLiteErrorCode)ex.ErrorCode);
                    throw new AluBeamDbException(message, ex);
                }
                finally
                {
                    reader?.Close();
                }
            }
        }

        /// <summary>
        /// Inserts a new AluTemplateData into the database.
        /// </summary>
        /// <param name="data">beam data</param>
        /// <param name="file">beam template file</param>
        /// <returns>GUID of the new template</returns>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="FileNotFoundException"/>
        /// <exception cref="SecurityException"/>
        /// <exception cref="AluBeamDbException"/>
        public Guid InsertTemplate(AluTemplateData data, FileInfo file)
        {
            if (data is null)
                throw new ArgumentNullException(nameof(data));
            if (file is null)
                throw new ArgumentNullException(nameof(file));
            // The source file is checked before any database write, so a missing file throws
            // FileNotFoundException and nothing is inserted.
            if (!file.Exists)
                throw new FileNotFoundException(Errors.BeamTemplateFileNotFound, file.FullName);
            return InsertBeam(data, file);
        }
    }
}
