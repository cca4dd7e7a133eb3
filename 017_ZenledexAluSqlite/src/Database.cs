/*
 * Opens SQLite connections to a database file whose folder and name come from an
 * ISqliteDatabaseInfo, and on each open brings the schema up to a target version by running
 * numbered migration scripts. The connection string and file path are built once and cached.
 * GetConnection calls InitIfNeeded, which reads the current version from the meta table and loads
 * each missing script from disk. SQLite error codes are turned into SecurityException or
 * AluBeamDbException, with messages from CreateRuntimeErrorMessage. Equality and hashing use the
 * file path, which is only set once GetConnection or GetFile has run.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Security;
using System.Text;


namespace Zenledex.Alu.Sqlite
{
	// provide (managed) connection / transaction, tools to create database, apply migrations etc.
	internal
	class Database
	: IEquatable < Database >
	{
		/// <summary>
		/// Supplies the folder, filename, target version, version key and script naming; the
		/// constructor rejects null.
		/// </summary>
		private readonly ISqliteDatabaseInfo data;

		/// <summary>
		/// Null until CreateConnectionStringIfNeeded runs, which sets file at the same time.
		/// </summary>
		private string connectionString;
		private string file;

		internal
			Database ( ISqliteDatabaseInfo data )
		{
			this.data = data ?? throw new ArgumentNullException ( "data" );
		}

		internal
			SQLiteConnection GetConnection ()
		{

			// Also sets file, which the error messages below append.
			CreateConnectionStringIfNeeded ();

			var connection = new SQLiteConnection ( connectionString );

			try
			{
				connection.Open ();
			}
			catch ( SQLiteException e )
			{
				// ReadOnly becomes a SecurityException; other codes become AluBeamDbException,
				// whose message is null for codes that CreateRuntimeErrorMessage does not map.
				var errorCode = ( SQLiteErrorCode ) e.ErrorCode;

				if ( errorCode == SQLiteErrorCode.ReadOnly )
				{
					// should not happen as write access is required on both, the folder and the file
					throw new SecurityException ( "Write access to the database was denied.", e );
				}

				var message = CreateRuntimeErrorMessage ( errorCode );

				throw new AluBeamDbException ( message, e );
			}

			try
			{
				// If migration fails, the connection is closed before the original exception is
				// rethrown, so the caller never receives a connection to an outdated schema.
				InitIfNeeded ( connection );
			}
			catch
			{
				connection.Close ();

				throw ;
			}

			return connection;
		}

		internal
			string GetFile ()
		{
			CreateConnectionStringIfNeeded ();

			return file;
		}

		internal
			Guid? GetUid ( SQLiteConnection connection )
		{
			// requires connection, otherwise would lead to undesired recursion

			var sqliteCommand = connection.CreateCommand ();
			sqliteCommand.CommandText = 
				@"SELECT value
FROM meta
WHERE key = 'Uid';";

			SQLiteDataReader reader = null;

			try
			{
				reader = sqliteCommand.ExecuteReader ();

				if ( reader.HasRows )
				{
					reader.Read ();
					// The stored text must be in a form the Guid constructor accepts, such as the
					// one SetUid writes.
					return new Guid ( reader.GetString ( 0 ) );
				}

				return null;
			}
			finally
			{
				reader?.Close ();
			}
		}

		internal
			void SetUid ( Guid uid, SQLiteConnection connection )
		{
			var sqliteCommand = connection.CreateCommand ();
			sqliteCommand.CommandText =
				@"INSERT INTO meta VALUES ('Uid', :uid);";
			sqliteCommand.Parameters.AddWithValue ( ":uid", uid.ToString () );

			sqliteCommand.ExecuteNonQuery ();
		}


		// Low Level SQLite and Database related functions

		private
			void CreateConnectionStringIfNeeded ()
		{
			// Cached after the first call, so later changes to the folder or filename in data are
			// not picked up.
			if ( connectionString != null )
			{
				return ;
			}

			file = Path.Combine ( data.GetFolder().FullName, data.DatabaseFilename );

			var connectionStringBuilder = new SQLiteConnectionStringBuilder
			{
				DataSource = file,
				ForeignKeys = true
			};

			connectionString = connectionStringBuilder.ToString ();
		}


		private
			void InitIfNeeded ( SQLiteConnection connection )
		{
			// A negative version or one above the target throws. For example, version 2 with
			// target 5 loads scripts 3, 4 and 5.
			int version = GetVersion ( connection );

			if ( version < 0 || version > data.TargetVersion )
			{
				throw new DatabaseVersionMismatchException ();
			}

			if ( version == data.TargetVersion )
			{
				return ; // OK, up-to-date
			}

			List < String > scripts = GetScripts ( version );

			if ( scripts.Count == 0 )
			{
				return ;
			}

			try
			{
				// Upgrade (delta[n] scripts) version to target (n) version
				SQLiteTransaction transaction = connection.BeginTransaction ();

				foreach ( string script in scripts )
				{
					DbCommand command = connection.CreateCommand();
					command.CommandText = script;
					command.ExecuteNonQuery();
				}

				transaction.Commit ();
			}
			catch ( SQLiteException e )
			{
				var errorCode = ( SQLiteErrorCode ) e.ErrorCode;

				if ( errorCode == SQLiteErrorCode.ReadOnly )
				{
					throw new SecurityException ( "Write access to the database was denied.", e );
				}

				var message = CreateRuntimeErrorMessage ( errorCode );

				throw new AluBeamDbException ( message, e );
			}
		}

		private
			List < string > GetScripts ( int currentVersion )
		{
			try
			{
				var scripts = new List <string>();

				// Runs target minus current times, numbering from current + 1. The number is
				// formatted with the invariant culture and placed into ScriptFilenamePattern.
				for ( int i = 0; i != data.TargetVersion - currentVersion; i++ )
				{
					int number = currentVersion + 1 + i;

					string filename = string.Format ( data.ScriptFilenamePattern, number.ToString ( CultureInfo.InvariantCulture ) );
					string filepath = Path.Combine ( data.GetScriptFolder().FullName, filename );
					string script = File.ReadAllText ( filepath, Encoding.UTF8 );

					scripts.Add ( script );
				}

				return scripts;
			}
			catch ( IOException e )
			{
				throw new AluBeamDbException ( Errors.SqliteIoError, e );
			}
			catch ( ArgumentOutOfRangeException e )
			{
				throw new AluBeamDbException ( String.Format ( Errors.SqliteCorrupt, file ), e );
			}
			catch ( UnauthorizedAccessException e )
			{
				throw new AluBeamDbException ( Errors.SqliteMissingScript, e );
			}
			catch ( SecurityException e )
			{
				throw new AluBeamDbException ( Errors.SqliteMissingScript, e );
			}
		}


		// Low Level meta access functions


		private
			bool MetaTableExists ( SQLiteConnection sqliteConnection )
		{
			// Looks in sqlite_master for a table or view named meta.
			var command = sqliteConnection.CreateCommand ();

			command.CommandText =
				@"SELECT name
FROM sqlite_master
WHERE type IN ('table', 'view') AND name = 'meta';";

			SQLiteDataReader reader = null;

			try
			{
				reader = command.ExecuteReader ();

				return reader.HasRows;
			}
			catch ( SQLiteException e )
			{
				var errorCode = ( SQLiteErrorCode ) e.ErrorCode;
				var message = CreateRuntimeErrorMessage ( errorCode );

				throw new AluBeamDbException ( message, e );
			}
			finally
			{
				reader?.Close ();
			}
		}

		private
			int GetVersion ( SQLiteConnection sqliteConnection )
		{
			// No meta table means a fresh database, so every script from 1 to the target is run.
			if ( !MetaTableExists ( sqliteConnection ) )
			{
				return 0;
			}

			var command = sqliteConnection.CreateCommand ();
			command.CommandText =
				@"SELECT value
FROM meta
WHERE key = :key;";

			command.Parameters.AddWithValue ( ":key", data.VersionKey );

			SQLiteDataReader reader = null;

			try
			{
				reader = command.ExecuteReader ();

				// A missing version row and a non-integer value both report DbVersionInvalid with
				// the file path.
				if ( !reader.HasRows )
				{
					throw new AluBeamDbException ( String.Format ( Errors.DbVersionInvalid, file ) );
				}

				reader.Read ();

				var valueString = reader.GetString ( 0 );

				// NumberStyles.Integer accepts a sign and surrounding whitespace, so "-1" parses
				// here and InitIfNeeded then rejects it.
				if ( !int.TryParse ( valueString, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value ) )
				{
					throw new AluBeamDbException ( String.Format ( Errors.DbVersionInvalid, file ) );
				}

				return value;
			}
			catch ( SQLiteException e )
			{
				var errorCode = ( SQLiteErrorCode ) e.ErrorCode;
				var message = CreateRuntimeErrorMessage ( errorCode );

				throw new AluBeamDbException ( message, e );
			}
			finally
			{
				reader?.Close ();
			}
		}

		internal
			string CreateRuntimeErrorMessage ( SQLiteErrorCode code )
		{
			// CantOpen, Corrupt and NotADb append the file path to their message; any code not
			// listed returns null.
			switch ( code )
			{
				case SQLiteErrorCode.CantOpen: return Errors.SqliteCantOpen + file;
				case SQLiteErrorCode.Corrupt: return Errors.SqliteCorrupt + file;
				case SQLiteErrorCode.Error: return Errors.SqliteUndefinedError;
				case SQLiteErrorCode.Full: return Errors.SqliteFullDisk;
				case SQLiteErrorCode.IoErr: return Errors.SqliteIoError;
				case SQLiteErrorCode.NoLfs: return Errors.SqliteNoLfs;
				case SQLiteErrorCode.NoMem: return Errors.SqliteNoMemory;
				case SQLiteErrorCode.NotADb: return Errors.SqliteNoDbFile + file;
				default: return null;
			}
		}


		public
			bool Equals ( Database other )
		{
			if ( other == null )
			{
				return false;
			}

			// Paths are compared case-insensitively. GetHashCode lowercases with the invariant
			// culture, so databases that are equal here get the same hash.
			return file.Equals ( other.file, StringComparison.OrdinalIgnoreCase );
		}

		public override
			bool Equals ( object obj )
		{
			return Equals ( obj as Database );
		}

		public override
			int GetHashCode ()
		{
			return file.ToLowerInvariant ().GetHashCode ();
		}
	}
}
