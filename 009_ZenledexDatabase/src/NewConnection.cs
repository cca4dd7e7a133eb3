/*
 * Keeps a local SQLite cache file under a caller-given folder: named settings, per-control
 * selections, custom railing records, and "dimension tables", which are tables of named entries
 * whose numeric and text values are keyed by dimension name. The constructor must run first
 * because it creates every table, one extra table per domain in StaticData.TableDomains, and then
 * imports an older cache file if one is still present. Each public method opens its own
 * connection, runs its statements and closes it, so no connection or transaction is shared between
 * calls. The private helpers wrap connection, transaction and command failures and turn known
 * SQLite error codes into DatabaseException messages. Table rows live in dimTables, with one
 * domain table holding each table's identifier values and realDims, textDims and staticDims
 * holding its entries; deletes cascade from dimTables.
 */
using Zenledex.Core.Common;
using Zenledex.Core.Common.Steel;
using Zenledex.Types;
using Zenledex.Types.Exceptions;
using System;
using System.IO;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace Zenledex.Database
{
	/// <summary>
	/// Holds no open connection between calls; its only state is the file location and connection
	/// string fixed in the constructor.
	/// </summary>
	public class NewConnection
	{
		/// <summary>
		/// These names are used as SQLite parameter names in the PMP methods and as the parameter
		/// names reported by their ArgumentNullExceptions.
		/// </summary>
		private const string PmpStr = "pmp";
		private const string ControlStr = "control";
		private const string PreconditionStr = "precondition";
		private const string SelectionStr = "selection";
		private const string DateStr = "date";

		/// <summary>
		/// Full path of the cache database file, also quoted in the CreateErrorMessage texts that
		/// name the file.
		/// </summary>
		private readonly string dbFile;
		/// <summary>
		/// Shared by every method; it turns foreign key enforcement on, which the ON DELETE CASCADE
		/// clauses in the schema need before they remove any rows.
		/// </summary>
		private readonly string connectionString;
		/// <summary>
		/// Root folder for the database file, the templates folder and the CustomRailings files
		/// resolved by GetCustomRailingMainFile.
		/// </summary>
		public readonly string CachePath;

		
		/// <summary>
		/// Text dimension keys for endplate entries; QueryEndplates also uses them as parameter
		/// names and the migration uses them as the keys it writes.
		/// </summary>
		private const string ProfileRegionStr = "profileregion";
		private const string ProfileTypeStr = "profiletype";
		private const string ProfileSeriesStr = "profileseries";
		private const string ProfileStr = "profile";

		/// <summary>
		/// Throws ArgumentNullException on a null folder, then creates the templates subfolder,
		/// creates any missing schema objects in one transaction, and finally runs the one-time
		/// import when the older cache file is found. Every statement uses IF NOT EXISTS, so
		/// building a second instance on the same folder leaves existing data as it is.
		/// </summary>
		public NewConnection(string cachePath)
		{
			this.CachePath = cachePath ?? throw new ArgumentNullException(nameof(cachePath));
			// Directory.CreateDirectory also creates CachePath itself when it is missing, so the
			// database file created below has a folder to live in.
			Directory.CreateDirectory(Path.Combine(this.CachePath, "templates20181120"));

			this.dbFile = Path.Combine(this.CachePath, "cache20181120.db");
			// The "Foreign Keys=True" option makes the cascade clauses below work; without it,
			// removing a dimTables row would leave orphaned entry rows behind.
			this.connectionString = $"Data Source={this.dbFile};Foreign Keys=True;";
		
			using (var dbConnection = GetConnection(connectionString))
			{
				// All schema statements share this transaction, and ExecuteNonQuery rolls it back
				// on the first failure, so a half-built schema is never committed.
				var transaction = GetTransaction(dbConnection);
				var mainCommand = new SQLiteCommand(dbConnection);

				mainCommand.CommandText = "CREATE TABLE IF NOT EXISTS settings (key TEXT NOT NULL PRIMARY KEY, value TEXT);";
				ExecuteNonQuery(mainCommand, transaction);

				// precondition takes part in the primary key; InsertPMPSelection and
				// GetPMPSelection replace null with "ALL" so that equality lookups can match it.
				mainCommand.CommandText = "CREATE TABLE IF NOT EXISTS pmpSelections (pmp TEXT NOT NULL, control TEXT NOT NULL, precondition TEXT, selection TEXT NOT NULL, PRIMARY KEY (pmp, control, precondition));";
				ExecuteNonQuery(mainCommand, transaction);

				// Dimension tables
				mainCommand.CommandText = "CREATE TABLE IF NOT EXISTS dimTables (tableId TEXT NOT NULL PRIMARY KEY, tableDomain TEXT NOT NULL, tableDate INTEGER NOT NULL, tableVisible INTEGER NOT NULL);";
				ExecuteNonQuery(mainCommand, transaction);

				// realDims, textDims and staticDims all reference dimTables by tableId. Per table
				// entry, the first two hold one value per dimKey, real or text, while staticDims
				// holds the entry's sort position and visibility flag.
				mainCommand.CommandText = "CREATE TABLE IF NOT EXISTS realDims (tableId TEXT NOT NULL REFERENCES dimTables ON UPDATE CASCADE ON DELETE CASCADE, tableEntry TEXT NOT NULL, dimKey TEXT NOT NULL, dimValue REAL NOT NULL, UNIQUE (tableId, tableEntry, dimKey));";
				ExecuteNonQuery(mainCommand, transaction);

				mainCommand.CommandText = "CREATE INDEX IF NOT EXISTS realDimEntries ON realDims (tableId, tableEntry);";
				ExecuteNonQuery(mainCommand, transaction);

				mainCommand.CommandText = "CREATE TABLE IF NOT EXISTS textDims (tableId TEXT NOT NULL REFERENCES dimTables ON UPDATE CASCADE ON DELETE CASCADE, tableEntry TEXT NOT NULL, dimKey TEXT NOT NULL, dimValue TEXT NOT NULL, UNIQUE (tableId, tableEntry, dimKey));";
				ExecuteNonQuery(mainCommand, transaction);

				mainCommand.CommandText = "CREATE INDEX IF NOT EXISTS textDimEntries ON textDims (tableId, tableEntry);";
				ExecuteNonQuery(mainCommand, transaction);

				mainCommand.CommandText = "CREATE TABLE IF NOT EXISTS staticDims (tableId TEXT NOT NULL REFERENCES dimTables ON UPDATE CASCADE ON DELETE CASCADE, tableEntry TEXT NOT NULL, entryOrder INTEGER NOT NULL, entryVisible INTEGER NOT NULL, UNIQUE (tableId, tableEntry));";
				ExecuteNonQuery(mainCommand, transaction);

				mainCommand.CommandText = "CREATE INDEX IF NOT EXISTS staticDimEntries ON staticDims (tableId, tableEntry);";
				ExecuteNonQuery(mainCommand, transaction);

				// Sync table
				mainCommand.CommandText = "CREATE TABLE IF NOT EXISTS syncCache (tableId TEXT NOT NULL REFERENCES dimTables ON UPDATE CASCADE ON DELETE CASCADE, tableEntry TEXT NOT NULL);";
				// Each entry written by InsertTableEntry is recorded here; GetSyncEntries reads
				// the records back and ClearSyncEntries empties the table.
				ExecuteNonQuery(mainCommand, transaction);

				// Custom railings table
				mainCommand.CommandText = "CREATE TABLE IF NOT EXISTS customRailings (name TEXT NOT NULL PRIMARY KEY, mainFile TEXT NOT NULL, type INTEGER NOT NULL);";
				ExecuteNonQuery(mainCommand, transaction);

				// Custom railing files table
				mainCommand.CommandText = "CREATE TABLE IF NOT EXISTS customRailingFiles (name TEXT NOT NULL REFERENCES customRailings (name) ON UPDATE CASCADE ON DELETE CASCADE, filename TEXT NOT NULL);";
				// The files, equations and suppressions tables all reference customRailings(name),
				// so the parent row must exist before child rows go in, and deleting or renaming
				// it carries over to them.
				ExecuteNonQuery(mainCommand, transaction);

				// Custom railing equations table
				mainCommand.CommandText = "CREATE TABLE IF NOT EXISTS customRailingEquations (name TEXT NOT NULL REFERENCES customRailings (name) ON UPDATE CASCADE ON DELETE CASCADE, equationName TEXT NOT NULL);";
				ExecuteNonQuery(mainCommand, transaction);

				// Custom railing suppressions table
				mainCommand.CommandText = "CREATE TABLE IF NOT EXISTS customRailingSuppressions (name TEXT NOT NULL REFERENCES customRailings (name) ON UPDATE CASCADE ON DELETE CASCADE, componentBaseName TEXT NOT NULL, componentType INTEGER NOT NULL, equation TEXT NOT NULL);";
				ExecuteNonQuery(mainCommand, transaction);

				//  Specialized dimension tables
				foreach (var domain in StaticData.TableDomains)
				{

					// Builds one table per domain, with tableId plus one NOT NULL TEXT column per
					// identifier and a UNIQUE rule over all identifiers. For a domain "X" with
					// identifiers "a" and "b" the text becomes "CREATE TABLE IF NOT EXISTS x
					// (tableId ... ON DELETE CASCADE, a TEXT NOT NULL, b TEXT NOT NULL, UNIQUE
					// (a,b));".
					var SB = new StringBuilder("CREATE TABLE IF NOT EXISTS ");

					SB.Append(domain.Key.ToLower());
					SB.Append(" (tableId TEXT NOT NULL REFERENCES dimTables ");
					SB.Append("ON UPDATE CASCADE ON DELETE CASCADE");
					foreach (var idFace in domain.Value)
					{
						SB.Append(", ");
						SB.Append(idFace.ToLower());
						SB.Append(" TEXT NOT NULL");
					}

					SB.Append(", UNIQUE (");
					foreach (var idFace in domain.Value)
					{
						SB.Append(idFace.ToLower());
						SB.Append(",");
					}

					// Drops the comma after the last identifier; with an empty identifier list it
					// would remove the "(" of "UNIQUE (" instead.
					SB.Remove(SB.Length - 1, 1);
					SB.Append("));");

					mainCommand.CommandText = SB.ToString();
					ExecuteNonQuery(mainCommand, transaction);
				}

				// The schema must be committed before the import below, because the import writes
				// through new connections that need these tables.
				CommitTransaction(transaction);
			}


			// Only an older cache file found in the same folder triggers the import; without one,
			// construction ends here.
			var migrationFile = Path.Combine(this.CachePath, "cache20180509.db");
			if (!File.Exists(migrationFile))
			{
				return;
			}
			
			
			Migrate20180509();

			// Forcing a collection and waiting for finalizers lets SQLite objects that were never
			// disposed release their handles on the old file; otherwise File.Delete can fail
			// because the file is still open.
			GC.Collect();
			GC.WaitForPendingFinalizers();
			File.Delete(migrationFile);
		}
		/// <summary>
		/// Returns the main file's path resolved under CachePath\CustomRailings, or null when no
		/// railing has that name. Because name is the primary key, at most one row can match.
		/// </summary>
		public string GetCustomRailingMainFile(string name)
		{
			if (name == null)
			{
				throw new ArgumentNullException(nameof(name));
			}


			using (var connection = GetConnection(this.connectionString))
			{
				var command = connection.CreateCommand();
				command.CommandText = "SELECT mainFile FROM customRailings WHERE name = :name;";
				command.Parameters.AddWithValue(":name", name);
				using (var reader = command.ExecuteReader())
				{
					string result = null;
					// HasRows decides the result: no rows leaves result null rather than an empty
					// path.
					if (reader.HasRows)
					{
						reader.Read();
						var mainFilename = reader.GetString(0);
						result = Path.Combine(this.CachePath, "CustomRailings", mainFilename);
					}
					reader.Close();
					return result;
				}
			}
		}
		/// <summary>
		/// Returns every filename stored for the railing, in the order SQLite gives the rows, or an
		/// empty list when there are none or the name is unknown.
		/// </summary>
		public List<string> GetCustomRailingFiles(string name)
		{
			if (name == null)
			{
				throw new ArgumentNullException(nameof(name));
			}


			using (var connection = GetConnection(this.connectionString))
			{
				var command = connection.CreateCommand();
				command.CommandText = "SELECT filename FROM customRailingFiles WHERE name = :name;";
				command.Parameters.AddWithValue(":name", name);
				using (var reader = command.ExecuteReader())
				{
					List<string> result = new List<string>();
					while (reader.Read())
					{
						result.Add(reader.GetString(0));
					}
					reader.Close();
					return result;
				}
			}
		}
		/// <summary>
		/// A null type lists every railing; otherwise only those whose type column equals the value
		/// are listed. Names come back sorted by the ORDER BY clause.
		/// </summary>
		public List<string> ListCustomRailings(int? type)
		{
			using (var connection = GetConnection(this.connectionString))
			{
				var command = connection.CreateCommand();
				var SB = new StringBuilder();
				SB.Append("SELECT name FROM customRailings ");
				if (type.HasValue)
				{
					SB.Append("WHERE :type = type ");
					command.Parameters.AddWithValue(":type", type);
				}


				SB.Append("ORDER BY name;");
				command.CommandText = SB.ToString();
				using (var reader = command.ExecuteReader())
				{
					List<string> result = new List<string>();
					while (reader.Read())
					{
						result.Add(reader.GetString(0));
					}
					reader.Close();
					return result;
				}
			}
		}
		/// <summary>
		/// Unlike GetCustomRailingFiles, this returns null rather than an empty list when the
		/// railing has no equations. DISTINCT removes repeated equation names stored for the same
		/// railing.
		/// </summary>
		public List<string> GetCustomRailingEquations(string name)
		{
			if (name == null)
			{
				throw new ArgumentNullException(nameof(name));
			}


			using (var connection = GetConnection(this.connectionString))
			{
				var command = connection.CreateCommand();
				command.CommandText = @"SELECT DISTINCT equationName
FROM customRailingEquations
WHERE name = :name;";
				command.Parameters.AddWithValue(":name", name);
				using (var reader = command.ExecuteReader())
				{
					// Stays null unless HasRows is true, so callers must check for null before
					// using the list.
					List<string> result = null;
					if (reader.HasRows)
					{
						result = new List<string>();
						while (reader.Read())
						{
							result.Add(reader.GetString(0));
						}
					}
					reader.Close();
					return result;
				}
			}
		}
		/// <summary>
		/// Writes one customRailings row and then its child rows. A second call with the same name
		/// fails on the primary key, and ExecuteNonQuery turns that failure into an
		/// ArgumentException.
		/// </summary>
		public void InsertCustomRailing(string name, string mainFilename, IEnumerable<string> filenames, IEnumerable<string> equationNames,
			Dictionary<string, (int componentType, string equation)> suppressions, int type)
		{
			using (var connection = GetConnection(this.connectionString))
			{
				var transaction = this.GetTransaction(connection);


				var command = connection.CreateCommand();
				// The parent row goes first because each child insert is checked against
				// customRailings(name) under the enabled foreign keys.
				command.CommandText = "INSERT INTO customRailings VALUES (:name, :mainFilename, :type);";
				command.Parameters.AddWithValue(":name", name);
				command.Parameters.AddWithValue(":mainFilename", mainFilename);
				command.Parameters.AddWithValue(":type", type);
				this.ExecuteNonQuery(command, transaction);

				foreach (var filename in filenames)
				{
					var c = connection.CreateCommand();
					c.CommandText = "INSERT INTO customRailingFiles VALUES (:name, :filename);";
					c.Parameters.AddWithValue(":name", name);
					c.Parameters.AddWithValue(":filename", filename);
					this.ExecuteNonQuery(c, transaction);
				}

				foreach (var eqName in equationNames)
				{
					var c = connection.CreateCommand();
					c.CommandText = "INSERT INTO customRailingEquations VALUES (:name, :equationName);";
					c.Parameters.AddWithValue(":name", name);
					c.Parameters.AddWithValue(":equationName", eqName);
					this.ExecuteNonQuery(c, transaction);
				}

				// Each dictionary key becomes componentBaseName, and the tuple supplies
				// componentType and equation.
				foreach (var suppression in suppressions)
				{
					var c = connection.CreateCommand();
					c.CommandText = "INSERT INTO customRailingSuppressions VALUES (:name, :componentBaseName, :componentType, :equation);";
					c.Parameters.AddWithValue(":name", name);
					c.Parameters.AddWithValue(":componentBaseName", suppression.Key);
					c.Parameters.AddWithValue(":componentType", suppression.Value.componentType);
					c.Parameters.AddWithValue(":equation", suppression.Value.equation);
					this.ExecuteNonQuery(c);
				}

				this.CommitTransaction(transaction);
			}
		}
		/// <summary>
		/// Rebuilds the dictionary in the same shape InsertCustomRailing takes. When several rows
		/// share a componentBaseName, the last one read wins; an unknown name gives an empty
		/// dictionary.
		/// </summary>
		public Dictionary<string, (int, string)> GetCustomRailingSuppressions(string name)
		{
			using (var connection = this.GetConnection(this.connectionString))
			{
				using (var command = connection.CreateCommand())
				{
					command.CommandText = @"SELECT componentBaseName, componentType, equation
FROM customRailingSuppressions
WHERE name = :name;";
					command.Parameters.AddWithValue(":name", name);
					using (var reader = command.ExecuteReader())
					{
						Dictionary<string, (int, string)> result = new Dictionary<string, (int, string)>();
						while (reader.Read())
						{
							string componentBaseName = reader.GetString(0);
							// Column 1 is read as Int32 and column 2 as a string, matching the
							// componentType and equation columns.
							result[componentBaseName] = (reader.GetInt32(1), reader.GetString(2));
						}
						return result;
					}
				}
			}
		}

		#region Private methods

		/// <summary>
		/// Runs a statement and maps SQLite failures. The transaction, when given, is rolled back
		/// first, and an error during that rollback is ignored so that the original error is the
		/// one reported. Constraint violations become ArgumentException; codes CreateErrorMessage
		/// knows become DatabaseException; any other code is rethrown as it is.
		/// </summary>
		private void ExecuteNonQuery(SQLiteCommand command, SQLiteTransaction transaction = null)
		{
			try
			{
				command.ExecuteNonQuery();
			}
			catch (SQLiteException ex)
			{
				// Rollback
				try { transaction?.Rollback(); }
				catch (SQLiteException) { }

				// Constraint covers UNIQUE, PRIMARY KEY, NOT NULL and foreign key failures, so
				// duplicate inserts reach callers as ArgumentException.
				if (ex.ErrorCode == (int)SQLiteErrorCode.Constraint)
				{
					throw new ArgumentException("A constraint violation occurred.", ex);
				}

				// A null message means the code is not in CreateErrorMessage's list, and the bare
				// throw keeps the original exception and its stack trace.
				var str = this.CreateErrorMessage((SQLiteErrorCode)ex.ErrorCode);
				if (str == null)
				{
					throw;
				}

				throw new DatabaseException(str, ex);
			}
		}

		/// <summary>
		/// Uses the same error mapping as ExecuteNonQuery but neither rolls back nor checks for
		/// Constraint.
		/// </summary>
		private void CommitTransaction(SQLiteTransaction transaction)
		{
			try
			{
				transaction.Commit();
			}
			catch (SQLiteException ex)
			{
				var str = this.CreateErrorMessage((SQLiteErrorCode)ex.ErrorCode);
				if (str == null)
				{
					throw;
				}

				throw new DatabaseException(str, ex);
			}
		}

		/// <summary>
		/// Begins a transaction on an open connection; when BeginTransaction fails, the error goes
		/// through the usual code-to-message mapping.
		/// </summary>
		private SQLiteTransaction GetTransaction(SQLiteConnection connection)
		{
			try
			{
				return connection.BeginTransaction();
			}
			catch (SQLiteException ex)
			{
				var str = this.CreateErrorMessage((SQLiteErrorCode)ex.ErrorCode);
				if (str == null)
				{
					throw;
				}

				throw new DatabaseException(str, ex);
			}
		}

		/// <summary>
		/// Opens the connection before returning it, so callers can run commands at once and must
		/// dispose it, which every caller does with a using block. The string is a parameter so
		/// that the migration can open the older file.
		/// </summary>
		private SQLiteConnection GetConnection(string connectionString)
		{
			try
			{
				var connection = new SQLiteConnection(connectionString);
				connection.Open();
				return connection;
			}
			catch (SQLiteException ex)
			{
				var str = this.CreateErrorMessage((SQLiteErrorCode)ex.ErrorCode);
				if (str == null)
				{
					throw;
				}

				throw new DatabaseException(str, ex);
			}
		}

		/// <summary>
		/// Returns a readable message for eight SQLite result codes, quoting dbFile for CantOpen,
		/// Corrupt and NotADb, and null for any other code.
		/// </summary>
		private string CreateErrorMessage(SQLiteErrorCode code)
		{
			string result;
			switch (code)
			{
				case SQLiteErrorCode.CantOpen:
					result = "The database file could not be opened: " + this.dbFile;
					break;
				case SQLiteErrorCode.Corrupt:
					result = "The database file is corrupted: " + this.dbFile;
					break;
				case SQLiteErrorCode.Error:
					result = "An undefined database error occurred.";
					break;
				case SQLiteErrorCode.Full:
					result = "There is no more available disk space.";
					break;
				case SQLiteErrorCode.IoErr:
					result = "A disk error occurred.";
					break;
				case SQLiteErrorCode.NoLfs:
					result = "The database file is too large for the file system.";
					break;
				case SQLiteErrorCode.NoMem:
					result = "There is no more available system memory.";
					break;
				case SQLiteErrorCode.NotADb:
					result = "The database file does not contain a database: " + this.dbFile;
					break;
				default:
					result = null;
					break;
			}

			return result;
		}
		#endregion
		#region PMP



		/// <summary>
		/// pmp, control and selection must be non-blank, and a blank value throws
		/// ArgumentNullException with the constant as parameter name. A null precondition is stored
		/// as "ALL".
		/// </summary>
		public void InsertPMPSelection(string pmp, string control, string precondition, string selection)
		{
			if (string.IsNullOrWhiteSpace(pmp))
			{
				throw new ArgumentNullException(PmpStr);
			}


			if (string.IsNullOrWhiteSpace(control))
			{
				throw new ArgumentNullException(ControlStr);
			}


			if (string.IsNullOrWhiteSpace(selection))
			{
				throw new ArgumentNullException(SelectionStr);
			}


			// NULL never equals NULL in SQL, so a null precondition could not be found again by
			// GetPMPSelection or replaced by a later insert; "ALL" gives a concrete key value
			// instead.
			if (precondition == null)
			{
				precondition = "ALL";
			}


			using (var dbConnection = this.GetConnection(this.connectionString))
			{
				// INSERT OR REPLACE overwrites the selection of an existing (pmp, control,
				// precondition) row instead of failing on the primary key.
				var command = new SQLiteCommand(dbConnection)
				{
					CommandText = "INSERT OR REPLACE INTO pmpSelections VALUES (:pmp, :control, :precondition, :selection);"
				};
				command.Parameters.AddWithValue(PmpStr, pmp);
				command.Parameters.AddWithValue(ControlStr, control);
				command.Parameters.AddWithValue(PreconditionStr, precondition);
				command.Parameters.AddWithValue(SelectionStr, selection);
				this.ExecuteNonQuery(command);
			}
		}



		/// <summary>
		/// Looks up the selection stored for the three keys, applying the same null-to-"ALL" rule
		/// as InsertPMPSelection so that the two calls agree.
		/// </summary>
		public string GetPMPSelection(string pmp, string control, string precondition)
		{
			if (string.IsNullOrWhiteSpace(pmp))
			{
				throw new ArgumentNullException(PmpStr);
			}


			if (string.IsNullOrWhiteSpace(control))
			{
				throw new ArgumentNullException(ControlStr);
			}


			if (precondition == null)
			{
				precondition = "ALL";
			}


			using (var dbConnection = this.GetConnection(this.connectionString))
			{
				var queryString = "SELECT selection FROM pmpSelections WHERE pmp = :pmp AND control = :control AND precondition = :precondition";
				var command = new SQLiteCommand(dbConnection)
				{
					CommandText = queryString
				};
				command.Parameters.AddWithValue(PmpStr, pmp);
				command.Parameters.AddWithValue(ControlStr, control);
				command.Parameters.AddWithValue(PreconditionStr, precondition);
				SQLiteDataReader reader = command.ExecuteReader();

				// An empty string, not null, marks a missing selection; the primary key allows at
				// most one matching row.
				var result = "";
				if (reader.HasRows)
				{
					reader.Read();
					result = reader.GetString(0);
				}

				reader.Close();
				return result;
			}
		}
		#endregion
		#region Dimension Tables

		/// <summary>
		/// Creates and attaches an empty parameter so that a caller can set its Value again for
		/// each row and run the same command many times.
		/// </summary>
		private SQLiteParameter PrepareParameter(SQLiteCommand command, string name)
		{
			SQLiteParameter result = command.CreateParameter();
			result.ParameterName = name;
			command.Parameters.Add(result);
			return result;
		}




		/// <summary>
		/// Registers a table as visible in dimTables and writes its identifier values into its
		/// domain table. table.TableIds must contain every identifier of table.Domain, or the
		/// dictionary lookup in the loop throws. The caller supplies table.TableGuid.
		/// </summary>
		public void InsertTableInfo(DimTable table)
		{
			if (table == null)
			{
				throw new ArgumentNullException(nameof(table));
			}


			// Dates are stored as DateTime ticks, the same unit that GetTableInfo converts back.
			var date = table.UtcDate.Ticks;
			var idLabels = StaticData.TableDomains[table.Domain];
			using (var dbConnection = this.GetConnection(this.connectionString))
			{
				// The command text holds the dimTables insert and then the domain insert appended
				// below, and both share the parameter collection.
				var insertString = new StringBuilder("INSERT INTO dimTables VALUES (:id, :domain, :date, :visible);");


				var command = new SQLiteCommand(dbConnection);
				command.Parameters.AddWithValue("id", table.TableGuid);
				command.Parameters.AddWithValue("domain", table.Domain);
				command.Parameters.AddWithValue(DateStr, date);
				command.Parameters.AddWithValue("visible", true);

				insertString.Append("INSERT INTO ");
				insertString.Append(table.Domain);
				insertString.Append(" VALUES (:id");
				foreach (var label in idLabels)
				{
					insertString.Append(", :");
					insertString.Append(label);
					command.Parameters.AddWithValue(label, table.TableIds[label]);
				}

				insertString.Append(");");
				command.CommandText = insertString.ToString();
				ExecuteNonQuery(command);
			}
		}

		/// <summary>
		/// Finds the table whose domain identifiers match and returns its tableId with tableDate
		/// rebuilt from stored ticks. With no match it returns "" and a tableDate of zero ticks,
		/// the DateTime minimum. identifiers must hold every identifier of the domain, or the
		/// dictionary indexer throws.
		/// </summary>
		public string GetTableInfo(string tableDomain, Dictionary<string, string> identifiers, out DateTime tableDate)
		{
			if (tableDomain == null)
			{
				throw new ArgumentNullException(nameof(tableDomain));
			}


			if (identifiers == null)
			{
				throw new ArgumentNullException(nameof(identifiers));
			}


			using (var dbConnection = this.GetConnection(connectionString))
			{
				var command = new SQLiteCommand(dbConnection);

				var queryString = new StringBuilder("SELECT tableId, tableDate FROM dimTables NATURAL JOIN ");
				queryString.Append(tableDomain.ToLower());
				queryString.Append(" WHERE ");


				// The domain is lowercased for both the table name and the TableDomains lookup;
				// the conditions follow the order TableDomains gives and the parameters are added
				// in that same order.
				var domainFaces = StaticData.TableDomains[tableDomain.ToLower()];
				var first = true;
				foreach (var domainFace in domainFaces)
				{
					if (!first) { queryString.Append(" AND "); }
					else { first = false; }


					queryString.Append(domainFace);
					queryString.Append(" = ?");
					command.Parameters.AddWithValue(domainFace, identifiers[domainFace]);
				}
				queryString.Append(';');


				command.CommandText = queryString.ToString();
				SQLiteDataReader reader = command.ExecuteReader();

				// Stays "" with date 0 when nothing matches; because of the UNIQUE rule over the
				// identifiers, at most one table can match.
				var result = "";
				long date = 0;
				if (reader.HasRows)
				{
					reader.Read();
					result = reader.GetString(0);
					date = reader.GetInt64(1);
				}

				reader.Close();

				tableDate = new DateTime(date);
				return result;
			}
		}
		/// <summary>
		/// Returns the path of the table's template file, named by its tableId with a ".SLDPRT"
		/// extension inside the templates folder, or null when that file does not exist.
		/// </summary>
		public string GetTemplatePath(string domain, Dictionary<string, string> ids)
		{
			var tableId = this.GetTableInfo(domain, ids, out var date);
			var path = Path.Combine(this.CachePath, "templates20181120", tableId + ".SLDPRT");
			if (File.Exists(path))
			{
				return path;
			}

			return null;
		}


		/// <summary>
		/// Returns the numeric dimensions of one entry as dimKey to value. Only identifiers present
		/// in the dictionary narrow the match, so leaving some out can take in entries of the same
		/// name from several tables, and a later row overwrites an earlier one with the same
		/// dimKey.
		/// </summary>
		public Dictionary<string, double> GetRealEntry(string domain, Dictionary<string, string> identifiers, string entry)
		{
			if (domain == null)
			{
				throw new ArgumentNullException(nameof(domain));
			}


			if (identifiers == null)
			{
				throw new ArgumentNullException(nameof(identifiers));
			}


			if (entry == null)
			{
				throw new ArgumentNullException(nameof(entry));
			}


			using (var dbConnection = this.GetConnection(this.connectionString))
			{
				var command = new SQLiteCommand(dbConnection);

				var queryString = new StringBuilder("SELECT dimKey, dimValue FROM ");
				queryString.Append(domain.ToLower());
				queryString.Append(" NATURAL JOIN realDims WHERE tableEntry = :tableEntry");
				command.Parameters.AddWithValue("tableEntry", entry);

				// Each identifier listed for the domain that the caller supplied adds "AND name =
				// :name"; keys that are not identifiers of the domain are ignored.
				foreach (var domainFace in StaticData.TableDomains[domain.ToLower()])
				{
					if (identifiers.ContainsKey(domainFace))
					{
						queryString.Append(" AND ");
						queryString.Append(domainFace);
						queryString.Append(" = :");
						queryString.Append(domainFace);
						command.Parameters.AddWithValue(domainFace, identifiers[domainFace]);
					}
				}


				queryString.Append(';');


				command.CommandText = queryString.ToString();
				SQLiteDataReader reader = command.ExecuteReader();
				var result = new Dictionary<string, double>();
				if (reader.HasRows)
				{
					while (reader.Read())
					{
						var key = reader.GetString(0);
						var val = reader.GetDouble(1);
						result[key] = val;
					}
				}

				reader.Close();
				return result;
			}
		}


		/// <summary>
		/// The text counterpart of GetRealEntry: the same partial-identifier matching, but values
		/// are read from textDims as strings.
		/// </summary>
		public Dictionary<string, string> GetTextEntry(string domain, Dictionary<string, string> identifiers, string entry)
		{
			if (domain == null)
			{
				throw new ArgumentNullException(nameof(domain));
			}


			if (identifiers == null)
			{
				throw new ArgumentNullException(nameof(identifiers));
			}


			if (entry == null)
			{
				throw new ArgumentNullException(nameof(entry));
			}


			using (var dbConnection = this.GetConnection(this.connectionString))
			{
				var command = new SQLiteCommand(dbConnection);

				var queryString = new StringBuilder("SELECT dimKey, dimValue FROM ");
				queryString.Append(domain.ToLower());
				queryString.Append(" NATURAL JOIN textDims WHERE tableEntry = :tableEntry");
				command.Parameters.AddWithValue("tableEntry", entry);

				foreach (var domainFace in StaticData.TableDomains[domain.ToLower()])
				{
					if (identifiers.ContainsKey(domainFace))
					{
						queryString.Append(" AND ");
						queryString.Append(domainFace);
						queryString.Append(" = :");
						queryString.Append(domainFace);
						command.Parameters.AddWithValue(domainFace, identifiers[domainFace]);
					}
				}


				queryString.Append(';');


				command.CommandText = queryString.ToString();
				SQLiteDataReader reader = command.ExecuteReader();
				var result = new Dictionary<string, string>();
				if (reader.HasRows)
				{
					while (reader.Read())
					{
						var key = reader.GetString(0);
						var val = reader.GetString(1);
						result[key] = val;
					}
				}

				reader.Close();
				return result;
			}
		}

		/// <summary>
		/// Returns entry names of the tables matching the given identifiers, ordered by entryOrder;
		/// by default hidden tables and hidden entries are left out. An empty ids dictionary
		/// matches every table of the domain.
		/// </summary>
		public List<string> QueryEntries(string domain, Dictionary<string, string> ids, bool visibleOnly = true)
		{
			if (domain == null)
			{
				throw new ArgumentNullException(nameof(domain));
			}


			if (ids == null)
			{
				throw new ArgumentNullException(nameof(ids));
			}


			using (var dbConnection = this.GetConnection(this.connectionString))
			{
				var command = new SQLiteCommand(dbConnection);
				// The inner query picks tableIds and the outer query joins them to staticDims by
				// the shared tableId column.
				var queryString = new StringBuilder("SELECT tableEntry FROM staticDims NATURAL JOIN (");
				queryString.Append("SELECT tableId FROM dimTables NATURAL JOIN ");
				queryString.Append(domain.ToLower());
				queryString.Append(" WHERE 1 AND ");
				if (visibleOnly)
				{
					queryString.Append("tableVisible != 0 AND ");
				}

				foreach (var idTxt in StaticData.TableDomains[domain.ToLower()])
				{
					if (ids.ContainsKey(idTxt))
					{
						queryString.Append(idTxt);
						queryString.Append(" = :");
						queryString.Append(idTxt);
						queryString.Append(" AND ");
						command.Parameters.AddWithValue(idTxt, ids[idTxt]);
					}
				}

				// Removes the last " AND ". "WHERE 1 AND " ensures there is always one to remove:
				// with no ids and visibleOnly false, the clause shrinks to "WHERE 1", which is
				// always true.
				queryString.Remove(queryString.Length - 5, 5);
				queryString.Append(") ");

				if (visibleOnly)
				{
					queryString.Append("WHERE entryVisible != 0 ");
				}


				queryString.Append(" ORDER BY entryOrder;");


				command.CommandText = queryString.ToString();
				SQLiteDataReader reader = command.ExecuteReader();
				var results = new List<string>();
				if (reader.HasRows)
				{
					while (reader.Read())
					{
						results.Add(reader.GetString(0));
					}
				}

				reader.Close();
				return results;
			}
		}


		/// <summary>
		/// Queries a certain table identifier, which include any tables that have the provided identifiers.
		/// </summary>
		public List<string> QueryTables(string domain, Dictionary<string, string> ids, string resultKey, bool visibleOnly = true)
		{
			if (domain == null)
			{
				throw new ArgumentNullException(nameof(domain));
			}


			if (ids == null)
			{
				throw new ArgumentNullException(nameof(ids));
			}


			if (resultKey == null)
			{
				throw new ArgumentNullException(nameof(resultKey));
			}


			// onlyRelevantKeys is used only to decide whether a WHERE clause is needed; the
			// conditions themselves are built from ids filtered by the domain's identifier list,
			// which gives the same keys.
			var onlyRelevantKeys = this.SanitizeIds(domain, ids);
			// resultKey is wrapped as a quoted SQL identifier, doubling any embedded quotes: a"b
			// becomes "a""b". It names the column whose distinct values are returned.
			var quotedResultKey = "\"" + resultKey.Replace("\"", "\"\"") + "\"";
			using (var dbConnection = this.GetConnection(this.connectionString))
			{
				var command = new SQLiteCommand(dbConnection);

				var queryString = new StringBuilder("SELECT DISTINCT ");
				queryString.Append(quotedResultKey);
				queryString.Append(" FROM ");
				queryString.Append(domain);

				if (visibleOnly)
				{
					queryString.Append(" NATURAL JOIN dimTables");
				}


				// Without visibility filtering and without identifiers there is no WHERE clause at
				// all, so every row of the domain table counts.
				if (visibleOnly || onlyRelevantKeys.Count > 0)
				{
					queryString.Append(" WHERE ");
					if (visibleOnly)
					{
						queryString.Append(" tableVisible != 0 AND ");
					}


					foreach (var idTxt in StaticData.TableDomains[domain.ToLower()])
					{
						if (ids.ContainsKey(idTxt))
						{
							queryString.Append(idTxt);
							queryString.Append(" = :");
							queryString.Append(idTxt);
							queryString.Append(" AND ");
							command.Parameters.AddWithValue(idTxt, ids[idTxt]);
						}
					}

					// Removes "AND " but keeps the space before it; the query stays valid because
					// " ORDER BY" follows.
					queryString.Remove(queryString.Length - 4, 4);
				}

				queryString.Append(" ORDER BY ");
				queryString.Append(quotedResultKey);
				queryString.Append(';');
				command.CommandText = queryString.ToString();
				SQLiteDataReader reader = command.ExecuteReader();
				var result = new List<string>();
				if (reader.HasRows)
				{
					while (reader.Read())
					{
						result.Add(reader.GetString(0));
					}
				}

				reader.Close();
				return result;
			}
		}
		#endregion
		#region Settings

		/// <summary>
		/// Writes a setting. With overwrite false an existing key makes the plain INSERT fail on
		/// the primary key, which ExecuteNonQuery reports as ArgumentException; with true the old
		/// value is replaced.
		/// </summary>
		public void InsertSetting(string key, string value, bool overwrite = false)
		{
			if (string.IsNullOrWhiteSpace(key))
			{
				throw new ArgumentNullException(nameof(key));
			}


			using (var connection = this.GetConnection(this.connectionString))
			{
				var queryString = new StringBuilder("INSERT ");
				// The extra space in "INSERT OR REPLACE  INTO" or "INSERT  INTO" is harmless to
				// SQLite.
				if (overwrite)
				{
					queryString.Append("OR REPLACE ");
				}


				queryString.Append(" INTO settings VALUES (:key, :value);");
				var command = new SQLiteCommand(connection)
				{
					CommandText = queryString.ToString()
				};
				command.Parameters.AddWithValue("key", key);
				command.Parameters.AddWithValue("value", value);
				this.ExecuteNonQuery(command);
			}
		}



		/// <summary>
		/// Returns the stored value, or "" when the key is missing, so a missing key and an empty
		/// value look the same. A blank key throws ArgumentNullException.
		/// </summary>
		public string GetSetting(string key)
		{
			if (string.IsNullOrWhiteSpace(key))
			{
				throw new ArgumentNullException(nameof(key));
			}


			using (var connection = this.GetConnection(this.connectionString))
			{
				var queryString = "SELECT value FROM settings WHERE key = :key;";
				var command = new SQLiteCommand(connection)
				{
					CommandText = queryString
				};
				command.Parameters.AddWithValue("key", key);
				SQLiteDataReader reader = command.ExecuteReader();

				var result = "";
				if (reader.HasRows)
				{
					reader.Read();
					result = reader.GetString(0);
				}

				reader.Close();
				return result;
			}
		}

		#endregion
		#region Filters
		/// <summary>
		/// Returns entries whose text dimensions match every key/value pair in filter, among the
		/// tables selected by the domain identifiers. An empty filter returns every entry of those
		/// tables that has at least one text dimension.
		/// </summary>
		public List<string> GetTextFilteredEntries(string domain, Dictionary<string, string> ids, Dictionary<string, string> filter, bool visibleOnly = true)
		{
			if (domain == null)
			{
				throw new ArgumentNullException(nameof(domain));
			}


			if (ids == null)
			{
				throw new ArgumentNullException(nameof(ids));
			}


			if (filter == null)
			{
				throw new ArgumentNullException(nameof(filter));
			}


			// Unlike the other lookups, this uses domain as given for the TableDomains lookup and
			// lowercases it only for the table name.
			Dictionary<string, string> onlyRelevantKeys = new Dictionary<string, string>();
			foreach (var txt in StaticData.TableDomains[domain])
			{
				if (ids.ContainsKey(txt))
				{
					onlyRelevantKeys[txt] = ids[txt];
				}
			}


			using (var connection = this.GetConnection(this.connectionString))
			{
				var command = new SQLiteCommand(connection);
				// DISTINCT matters when filter is empty: each entry has one textDims row per key,
				// and without grouping it would appear once per row.
				var queryString = new StringBuilder("SELECT DISTINCT tableEntry FROM textDims NATURAL JOIN staticDims WHERE ");
				if (visibleOnly)
				{
					queryString.Append("entryVisible != 0 AND ");
				}


				queryString.Append("tableId IN (SELECT tableId FROM ");
				queryString.Append(domain.ToLower());
				if (visibleOnly)
				{
					queryString.Append(" NATURAL JOIN dimTables");
				}


				if (visibleOnly || onlyRelevantKeys.Count > 0)
				{
					queryString.Append(" WHERE ");
					if (visibleOnly)
					{
						queryString.Append("tableVisible != 0 AND ");
					}


					foreach (var id in onlyRelevantKeys)
					{
						queryString.Append(id.Key);
						queryString.Append(" = :");
						queryString.Append(id.Key);
						queryString.Append(" AND ");
						command.Parameters.AddWithValue(id.Key, id.Value);
					}

					queryString.Remove(queryString.Length - 5, 5);
				}

				queryString.Append(')');




				// Each pair becomes "dimKey = :kN AND dimValue = :vN", joined by OR and given
				// numbered parameters. For two pairs the text is "(dimKey = :k0 AND dimValue = :v0
				// OR dimKey = :k1 AND dimValue = :v1)", because AND binds tighter than OR.
				if (filter.Count > 0)
				{
					queryString.Append(" AND (");

					var i = 0;
					foreach (var f in filter)
					{
						var ki = "k" + i;
						var vi = "v" + i;
						i++;
						queryString.Append("dimKey = :");
						queryString.Append(ki);
						queryString.Append(" AND dimValue = :");
						queryString.Append(vi);
						queryString.Append(" OR ");
						command.Parameters.AddWithValue(ki, f.Key);
						command.Parameters.AddWithValue(vi, f.Value);
					}

					queryString.Remove(queryString.Length - 4, 4);
					// A row matches at most one pair, since dimKey is unique per entry, so an
					// entry whose count equals the number of pairs matched all of them; with two
					// pairs only entries counting 2 are kept.
					queryString.Append(") GROUP BY tableEntry HAVING COUNT (tableEntry) = ");
					queryString.Append(i);
				}


				queryString.Append(';');


				command.CommandText = queryString.ToString();
				SQLiteDataReader reader = command.ExecuteReader();
				var results = new List<string>();
				if (reader.HasRows)
				{
					while (reader.Read())
					{
						results.Add(reader.GetString(0));
					}
				}

				reader.Close();
				return results;
			}
		}

		#endregion
		#region NewClass

		/// <summary>
		/// True when the domain has at least one visible entry in a visible table. The domain must
		/// be an exact key of TableDomains, since no lowercasing is done; an unknown domain throws
		/// ArgumentException.
		/// </summary>
		public bool CheckTableDomain(string domain)
		{
			if (domain == null)
			{
				throw new ArgumentNullException(nameof(domain));
			}


			if (!StaticData.TableDomains.ContainsKey(domain))
			{
				throw new ArgumentException("Invalid domain.");
			}


			using (var dbConnection = this.GetConnection(this.connectionString))
			{
				// COUNT always yields one row, so HasRows is true and the result depends only on
				// the count being above zero.
				var queryString = "SELECT COUNT(tableEntry) FROM dimTables NATURAL JOIN staticDims WHERE tableDomain = :domain AND tableVisible != 0 AND entryVisible != 0;";
				var command = new SQLiteCommand(dbConnection)
				{
					CommandText = queryString
				};
				command.Parameters.AddWithValue("domain", domain);
				SQLiteDataReader reader = command.ExecuteReader();

				var result = false;
				if (reader.HasRows)
				{
					reader.Read();
					result = reader.GetInt32(0) > 0;
				}

				reader.Close();
				return result;
			}
		}



		/// <summary>
		/// Stores the new date as ticks; an unknown tableId changes no row and raises no error.
		/// </summary>
		public void UpdateTimestamp(string tableId, DateTime date)
		{
			if (string.IsNullOrWhiteSpace(tableId))
			{
				throw new ArgumentNullException(nameof(tableId));
			}


			using (var dbConnection = this.GetConnection(this.connectionString))
			{
				var queryString = "UPDATE dimTables SET tableDate = :date WHERE tableId = :id;";
				var command = new SQLiteCommand(dbConnection)
				{
					CommandText = queryString
				};
				command.Parameters.AddWithValue(DateStr, date.Ticks);
				command.Parameters.AddWithValue("id", tableId);
				this.ExecuteNonQuery(command);
			}
		}





		/// <summary>
		/// Adds or replaces one entry, creating the table when no table matches the identifiers.
		/// The table lookup, the table creation and the entry writes use separate connections, and
		/// only the entry writes share a transaction. The entry is stored as visible, given order 0
		/// and recorded in syncCache.
		/// </summary>
		public void InsertTableEntry(string domain, Dictionary<string, string> ids, string entryName,
			Dictionary<string, string> textDims, Dictionary<string, double> realDims)
		{
			if (domain == null)
			{
				throw new ArgumentNullException(nameof(domain));
			}


			if (ids == null)
			{
				throw new ArgumentNullException(nameof(ids));
			}


			if (entryName == null)
			{
				throw new ArgumentNullException(nameof(entryName));
			}


			if (textDims == null)
			{
				throw new ArgumentNullException(nameof(textDims));
			}


			if (realDims == null)
			{
				throw new ArgumentNullException(nameof(realDims));
			}


			// GetTableInfo returns "" when no table matches, which triggers creation with a new
			// GUID and the current UTC time; an existing table only gets its timestamp refreshed.
			string guid = this.GetTableInfo(domain, ids, out var _);
			if (string.IsNullOrEmpty(guid))
			{
				guid = Guid.NewGuid().ToString();
				var dimTable = new DimTable
				{
					TableGuid = guid,
					UtcDate = DateTime.UtcNow,
					Domain = domain.ToLower(),
					TableIds = ids
				};
				this.InsertTableInfo(dimTable);
			}
			else
			{
				this.UpdateTimestamp(guid, DateTime.UtcNow);
			}


			using (var connection = this.GetConnection(this.connectionString))
			{
				var transaction = this.GetTransaction(connection);


				var command = new SQLiteCommand(connection)
				{
					CommandText = "INSERT OR REPLACE INTO textDims VALUES (:tableId, :tableEntry, :dimKey, :dimTextValue);"
				};

				// All five parameters are attached once and one command is reused; its text is
				// rewritten further on for the real values, staticDims and syncCache while the
				// same tableId and tableEntry values stay bound.
				var tableIdParameter = this.PrepareParameter(command, "tableId");
				var entryParameter = this.PrepareParameter(command, "tableEntry");
				var keyParameter = this.PrepareParameter(command, "dimKey");
				var textValueParameter = this.PrepareParameter(command, "dimTextValue");
				var realValueParameter = this.PrepareParameter(command, "dimRealValue");
				tableIdParameter.Value = guid;
				entryParameter.Value = entryName;
				foreach (var kvp in textDims)
				{
					keyParameter.Value = kvp.Key;
					textValueParameter.Value = kvp.Value;
					this.ExecuteNonQuery(command, transaction);
				}


				// Swapping both names turns the text insert into "INSERT OR REPLACE INTO realDims
				// VALUES (:tableId, :tableEntry, :dimKey, :dimRealValue);".
				command.CommandText = command.CommandText.Replace("textDims", "realDims").Replace("dimTextValue", "dimRealValue");
				foreach (var kvp in realDims)
				{
					keyParameter.Value = kvp.Key;
					realValueParameter.Value = kvp.Value;
					this.ExecuteNonQuery(command, transaction);
				}


				// INSERT OR REPLACE on the (tableId, tableEntry) UNIQUE rule resets an existing
				// entry to order 0 and visible.
				command.CommandText = "INSERT OR REPLACE INTO staticDims VALUES (:tableId, :tableEntry, :entryOrder, :entryVisible);";
				var entryOrderParameter = this.PrepareParameter(command, "entryOrder");
				var entryVisibleParameter = this.PrepareParameter(command, "entryVisible");
				entryOrderParameter.Value = 0;
				entryVisibleParameter.Value = 1;
				this.ExecuteNonQuery(command, transaction);


				// The record made here is what GetSyncEntries returns until ClearSyncEntries
				// removes it.
				command.CommandText = "INSERT OR REPLACE INTO syncCache VALUES (:tableId, :tableEntry);";
				this.ExecuteNonQuery(command, transaction);

				this.CommitTransaction(transaction);
			}
		}

		/// <summary>
		/// Loads a table by its id. First the domain is read; an unknown id throws
		/// ArgumentException. Then the domain's identifier values are read, and the work is handed
		/// to the domain-and-identifiers overload, which looks the tableId up again.
		/// </summary>
		public DimTable GetTable(string guid)
		{
			if (guid == null)
			{
				throw new ArgumentNullException(nameof(guid));
			}


			var result = new DimTable
			{
				TableGuid = guid,
				TableIds = new Dictionary<string, string>()
			};

			using (var connection = this.GetConnection(this.connectionString))
			{
				var command = new SQLiteCommand(connection)
				{
					CommandText = "SELECT tableDomain FROM dimTables WHERE tableId = :id;"
				};
				command.Parameters.AddWithValue("id", guid);
				var reader = command.ExecuteReader();
				if (reader.HasRows)
				{
					reader.Read();
					result.Domain = reader.GetString(0);
				}

				reader.Close();
			}


			if (result.Domain == null)
			{
				throw new ArgumentException("The table does not exist.");
			}


			// The select list follows TableDomains order, and domainFacesMap keeps each column's
			// position so that the reader's column i is stored under the matching identifier.
			using (var connection = this.GetConnection(this.connectionString))
			{
				var queryString = new StringBuilder("SELECT ");
				var domainFacesMap = new Dictionary<int, string>();
				var i = 0;
				foreach (var domainFace in StaticData.TableDomains[result.Domain])
				{
					queryString.Append(domainFace);
					queryString.Append(", ");
					domainFacesMap[i] = domainFace;
					i++;
				}

				queryString.Remove(queryString.Length - 2, 2);
				queryString.Append(" FROM ");
				queryString.Append(result.Domain);
				queryString.Append(" WHERE tableId = :id;");


				var command = new SQLiteCommand(connection)
				{
					CommandText = queryString.ToString()
				};
				command.Parameters.AddWithValue("id", result.TableGuid);
				var reader = command.ExecuteReader();
				if (reader.HasRows)
				{
					reader.Read();
					foreach (var face in domainFacesMap)
					{
						result.TableIds[face.Value] = reader.GetString(face.Key);
					}
				}

				reader.Close();
			}


			// The returned object comes from the other overload, so its rows, columns, values and
			// date are all filled in.
			result = this.GetTable(result.Domain, result.TableIds);
			return result;
		}

		/// <summary>
		/// Builds the in-memory table: Rows maps a row index to (entry name, hidden flag), Columns
		/// maps a column index to dimKey, and RealDims and TextDims map row index to column index
		/// to value. An unknown table gives empty collections with TableGuid "".
		/// </summary>
		public DimTable GetTable(string domain, Dictionary<string, string> ids)
		{
			if (domain == null)
			{
				throw new ArgumentNullException(nameof(domain));
			}


			if (ids == null)
			{
				throw new ArgumentNullException(nameof(ids));
			}


			var guid = this.GetTableInfo(domain, ids, out var date);
			var result = new DimTable
			{
				UtcDate = date,
				TableGuid = guid,
				Rows = new Dictionary<uint, (string, bool)>(),
				Columns = new Dictionary<uint, string>(),
				TextDims = new Dictionary<uint, Dictionary<uint, string>>(),
				RealDims = new Dictionary<uint, Dictionary<uint, double>>(),
				Domain = domain,
				TableIds = ids
			};


			using (var connection = this.GetConnection(this.connectionString))
			{
				var command = new SQLiteCommand(connection)
				{
					CommandText = "SELECT tableEntry, dimKey, dimValue, entryVisible FROM realDims NATURAL JOIN staticDims WHERE tableId = :guid ORDER BY entryOrder, dimKey;"
				};
				command.Parameters.AddWithValue("guid", guid);
				var reader = command.ExecuteReader();


				// Indices are handed out in the order first seen, real values first and then text
				// values, so the counters and maps are shared by both passes and a key or entry
				// keeps one index across both.
				var keyIndex = 0U;
				var entryIndex = 0U;
				var keyIndexMap = new Dictionary<string, uint>();
				var entryIndexMap = new Dictionary<string, (uint, bool)>();


				if (reader.HasRows)
				{
					while (reader.Read())
					{
						var entry = reader.GetString(0);
						var key = reader.GetString(1);
						var value = reader.GetDouble(2);
						var visible = reader.GetBoolean(3);

						// The second tuple element is the inverse of entryVisible, so true means
						// hidden; InsertTable inverts it back when writing.
						if (!entryIndexMap.TryGetValue(entry, out var tuple))
						{
							tuple = (entryIndex, !visible);
							entryIndex++;
							entryIndexMap[entry] = tuple;
							result.RealDims[tuple.Item1] = new Dictionary<uint, double>();
						}

						if (!keyIndexMap.TryGetValue(key, out var u))
						{
							u = keyIndex;
							keyIndex++;
							keyIndexMap[key] = u;
						}

						result.RealDims[tuple.Item1][u] = value;
					}
				}

				reader.Close();


				// Same query against textDims; the shared command keeps its guid parameter.
				command.CommandText = command.CommandText.Replace("realDims", "textDims");
				reader = command.ExecuteReader();


				if (reader.HasRows)
				{
					while (reader.Read())
					{
						var entry = reader.GetString(0);
						var key = reader.GetString(1);
						var value = reader.GetString(2);
						var visible = reader.GetBoolean(3);


						if (!entryIndexMap.TryGetValue(entry, out var tuple))
						{
							tuple = (entryIndex, !visible);
							entryIndex++;
							entryIndexMap[entry] = tuple;
							result.TextDims[tuple.Item1] = new Dictionary<uint, string>();
						}

						if (!keyIndexMap.TryGetValue(key, out var u))
						{
							u = keyIndex;
							keyIndex++;
							keyIndexMap[key] = u;
						}

						// An entry first seen in the real pass has no text row dictionary yet, so
						// one is created here before the value is stored.
						if (!result.TextDims.ContainsKey(tuple.Item1))
						{
							result.TextDims[tuple.Item1] = new Dictionary<uint, string>();
						}


						result.TextDims[tuple.Item1][u] = value;
					}
				}

				reader.Close();

				// Inverts the maps: with entries seen in the order "A", "B", Rows becomes {0:
				// ("A", hidden), 1: ("B", hidden)}, and keys fill Columns the same way.
				foreach (var kvp in entryIndexMap)
				{
					result.Rows[kvp.Value.Item1] = (kvp.Key, kvp.Value.Item2);
				}


				foreach (var kvp in keyIndexMap)
				{
					result.Columns[kvp.Value] = kvp.Key;
				}
			}

			return result;
		}

		/// <summary>
		/// Writes a whole in-memory table in one transaction: the dimTables row, the domain row,
		/// staticDims rows from Rows, then realDims and textDims values. With overwrite true, any
		/// table with the same identifiers is removed first on its own connection. A domain missing
		/// from TableDomains throws ArgumentException.
		/// </summary>
		public void InsertTable(DimTable table, bool overwrite = false)
		{
			if (table == null)
			{
				throw new ArgumentNullException(nameof(table));
			}


			if (table == null)
			{
				throw new ArgumentNullException(nameof(table));
			}


			if (!StaticData.TableDomains.ContainsKey(table.Domain.ToLower()))
			{
				throw new ArgumentException("The table domain does not exist.");
			}


			// ids holds only the domain's identifiers, in TableDomains order; a missing identifier
			// makes the TableIds indexer throw before the count check below runs.
			long date = table.UtcDate.Ticks;
			var ids = new Dictionary<string, string>();
			foreach (var domainFace in StaticData.TableDomains[table.Domain.ToLower()])
			{
				ids[domainFace] = table.TableIds[domainFace];
			}

			if (ids.Count < StaticData.TableDomains[table.Domain.ToLower()].Count)
			{
				throw new ArgumentException("The table identification is incomplete.");
			}


			// RemoveTable matches on the identifiers, and the cascade clears the old table's
			// entries before the new rows are added.
			if (overwrite)
			{
				this.RemoveTable(table.Domain, table.TableIds);
			}


			using (var connection = this.GetConnection(this.connectionString))
			{
				var transaction = this.GetTransaction(connection);


				// Plain INSERTs: without overwrite, a table whose identifiers or GUID already
				// exist fails on a constraint, and the whole transaction is rolled back.
				var command = new SQLiteCommand(connection)
				{
					CommandText = "INSERT INTO dimTables VALUES (:id, :domain, :date, :visible);"
				};
				command.Parameters.AddWithValue("id", table.TableGuid);
				command.Parameters.AddWithValue("domain", table.Domain.ToLower());
				command.Parameters.AddWithValue(DateStr, date);
				command.Parameters.AddWithValue("visible", true);
				this.ExecuteNonQuery(command, transaction);

				var domainCommand = new SQLiteCommand(connection);
				var queryString = new StringBuilder("INSERT INTO ");
				queryString.Append(table.Domain.ToLower());

				queryString.Append(" VALUES (:id");

				domainCommand.Parameters.AddWithValue("id", table.TableGuid);

				foreach (var item in ids)
				{
					queryString.Append(", :");
					queryString.Append(item.Key);
					domainCommand.Parameters.AddWithValue(item.Key, item.Value);
				}

				queryString.Append(");");

				domainCommand.CommandText = queryString.ToString();
				this.ExecuteNonQuery(domainCommand, transaction);


				// The Rows key becomes entryOrder, so row indices from GetTable set the sort order
				// when written back.
				var staticTableCommand = new SQLiteCommand(connection)
				{
					CommandText = "INSERT INTO staticDims VALUES (:id, :entry, :sort, :visible);"
				};
				var idParam2 = this.PrepareParameter(staticTableCommand, "id");
				var entryParam = this.PrepareParameter(staticTableCommand, "entry");
				var sortParam = this.PrepareParameter(staticTableCommand, "sort");
				var visibleParam = this.PrepareParameter(staticTableCommand, "visible");
				idParam2.Value = table.TableGuid;
				foreach (var row in table.Rows)
				{
					entryParam.Value = row.Value.Item1;
					sortParam.Value = row.Key;
					// Inverts the hidden flag into entryVisible, the reverse of the inversion
					// GetTable makes on read.
					visibleParam.Value = !row.Value.Item2;
					this.ExecuteNonQuery(staticTableCommand, transaction);
				}


				var realTableCommand = new SQLiteCommand(connection)
				{
					CommandText = "INSERT INTO realDims VALUES (:id, :entry, :key, :value);"
				};
				var id2Param2 = this.PrepareParameter(realTableCommand, "id");
				entryParam = this.PrepareParameter(realTableCommand, "entry");
				var keyParam = this.PrepareParameter(realTableCommand, "key");
				var valueParam = this.PrepareParameter(realTableCommand, "value");
				id2Param2.Value = table.TableGuid;
				// Row and column indices are turned back into names through Rows and Columns; an
				// index missing from either throws.
				foreach (var row in table.RealDims)
				{
					entryParam.Value = table.Rows[row.Key].Item1;
					foreach (var val in row.Value)
					{
						keyParam.Value = table.Columns[val.Key];
						valueParam.Value = val.Value;
						this.ExecuteNonQuery(realTableCommand, transaction);
					}
				}


				var textTableCommand = new SQLiteCommand(connection)
				{
					CommandText = "INSERT INTO textDims VALUES (:id, :entry, :key, :value);"
				};
				var id3Param2 = this.PrepareParameter(textTableCommand, "id");
				entryParam = this.PrepareParameter(textTableCommand, "entry");
				keyParam = this.PrepareParameter(textTableCommand, "key");
				valueParam = this.PrepareParameter(textTableCommand, "value");
				id3Param2.Value = table.TableGuid;
				foreach (var row in table.TextDims)
				{
					entryParam.Value = table.Rows[row.Key].Item1;
					foreach (var val in row.Value)
					{
						keyParam.Value = table.Columns[val.Key];
						valueParam.Value = val.Value;
						this.ExecuteNonQuery(textTableCommand, transaction);
					}
				}

				this.CommitTransaction(transaction);
			}
		}



		/// <summary>
		/// Deletes the dimTables row; the cascades remove its domain row, entries, values and sync
		/// records. An unknown id removes nothing.
		/// </summary>
		public void RemoveTable(string guid)
		{
			if (guid == null)
			{
				throw new ArgumentNullException(nameof(guid));
			}


			using (var dbConnection = this.GetConnection(this.connectionString))
			{
				var queryString = "DELETE FROM dimTables WHERE tableId = :id;";
				var command = new SQLiteCommand(dbConnection)
				{
					CommandText = queryString
				};
				command.Parameters.AddWithValue("id", guid);
				ExecuteNonQuery(command);
			}
		}



		/// <summary>
		/// Deletes every table of the domain whose identifiers match the given ones. Identifiers
		/// the caller leaves out do not narrow the match, so an empty dictionary removes all tables
		/// of the domain.
		/// </summary>
		public void RemoveTable(string domain, Dictionary<string, string> id)
		{
			if (domain == null)
			{
				throw new ArgumentNullException(nameof(domain));
			}


			if (id == null)
			{
				throw new ArgumentNullException(nameof(id));
			}


			var onlyRelevantKeys = this.SanitizeIds(domain, id);
			using (var connection = this.GetConnection(this.connectionString))
			{
				var command = new SQLiteCommand(connection);
				var queryString = new StringBuilder("DELETE FROM dimTables WHERE tableId IN (");
				queryString.Append("SELECT tableId FROM ");
				queryString.Append(domain.ToLower());
				// Without this branch the subquery selects every tableId of the domain.
				if (onlyRelevantKeys.Count > 0)
				{
					queryString.Append(" WHERE ");
					foreach (var idTxt in onlyRelevantKeys)
					{
						queryString.Append(idTxt.Key);
						queryString.Append(" = :");
						queryString.Append(idTxt.Key);
						queryString.Append(" AND ");
						command.Parameters.AddWithValue(idTxt.Key, idTxt.Value);
					}

					queryString.Remove(queryString.Length - 5, 5);
				}

				queryString.Append(");");


				command.CommandText = queryString.ToString();
				this.ExecuteNonQuery(command);
			}
		}

		/// <summary>
		/// Keeps only the keys that are identifiers of the domain, in TableDomains order. A blank
		/// domain throws ArgumentNullException and an unknown one throws ArgumentException, so this
		/// also checks the domain.
		/// </summary>
		private Dictionary<string, string> SanitizeIds(string domain, Dictionary<string, string> ids)
		{
			if (string.IsNullOrWhiteSpace(domain))
			{
				throw new ArgumentNullException(nameof(domain));
			}


			var d = domain.ToLower();
			if (!StaticData.TableDomains.ContainsKey(d))
			{
				throw new ArgumentException("This domain does not exist.");
			}


			var result = new Dictionary<string, string>();
			foreach (var key in StaticData.TableDomains[d])
			{
				if (ids.ContainsKey(key))
				{
					result[key] = ids[key];
				}
			}

			return result;
		}
		#endregion
		#region Sync


		/// <summary>
		/// Empties the whole sync table at once; entries and tables are left alone.
		/// </summary>
		public void ClearSyncEntries()
		{
			using (var dbConnection = this.GetConnection(this.connectionString))
			{
				var queryString = "DELETE FROM syncCache;";
				var command = new SQLiteCommand(dbConnection)
				{
					CommandText = queryString
				};
				ExecuteNonQuery(command);
			}
		}



		/// <summary>
		/// Groups sync records by tableId. An entry written more than once appears as often as it
		/// was recorded.
		/// </summary>
		public Dictionary<string, List<string>> GetSyncEntries()
		{
			using (var dbConnection = this.GetConnection(this.connectionString))
			{
				var queryString = "SELECT tableId, tableEntry FROM syncCache;";
				var command = new SQLiteCommand(dbConnection)
				{
					CommandText = queryString
				};
				SQLiteDataReader reader = command.ExecuteReader();
				var result = new Dictionary<string, List<string>>();
				if (reader.HasRows)
				{
					while (reader.Read())
					{
						var id = reader.GetString(0);
						var entry = reader.GetString(1);
						if (!result.ContainsKey(id)) { result[id] = new List<string>(); }


						result[id].Add(entry);
					}
				}

				reader.Close();
				return result;
			}
		}
		#endregion Sync
		#region ComponentInterface



		/// <summary>
		/// Finds catalogue entries whose stored dimensions equal the given ones within 1e-6 and
		/// whose 'dstvtyp' text equals dstvType, returning one BeamId per entry. Which parameters
		/// are compared, and against which dimKey, depends on the type, as each query shows.
		/// </summary>
		public List<BeamId> FindDstvMatches(string dstvType, double width, double height, double flangeThickness, double webThickness, double radius)
		{
			using (var connection = this.GetConnection(connectionString))
			{
				using (var command = connection.CreateCommand())
				{
					// Each value gets a window of ±1e-6: width 100 is matched BETWEEN 99.999999
					// AND 100.000001.
					command.Parameters.AddWithValue(":dstvtype", dstvType);
					command.Parameters.AddWithValue(":minwidth", width - 1E-6);
					command.Parameters.AddWithValue(":maxwidth", width + 1E-6);
					command.Parameters.AddWithValue(":minheight", height - 1e-6);
					command.Parameters.AddWithValue(":maxheight", height + 1e-6);
					command.Parameters.AddWithValue(":minflange", flangeThickness - 1e-6);
					command.Parameters.AddWithValue(":maxflange", flangeThickness + 1e-6);
					command.Parameters.AddWithValue(":minweb", webThickness - 1e-6);
					command.Parameters.AddWithValue(":maxweb", webThickness + 1e-6);
					command.Parameters.AddWithValue(":minradius", radius - 1e-6);
					command.Parameters.AddWithValue(":maxradius", radius + 1e-6);
					switch (dstvType)
					{
						case "I":
						case "U":
							// The join yields one row per matched realDims condition for an entry,
							// so grouping by entry and requiring the count to equal the number of
							// conditions keeps only entries that match all of them. {0} inserts an
							// optional Radius condition, {1} the count and {2} an extra filter.
							var b1 = @"SELECT region, type, series, textdims.tableEntry
FROM profiles NATURAL JOIN (realDims JOIN textDims ON
	(realDims.tableId = textDims.tableId AND realDims.tableEntry = textDims.tableEntry))
WHERE (textDims.dimKey = 'dstvtyp' AND textDims.dimValue = :dstvtype) AND (
{0}	(realDims.dimKey = 'Hoehe' AND realDims.dimValue BETWEEN :minwidth AND :maxwidth) OR
	(realDims.dimKey = 'Breite' AND realDims.dimValue BETWEEN :minheight AND :maxheight) OR
	(realDims.dimKey = 'Flanschdicke' AND realDims.dimValue BETWEEN :minflange AND :maxflange) OR
	(realDims.dimKey = 'Stegdicke' AND realDims.dimValue BETWEEN :minweb AND :maxweb)
)
GROUP BY textDims.tableId, textDims.tableEntry
HAVING COUNT (textDims.tableEntry) = {1}{2};";
							// A radius below 1e-6 counts as none: four conditions are required and
							// entries that have any 'Radius' value are excluded. Otherwise Radius
							// is a fifth condition and the count rises to 5.
							if (radius < 1e-6)
							{
								command.CommandText = String.Format(b1, "", 4, @" AND
	textDims.tableEntry NOT IN (SELECT DISTINCT tableEntry FROM realDims WHERE dimKey = 'Radius')");
							}
							else
							{
								command.CommandText = String.Format(b1, @"	(realDims.dimKey = 'Radius' AND realDims.dimValue BETWEEN :minradius AND :maxradius) OR
", 5, "");
							}
							break;
						case "T":
							var b2 = @"SELECT region, type, series, textdims.tableEntry
FROM profiles NATURAL JOIN (realDims JOIN textDims ON
	(realDims.tableId = textDims.tableId AND realDims.tableEntry = textDims.tableEntry))
WHERE (textDims.dimKey = 'dstvtyp' AND textDims.dimValue = :dstvtype) AND (
{0}	(realDims.dimKey = 'Breite' AND realDims.dimValue BETWEEN :minwidth AND :maxwidth) OR
	(realDims.dimKey = 'Hoehe' AND realDims.dimValue BETWEEN :minheight AND :maxheight) OR
	(realDims.dimKey = 'Flanschdicke' AND realDims.dimValue BETWEEN :minweb AND :maxweb) OR
	(realDims.dimKey = 'Stegdicke' AND realDims.dimValue BETWEEN :minflange AND :maxflange)
)
GROUP BY textDims.tableId, textDims.tableEntry
HAVING COUNT (textDims.tableEntry) = {1}{2};";
							if (radius < 1e-6)
							{
								command.CommandText = String.Format(b2, "", 4, @" AND
	textDims.tableEntry NOT IN (SELECT DISTINCT tableEntry FROM realDims WHERE dimKey = 'Radius')");
							}
							else
							{
								command.CommandText = String.Format(b2, @"	(realDims.dimKey = 'Radius' AND realDims.dimValue BETWEEN :minradius AND :maxradius) OR
", 5, "");
							}
							break;
						// Two conditions and a required count of 2; width and webThickness are the
						// only inputs used.
						case "RO":
							command.CommandText = @"SELECT region, type, series, textdims.tableEntry
FROM profiles NATURAL JOIN (realDims JOIN textDims ON
	(realDims.tableId = textDims.tableId AND realDims.tableEntry = textDims.tableEntry))
WHERE (textDims.dimKey = 'dstvtyp' AND textDims.dimValue = :dstvtype) AND (
	(realDims.dimKey = 'Durchmesser' AND realDims.dimValue BETWEEN :minwidth AND :maxwidth) OR
	(realDims.dimKey = 'Dicke' AND realDims.dimValue BETWEEN :minweb AND :maxweb)
)
GROUP BY textDims.tableId, textDims.tableEntry
HAVING COUNT (textDims.tableEntry) = 2;";
							break;
						// Has no GROUP BY, so every matching entry gives one row and no count is
						// checked.
						case "RU":
							command.CommandText = @"SELECT region, type, series, textdims.tableEntry
FROM profiles NATURAL JOIN (realDims JOIN textDims ON
	(realDims.tableId = textDims.tableId AND realDims.tableEntry = textDims.tableEntry))
WHERE (textDims.dimKey = 'dstvtyp' AND textDims.dimValue = :dstvtype) AND (
	(realDims.dimKey = 'Durchmesser' AND realDims.dimValue BETWEEN :minwidth AND :maxwidth)
);";
							break;
						case "B":
							command.CommandText = @"SELECT region, type, series, textdims.tableEntry
FROM profiles NATURAL JOIN (realDims JOIN textDims ON
	(realDims.tableId = textDims.tableId AND realDims.tableEntry = textDims.tableEntry))
WHERE (textDims.dimKey = 'dstvtyp' AND textDims.dimValue = :dstvtype) AND (
	(realDims.dimKey = 'Breite' AND realDims.dimValue BETWEEN :minwidth AND :maxwidth) OR
	(realDims.dimKey = 'Dicke' AND realDims.dimValue BETWEEN :minweb AND :maxweb)
)
GROUP BY textDims.tableId, textDims.tableEntry
HAVING COUNT (textDims.tableEntry) = 2;";
							break;
						case "L":
							var b3 = @"SELECT region, type, series, textdims.tableEntry
FROM profiles NATURAL JOIN (realDims JOIN textDims ON
	(realDims.tableId = textDims.tableId AND realDims.tableEntry = textDims.tableEntry))
WHERE (textDims.dimKey = 'dstvtyp' AND textDims.dimValue = :dstvtype) AND (
{0}	(realDims.dimKey = 'A' AND realDims.dimValue BETWEEN :minwidth AND :maxwidth) OR
	(realDims.dimKey = 'B' AND realDims.dimValue BETWEEN :minheight AND :maxheight) OR
	(realDims.dimKey = 'Dicke' AND realDims.dimValue BETWEEN :minweb AND :maxweb)
)
GROUP BY textDims.tableId, textDims.tableEntry
HAVING COUNT (textDims.tableEntry) = {1}{2};";
							if (radius < 1e-6)
							{
								command.CommandText = String.Format(b3, "", 3, @" AND
	textDims.tableEntry NOT IN (SELECT DISTINCT tableEntry FROM realDims WHERE dimKey = 'Radius')");
							}
							else
							{
								command.CommandText = String.Format(b3, @"	(realDims.dimKey = 'Radius' AND realDims.dimValue BETWEEN :minradius AND :maxradius) OR
", 4, "");
							}

							break;
						case "M":
							var b4 = @"SELECT region, type, series, textdims.tableEntry
FROM profiles NATURAL JOIN (realDims JOIN textDims ON
	(realDims.tableId = textDims.tableId AND realDims.tableEntry = textDims.tableEntry))
WHERE (textDims.dimKey = 'dstvtyp' AND textDims.dimValue = :dstvtype) AND (
{0}	(realDims.dimKey = 'Hoehe' AND realDims.dimValue BETWEEN :minwidth AND :maxwidth) OR
	(realDims.dimKey = 'Breite' AND realDims.dimValue BETWEEN :minheight AND :maxheight) OR
	(realDims.dimKey = 'Dicke' AND realDims.dimValue BETWEEN :minweb AND :maxweb)
)
GROUP BY textDims.tableId, textDims.tableEntry
HAVING COUNT (textDims.tableEntry) = {1}{2};";
							if (radius < 1e-6)
							{
								command.CommandText = String.Format(b4, "", 3, @" AND
	textDims.tableEntry NOT IN (SELECT DISTINCT tableEntry FROM realDims WHERE dimKey = 'Radius')");
							}
							else
							{
								// The stored Radius is compared with radius plus webThickness:
								// radius 5 and webThickness 3 match a stored value within 8 ±
								// 1e-6. The bounds set earlier are replaced here.
								radius += webThickness;
								command.Parameters[":minradius"].Value = radius - 1e-6;
								command.Parameters[":maxradius"].Value = radius + 1e-6;
								command.CommandText = String.Format(b4, @"	(realDims.dimKey = 'Radius' AND realDims.dimValue BETWEEN :minradius AND :maxradius) OR
", 4, "");
							}
							break;
					}

					// The four selected columns become the BeamId fields in the order region,
					// type, series, entry name.
					using (var reader = command.ExecuteReader())
					{
						var beams = new List<BeamId>();
						while (reader.Read())
						{
							beams.Add(new BeamId(
								reader.GetString(0), reader.GetString(1),
								reader.GetString(2), reader.GetString(3)
								));
						}

						return beams;
					}
				}
			}
		}

		#endregion


		#region Endplates

		/// <summary>
		/// Looks the template up in the "endplates" domain by region and series only.
		/// </summary>
		public string GetEndplateTemplatePath(string region, string series)
		{
			var ids = new Dictionary<string, string>
			{
				["region"] = region,
				["series"] = series
			};
			return this.GetTemplatePath("endplates", ids);
		}

		/// <summary>
		/// Returns the numeric dimensions of one endplate entry, or an empty dictionary when
		/// nothing matches.
		/// </summary>
		public Dictionary<string, double> GetEndplate(string region, string series, string entry)
		{
			var ids = new Dictionary<string, string>
			{
				["region"] = region,
				["series"] = series
			};
			return this.GetRealEntry("endplates", ids, entry);
		}

		/// <summary>
		/// Returns the visible endplate entries in visible tables whose four text dimensions all
		/// equal the given profile values; HAVING COUNT = 4 requires every one of the four OR
		/// branches to match a row.
		/// </summary>
		public List<string> QueryEndplates(string profileregion, string profiletype, string profileseries, string profilesize)
		{
			using (var dbConnection = this.GetConnection(this.connectionString))
			{
				var queryString =
					"SELECT DISTINCT tableEntry FROM textDims NATURAL JOIN staticDims WHERE entryVisible != 0 AND tableId IN (SELECT tableId FROM endplates NATURAL JOIN dimTables WHERE tableVisible != 0) AND (dimKey = 'profileregion' AND dimValue = :profileregion OR dimKey = 'profiletype' AND dimValue = :profiletype OR dimKey = 'profileseries' AND dimValue = :profileseries OR dimKey = 'profile' AND dimValue = :profile) GROUP BY tableEntry HAVING COUNT (tableEntry) = 4;";
				var command = new SQLiteCommand(dbConnection)
				{
					CommandText = queryString
				};
				command.Parameters.AddWithValue(ProfileRegionStr, profileregion);
				command.Parameters.AddWithValue(ProfileTypeStr, profiletype);
				command.Parameters.AddWithValue(ProfileSeriesStr, profileseries);
				command.Parameters.AddWithValue(ProfileStr, profilesize);
				SQLiteDataReader reader = command.ExecuteReader();

				var result = new List<string>();
				if (reader.HasRows)
				{
					while (reader.Read())
					{
						result.Add(reader.GetString(0));
					}
				}

				reader.Close();
				return result;
			}
		}
		#endregion
		
		/// <summary>
		/// Copies data from the older cache file. Endplate and ClipAngleConnection presets become
		/// entries of the "presets" domain, whose only identifier value is the type; other preset
		/// types and names in customRailings are skipped. Settings are copied only when their key
		/// is in defaultSettings, replacing any current value.
		/// </summary>
		private void Migrate20180509()
		{
			var customRailings = new HashSet<string> { "IW 1612", "IW 1613", "IW 1621", "IW 1622", "IW 1623", "IW 2012", "IW 2013", "IW 2014", "IW 2021", "IW 2022", "IW 2023", "IW 2024", "IW 2412", "IW 2413", "IW 2414", "IW 2415", "IW 2421", "IW 2422", "IW 2423", "IW 2424", "IW 2425", "IWH 1612", "IWH 1621", "IWH 2012", "IWH 2013", "IWH 2021", "IWH 2412", "IWH 2413", "IWH 2421" };
			var defaultSettings = new HashSet<string> { "VirtualComponents", "WeldmentAssemblies", "BeamWCAs", "ForceLanguage", "Units", "UnitsLast", "BeamPreviewColor", "BeamPreviewTransparency", "PartPreviewColor", "PartPreviewTransparency", "CutPreviewColor", "CutPreviewTransparency", "RibTolerance", "RibWidth", "RibRadius", "CopeTolerance" };
			// MigratePresets
			var oldPresets = new Dictionary<string, (string, string)>();
			var oldPresetValues = new Dictionary<string, Dictionary<string, string>>();
			var oldSettings = new Dictionary<string, string>();
			// The old file is opened without the "Foreign Keys" option, and it is only read.
			var oldFile = "Data Source=" + Path.Combine(CachePath, "cache20180509.db");
			using (var connection = this.GetConnection(oldFile))
			{
				var reader = new SQLiteCommand(connection)
				{
					CommandText = "SELECT uuid, type, name FROM presets;"
				}.ExecuteReader();
				if (reader.HasRows)
				{
					while (reader.Read())
					{
						var uuid = reader.GetString(0);
						var type = reader.GetString(1);
						var name = reader.GetString(2);
						oldPresets[uuid] = (name, type);
					}
				}

				reader.Close();


				// One command is reused for each preset uuid, with only its parameter value
				// changed, to load that preset's key/value pairs.
				var command = new SQLiteCommand(connection)
				{
					CommandText = "SELECT key, value FROM presetValues WHERE uuid = :uuid;"
				};
				var uuidParam = this.PrepareParameter(command, "uuid");
				foreach (var uuid in oldPresets.Keys)
				{
					oldPresetValues[uuid] = new Dictionary<string, string>();
					uuidParam.Value = uuid;
					reader = command.ExecuteReader();
					if (reader.HasRows)
					{
						while (reader.Read())
						{
							var key = reader.GetString(0);
							var value = reader.GetString(1);
							oldPresetValues[uuid][key] = value;
						}
					}

					reader.Close();
				}


				reader = new SQLiteCommand(connection)
				{
					CommandText = "SELECT key, value FROM settings;"
				}.ExecuteReader();
				if (reader.HasRows)
				{
					while (reader.Read())
					{
						var key = reader.GetString(0);
						var value = reader.GetString(1);
						oldSettings[key] = value;
					}
				}

				reader.Close();
			}


			// Presets are written through InsertTableEntry, so each one also gets a syncCache
			// record and a dimTables row for its type.
			foreach (var preset in oldPresets)
			{
				var doubleDims = new Dictionary<string, double>();
				var textDims = new Dictionary<string, string>();
				string type = "";
				switch (preset.Value.Item2)
				{
					case "Endplate":
						type = "Endplate";
						foreach (var kvp in oldPresetValues[preset.Key])
						{
							switch (kvp.Key)
							{
								case "Region":
									textDims[ProfileRegionStr] = kvp.Value;
									break;
								case "Type":
									textDims[ProfileTypeStr] = kvp.Value;
									break;
								case "Series":
									textDims[ProfileSeriesStr] = kvp.Value;
									break;
								case "Size":
									textDims[ProfileStr] = kvp.Value;
									break;
								// Screw is kept as text; every other key outside this switch must
								// parse as an invariant double, or double.Parse throws.
								case "Screw":
									textDims[kvp.Key] = kvp.Value;
									break;
								// Stored as a number: true becomes 1.0 and false becomes 0.0.
								case "Symmetric":
									var b = bool.Parse(kvp.Value);
									doubleDims[kvp.Key] = Convert.ToDouble(b);
									break;
								default:
									doubleDims[kvp.Key] = double.Parse(kvp.Value, System.Globalization.CultureInfo.InvariantCulture);
									break;
							}
						}

						break;
					// Presets whose name appears in customRailings are skipped here, so they never
					// reach the presets table.
					case "ClipAngleConnection":
						if (customRailings.Contains(preset.Value.Item1))
						{
							continue;
						}
						type = "ClipAngleConnection";
						foreach (var kvp in oldPresetValues[preset.Key])
						{
							if (kvp.Key == "Profile")
							{
								textDims[kvp.Key] = kvp.Value;
								// A Profile value with at least one 'x' splits into two or more
								// parts and gets "L-ungleich"; one with no 'x' gets "L-gleich".
								if (kvp.Value.Split('x').Length > 1)
								{
									textDims["ProfileSeries"] = "L-ungleich";
								}
								else
								{
									textDims["ProfileSeries"] = "L-gleich";
								}
							}
							else
							{
								doubleDims[kvp.Key] = double.Parse(kvp.Value, System.Globalization.CultureInfo.InvariantCulture);
							}
							// These are set inside the loop, so a preset with no values gets
							// neither key.
							textDims["ProfileRegion"] = "DE";
							textDims["ProfileType"] = "L";
						}

						break;
					default:
						continue;
				}

				// Every Endplate entry ends up with HoleRow0 to HoleRow7 and HoleColumn0 to
				// HoleColumn4 exclusive, that is HoleColumn0 to HoleColumn3, with 0 filling any
				// missing value.
				if (type == "Endplate")
				{
					for (int i = 0; i != 8; i++)
					{
						var key = "HoleRow" + i.ToString(System.Globalization.CultureInfo.InvariantCulture);
						if (!doubleDims.ContainsKey(key))
						{
							doubleDims[key] = 0;
						}
					}

					for (int i = 0; i != 4; i++)
					{
						var key = "HoleColumn" + i.ToString(System.Globalization.CultureInfo.InvariantCulture);
						if (!doubleDims.ContainsKey(key))
						{
							doubleDims[key] = 0;
						}
					}
				}
				// The preset name becomes the entry name, and the type string picks the table, so
				// both kinds end up in separate tables of the same domain.
				this.InsertTableEntry("presets", new Dictionary<string, string> { ["type"] = type }, preset.Value.Item1,
					textDims, doubleDims);
			}

			// overwrite is true, so an imported value replaces any value already stored under the
			// same key.
			foreach (var kvp in oldSettings)
			{
				if (!defaultSettings.Contains(kvp.Key))
				{
					continue;
				}
				this.InsertSetting(kvp.Key, kvp.Value, true);
			}
		}
	}
}
