/*
 * Manages the SQLite file that holds user input and keeps its schema at TargetVersion. Each save
 * or load opens a new connection through OpenConnection. That method opens the file, reads the
 * stored schema version through GetVersion, and, if that version is behind, loads the numbered
 * scripts through GetScripts and runs them in one transaction. SQLite errors become
 * AluBeamDbException, with text from CreateRuntimeErrorMsg. Read-only failures when opening,
 * migrating or saving become SecurityException instead.
 */
using System;
using System.Data.Common;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;


namespace Zenledex.Alu.Sqlite
{
	internal class AluSqliteBase
	{
		// TargetVersion needs to increase with every new migration script
		// written.
		private const int TargetVersion = 1;

		/// <summary>
		/// Built once and reused for every connection, so the foreign-key setting is applied each
		/// time a connection opens.
		/// </summary>
		private readonly string connectionString;

		private readonly string scriptDirectory;

		/// <summary>
		/// Kept so that error messages can name the file.
		/// </summary>
		private readonly string dbFile;

		/// <summary>
		/// Only builds the connection string; the file is not opened until OpenConnection runs.
		/// </summary>
		internal AluSqliteBase(string dbFile,
			string scriptDirectory)
		{
			this.dbFile = dbFile ?? throw new ArgumentNullException(nameof(dbFile));
			this.scriptDirectory = scriptDirectory
				?? throw new ArgumentNullException(nameof(scriptDirectory));

			foreach (char c in Path.GetInvalidPathChars())
			{
				if (dbFile.Contains(c))
					throw new ArgumentException(Errors.InvalidDbFilename);
				if (scriptDirectory.Contains(c))
					throw new ArgumentException(Errors.InvalidScriptPath);
			}

			SQLiteConnectionStringBuilder connectionStringBuilder
				= new SQLiteConnectionStringBuilder()
				{
					DataSource = dbFile,
					// Foreign keys are not enabled by default. We do however
					// depend on it for cascading data wiping.
					ForeignKeys = true
				};

			this.connectionString = connectionStringBuilder.ToString();
		}

		/// <summary>
		/// Returns an open connection whose schema is at TargetVersion. The caller owns it and must
		/// dispose it, as SaveUserInput and LoadUserInput do with using.
		/// </summary>
		internal SQLiteConnection OpenConnection()
		{
			SQLiteConnection connection = new SQLiteConnection(this.connectionString);
			try
			{
				connection.Open();
			}
			catch (SQLiteException e)
			{
				// ReadOnly is checked first because CreateRuntimeErrorMsg has no case for it and
				// would give a null message.
				SQLiteErrorCode errorCode = (SQLiteErrorCode)e.ErrorCode;

				// Without write access to the file the database cannot be
				// opened for writing.
				if (errorCode == SQLiteErrorCode.ReadOnly)
				{
					throw new SecurityException(
						"No write access to the general database.",
						e);
				}

				throw new AluBeamDbException(
						CreateRuntimeErrorMsg(errorCode),
						e);
			}

			// Runs on every open, so a new or outdated file is migrated before any query touches
			// userinput.
			this.InitIfNeeded(connection);
			return connection;
		}

		/// <summary>
		/// Reads one script per missing version, from currentVersion + 1 up to TargetVersion, in
		/// ascending order and as UTF-8. For example, currentVersion 0 with TargetVersion 1 gives
		/// Range(1, 1), which is only AluFrame1.sql, while currentVersion 1 gives an empty array.
		/// </summary>
		private string[] GetScripts(int currentVersion)
		{
			try
			{
				return Enumerable.Range(currentVersion + 1, TargetVersion - currentVersion)
					.Select(i => "AluFrame"
						+ i.ToString(NumberFormatInfo.InvariantInfo)
						+ ".sql")
					.Select(f => Path.Combine(this.scriptDirectory, f))
					.Select(f => File.ReadAllText(f, Encoding.UTF8))
					.ToArray();
			}
			catch (IOException e)
			{
				throw new AluBeamDbException(Errors.SqliteIoError, e);
			}
			catch (ArgumentOutOfRangeException e)
			{
				// Range throws this when TargetVersion - currentVersion is negative, meaning the
				// stored version is ahead of the code; that case is reported as a corrupt
				// database.
				throw new AluBeamDbException(
					string.Format(
						Errors.SqliteCorrupt,
						this.dbFile),
					e);
			}
			catch (UnauthorizedAccessException e)
			{
				throw new AluBeamDbException(Errors.SqliteMissingScript, e);
			}
			catch (SecurityException e)
			{
				throw new AluBeamDbException(Errors.SqliteMissingScript, e);
			}
		}

		/// <summary>
		/// A missing meta table or version row gives null, which is treated as version 0 so that
		/// every script runs.
		/// </summary>
		private void InitIfNeeded(SQLiteConnection connection)
		{
			int? version = this.GetVersion(connection);

			// Under lifted comparison, a null version makes this test false, so a fresh database
			// falls through to migration.
			if (version >= TargetVersion)
			{
				return;
			}

			string[] scripts = this.GetScripts(version ?? 0);

			if (scripts.Length > 0)
			{
				try
				{
					// All scripts share one transaction and are committed together only after the
					// last one has succeeded.
					SQLiteTransaction transaction = connection.BeginTransaction();
					foreach (string c in scripts)
					{
						DbCommand command = connection.CreateCommand();
						command.CommandText = c;
						command.ExecuteNonQuery();
					}
					transaction.Commit();
				}
				catch (SQLiteException e)
				{
					SQLiteErrorCode errorCode = (SQLiteErrorCode)e.ErrorCode;
					if (errorCode == SQLiteErrorCode.ReadOnly)
					{
						throw new SecurityException(
							"No write access to the general database.",
							e);
					}
					throw new AluBeamDbException(
						this.CreateRuntimeErrorMsg(errorCode),
						e);
				}
			}
		}

