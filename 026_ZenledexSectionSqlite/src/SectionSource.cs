/*
 * Stores and loads sections (ordered loops of line and arc segments) in an SQLite file, keyed by a
 * Guid. Every public call opens its own connection through OpenConnection, which first brings the
 * schema up to TargetVersion by running numbered SQL scripts from the script directory. A write
 * adds one sections row, then for each segment a sectionsegments row whose generated id keys a row
 * in sectionlines or sectionarcs. A read joins both geometry tables to the segments by section uid
 * and rebuilds the loops by their stored loop and segment indexes. SQLite error codes are turned
 * into SecurityException or SectionDbException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security;
using System.Text;
using Zenledex.SectionSqlite.Resources;
using Zenledex.Core.Numerics;
using Zenledex.Sections;
using Zenledex.Sections.Exceptions;
using Line = Zenledex.Sections.Line;

namespace Zenledex.SectionSqlite
{
    /// <summary>
    /// SQLite-backed implementation of IDatabase; it keeps no open connection between calls, only
    /// the connection string and paths.
    /// </summary>
    public class SectionSource : IDatabase
    {
        /// <summary>
        /// Schema version that InitIfNeeded upgrades to; raising it means adding a matching
        /// SectionsN.sql script, since GetScripts reads one file per missing version.
        /// </summary>
        private const int TargetVersion = 1;

        /// <summary>
        /// Built once in the constructor so that every connection uses the same file and has
        /// foreign keys turned on.
        /// </summary>
        private readonly string connectionString;
        private readonly string scriptDirectory;
        /// <summary>
        /// Kept for the error messages that name the database file.
        /// </summary>
        private readonly string dbFile;

        public SectionSource(string dbFile, string scriptDirectory)
        {
            if (dbFile == null) throw new ArgumentNullException("dbFile");
            if (scriptDirectory == null) throw new ArgumentNullException("scriptDirectory");
            this.dbFile = dbFile;
            this.scriptDirectory = scriptDirectory;

            // Each character that Path.GetInvalidPathChars reports is checked against both paths,
            // so a bad database name is reported before a bad script path only when the two share
            // that character.
            foreach (var invalidChar in Path.GetInvalidPathChars())
            {
                if (dbFile.Contains(invalidChar))
                {
                    throw new ArgumentException(InternalStrings.InvalidDbFilename);
                }
                if (scriptDirectory.Contains(invalidChar))
                {
                    throw new ArgumentException(InternalStrings.InvalidScriptPath);
                }
            }

            // ForeignKeys = true makes each connection enforce the foreign keys the scripts
            // declare; SQLite leaves them off unless a connection asks.
            SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder
                                                        {
                                                            DataSource = dbFile,
                                                            ForeignKeys = true
                                                        };
            connectionString = builder.ToString();
        }

        #region Basic tools

        /// <summary>
        /// Opens a new connection and makes sure its schema is current before returning it; callers
        /// own the connection and dispose it with using.
        /// </summary>
        private SQLiteConnection OpenConnection()
        {
            SQLiteConnection connection = new SQLiteConnection(connectionString);

            try
            {
                connection.Open();
            }
            catch (SQLiteException e)
            {
                SQLiteErrorCode code = (SQLiteErrorCode)e.ErrorCode;
                // A read-only database or file becomes a SecurityException, separate from the
                // other storage errors.
                if (code == SQLiteErrorCode.ReadOnly)
                {
                    throw new SecurityException("No permission to write to the section database.", e);
                }
                string msg = CreateRuntimeErrorMsg(code);
                // Codes that CreateRuntimeErrorMsg does not map return null, so the SQLite
                // exception is wrapped without a custom message.
                if (msg == null)
                {
                    throw new SectionDbException(e);
                }
                throw new SectionDbException(msg, e);
            }

            // Runs on every open, so a fresh or older file is upgraded before any query touches
            // its tables.
            InitIfNeeded(connection);

            return connection;
        }

        /// <summary>
        /// Reads the text of each upgrade script after currentVersion up to TargetVersion, in
        /// ascending order. Example: currentVersion 0 and TargetVersion 1 give Range(1, 1), so only
        /// "Sections1.sql" under scriptDirectory is read as UTF-8.
        /// </summary>
        private string[] GetScripts(int currentVersion)
        {
            try
            {
                // Enumerable.Range throws ArgumentOutOfRangeException for a negative count, which
                // would happen if currentVersion exceeded TargetVersion; that case is reported as
                // a corrupt database below.
                return Enumerable.Range(currentVersion + 1, TargetVersion - currentVersion)
                    .Select(i => "Sections" + i.ToString(CultureInfo.InvariantCulture) + ".sql")
                    .Select(f => Path.Combine(scriptDirectory, f))
                    .Select(f => File.ReadAllText(f, Encoding.UTF8))
                    .ToArray();
            }
            catch (IOException e)
            {
                throw new SectionDbException(InternalStrings.SqliteIoError, e);
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new SectionDbException(
                    string.Format(InternalStrings.SqliteCorrupt, dbFile),
                    e);
            }
            catch (UnauthorizedAccessException e)
            {
                throw new SectionDbException(InternalStrings.SqliteMissingScript, e);
            }
            catch (SecurityException e)
            {
                throw new SectionDbException(InternalStrings.SqliteMissingScript, e);
            }
        }

        /// <summary>
        /// Upgrades the schema from the stored version to TargetVersion; a file without a meta
        /// table or version row counts as version 0.
        /// </summary>
        private void InitIfNeeded(SQLiteConnection connection)
        {
            int? currentVersion = GetVersion(connection);

            int cv = currentVersion.GetValueOrDefault();
            // A database already at or above TargetVersion is left untouched, which also keeps
            // GetScripts from being asked for a negative range.
            if (cv >= TargetVersion)
            {
                return;
            }

            string[] scripts = GetScripts(cv);
            if (scripts.Length == 0)
            {
                return;
            }

            try
            {
                // All scripts run inside one transaction and are committed together, so the
                // upgrade is applied as a whole.
                SQLiteTransaction transaction = connection.BeginTransaction();
                foreach (string script in scripts)
                {
                    // Each script goes through a single command, so one script file may hold
                    // several SQL statements.
                    DbCommand command = connection.CreateCommand();
                    command.CommandText = script;
                    command.ExecuteNonQuery();
                }
                transaction.Commit();
            }
            catch (SQLiteException e)
            {
                SQLiteErrorCode code = (SQLiteErrorCode)e.ErrorCode;
                switch (code)
                {
                    case SQLiteErrorCode.ReadOnly:
                        throw new SecurityException("No permission to write to the section database.", e);
                default:
                        throw new SectionDbException(CreateRuntimeErrorMsg(code), e);
                }
            }
        }

        /// <summary>
        /// Maps the SQLite codes it knows to resource messages, filling in the database path where
        /// the message names the file; any other code returns null.
        /// </summary>
        private string CreateRuntimeErrorMsg(SQLiteErrorCode code)
        {
            switch (code)
            {
                case SQLiteErrorCode.CantOpen:
                    return string.Format(InternalStrings.SqliteCantOpen, dbFile);
                case SQLiteErrorCode.Corrupt:
                    return string.Format(InternalStrings.SqliteCorrupt, dbFile);
                case SQLiteErrorCode.Error:
                    return InternalStrings.SqliteUndefinedError;
                case SQLiteErrorCode.Full:
                    return InternalStrings.SqliteFullDisk;
                case SQLiteErrorCode.IoErr:
                    return InternalStrings.SqliteIoError;
                case SQLiteErrorCode.NoLfs:
                    return InternalStrings.SqliteNoLfs;
                case SQLiteErrorCode.NoMem:
                    return InternalStrings.SqliteNoMemory;
                case SQLiteErrorCode.NotADb:
                    return string.Format(InternalStrings.SqliteNoDbFile, dbFile);
                default:
                    return null;
            }
        }

        #endregion

        #region Version handling

        /// <summary>
        /// Returns the SectionsVersion value stored in the meta table, or null when there is no
        /// meta table or no such key.
        /// </summary>
        private int? GetVersion(SQLiteConnection connection)
        {
            SQLiteCommand command = connection.CreateCommand();
            // Checking sqlite_master first avoids querying a meta table that does not yet exist in
            // a new or empty file.
            command.CommandText =
                @"SELECT name
FROM sqlite_master
WHERE type IN ('table', 'view') AND name = 'meta';";

            try
            {
                SQLiteDataReader dbReader = command.ExecuteReader();
                bool metaExists = dbReader.HasRows;
                // The first reader is closed before the next command runs on the same connection.
                dbReader.Close();

                int? version = null;
                if (metaExists)
                {
                    command = connection.CreateCommand();
                    command.CommandText =
                        @"SELECT value
FROM meta
WHERE key = 'SectionsVersion';";
                    dbReader = command.ExecuteReader();
                    // Only the first matching row is read; its text value must be a plain integer
                    // in invariant culture, such as "1".
                    if (dbReader.Read())
                    {
                        version = int.Parse(dbReader.GetString(0), NumberStyles.Integer, CultureInfo.InvariantCulture);
                    }
                    dbReader.Close();
                }
                return version;
            }
            catch (SQLiteException ex)
            {
                // Any SQLite failure while reading the version is wrapped, with the mapped message
                // or a null one.
                SQLiteErrorCode errorCode = (SQLiteErrorCode)ex.ErrorCode;
                string msg = CreateRuntimeErrorMsg(errorCode);
                throw new SectionDbException(msg, ex);
            }
        }

        #endregion

        #region Basic Sql calls

        /// <summary>
        /// Deletes the sections row for this uid, matching the uid as its Guid.ToString() text, the
        /// same form the insert methods write.
        /// </summary>
        private void RemoveSection(Guid uid, SQLiteConnection connection)
        {
            SQLiteCommand delete = connection.CreateCommand();
            delete.CommandText =
                @"DELETE FROM sections WHERE uid = :uid;";
            delete.Parameters.AddWithValue(":uid", uid.ToString());

            try
            {
                delete.ExecuteNonQuery();
            }
            catch (SQLiteException e)
            {
                SQLiteErrorCode code = (SQLiteErrorCode)e.ErrorCode;
                switch (code)
                {
                    case SQLiteErrorCode.ReadOnly:
                        throw new SecurityException("No permission to write to the section database.", e);
                    default:
                        throw new SectionDbException(CreateRuntimeErrorMsg(code), e);
                }
            }
        }

        /// <summary>
        /// Writes the start and end points of a line into sectionlines, keyed by the id of its
        /// sectionsegments row. The VALUES list relies on the table's column order.
        /// </summary>
        private void InsertLine(long id, Line line, SQLiteConnection connection)
        {

            SQLiteCommand insert = connection.CreateCommand();
            insert.CommandText = @"INSERT INTO sectionlines VALUES (
:id,
:startx, :starty, :startz,
:endx, :endy, :endz);";
            insert.Parameters.AddWithValue(":id", id);
            insert.Parameters.AddWithValue(":startx", line.StartPoint.X);
            insert.Parameters.AddWithValue(":starty", line.StartPoint.Y);
            insert.Parameters.AddWithValue(":startz", line.StartPoint.Z);
            insert.Parameters.AddWithValue(":endx", line.EndPoint.X);
            insert.Parameters.AddWithValue(":endy", line.EndPoint.Y);
            insert.Parameters.AddWithValue(":endz", line.EndPoint.Z);

            try
            {
                insert.ExecuteNonQuery();
            }
            catch (SQLiteException e)
            {
                SQLiteErrorCode code = (SQLiteErrorCode)e.ErrorCode;
                switch (code)
                {
                    case SQLiteErrorCode.ReadOnly:
                        throw new SecurityException("No permission to write to the section database.", e);
                    default:
                        throw new SectionDbException(CreateRuntimeErrorMsg(code), e);
                }
            }
        }

        /// <summary>
        /// Writes an arc's center, direction flag, start, end and axis into sectionarcs under its
        /// segment id; the flag is stored as 1 or 0, and GetSection reads any non-zero value back
        /// as true.
        /// </summary>
        private void InsertArc(long id, Arc arc, SQLiteConnection connection)
        {
            SQLiteCommand insert = connection.CreateCommand();
            insert.CommandText =
                @"INSERT INTO sectionarcs VALUES (
:id,
:centerx, :centery, :centerz,
:negativedirection,
:startx, :starty, :startz,
:endx, :endy, :endz,:axisx, :axisy, :axisz);";
            insert.Parameters.AddWithValue(":id", id);
            insert.Parameters.AddWithValue(":centerx", arc.CenterPoint.X);
            insert.Parameters.AddWithValue(":centery", arc.CenterPoint.Y);
            insert.Parameters.AddWithValue(":centerz", arc.CenterPoint.Z);
            insert.Parameters.AddWithValue(":negativedirection", arc.NegativeDirection ? 1 : 0);
            insert.Parameters.AddWithValue(":startx", arc.StartPoint.X);
            insert.Parameters.AddWithValue(":starty", arc.StartPoint.Y);
            insert.Parameters.AddWithValue(":startz", arc.StartPoint.Z);
            insert.Parameters.AddWithValue(":endx", arc.EndPoint.X);
            insert.Parameters.AddWithValue(":endy", arc.EndPoint.Y);
            insert.Parameters.AddWithValue(":endz", arc.EndPoint.Z);
            insert.Parameters.AddWithValue(":axisx", arc.Axis.X);
            insert.Parameters.AddWithValue(":axisy", arc.Axis.Y);
            insert.Parameters.AddWithValue(":axisz", arc.Axis.Z);

            try
            {
                insert.ExecuteNonQuery();
            }
            catch (SQLiteException e)
            {
                SQLiteErrorCode code = (SQLiteErrorCode)e.ErrorCode;
                switch (code)
                {
                    case SQLiteErrorCode.ReadOnly:
                        throw new SecurityException("No permission to write to the section database.", e);
                    default:
                        throw new SectionDbException(CreateRuntimeErrorMsg(code), e);
                }
            }
        }

        /// <summary>
        /// Adds one sectionsegments row linking a segment to its section, loop and position, and
        /// returns the new row's id for the geometry row.
        /// </summary>
        private long InsertSegment(Guid uid, int loopIndex, int segmentIndex, SQLiteConnection connection)
        {
            SQLiteCommand insert = connection.CreateCommand();
            insert.CommandText =
                @"INSERT INTO sectionsegments VALUES (
NULL,
:sectionuid,
:loopindex,
:segmentindex);";
            insert.Parameters.AddWithValue(":sectionuid", uid.ToString());
            insert.Parameters.AddWithValue(":loopindex", loopIndex);
            insert.Parameters.AddWithValue(":segmentindex", segmentIndex);

            try
            {
                insert.ExecuteNonQuery();
            }
            catch (SQLiteException e)
            {
                SQLiteErrorCode code = (SQLiteErrorCode)e.ErrorCode;
                switch (code)
                {
                    case SQLiteErrorCode.ReadOnly:
                        throw new SecurityException("No permission to write to the section database.", e);
                    default:
                        throw new SectionDbException(CreateRuntimeErrorMsg(code), e);
                }
            }

            // LastInsertRowId belongs to the connection, so it must be read right after this
            // insert and before any other insert on the same connection.
            return connection.LastInsertRowId;
        }

        /// <summary>
        /// Numbers segments from 0 in the order the contour yields them; GetSection rebuilds each
        /// loop in this order.
        /// </summary>
        private void InsertLoop(Guid uid, int loopIndex, Contour loop, SQLiteConnection connection)
        {
            int segIndex = 0;
            foreach (Segment segment in loop.Segments)
            {
                long id = InsertSegment(uid, loopIndex, segIndex, connection);

                // Arc is tested before Line; a segment that is neither still takes a segment index
                // and a sectionsegments row but gets no geometry row.
                Arc arc = segment as Arc;
                if (arc != null)
                {
                    InsertArc(id, arc, connection);
                }
                else
                {
                    Line line = segment as Line;
                    if (line != null)
                    {
                        InsertLine(id, line, connection);
                    }
                }

                segIndex++;
            }
        }

        /// <summary>
        /// Writes the section row first so the segment rows can refer to its uid, then each contour
        /// as a loop numbered from 0.
        /// </summary>
        private void InsertSection(Guid uid, Section section, SQLiteConnection connection)
        {
            SQLiteCommand insert = connection.CreateCommand();
            insert.CommandText =
                @"INSERT INTO sections VALUES (:uid);";
            insert.Parameters.AddWithValue(":uid", uid.ToString());
            try
            {
                insert.ExecuteNonQuery();
            }
            catch (SQLiteException e)
            {
                SQLiteErrorCode code = (SQLiteErrorCode)e.ErrorCode;
                switch (code)
                {
                    // A constraint failure on this insert is reported as a ConstraintException
                    // with the uid-exists message, so inserting a uid twice fails here.
                    case SQLiteErrorCode.Constraint:
                        throw new ConstraintException(InternalStrings.UidExists);
                    case SQLiteErrorCode.ReadOnly:
                        throw new SecurityException("No permission to write to the section database", e);
                    default:
                        throw new SectionDbException(CreateRuntimeErrorMsg(code), e);
                }
            }

            int loopIndex = 0;
            foreach (Contour loop in section.Contours)
            {
                InsertLoop(uid, loopIndex, loop, connection);
                loopIndex++;
            }
        }

        /// <summary>
        /// Public insert; opening the connection also brings the schema up to date, and all rows
        /// for the section are written under one transaction that is committed only after every row
        /// has been inserted.
        /// </summary>
        public void InsertSection(Guid uid, Section section)
        {
            if (section == null) throw new ArgumentNullException("section");
            using (SQLiteConnection connection = OpenConnection())
            {
                try
                {
                    SQLiteTransaction transaction = connection.BeginTransaction();
                    InsertSection(uid, section, connection);
                    transaction.Commit();
                }
                catch (SQLiteException e)
                {
                    SQLiteErrorCode code = (SQLiteErrorCode)e.ErrorCode;
                    switch (code)
                    {
                        case SQLiteErrorCode.ReadOnly:
                            throw new SecurityException("No permission to write to the section database.", e);
                        default:
                            throw new SectionDbException(CreateRuntimeErrorMsg(code), e);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds a section from its stored segments, or returns null when the uid has no
        /// segments. Lines and arcs are read by two separate queries into a map from loop index to
        /// a map from segment index to segment.
        /// </summary>
        public Section GetSection(Guid uid)
        {
            Dictionary<int, Dictionary<int, Segment>> rawLoops = new Dictionary<int, Dictionary<int, Segment>>();

            using (SQLiteConnection connection = OpenConnection())
            {
                SQLiteCommand query = connection.CreateCommand();
                query.CommandText =
                    @"SELECT loopindex, segmentindex, startx, starty, startz, endx, endy, endz
FROM sectionlines NATURAL JOIN sectionsegments
WHERE sectionuid = :sectionuid;";
                query.Parameters.AddWithValue(":sectionuid", uid.ToString());
                SQLiteDataReader dbReader = null;
                try
                {
                    dbReader = query.ExecuteReader();
                    while (dbReader.Read())
                    {
                        var li = dbReader.GetInt32(0);
                        if (!rawLoops.ContainsKey(li))
                        {
                            rawLoops[li] = new Dictionary<int, Segment>();
                        }
                        var si = dbReader.GetInt32(1);
                        // A repeated loop and segment index pair keeps the last segment read;
                        // because arcs are read after lines, an arc replaces a line at the same
                        // index.
                        rawLoops[li][si] = new Line(
                            new Point(dbReader.GetDouble(2), dbReader.GetDouble(3), dbReader.GetDouble(4)),
                            new Point(dbReader.GetDouble(5), dbReader.GetDouble(6), dbReader.GetDouble(7)));
                    }
                }
                catch (SQLiteException e)
                {
                    throw new SectionDbException(CreateRuntimeErrorMsg((SQLiteErrorCode)e.ErrorCode), e);
                }
                catch (ArgumentException e)
                {
                    // An ArgumentException here is reported as invalid section data.
                    throw new SectionDbException(InternalStrings.InvalidSectionData, e);
                }
                finally
                {
                    if (dbReader != null)
                    {
                        dbReader.Close();
                    }
                }

                SQLiteCommand query2 = connection.CreateCommand();
                query2.CommandText =
                    @"SELECT loopindex, segmentindex,
centerx, centery, centerz,
negativedirection,
startx, starty, startz,
endx, endy, endz,
axisx, axisy, axisz
FROM sectionarcs NATURAL JOIN sectionsegments
WHERE sectionuid = :sectionuid;";
                query2.Parameters.AddWithValue(":sectionuid", uid.ToString());
                // The reader variable is reset so the finally block below never closes the line
                // reader a second time.
                dbReader = null;

                try
                {
                    dbReader = query2.ExecuteReader();

                    while (dbReader.Read())
                    {
                        var li = dbReader.GetInt32(0);
                        if (!rawLoops.ContainsKey(li))
                        {
                            rawLoops[li] = new Dictionary<int, Segment>();
                        }
                        var si = dbReader.GetInt32(1);
                        // The column order differs from the argument order: the direction flag
                        // sits in column 5 but is the last argument, after center (2–4), start
                        // (6–8), end (9–11) and axis (12–14).
                        rawLoops[li][si] = new Arc(
                            new Point(dbReader.GetDouble(2), dbReader.GetDouble(3), dbReader.GetDouble(4)),
                            new Point(dbReader.GetDouble(6), dbReader.GetDouble(7), dbReader.GetDouble(8)),
                            new Point(dbReader.GetDouble(9), dbReader.GetDouble(10), dbReader.GetDouble(11)),
                            new Vector(dbReader.GetDouble(12), dbReader.GetDouble(13), dbReader.GetDouble(14)),
                            dbReader.GetInt32(5) != 0);
                    }
                }
                catch (SQLiteException e)
                {
                    throw new SectionDbException(
                        CreateRuntimeErrorMsg((SQLiteErrorCode)e.ErrorCode),
                        e);
                }
                catch (ArgumentException e)
                {
                    throw new SectionDbException(InternalStrings.InvalidSectionData, e);
                }
                finally
                {
                    if (dbReader != null)
                    {
                        dbReader.Close();
                    }
                }

                try
                {
                    // Loops are ordered by their stored loop index and each loop's segments by
                    // segment index, so gaps in the numbering are closed up rather than kept.
                    Contour[] loops =
                        rawLoops
                            .OrderBy(l => l.Key)
                            .Select(l => Sort(l.Value))
                            .Select(l => new Contour(l))
                            .ToArray();
                    // No rows in either table yields null instead of an empty Section.
                    return loops.Length == 0 ? null : new Section(loops);
                }
                catch (ArgumentException e)
                {
                    throw new SectionDbException(InternalStrings.InvalidSectionData, e);
                }
            }
        }

        /// <summary>
        /// Turns one loop's index-to-segment map into an array in ascending index order. Example:
        /// keys {2: a, 0: b, 1: c} give [b, c, a].
        /// </summary>
        internal static Segment[] Sort(Dictionary<int, Segment> rawLoop)
        {
            return rawLoop
                .OrderBy(s => s.Key)
                .Select(s => s.Value)
                .ToArray();
        }

        /// <summary>
        /// Opens a connection, which may upgrade the schema first, and deletes the section row; no
        /// transaction is started for this single statement.
        /// </summary>
        public void DeleteSection(Guid uid)
        {
            using (SQLiteConnection connection = OpenConnection())
            {
                RemoveSection(uid, connection);
            }
        }

        #endregion
    }
}
