/*
 * Keeps a SQLite cache of standard parts and answers lookups against it, with one domain each for
 * steps, screws, nuts and washers. The constructor creates the cache file and runs the bundled SQL
 * script. After that, parsers fill a domain through ClearDatabase and InsertParts, and callers
 * read parts back by a part id. A part id is a dictionary of column name to value, and SanitizeId
 * trims it to the domain's columns. Every method opens its own short-lived connection, writing
 * through the read-write string and reading through the read-only one, so no handle stays open
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using System.Text;

namespace Zenledex.Database.StdParts
{
    /// <summary>
    /// Queries name the tables parts, textDims and realDims, plus one table per domain named after
    /// the lower-cased enum value; all of these come from the constructor's script.
    /// </summary>
    public class StdPartDb
    {
        /// <summary>
        /// Read-write connection string with foreign key enforcement switched on; the constructor,
        /// the inserts and ClearDatabase use it.
        /// </summary>
        private readonly string connectionString;
        /// <summary>
        /// Same data source opened read-only; every query method uses it, so a lookup cannot change
        /// the cache.
        /// </summary>
        private readonly string connectionStringRo;

        /// <summary>
        /// Column list of each domain's table, and its order matters. The private InsertPart writes
        /// values by position in this order, followed by the row id, so the domain table must have
        /// these columns in this order and then the uid. SanitizeId returns keys in this order, and
        /// the lookups compare an id's count against this list's length to decide whether the id is
        /// complete.
        /// </summary>
        internal static IReadOnlyDictionary<StdPartDomain, IReadOnlyList<string>> Domains = new Dictionary<StdPartDomain, IReadOnlyList<string>>
        {
            [StdPartDomain.Steps] = new List<string>
            {
                "region", "standard", "series", "size"
            },

            [StdPartDomain.Screws] = new List<string>
            {
                "region", "standard", "thread", "length", "material", "surface", "tip"
            },

            [StdPartDomain.Nuts] = new List<string>
            {
                "region", "standard", "thread", "material", "surface"
            },

            [StdPartDomain.Washers] = new List<string>
            {
                "region", "standard", "screwdiameter", "material", "surface"
            }
        };

        /// <summary>
        /// Both paths are required. The cache folder is created if missing, and stdparts.db inside
        /// it is opened. The script runs on every construction, against whatever the file already
        /// holds.
        /// </summary>
        public StdPartDb(string cachePath, string dataPath)
        {
            if (cachePath is null) { throw new ArgumentNullException(nameof(cachePath)); }
            if (dataPath is null) { throw new ArgumentNullException(nameof(dataPath)); }

            Directory.CreateDirectory(cachePath);
            var dbPath = Path.Combine(cachePath, "stdparts.db");
            connectionString = $"Data Source={dbPath};Foreign Keys=True;";
            // Appending works because the base string already ends in a semicolon, which gives
            // "...;Foreign Keys=True;Read Only=True;".
            connectionStringRo = connectionString + "Read Only=True;";

            // The whole file becomes one command text, so it may hold several statements; a
            // missing file throws before any connection is opened.
            var sql = File.ReadAllText(Path.Combine(dataPath, "database", "stdparts-20191007.sql"));
            using (var dbCon = new SQLiteConnection(connectionString))
            {
                dbCon.Open();

                // The script runs inside one transaction, and the commit happens only after
                // ExecuteNonQuery returns; if the script throws, the commit is skipped.
                var trn = dbCon.BeginTransaction();
                var cmd = dbCon.CreateCommand();
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
                trn.Commit();
            }
        }

        /// <summary>
        /// Keeps only the keys listed for the domain, in that list's order, and drops every other
        /// entry. Missing columns are simply absent, so callers compare Count with the list length
        /// to tell a full id from a partial one. For example, a Nuts id holding region, standard
        /// and color yields two entries.
        /// </summary>
        internal static Dictionary<string, string> SanitizeId(StdPartDomain domain, IDictionary<string, string> id)
        {
            var result = new Dictionary<string, string>();
            foreach (var key in Domains[domain])
            {
                if (id.ContainsKey(key)) { result[key] = id[key]; }
            }

            return result;
        }

        /// <summary>
        /// Finds the template path of one fully specified part. Every column of the domain must be
        /// present, and extra keys in id are ignored. Returns null when no part matches, and the
        /// first row's path when several do.
        /// </summary>
        internal string GetTemplatePath(StdPartDomain domain, IDictionary<string, string> id)
        {
            if (!Enum.IsDefined(typeof(StdPartDomain), domain)) { throw new ArgumentOutOfRangeException(nameof(domain)); }
            if (id is null) { throw new ArgumentNullException(nameof(id)); }

            var sId = SanitizeId(domain, id);
            if (sId.Count != Domains[domain].Count) { throw new ArgumentException("The part id is not fully defined."); }

            string path = null;
            using (var dbCon = new SQLiteConnection(connectionStringRo))
            {
                dbCon.Open();

                var cmd = dbCon.CreateCommand();

                // The lower-cased domain name is the table name, and NATURAL JOIN links that table
                // to parts through their shared column names. Values go in as named parameters,
                // while column names come only from the Domains list through SanitizeId.
                var sb = new StringBuilder($"SELECT path FROM parts NATURAL JOIN {domain.ToString().ToLowerInvariant()} WHERE ");
                foreach (var kvPair in sId)
                {
                    sb.Append($"{kvPair.Key} = :{kvPair.Key} AND ");
                    cmd.Parameters.AddWithValue(kvPair.Key, kvPair.Value);
                }
                // Strips the trailing " AND " (five characters). A full Steps id then gives "...
                // WHERE region = :region AND standard = :standard AND series = :series AND size =
                // :size;".
                sb.Remove(sb.Length - 5, 5);
                sb.Append(';');
                cmd.CommandText = sb.ToString();

                // Only the first row is read; HasRows guards the Read and GetString calls against
                // an empty result.
                var reader = cmd.ExecuteReader();
                if (reader.HasRows)
                {
                    reader.Read();
                    path = reader.GetString(0);
                }
                reader.Close();
            }

            return path;
        }

        /// <summary>
        /// Returns the text dimensions of one fully specified part as key to value. It returns null
        /// rather than an empty dictionary when nothing matches. The id rules and the way the
        /// clause is built are the same as in GetTemplatePath, but the join is against textDims.
        /// </summary>
        internal Dictionary<string, string> GetTextDims(StdPartDomain domain, IDictionary<string, string> id)
        {
            if (!Enum.IsDefined(typeof(StdPartDomain), domain)) { throw new ArgumentOutOfRangeException(nameof(domain)); }
            if (id is null) { throw new ArgumentNullException(nameof(id)); }

            var sId = SanitizeId(domain, id);
            if (sId.Count != Domains[domain].Count) { throw new ArgumentException("The part id is not fully defined."); }

            Dictionary<string, string> dims = null;
            using (var dbCon = new SQLiteConnection(connectionStringRo))
            {
                dbCon.Open();

                var cmd = dbCon.CreateCommand();

                var sb = new StringBuilder($"SELECT key, value FROM textDims NATURAL JOIN {domain.ToString().ToLowerInvariant()} WHERE ");
                foreach (var kvPair in sId)
                {
                    sb.Append($"{kvPair.Key} = :{kvPair.Key} AND ");
                    cmd.Parameters.AddWithValue(kvPair.Key, kvPair.Value);
                }
                sb.Remove(sb.Length - 5, 5);
                sb.Append(';');
                cmd.CommandText = sb.ToString();

                var reader = cmd.ExecuteReader();
                if (reader.HasRows)
                {
                    dims = new Dictionary<string, string>();
                    while (reader.Read())
                    {
                        // A key that repeats across rows keeps the value of the last row read.
                        dims[reader.GetString(0)] = reader.GetString(1);
                    }
                }
                reader.Close();
            }

            return dims;
        }

        /// <summary>
        /// Numeric counterpart of GetTextDims that reads realDims. Values come through GetDouble,
        /// and the result is null when nothing matches.
        /// </summary>
        internal Dictionary<string, double> GetRealDims(StdPartDomain domain, IDictionary<string, string> id)
        {
            if (!Enum.IsDefined(typeof(StdPartDomain), domain)) { throw new ArgumentOutOfRangeException(nameof(domain)); }
            if (id is null) { throw new ArgumentNullException(nameof(id)); }

            var sId = SanitizeId(domain, id);
            if (sId.Count != Domains[domain].Count) { throw new ArgumentException("The part id is not fully defined."); }

            Dictionary<string, double> dims = null;
            using (var dbCon = new SQLiteConnection(connectionStringRo))
            {
                dbCon.Open();

                var cmd = dbCon.CreateCommand();

                var sb = new StringBuilder($"SELECT key, value FROM realDims NATURAL JOIN {domain.ToString().ToLowerInvariant()} WHERE ");
                foreach (var kvPair in sId)
                {
                    sb.Append($"{kvPair.Key} = :{kvPair.Key} AND ");
                    cmd.Parameters.AddWithValue(kvPair.Key, kvPair.Value);
                }
                sb.Remove(sb.Length - 5, 5);
                sb.Append(';');
                cmd.CommandText = sb.ToString();

                var reader = cmd.ExecuteReader();
                if (reader.HasRows)
                {
                    dims = new Dictionary<string, double>();
                    while (reader.Read())
                    {
                        dims[reader.GetString(0)] = reader.GetDouble(1);
                    }
                }
                reader.Close();
            }

            return dims;
        }

        /// <summary>
        /// Lists the distinct values that one column takes among the parts matching a partial id.
        /// resultKey must be one of the domain's columns and must not also be part of the id. An
        /// empty id returns every value in the domain, and no match returns an empty list.
        /// </summary>
        internal List<string> QueryDomain(StdPartDomain domain, IDictionary<string, string> id, string resultKey)
        {
            if (!Enum.IsDefined(typeof(StdPartDomain), domain)) { throw new ArgumentOutOfRangeException(nameof(domain)); }
            if (id is null) { throw new ArgumentNullException(nameof(id)); }
            if (resultKey is null) { throw new ArgumentNullException(nameof(resultKey)); }

            if (!Domains[domain].Contains(resultKey)) { throw new ArgumentOutOfRangeException(nameof(resultKey)); }
            var sId = SanitizeId(domain, id);
            if (sId.ContainsKey(resultKey)) { throw new ArgumentException("The result key can't be used as part of the id."); }

            var results = new List<string>();
            using (var dbCon = new SQLiteConnection(connectionStringRo))
            {
                dbCon.Open();

                var cmd = dbCon.CreateCommand();
                // resultKey is interpolated as a column name; the Domains check above limits it to
                // the domain's known columns.
                var sb = new StringBuilder($"SELECT DISTINCT {resultKey} FROM parts NATURAL JOIN {domain.ToString().ToLowerInvariant()} ");
                if (sId.Count != 0)
                {
                    sb.Append("WHERE ");
                    foreach (var kvPair in sId)
                    {
                        sb.Append($"{kvPair.Key} = :{kvPair.Key} AND ");
                        cmd.Parameters.AddWithValue(kvPair.Key, kvPair.Value);
                    }
                    // Removes only "AND " (four characters) and keeps the space before it, so
                    // ORDER BY follows after a single space. Without a WHERE clause, the SELECT
                    // text already ends in a space.
                    sb.Remove(sb.Length - 4, 4);
                }
                // Output follows partIndex, the ordering column of parts; the parsers pass a
                // running row counter as the index, so values come out in the order the rows were
                // read.
                sb.Append("ORDER BY partIndex;");
                cmd.CommandText = sb.ToString();

                var reader = cmd.ExecuteReader();
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        results.Add(reader.GetString(0));
                    }
                }
                reader.Close();
            }

            return results;
        }

        /// <summary>
        /// Inserts a single part in its own transaction; index is written to the fourth column of
        /// parts.
        /// </summary>
        internal void InsertPart(StdPartData part, int index)
        {
            if (part is null) { throw new ArgumentNullException(nameof(part)); }

            using (var dbCon = new SQLiteConnection(connectionString))
            {
                dbCon.Open();

                var trn = dbCon.BeginTransaction();
                InsertPart(part, index, dbCon);
                trn.Commit();
            }
        }

        /// <summary>
        /// Inserts every part in one transaction, so nothing is committed until all parts are
        /// written; an exception from any part leaves the transaction uncommitted.
        /// </summary>
        internal void InsertParts(IEnumerable<(StdPartData part, int index)> parts)
        {
            if (parts is null) { throw new ArgumentNullException(nameof(parts)); }

            using (var dbCon = new SQLiteConnection(connectionString))
            {
                dbCon.Open();

                var trn = dbCon.BeginTransaction();

                foreach (var (part, index) in parts)
                {
                    // A null entry is skipped rather than rejected, so its index is simply left
                    // unused.
                    if (part is null)
                    {
                        continue;
                    }

                    InsertPart(part, index, dbCon);
                }

                trn.Commit();
            }
        }

        /// <summary>
        /// Deletes the domain's rows from parts by matching the lower-cased enum name that
        /// InsertPart stores. No explicit transaction is used here. Rows in the domain table,
        /// textDims and realDims change only as far as the schema's foreign keys decide, and
        /// foreign keys are enabled on this connection.
        /// </summary>
        internal void ClearDatabase(StdPartDomain domain)
        {
            if (!Enum.IsDefined(typeof(StdPartDomain), domain)) { throw new ArgumentOutOfRangeException(nameof(domain)); }

            using (var dbCon = new SQLiteConnection(connectionString))
            {
                dbCon.Open();

                var cmd = dbCon.CreateCommand();
                cmd.CommandText = $"DELETE FROM parts WHERE domain = '{domain.ToString().ToLowerInvariant()}';";
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Writes one part on the caller's connection and inside the caller's transaction. It
        /// writes the parts row first, then the domain row, then one row per text and per real
        /// dimension, all keyed by the same row id.
        /// </summary>
        private void InsertPart(StdPartData part, int index, SQLiteConnection conn)
        {
            var cmd0 = conn.CreateCommand();
            // NULL in the first column lets SQLite assign the row id, which LastInsertRowId then
            // returns.
            cmd0.CommandText = "INSERT INTO parts VALUES (NULL, :path, :domain, :index);";
            cmd0.Parameters.AddWithValue("path", part.Path);
            cmd0.Parameters.AddWithValue("domain", part.Domain.ToString().ToLowerInvariant());
            cmd0.Parameters.AddWithValue("index", index);
            cmd0.ExecuteNonQuery();
            // Read immediately, before any further insert on this connection replaces the value.
            long id = conn.LastInsertRowId;

            var cmd1 = conn.CreateCommand();
            // Builds for example "INSERT INTO nuts VALUES (:region, :standard, :thread, :material,
            // :surface, :uid);". A part whose Id lacks one of the domain's keys throws
            // KeyNotFoundException.
            var sb = new StringBuilder($"INSERT INTO {part.Domain.ToString().ToLowerInvariant()} VALUES (");
            foreach (var partEntry in Domains[part.Domain])
            {
                sb.Append($":{partEntry}, ");
                cmd1.Parameters.AddWithValue(partEntry, part.Id[partEntry]);
            }
            sb.Append(":uid);");
            cmd1.Parameters.AddWithValue("uid", id);
            cmd1.CommandText = sb.ToString();
            cmd1.ExecuteNonQuery();

            // Each dimension gets its own command; an empty TextDims or RealDims writes nothing.
            foreach (var kvPair in part.TextDims)
            {
                var cmd2 = conn.CreateCommand();
                cmd2.CommandText = "INSERT INTO textDims VALUES (:uid, :key, :value);";
                cmd2.Parameters.AddWithValue("uid", id);
                cmd2.Parameters.AddWithValue("key", kvPair.Key);
                cmd2.Parameters.AddWithValue("value", kvPair.Value);
                cmd2.ExecuteNonQuery();
            }

            foreach (var kvPair in part.RealDims)
            {
                var cmd3 = conn.CreateCommand();
                cmd3.CommandText = "INSERT INTO realDims VALUES (:uid, :key, :value);";
                cmd3.Parameters.AddWithValue("uid", id);
                cmd3.Parameters.AddWithValue("key", kvPair.Key);
                cmd3.Parameters.AddWithValue("value", kvPair.Value);
                cmd3.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Counts the rows of the domain table and returns true only when the count is above zero.
        /// </summary>
        public bool CheckForContent(StdPartDomain domain)
        {
            if (!Enum.IsDefined(typeof(StdPartDomain), domain)) { throw new ArgumentOutOfRangeException(nameof(domain)); }

            bool content = false;
            using (var dbCon = new SQLiteConnection(connectionStringRo))
            {
                dbCon.Open();

                var cmd = dbCon.CreateCommand();
                cmd.CommandText = $"SELECT COUNT (*) FROM {domain.ToString().ToLowerInvariant()};";
                var reader = cmd.ExecuteReader();
                if (reader.HasRows)
                {
                    reader.Read();
                    if (reader.GetInt32(0) > 0)
                    {
                        content = true;
                    }
                }
                reader.Close();
            }

            return content;
        }

        /// <summary>
        /// Returns the id of every part in the domain that has a text dimension with exactly this
        /// key and value, each id as a dictionary over the domain's columns. No match gives an
        /// empty list.
        /// </summary>
        internal List<Dictionary<string, string>> GetFilteredParts(StdPartDomain domain, string key, string value)
        {
            if (!Enum.IsDefined(typeof(StdPartDomain), domain)) { throw new ArgumentOutOfRangeException(nameof(domain)); }
            if (key is null) { throw new ArgumentNullException(nameof(key)); }
            if (value is null) { throw new ArgumentNullException(nameof(value)); }

            List<Dictionary<string, string>> results = new List<Dictionary<string, string>>();
            using (var dbCon = new SQLiteConnection(connectionStringRo))
            {
                dbCon.Open();

                var cmd = dbCon.CreateCommand();
                cmd.CommandText = $"SELECT * FROM {domain.ToString().ToLowerInvariant()} NATURAL JOIN textDims WHERE key = :key AND value = :value;";
                cmd.Parameters.AddWithValue("key", key);
                cmd.Parameters.AddWithValue("value", value);
                var reader = cmd.ExecuteReader();
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        var dict = new Dictionary<string, string>();
                        // Columns are found by name with GetOrdinal, so the column order of SELECT
                        // * does not matter, but every Domains column must come back from the
                        // join.
                        foreach (var item in Domains[domain])
                        {
                            var ordinal = reader.GetOrdinal(item);
                            dict[item] = reader.GetString(ordinal);
                        }
                        results.Add(dict);
                    }
                }
                reader.Close();
            }

            return results;
        }

        /// <summary>
        /// Lists every distinct template path across all domains; an empty cache gives an empty
        /// list.
        /// </summary>
        public List<string> GetAllTemplatePaths()
        {
            List<string> results = new List<string>();
            using (var dbCon = new SQLiteConnection(connectionStringRo))
            {
                dbCon.Open();

                var cmd = dbCon.CreateCommand();
                cmd.CommandText = "SELECT DISTINCT path FROM parts;";
                var reader = cmd.ExecuteReader();
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        results.Add(reader.GetString(0));
                    }
                }
                reader.Close();
            }

            return results;
        }
    }
}