		/// <summary>
		/// Maps the codes it knows to a message and appends the database path when the file itself
		/// is at fault. Any other code, ReadOnly included, leaves the message null.
		/// </summary>
		internal string CreateRuntimeErrorMsg(SQLiteErrorCode code)
		{
			string message = null;

			switch (code)
			{
				case SQLiteErrorCode.CantOpen:
					message = Errors.SqliteCantOpen + this.dbFile;
					break;
				case SQLiteErrorCode.Corrupt:
					message = Errors.SqliteCorrupt + this.dbFile;
					break;
				case SQLiteErrorCode.Error:
					message = Errors.SqliteUndefinedError;
					break;
				case SQLiteErrorCode.Full:
					message = Errors.SqliteFullDisk;
					break;
				case SQLiteErrorCode.IoErr:
					message = Errors.SqliteIoError;
					break;
				case SQLiteErrorCode.NoLfs:
					message = Errors.SqliteNoLfs;
					break;
				case SQLiteErrorCode.NoMem:
					message = Errors.SqliteNoMemory;
					break;
				case SQLiteErrorCode.NotADb:
					message = Errors.SqliteNoDbFile + this.dbFile;
					break;
			}

			return message;
		}

		/// <summary>
		/// Checks sqlite_master for a table or view named meta before reading it, because querying
		/// a missing table would fail. Only then does it read the AluFrameVersion row, whose text
		/// is parsed as an invariant-culture integer.
		/// </summary>
		private int? GetVersion(SQLiteConnection connection)
		{
			SQLiteCommand command = connection.CreateCommand();
			command.CommandText = "SELECT name\n"
				+ "FROM sqlite_master\n"
				+ "WHERE type IN ('table', 'view') AND name = 'meta';";

			try
			{
				DbDataReader reader = command.ExecuteReader();
				bool metaTableExists = reader.HasRows;
				// The first reader is closed before a second command runs on the same connection.
				reader.Close();

				int? version = null;

				if (metaTableExists)
				{
					command = connection.CreateCommand();
					command.CommandText = "SELECT value\n"
						+ "FROM meta\n"
						+ "WHERE key = 'AluFrameVersion';";

					SQLiteDataReader metaReader = command.ExecuteReader();
					if (metaReader.Read())
					{
						version = int.Parse(
							metaReader.GetString(0),
							NumberStyles.Integer,
							CultureInfo.InvariantCulture);
					}
					metaReader.Close();
				}

				return version;
			}
			catch (SQLiteException e)
			{
				throw new AluBeamDbException(
					this.CreateRuntimeErrorMsg((SQLiteErrorCode)e.ErrorCode),
					e);
			}
		}

		internal void SaveUserInput(string context,
			string control,
			string precondition,
			string value)
		{
			if (context == null)
				throw new ArgumentNullException(nameof(context));
			if (control == null)
				throw new ArgumentNullException(nameof(control));
			if (precondition == null)
				throw new ArgumentNullException(nameof(precondition));
			if (value == null)
				throw new ArgumentNullException(nameof(value));

			using (SQLiteConnection connection = this.OpenConnection())
			{
				SQLiteCommand command = connection.CreateCommand();
				// The VALUES are positional, so the four parameters must match the column order of
				// userinput. With OR REPLACE, a row that conflicts on a uniqueness constraint is
				// replaced, so a repeated save overwrites the earlier value.
				command.CommandText = "INSERT OR REPLACE INTO userinput VALUES (:context, :control, :precondition, :value);";
				command.Parameters.AddWithValue(":context", context);
				command.Parameters.AddWithValue(":control", control);
				command.Parameters.AddWithValue(":precondition", precondition);
				command.Parameters.AddWithValue(":value", value);

				try
				{
					command.ExecuteNonQuery();
				}
				catch (SQLiteException e)
				{
					SQLiteErrorCode errorCode = (SQLiteErrorCode)e.ErrorCode;
					if (errorCode == SQLiteErrorCode.ReadOnly)
					{
						throw new SecurityException(
							"No write access to the general database.",
							e);
					}
					throw new AluBeamDbException(
						this.CreateRuntimeErrorMsg(errorCode),
						e);
				}
			}
		}


		/// <summary>
		/// Returns the value of the first matching row, or null when no row matches. The finally
		/// block closes the reader on both the return path and the error path.
		/// </summary>
		internal string LoadUserInput(string context,
			string control,
			string precondition)
		{
			if (context == null)
				throw new ArgumentNullException(nameof(context));
			if (control == null)
				throw new ArgumentNullException(nameof(control));
			if (precondition == null)
				throw new ArgumentNullException(nameof(precondition));

			using (SQLiteConnection connection = this.OpenConnection())
			{
				SQLiteCommand command = connection.CreateCommand();
				command.CommandText =
					"SELECT value\n"
					+ "FROM userinput\n"
					+ "WHERE context = :context AND control = :control AND precondition = :precondition;";
				command.Parameters.AddWithValue(":context", context);
				command.Parameters.AddWithValue(":control", control);
				command.Parameters.AddWithValue(":precondition", precondition);
				SQLiteDataReader reader = null;

				try
				{
					reader = command.ExecuteReader();
					string result = null;

					if (reader.Read())
					{
						result = reader.GetString(0);
					}
					return result;
				}
				catch (SQLiteException e)
				{
					throw new AluBeamDbException(
						this.CreateRuntimeErrorMsg((SQLiteErrorCode)e.ErrorCode),
						e);
				}
				finally
				{
					reader?.Close();
				}
			}
		}
	}
}
