/*
 * Keeps joint definitions in a SQLite file under one root folder, next to a Parts folder of part
 * files and a Limbo folder of backups of deleted part files. Init creates or upgrades the schema
 * by running numbered scripts under an exclusive lock and stores a random uid. Connect only checks
 * the versions and the uid, and hands out an instance that owns the open connection. Reads go
 * through ExecuteQuery, which retries while the file is locked. Each write runs in its own
 * exclusive transaction, or in a named savepoint when BeginTransaction already started one. File
 * copies and deletions are tracked so that cancelling or disposing can undo them.
 */
using System;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using Zenledex.Core.Numerics;
using Zenledex.Sections;
using Line = Zenledex.Sections.Line;

namespace Zenledex.Alu.Sqlite
{
	/// <summary>
	/// Represents a connection to a joint definitions database hosted on a remote server.
	/// </summary>
	public sealed class RemoteJointDb : IDisposable
	{
		/// <summary>
		/// The SQLite file name, combined with the folder passed to Init and Connect.
		/// </summary>
		private const string DbFileName = @"database.sqlite";

		/// <summary>
		/// The script name is formatted with each version number in turn, so an upgrade from joint
		/// version 1 to target 3 runs AluConnection2.sql and then AluConnection3.sql from the
		/// script folder.
		/// </summary>
		private const string JointDbScriptNamePattern = @"AluConnection{0}.sql";
		/// <summary>
		/// The meta table key whose text value is parsed as the joint schema version. Joint and
		/// section schemas have separate keys, targets and scripts, so each is upgraded on its own.
		/// </summary>
		private const string JointDbVersionKey = @"AluConnectionsVersion";
		/// <summary>
		/// Init upgrades up to these targets. Connect rejects a database above either target with
		/// DatabaseVersionNewer and one below either target with DatabaseVersionOlder.
		/// </summary>
		private const int JointDbTargetVersion = 3;
		private const string SectionDbScriptNamePattern = @"Sections{0}.sql";
		private const string SectionDbVersionKey = @"SectionsVersion";
		private const int SectionDbTargetVersion = 1;

		/// <summary>
		/// Subfolders of the root folder. New part files are copied into Parts. Before a part file
		/// is deleted, it is copied into Limbo under the part uid so it can be restored.
		/// </summary>
		private const string PartFolderName = @"Parts";
		private const string LimboFolderName = @"Limbo";

		/// <summary>
		/// Opened by Connect and held for the instance's lifetime. It is disposed only by
		/// Dispose(true).
		/// </summary>
		private readonly SQLiteConnection Connection;
		private readonly string PartFolder;
		private readonly string LimboFolder;
		/// <summary>
		/// Number of one-second lock retries, used by ExecuteQuery and BeginTransaction.
		/// </summary>
		private readonly int Timeout;

		public bool Disposed { get; private set; }
		/// <summary>
		/// Set only after BEGIN succeeds in BeginTransaction, and cleared by a successful commit or
		/// cancel. Write methods read it to choose between a savepoint and their own transaction.
		/// </summary>
		public bool TransactionActive { get; private set; }
		/// <summary>
		/// When set, BeginTransaction and every write method throw InvalidOperationException.
		/// Connect also passes it to SQLite, so the connection itself refuses writes.
		/// </summary>
		public readonly bool ReadOnly;

		/// <summary>
		/// The value of the meta row RemoteUid, created once by Init and required by Connect.
		/// </summary>
		public readonly Guid Uid;
		/// <summary>
		/// Full paths of part files copied into Parts since the last commit or cancel.
		/// RollbackFileChanges deletes them, while a commit only clears the list.
		/// </summary>
		private readonly System.Collections.Generic.List<string> NewPartFiles = new System.Collections.Generic.List<string>();
		/// <summary>
		/// Pairs of a deleted part file and its Limbo copy, recorded since the last commit or
		/// cancel. RollbackFileChanges copies each backup over its original.
		/// </summary>
		private readonly System.Collections.Generic.List<(string original, string backup)> DeletedParts = new System.Collections.Generic.List<(string original, string backup)>();

		#region private

		/// <summary>
		/// Called only from Connect, after the connection has been opened and both versions and the
		/// uid have been checked. It derives the Parts and Limbo paths from the root folder.
		/// </summary>
		private RemoteJointDb(SQLiteConnection connection, string folder, Guid uid,
			int timeout, bool readOnly)
		{
			this.Connection = connection;
			this.PartFolder = Path.Combine(folder, PartFolderName);
			this.LimboFolder = Path.Combine(folder, LimboFolderName);
			this.Uid = uid;
			this.Timeout = timeout;
			this.ReadOnly = readOnly;
		}

		/// <summary>
		/// Returns the status plus the joint and section versions. A missing meta table gives (Ok,
		/// 0, 0), which Init treats as a fresh database that needs every script. Busy or Locked map
		/// to DatabaseLocked, IoErr maps to DatabaseCorrupt, and any other SQLite error is
		/// rethrown.
		/// </summary>
		private static (RemoteJointDbStatus, int, int) GetVersions(SQLiteConnection connection)
		{
			int QueryVersion(string key)
			{
				using (var command = connection.CreateCommand())
				{
					command.CommandText =
							@"SELECT value
							  FROM meta
							  WHERE key = :key;";
					command.Parameters.AddWithValue(@":key", key);
					using (var reader = command.ExecuteReader())
					{
						// The value is stored as text and parsed with the invariant culture. A
						// missing key counts as version 0. Non-numeric text throws
						// FormatException, which this method does not catch.
						return reader.Read() ? int.Parse(reader.GetString(0), NumberStyles.Integer, CultureInfo.InvariantCulture) : 0;
					}
				}
			}

			try
			{
				using (var command = connection.CreateCommand())
				{
					// The meta table is looked up in sqlite_master first, so that a brand-new file
					// does not fail with a missing-table error.
					command.CommandText =
							@"SELECT name
							  FROM sqlite_master
							  WHERE type = 'table' AND name = 'meta';";
					using (var reader = command.ExecuteReader())
					{
						if (!reader.HasRows)
							return (RemoteJointDbStatus.Ok, 0, 0);

						// Both version queries run on the same connection while this reader is
						// still open.
						return (RemoteJointDbStatus.Ok, QueryVersion(JointDbVersionKey), QueryVersion(SectionDbVersionKey));
					}
				}
			}
			catch (SQLiteException e)
			{
				switch (e.ResultCode)
				{
					case SQLiteErrorCode.Busy:
					case SQLiteErrorCode.Locked:
						return (RemoteJointDbStatus.DatabaseLocked, 0, 0);
					case SQLiteErrorCode.IoErr:
						return (RemoteJointDbStatus.DatabaseCorrupt, 0, 0);
					default:
						throw;
				}
			}
		}

		/// <summary>
		/// Reads the RemoteUid row of meta and returns null for the uid when the row is absent. The
		/// lock and IoErr mapping matches GetVersions. Text that is not a guid throws
		/// FormatException from Guid.Parse.
		/// </summary>
		private static (RemoteJointDbStatus, Guid?) GetUid(SQLiteConnection connection)
		{
			try
			{
				using (var command = connection.CreateCommand())
				{
					command.CommandText =
							@"SELECT value
							  FROM meta
							  WHERE key = 'RemoteUid';";
					using (var reader = command.ExecuteReader())
						return (RemoteJointDbStatus.Ok, reader.Read() ? Guid.Parse(reader.GetString(0)) : (Guid?)null);
				}
			}
			catch (SQLiteException e)
			{
				switch (e.ResultCode)
				{
					case SQLiteErrorCode.Busy:
					case SQLiteErrorCode.Locked:
						return (RemoteJointDbStatus.DatabaseLocked, null);
					case SQLiteErrorCode.IoErr:
						return (RemoteJointDbStatus.DatabaseCorrupt, null);
					default:
						throw;
				}
			}
		}

		#endregion

		#region static

		/// <summary>
		/// Opens or creates the database file, upgrades both schemas and makes sure a uid exists.
		/// The connection is local and is disposed in the finally block on every path. A status
		/// returned before COMMIT leaves the transaction uncommitted when that connection closes.
		/// Exceptions that are not SQLiteException, such as a missing script file, propagate to the
		/// caller.
		/// </summary>
		public static RemoteJointDbStatus Init(string folder, string scriptFolder)
		{
			var connectionString = new SQLiteConnectionStringBuilder { DataSource = Path.Combine(folder, DbFileName), ForeignKeys = true };
			var connection = new SQLiteConnection(connectionString.ConnectionString);

			// Runs the scripts numbered currentVersion + 1 through targetVersion in ascending
			// order. For example, section version 0 with target 1 runs only Sections1.sql. Whether
			// the meta version is updated depends on the script contents.
			void UpdateDb(string scriptNamePattern, int currentVersion, int targetVersion)
			{
				for (var i = currentVersion + 1; i <= targetVersion; i++)
				{
					var script = string.Format(scriptNamePattern, i.ToString(CultureInfo.InvariantCulture));
					using (var command = connection.CreateCommand())
					{
						// Each script file is read as UTF-8 and its whole text is executed as a
						// single command text.
						command.CommandText = File.ReadAllText(Path.Combine(scriptFolder, script), Encoding.UTF8);
						command.ExecuteNonQuery();
					}
				}
			}

			try
			{
				try
				{
					connection.Open();
				}
				catch (SQLiteException e)
				{
					switch (e.ResultCode)
					{
						case SQLiteErrorCode.CantOpen:
							// CantOpen while the database path is itself a directory means the
							// folder is not usable as a joint database. Otherwise the containing
							// folder is taken to be missing.
							return Directory.Exists(connectionString.DataSource) ? RemoteJointDbStatus.NotConnectedDirectory : RemoteJointDbStatus.DirectoryNotFound;
						case SQLiteErrorCode.Corrupt:
						case SQLiteErrorCode.NotADb:
							return RemoteJointDbStatus.NotConnectedDirectory;
						case SQLiteErrorCode.ReadOnly:
							return RemoteJointDbStatus.ReadOnlyDirectory;
						case SQLiteErrorCode.IoErr:
							return RemoteJointDbStatus.DatabaseCorrupt;
						default:
							throw;
					}
				}

				try
				{
					using (var command = connection.CreateCommand())
					{
						// The exclusive lock blocks other connections during the upgrade, so two
						// concurrent Init calls cannot both run the same scripts.
						command.CommandText = @"BEGIN EXCLUSIVE TRANSACTION;";
						command.ExecuteNonQuery();
					}
				}
				catch (SQLiteException e)
				{
					switch (e.ResultCode)
					{
						case SQLiteErrorCode.Locked:
						case SQLiteErrorCode.Busy:
							return RemoteJointDbStatus.DatabaseLocked;
						case SQLiteErrorCode.ReadOnly:
							return RemoteJointDbStatus.ReadOnlyDirectory;
						case SQLiteErrorCode.IoErr:
							return RemoteJointDbStatus.DatabaseCorrupt;
						default:
							throw;
					}
				}

				try
				{
					var (status, jointDbVersion, sectionDbVersion) = GetVersions(connection);
					if (status != RemoteJointDbStatus.Ok)
						return status;
					// A database written by newer code is left untouched rather than downgraded.
					if (jointDbVersion > JointDbTargetVersion || sectionDbVersion > SectionDbTargetVersion)
						return RemoteJointDbStatus.DatabaseVersionNewer;

					// Each schema is upgraded only when it is behind its target. Equal versions
					// run no scripts.
					if (jointDbVersion != JointDbTargetVersion)
						UpdateDb(JointDbScriptNamePattern, jointDbVersion, JointDbTargetVersion);
					if (sectionDbVersion != SectionDbTargetVersion)
						UpdateDb(SectionDbScriptNamePattern, sectionDbVersion, SectionDbTargetVersion);

					var (uidStatus, uid) = GetUid(connection);
					if (uidStatus != RemoteJointDbStatus.Ok)
						return uidStatus;
					// The uid is inserted only when missing, so repeated Init calls keep the same
					// identity.
					if (uid == null) // insert Uid
					{
						using (var command = connection.CreateCommand())
						{
							// A positional insert of the key and a freshly generated guid string
							// into meta.
							command.CommandText = @"INSERT INTO meta VALUES ('RemoteUid', :uid);";
							command.Parameters.AddWithValue(@":uid", Guid.NewGuid().ToString());
							command.ExecuteNonQuery();
						}
					}
				}
				catch (SQLiteException e)
				{
					if (e.ResultCode == SQLiteErrorCode.IoErr)
						return RemoteJointDbStatus.DatabaseCorrupt;
					else
						throw;
				}

				try
				{
					using (var command = connection.CreateCommand())
					{
						command.CommandText = @"COMMIT TRANSACTION;";
						command.ExecuteNonQuery();
					}
				}
				catch (SQLiteException e)
				{
					if (e.ResultCode == SQLiteErrorCode.IoErr)
						return RemoteJointDbStatus.DatabaseCorrupt;
					else
						throw;
				}

				// Ok is reached only after COMMIT has succeeded.
				return RemoteJointDbStatus.Ok;
			}
			finally
			{
				connection?.Dispose();
			}

		}

		/// <summary>
		/// Uses 5 lock retries.
		/// </summary>
		public static RemoteJointDbStatus Connect(string folder, bool readOnly, out RemoteJointDb db)
		{
			return Connect(folder, readOnly, 5, out db);
		}

		/// <summary>
		/// Opens an existing database without creating or upgrading it. db is non-null only when Ok
		/// is returned. The caller then owns the instance and must dispose it to release the
		/// connection.
		/// </summary>
		public static RemoteJointDbStatus Connect(string folder, bool readOnly, int timeout, out RemoteJointDb db)
		{
			db = null;

			// Unlike Init, this passes ReadOnly through to the connection string.
			var connectionString = new SQLiteConnectionStringBuilder
			{
				DataSource = Path.Combine(folder, DbFileName),
				ForeignKeys = true,
				ReadOnly = readOnly,
			};
			var connection = new SQLiteConnection(connectionString.ConnectionString);
			try
			{
				connection.Open();
			}
			catch (SQLiteException e)
			{
				switch (e.ResultCode)
				{
					case SQLiteErrorCode.IoErr:
						return RemoteJointDbStatus.DatabaseCorrupt;
					case SQLiteErrorCode.Corrupt:
					case SQLiteErrorCode.NotADb:
						return RemoteJointDbStatus.NotConnectedDirectory;
					case SQLiteErrorCode.ReadOnly:
						return RemoteJointDbStatus.ReadOnlyDirectory;
					case SQLiteErrorCode.CantOpen:
						// The database path being a directory is reported as not connected.
						// Otherwise the folder is probed by listing its files to tell apart a
						// readable folder without a usable database (DatabaseVersionOlder, the
						// same status as an outdated schema that Init can upgrade), an unreadable
						// folder, a missing folder and a plain file.
						if (Directory.Exists(connectionString.DataSource))
						{
							return RemoteJointDbStatus.NotConnectedDirectory;
						}
						else
						{
							try
							{
								// Check if we have permissions to open the folder.
								Directory.GetFiles(folder);
								return RemoteJointDbStatus.DatabaseVersionOlder;
							}
							catch (UnauthorizedAccessException)
							{
								return RemoteJointDbStatus.ReadOnlyDirectory;
							}
							catch (DirectoryNotFoundException)
							{
								return RemoteJointDbStatus.DirectoryNotFound;
							}
							catch (IOException)
							{
								// Folder seems to be a normal file.
								return File.Exists(folder) ? RemoteJointDbStatus.NotConnectedDirectory : RemoteJointDbStatus.DirectoryNotFound;
							}
						}
					default:
						throw;
				}
			}

			try
			{
				var (jointStatus, jointDbVersion, sectionDbVersion) = GetVersions(connection);
				// Counts retries after the first attempt. With timeout 5 and a lock held
				// throughout, GetVersions runs 6 times with 5 one-second sleeps before
				// DatabaseLocked is returned.
				var tries = timeout;
				while (jointStatus == RemoteJointDbStatus.DatabaseLocked && tries > 0)
				{
					tries -= 1;
					Thread.Sleep(1000);
					(jointStatus, jointDbVersion, sectionDbVersion) = GetVersions(connection);
				}
				if (jointStatus != RemoteJointDbStatus.Ok)
				{
					// No instance takes ownership on a failure path, so each return closes the
					// connection itself.
					connection.Close();
					return jointStatus;
				}

				if (jointDbVersion > JointDbTargetVersion || sectionDbVersion > SectionDbTargetVersion)
				{
					connection.Close();
					return RemoteJointDbStatus.DatabaseVersionNewer;
				}
				// An outdated schema is reported rather than upgraded. Only Init runs the scripts.
				if (jointDbVersion < JointDbTargetVersion || sectionDbVersion < SectionDbTargetVersion)
				{
					connection.Close();
					return RemoteJointDbStatus.DatabaseVersionOlder;
				}

				var (uidStatus, uid) = GetUid(connection);
				// The uid read gets a fresh retry budget of the same size as the version read.
				tries = timeout;
				while (uidStatus == RemoteJointDbStatus.DatabaseLocked && tries > 0)
				{
					tries -= 1;
					Thread.Sleep(1000);
					(uidStatus, uid) = GetUid(connection);
				}
				if (uidStatus != RemoteJointDbStatus.Ok)
				{
					connection.Close();
					return uidStatus;
				}
				if (uid == null)
				{
					connection.Close();
					return RemoteJointDbStatus.DatabaseVersionOlder; // Db has meta table and correct version, but uid is missing
				}

				db = new RemoteJointDb(connection, folder, uid.Value, timeout, readOnly);
				return RemoteJointDbStatus.Ok;
			}
			catch
			{
				// Any unexpected exception closes the connection before it is rethrown, so it is
				// not left open without an owner.
				connection.Close();
				throw;
			}
		}

		#endregion

		#region internal

		/// <summary>
		/// Runs query and retries it on Busy or Locked. lockTimeout counts attempts, not retries.
		/// With 3 and a lock held throughout, the query runs 3 times with 2 sleeps and then returns
		/// DatabaseLocked. With 0 or less it runs once. IoErr gives DatabaseCorrupt, and in both
		/// failure cases result is default. Other exceptions propagate.
		/// </summary>
		private static RemoteJointDbStatus ExecuteQuery<T>(int lockTimeout, out T result, Func<T> query)
		{
			do
			{
				try
				{
					result = query();
					return RemoteJointDbStatus.Ok;
				}
				catch (SQLiteException e)
				{
					if (e.ResultCode == SQLiteErrorCode.IoErr)
					{
						result = default(T);
						return RemoteJointDbStatus.DatabaseCorrupt;
					}
					if (e.ResultCode != SQLiteErrorCode.Locked && e.ResultCode != SQLiteErrorCode.Busy)
						throw;
				}
				lockTimeout -= 1;
				if (lockTimeout > 0) Thread.Sleep(1000);
			} while (lockTimeout > 0);

			result = default(T);
			return RemoteJointDbStatus.DatabaseLocked;
		}

		#endregion

		#region public, read

		/// <summary>
		/// Maps each uid to the type of its latest history row. Rows are read in id order and later
		/// rows overwrite earlier ones, so PartAdded followed by PartDeleted for one uid leaves
		/// PartDeleted.
		/// </summary>
		public RemoteJointDbStatus GetHistory(out System.Collections.Generic.Dictionary<Guid, string> history)
		{
			return ExecuteQuery(this.Timeout, out history, () =>
			{
				using (var command = Connection.CreateCommand())
				{
					command.CommandText =
							@"SELECT uid, type
							  FROM modificationhistory
							  ORDER BY id;";
					using (var reader = command.ExecuteReader())
					{
						var entries = new System.Collections.Generic.Dictionary<Guid, string>();
						while (reader.Read())
						{
							var uid = Guid.Parse(reader.GetString(0));
							entries[uid] = reader.GetString(1);
						}
						return entries;
					}
				}
			});
		}

		/// <summary>
		/// Returns Ok with a null type when no connection has this uid. A stored name that is not a
		/// JointType member makes Enum.Parse throw, and ExecuteQuery does not catch that.
		/// </summary>
		public RemoteJointDbStatus GetJointType(Guid uid, out JointType? type)
		{
			return ExecuteQuery(this.Timeout, out type, () =>
			{
				using (var command = Connection.CreateCommand())
				{
					command.CommandText =
							@"SELECT type
							  FROM connections
							  WHERE uid = :uid;";
					command.Parameters.AddWithValue(":uid", uid.ToString());
					using (var reader = command.ExecuteReader())
						return reader.Read() ? (JointType?)Enum.Parse(typeof(JointType), reader.GetString(0)) : null;
				}
			});
		}

		/// <summary>
		/// Rebuilds a joint from three queries: the connection row, its part placements joined to
		/// parts, and its extruded cuts with their section geometry. Returns Ok with null data when
		/// the joint does not exist.
		/// </summary>
		public RemoteJointDbStatus GetJoint(Guid uid, out ZJointData data)
		{
			return ExecuteQuery(this.Timeout, out data, () =>
			{
				var jointData = new ZJointData
				{
					Uid = uid,
					Parts = new System.Collections.Generic.Dictionary<string, ZJointPartData>(),
					BlindCuts = new System.Collections.Generic.Dictionary<string, ZBlindCutData>(),
				};
				using (var command = Connection.CreateCommand())
				{
					command.CommandText =
							@"SELECT name, type
							  FROM connections
							  WHERE uid = :uid;";
					command.Parameters.AddWithValue(":uid", uid.ToString());
					using (var reader = command.ExecuteReader())
					{
						if (!reader.Read())
							return null;
						jointData.Name = reader.GetString(0);
						jointData.Type = (JointType)Enum.Parse(typeof(JointType), reader.GetString(1));
					}
				}

				// Each row is one placement of a part under a key. Several keys can use the same
				// part, and the parts dictionary makes those placements share one ZPartData
				// instance.
				using (var command = Connection.CreateCommand())
				{
					command.CommandText =
							@"SELECT
								key,
								originx, originy, originz,
								axisxx, axisxy, axisxz,
								axisyx, axisyy, axisyz,
								axiszx, axiszy, axiszz,
								uid,
								filename,
								boxcorner1x, boxcorner1y, boxcorner1z,
								boxcorner2x, boxcorner2y, boxcorner2z
							  FROM connectionparts JOIN parts ON connectionparts.partuid = parts.uid
							  WHERE connectionuid = :uid;";
					command.Parameters.AddWithValue(":uid", uid.ToString());
					var parts = new System.Collections.Generic.Dictionary<Guid, ZPartData>();
					using (var reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							var partUid = Guid.Parse(reader.GetString(13));
							if (!parts.TryGetValue(partUid, out var partData))
							{
								partData = new ZPartData
								{
									Uid = partUid,
									File = Path.Combine(PartFolder, reader.GetString(14)),
									BoxCorner1 = new Point(reader.GetDouble(15), reader.GetDouble(16), reader.GetDouble(17)),
									BoxCorner2 = new Point(reader.GetDouble(18), reader.GetDouble(19), reader.GetDouble(20)),
								};
								parts[partUid] = partData;
							}

							var key = reader.GetString(0);
							// The three axis vectors are passed first and the origin point last,
							// which is the reverse of the column order in the query.
							var transform = new Matrix(
									new Vector(reader.GetDouble(4), reader.GetDouble(5), reader.GetDouble(6)),
									new Vector(reader.GetDouble(7), reader.GetDouble(8), reader.GetDouble(9)),
									new Vector(reader.GetDouble(10), reader.GetDouble(11), reader.GetDouble(12)),
									new Point(reader.GetDouble(1), reader.GetDouble(2), reader.GetDouble(3)));
							jointData.Parts[key] = new ZJointPartData
							{
								Part = partData,
								Transform = transform,
							};
						}
					}
				}

				using (var command = Connection.CreateCommand())
				{
					command.CommandText =
						@"SELECT
							uid,
							key,
							depth,
							sketchfacerootx, sketchfacerooty, sketchfacerootz,
							sketchfacenormalx, sketchfacenormaly, sketchfacenormalz
						  FROM extrudedcuts
						  WHERE connectionuid = :uid;";
					command.Parameters.AddWithValue(":uid", uid.ToString());

					using (var reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							// The cut uid is also the key of its section. AddJoint writes the same
							// guid into extrudedcuts, sections and sectionsegments.
							var sectionUid = Guid.Parse(reader.GetString(0));

							// Maps loop index to a map of segment index to segment. Lines and arcs
							// come from separate queries and are merged here by index, so the
							// order of rows between or within the two queries does not matter.
							var loopSegments = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, Segment>>();
							using (var innerCommand = Connection.CreateCommand())
							{
								innerCommand.CommandText =
										@"SELECT loopindex, segmentindex, startx, starty, startz, endx, endy, endz
										  FROM sectionlines NATURAL JOIN sectionsegments
										  WHERE sectionuid = :sectionuid;";
								innerCommand.Parameters.AddWithValue(":sectionuid", sectionUid.ToString());
								using (var innerReader = innerCommand.ExecuteReader())
								{
									while (innerReader.Read())
									{
										var loopIndex = innerReader.GetInt32(0);
										if (!loopSegments.ContainsKey(loopIndex))
											loopSegments[loopIndex] = new System.Collections.Generic.Dictionary<int, Segment>();
										var segmentIndex = innerReader.GetInt32(1);
										loopSegments[loopIndex][segmentIndex] = new Line(
												new Point(innerReader.GetDouble(2), innerReader.GetDouble(3), innerReader.GetDouble(4)),
												new Point(innerReader.GetDouble(5), innerReader.GetDouble(6), innerReader.GetDouble(7)));
									}
								}
							}

							using (var innerCommand = Connection.CreateCommand())
							{
								innerCommand.CommandText =
										@"SELECT
											loopindex, segmentindex,
											centerx, centery, centerz,
											negativedirection,
											startx, starty, startz,
											endx, endy, endz,
											axisx, axisy, axisz
										  FROM sectionarcs NATURAL JOIN sectionsegments
										  WHERE sectionuid = :sectionuid;";
								innerCommand.Parameters.AddWithValue(":sectionuid", sectionUid.ToString());
								using (var innerReader = innerCommand.ExecuteReader())
								{
									while (innerReader.Read())
									{
										var loopIndex = innerReader.GetInt32(0);
										if (!loopSegments.ContainsKey(loopIndex))
											loopSegments[loopIndex] = new System.Collections.Generic.Dictionary<int, Segment>();
										var segmentIndex = innerReader.GetInt32(1);
										// The arguments are center, start, end, axis and then the
										// direction flag. The flag is read from column 5, which
										// sits between the center and the start in the query.
										loopSegments[loopIndex][segmentIndex] = new Arc(
												new Point(innerReader.GetDouble(2), innerReader.GetDouble(3), innerReader.GetDouble(4)),
												new Point(innerReader.GetDouble(6), innerReader.GetDouble(7), innerReader.GetDouble(8)),
												new Point(innerReader.GetDouble(9), innerReader.GetDouble(10), innerReader.GetDouble(11)),
												new Vector(innerReader.GetDouble(12), innerReader.GetDouble(13), innerReader.GetDouble(14)),
												innerReader.GetInt32(5) != 0);
									}
								}
							}

							var contours = new System.Collections.Generic.List<Zenledex.Sections.Contour>();
							// Loops and the segments within each loop are ordered by sorting their
							// indices. For example, segments 0 line, 1 arc and 2 line become the
							// contour [line, arc, line]. Gaps in the indices are skipped without
							// error.
							var definitionIndices = new System.Collections.Generic.List<int>(loopSegments.Keys);
							definitionIndices.Sort();
							foreach (var loopIndex in definitionIndices)
							{
								var segments = new System.Collections.Generic.List<Segment>();
								var segmentIndices = new System.Collections.Generic.List<int>(loopSegments[loopIndex].Keys);
								segmentIndices.Sort();
								foreach (var segmentIndex in segmentIndices)
									segments.Add(loopSegments[loopIndex][segmentIndex]);

								contours.Add(new Zenledex.Sections.Contour(segments));
							}

							var key = reader.GetString(1);
							jointData.BlindCuts[key] = new ZBlindCutData
							{
								Uid = sectionUid,
								Depth = reader.GetDouble(2),
								SketchFaceRoot = new Point(reader.GetDouble(3), reader.GetDouble(4), reader.GetDouble(5)),
								SketchFaceNormal = new Vector(reader.GetDouble(6), reader.GetDouble(7), reader.GetDouble(8)),
								Section = contours.Count == 0 ? null : new Section(contours),
							};
						}
					}
				}
				return jointData;
			});
		}

		/// <summary>
		/// Returns Ok with null when there is no row. The angle column may be NULL, which maps to a
		/// null Angle.
		/// </summary>
		public RemoteJointDbStatus GetTJointSituation(Guid uid, out ZTJointSituation situation)
		{
			return ExecuteQuery(this.Timeout, out situation, () =>
			{
				using (var command = Connection.CreateCommand())
				{
					command.CommandText =
							@"SELECT
								endbeammanufacturer, endbeamslotsize, endbeamgridsize, endbeamname,
								crossbeammanufacturer, crossbeamslotsize, crossbeamgridsize, crossbeamname,
								endisslot,
								crossisslot,
								angle
							  FROM tconnections
							  WHERE uid = :uid;";
					command.Parameters.AddWithValue(":uid", uid.ToString());
					using (var reader = command.ExecuteReader())
					{
						if (!reader.Read())
							return null;

						return new ZTJointSituation
						{
							EndBeamId = new AluBeamId(reader.GetString(0), reader.GetString(1), reader.GetString(2), reader.GetString(3)),
							CrossBeamId = new AluBeamId(reader.GetString(4), reader.GetString(5), reader.GetString(6), reader.GetString(7)),
							EndIsSlot = reader.GetInt32(8) != 0,
							CrossIsSlot = reader.GetInt32(9) != 0,
							Angle = reader.IsDBNull(10) ? (double?)null : reader.GetDouble(10),
						};
					}
				}
			});
		}

		/// <summary>
		/// Returns Ok with null when no feet row has this uid.
		/// </summary>
		public RemoteJointDbStatus GetFootBeamId(Guid uid, out AluBeamId beamId)
		{
			return ExecuteQuery(this.Timeout, out beamId, () =>
			{
				using (var command = Connection.CreateCommand())
				{
					command.CommandText =
							@"SELECT beammanufacturer, beamslotsize, beamgridsize, beamname
							  FROM feet
							  WHERE uid = :uid;";
					command.Parameters.AddWithValue(":uid", uid.ToString());
					using (var reader = command.ExecuteReader())
					{
						if (!reader.Read())
							return null;

						return new AluBeamId(reader.GetString(0), reader.GetString(1), reader.GetString(2), reader.GetString(3));
					}
				}
			});
		}

		#endregion

		#region public, write

		/// <summary>
		/// Starts a new database transaction.
		/// To make sure the database object is usable after disposing, always call <see cref="CommitTransaction"/> or
		/// <see cref="CancelTransaction"/> if the transaction was started by this method.
		/// </summary>
		public RemoteJointDbStatus BeginTransaction()
		{
			// Transactions do not nest at this level. Nested work uses savepoints inside the write
			// methods.
			if (this.ReadOnly) throw new InvalidOperationException(@"The database was opened in read-only mode.");
			if (this.TransactionActive) throw new InvalidOperationException(@"A transaction is already active.");

			// A local copy of Timeout is counted down. With 5 and a lock held throughout, BEGIN is
			// tried 6 times with 5 sleeps before DatabaseLocked is returned, matching the retry
			// count in Connect.
			var timeout = this.Timeout;
			var wait = true;
			do
			{
				try
				{
					using (var command = this.Connection.CreateCommand())
					{
						command.CommandText = @"BEGIN EXCLUSIVE TRANSACTION;";
						command.ExecuteNonQuery();
						wait = false;
					}
				}
				catch (SQLiteException e)
				{
					if (e.ResultCode == SQLiteErrorCode.Locked || e.ResultCode == SQLiteErrorCode.Busy)
					{
						if (timeout > 0)
						{
							Thread.Sleep(1000);
							timeout -= 1;
						}
						else
							return RemoteJointDbStatus.DatabaseLocked;
					}
					else if (e.ResultCode == SQLiteErrorCode.ReadOnly)
					{
						return RemoteJointDbStatus.ReadOnlyDirectory;
					}
					else if (e.ResultCode == SQLiteErrorCode.IoErr)
					{
						return RemoteJointDbStatus.DatabaseCorrupt;
					}
					else
						throw;
				}
			} while (wait);

			// The flag changes only after the lock is held, so every early return leaves
			// TransactionActive false.
			this.TransactionActive = true;
			return RemoteJointDbStatus.Ok;
		}

		/// <summary>
		/// Deletes the part files copied in and restores deleted part files from their Limbo
		/// copies. A failure on one file does not stop the loop; the status of the last failure is
		/// returned. The lists are not cleared here and the database is not touched.
		/// </summary>
		private RemoteJointDbStatus RollbackFileChanges(RemoteJointDbStatus status)
		{
			foreach (var path in this.NewPartFiles)
			{
				try
				{
					// File.Delete does not throw for a file that is already missing, so a copy
					// that never arrived is harmless.
					File.Delete(path);
				}
				catch (UnauthorizedAccessException)
				{
					// UnauthorizedAccessException on a path that is a directory is reported as not
					// connected, and on any other path as a read-only folder.
					status = Directory.Exists(path)
							? RemoteJointDbStatus.NotConnectedDirectory
							: RemoteJointDbStatus.ReadOnlyDirectory;
				}
				catch (DirectoryNotFoundException)
				{
					status = RemoteJointDbStatus.DirectoryNotFound;
				}
				catch (IOException)
				{
					status = RemoteJointDbStatus.DatabaseLocked;
				}
			}

			foreach (var item in this.DeletedParts)
			{
				var original = item.original;
				var backup = item.backup;
				try
				{
					// Overwriting restores the backup even if a file with the original name exists
					// again.
					File.Copy(backup, original, true);
				}
				catch (UnauthorizedAccessException)
				{
					status = RemoteJointDbStatus.ReadOnlyDirectory;
				}
				catch (DirectoryNotFoundException)
				{
					status = RemoteJointDbStatus.DirectoryNotFound;
				}
				catch (FileNotFoundException)
				{
					status = RemoteJointDbStatus.NotConnectedDirectory;
				}
				catch (IOException)
				{
					status = RemoteJointDbStatus.DatabaseCorrupt;
				}
			}
			return status;
		}

		/// <summary>
		/// Undoes the file changes first and then issues ROLLBACK, which releases the exclusive
		/// lock. The lists and TransactionActive are reset only after ROLLBACK. A non-IoErr SQLite
		/// error propagates before that reset.
		/// </summary>
		private RemoteJointDbStatus CancelTransactionInternal(RemoteJointDbStatus status)
		{
			status = this.RollbackFileChanges(status);
			try
			{
				using (var command = this.Connection.CreateCommand())
				{
					command.CommandText = @"ROLLBACK TRANSACTION;";
					command.ExecuteNonQuery();
				}

			}
			catch (SQLiteException e)
			{
				if (e.ResultCode == SQLiteErrorCode.IoErr)
				{
					status = RemoteJointDbStatus.DatabaseCorrupt;
				}
				else
					throw;
			}

			this.NewPartFiles.Clear();
			this.DeletedParts.Clear();
			this.TransactionActive = false;
			return status;
		}

		/// <summary>
		/// Rolls all changes made into the db since the preceding <see cref="BeginTransaction"/> back.
		/// </summary>
		public RemoteJointDbStatus CancelTransaction()
		{
			// The public entry point requires an active transaction. The write methods call
			// CancelTransactionInternal directly with the failure status they want to report.
			if (!this.TransactionActive) throw new InvalidOperationException(@"No transaction is currently active.");

			return this.CancelTransactionInternal(RemoteJointDbStatus.Ok);
		}

		/// <summary>
		/// Commits all changes made into the db since the preceding <see cref="BeginTransaction"/>
		/// and releases the exclusive database lock aquired then.
		/// </summary>
		public RemoteJointDbStatus CommitTransaction()
		{
			if (!this.TransactionActive) throw new InvalidOperationException(@"No transaction is currently active.");

			// On IoErr this returns DatabaseCorrupt and leaves TransactionActive and both lists
			// unchanged, so the caller can still cancel. Limbo backups are not removed on commit.
			try
			{
				using (var command = this.Connection.CreateCommand())
				{
					command.CommandText = @"COMMIT TRANSACTION;";
					command.ExecuteNonQuery();
				}
			}
			catch (SQLiteException e)
			{
				if (e.ResultCode == SQLiteErrorCode.IoErr)
				{
					return RemoteJointDbStatus.DatabaseCorrupt;
				}

				throw;
			}

			// Clearing the lists makes the file changes permanent, so a later cancel or Dispose
			// will not undo them.
			NewPartFiles.Clear();
			DeletedParts.Clear();
			TransactionActive = false;
			return RemoteJointDbStatus.Ok;
		}

		#region IDisposable

		/// <summary>
		/// Undoes the file changes recorded since the last commit or cancel, but issues no
		/// ROLLBACK. The connection is disposed only on the managed path, and SQLite discards a
		/// transaction that is still open when its connection closes. Later calls do nothing once
		/// Disposed is set.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!this.Disposed)
			{
				this.RollbackFileChanges(RemoteJointDbStatus.Ok);
				if (disposing)
				{
					this.Connection.Dispose();
				}

				this.Disposed = true;
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
		}

		~RemoteJointDb()
		{
			// Passes false, so the connection is not disposed; only the recorded file changes are
			// undone.
			Dispose(disposing: false);
			GC.SuppressFinalize(this);
		}

		#endregion


		/// <summary>
		/// The name is formatted straight into the SQL text. Every caller in this class passes a
		/// fixed literal.
		/// </summary>
		private RemoteJointDbStatus CreateSavepoint(string name)
		{
			try
			{
				using (var command = this.Connection.CreateCommand())
				{
					command.CommandText = string.Format(@"SAVEPOINT {0};", name);
					command.ExecuteNonQuery();
				}
			}
			catch (SQLiteException e)
			{
				if(e.ResultCode == SQLiteErrorCode.IoErr)
				{
					return RemoteJointDbStatus.DatabaseCorrupt;
				}

				throw;
			}

			return RemoteJointDbStatus.Ok;
		}

		/// <summary>
		/// Undoes the database changes made since the named savepoint while the outer transaction
		/// stays open. IoErr replaces the incoming status with DatabaseCorrupt, and other errors
		/// are rethrown.
		/// </summary>
		private RemoteJointDbStatus RollbackSavepoint(string name, RemoteJointDbStatus status)
		{
			try
			{
				using (var command = this.Connection.CreateCommand())
				{
					command.CommandText = string.Format(@"ROLLBACK TO SAVEPOINT {0};", name);
					command.ExecuteNonQuery();
				}

			}
			catch (SQLiteException e)
			{
				if (e.ResultCode == SQLiteErrorCode.IoErr)
				{
					status = RemoteJointDbStatus.DatabaseCorrupt;
				}
				else
					throw;
			}

			return status;
		}

		/// <summary>
		/// RELEASE merges the savepoint's changes into the outer transaction. Nothing is durable
		/// until that outer transaction commits.
		/// </summary>
		private RemoteJointDbStatus CommitSavepoint(string name)
		{
			try
			{
				using (var command = this.Connection.CreateCommand())
				{
					command.CommandText = string.Format(@"RELEASE SAVEPOINT {0};", name);
					command.ExecuteNonQuery();
				}
			}
			catch (SQLiteException e)
			{
				if (e.ResultCode == SQLiteErrorCode.IoErr)
				{
					return RemoteJointDbStatus.DatabaseCorrupt;
				}

				throw;
			}

			return RemoteJointDbStatus.Ok;
		}

		/// <summary>
		/// Adds a joint and any of its parts not yet in the parts table. New part files are copied
		/// into Parts before their rows are inserted. historyEntries returns the history rows
		/// written. partConflicts lists the file names of new parts that clash, ignoring case, with
		/// a stored name or with another new part in the same call. Any conflict aborts with
		/// ItemAlreadyPresent, and the copied files are removed.
		/// </summary>
		public RemoteJointDbStatus AddJoint(ZJointData data, out System.Collections.Generic.List<(Guid, string)> historyEntries, out System.Collections.Generic.List<string> partConflicts)
		{
			if (this.ReadOnly) throw new InvalidOperationException(@"The database was opened in read-only mode.");

			historyEntries = new System.Collections.Generic.List<(Guid, string)>();
			partConflicts = new System.Collections.Generic.List<string>();
			var partFiles = new System.Collections.Generic.List<string>();

			// Captured before any work starts, because BeginTransaction below changes
			// TransactionActive. It decides whether this call owns the transaction or nests in a
			// savepoint.
			var transactionWasActive = this.TransactionActive;

			// In its own transaction, Rollback cancels everything, files included. Nested, it
			// deletes only this call's copies, trims them from the end of NewPartFiles and rolls
			// back to the savepoint, keeping earlier file changes of the outer transaction.
			RemoteJointDbStatus Rollback(RemoteJointDbStatus status)
			{
				if (!transactionWasActive)
				{
					return this.CancelTransactionInternal(status);
				}

				foreach (var path in partFiles)
				{
					try
					{
						File.Delete(path);
					}
					catch (UnauthorizedAccessException)
					{
						status = Directory.Exists(path) ? RemoteJointDbStatus.NotConnectedDirectory : RemoteJointDbStatus.ReadOnlyDirectory;
					}
					catch (DirectoryNotFoundException)
					{
						status = RemoteJointDbStatus.DirectoryNotFound;
					}
					catch (IOException)
					{
						status = RemoteJointDbStatus.DatabaseLocked;
					}
				}

				// This call's paths were appended last. If NewPartFiles held 2 earlier paths and
				// this call added 3, the count of 5 minus 3 removes the range starting at index 2,
				// leaving the earlier 2.
				NewPartFiles.RemoveRange(NewPartFiles.Count - partFiles.Count, partFiles.Count);
				return this.RollbackSavepoint(@"addjoint", status);
			}

			// If the savepoint or transaction cannot be started, nothing has changed and that
			// status is returned unchanged.
			var initStatus = transactionWasActive ? this.CreateSavepoint(@"addjoint") : this.BeginTransaction();
			if (initStatus != RemoteJointDbStatus.Ok) return initStatus;

			var jointNames = new System.Collections.Generic.HashSet<string>();
			try
			{
				using (var command = this.Connection.CreateCommand())
				{
					command.CommandText =
							@"SELECT name FROM connections;";
					using (var reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							jointNames.Add(reader.GetString(0));
						}
					}
				}
			}
			catch (SQLiteException e)
			{
				// Rollback runs before the error code is checked, so even an error that is
				// rethrown has first undone this call's work.
				var status = Rollback(RemoteJointDbStatus.DatabaseCorrupt);
				if (e.ResultCode == SQLiteErrorCode.IoErr)
				{
					return status;
				}

				throw;
			}

			// Joint names must be unique. The HashSet uses the default string comparer, so the
			// comparison is case-sensitive, unlike part file names.
			if (jointNames.Contains(data.Name))
			{
				return Rollback(RemoteJointDbStatus.ItemAlreadyPresent);
			}

			// query part uids and filenames
			var partUids = new System.Collections.Generic.HashSet<Guid>();
			var partFilenames = new System.Collections.Generic.HashSet<string>();
			try
			{
				using (var command = this.Connection.CreateCommand())
				{
					command.CommandText =
							@"SELECT uid, filename FROM parts;";
					using (var reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							partUids.Add(Guid.Parse(reader.GetString(0)));
							// File names are lowercased so that clashes ignore case. For example,
							// Bracket.STEP and bracket.step conflict.
							partFilenames.Add(reader.GetString(1).ToLowerInvariant());
						}
					}
				}
			}
			catch (SQLiteException e)
			{
				var status = Rollback(RemoteJointDbStatus.DatabaseCorrupt);
				if (e.ResultCode == SQLiteErrorCode.IoErr)
				{
					return status;
				}

				throw;
			}

			try
			{
				// Creates Parts if it is missing; an existing folder is left as is. An IOException
				// here means the path exists as a file or could not be created.
				Directory.CreateDirectory(this.PartFolder);
			}
			catch (DirectoryNotFoundException)
			{
				return Rollback(RemoteJointDbStatus.DirectoryNotFound);
			}
			catch (UnauthorizedAccessException)
			{
				return Rollback(RemoteJointDbStatus.ReadOnlyDirectory);
			}
			catch (IOException)
			{
				var status = File.Exists(this.PartFolder)
						? RemoteJointDbStatus.NotConnectedDirectory
						: RemoteJointDbStatus.DirectoryNotFound;
				return Rollback(status);
			}

			// Parts whose uid is already stored are only referenced by the placements below. Only
			// unknown uids are copied and inserted.
			foreach (var partData in data.Parts.Values)
			{
				if (!partUids.Contains(partData.Part.Uid))
				{
					var filename = Path.GetFileName(partData.Part.File);
					// A conflict is recorded and the loop continues, so every clashing name is
					// reported in one call.
					if (partFilenames.Contains(filename.ToLowerInvariant()))
					{
						partConflicts.Add(filename);
					}
					else
					{
						var newPath = Path.Combine(this.PartFolder, filename);
						try
						{
							// Copies from the caller's path into Parts under the same file name,
							// replacing any file already there.
							File.Copy(partData.Part.File, newPath, true);
						}
						catch (UnauthorizedAccessException)
						{
							return Rollback(RemoteJointDbStatus.ReadOnlyDirectory);
						}
						catch (DirectoryNotFoundException)
						{
							return Rollback(RemoteJointDbStatus.DirectoryNotFound);
						}
						catch (IOException)
						{
							return Rollback(RemoteJointDbStatus.DatabaseCorrupt);
						}

						// The path is recorded right after the copy, so a failure in the inserts
						// below still deletes the file.
						partFiles.Add(newPath);
						NewPartFiles.Add(newPath);
						// Adding to both sets while the loop runs makes a second new part with the
						// same file name a conflict, and lets a new part placed under several keys
						// be copied and inserted only once.
						partFilenames.Add(filename.ToLowerInvariant());

						try
						{
							using (var command = this.Connection.CreateCommand())
							{
								command.CommandText =
										@"INSERT INTO parts VALUES (
											:uid,
											:filename,
											:boxcorner1x, :boxcorner1y, :boxcorner1z,
											:boxcorner2x, :boxcorner2y, :boxcorner2z,
											0);";
								command.Parameters.AddWithValue(@":uid", partData.Part.Uid.ToString());
								command.Parameters.AddWithValue(@":filename", filename);
								command.Parameters.AddWithValue(@":boxcorner1x", partData.Part.BoxCorner1.X);
								command.Parameters.AddWithValue(@":boxcorner1y", partData.Part.BoxCorner1.Y);
								command.Parameters.AddWithValue(@":boxcorner1z", partData.Part.BoxCorner1.Z);
								command.Parameters.AddWithValue(@":boxcorner2x", partData.Part.BoxCorner2.X);
								command.Parameters.AddWithValue(@":boxcorner2y", partData.Part.BoxCorner2.Y);
								command.Parameters.AddWithValue(@":boxcorner2z", partData.Part.BoxCorner2.Z);
								command.ExecuteNonQuery();
							}
						}
						catch (SQLiteException e)
						{
							var status = Rollback(RemoteJointDbStatus.DatabaseCorrupt);
							if (e.ResultCode == SQLiteErrorCode.IoErr)
							{
								return status;
							}

							throw;
						}

						partUids.Add(partData.Part.Uid);

						try
						{
							using (var command = this.Connection.CreateCommand())
							{
								command.CommandText =
										@"INSERT INTO modificationhistory VALUES (NULL, 'PartAdded', :uid);";
								command.Parameters.AddWithValue(@":uid", partData.Part.Uid.ToString());
								command.ExecuteNonQuery();
							}
						}
						catch (SQLiteException e)
						{
							var status = Rollback(RemoteJointDbStatus.DatabaseCorrupt);
							if (e.ResultCode == SQLiteErrorCode.IoErr)
							{
								return status;
							}

							throw;
						}

						historyEntries.Add((partData.Part.Uid, @"PartAdded"));
					}
				}
			}

			// No history is reported for an aborted call, even though PartAdded rows were written
			// before the rollback.
			if (partConflicts.Count != 0)
			{
				historyEntries.Clear();
				return Rollback(RemoteJointDbStatus.ItemAlreadyPresent);
			}

			try
			{
				using (var command = this.Connection.CreateCommand())
				{
					command.CommandText =
							@"INSERT INTO connections VALUES (:uid, :name, :type, 0);";
					command.Parameters.AddWithValue(@":uid", data.Uid.ToString());
					command.Parameters.AddWithValue(@":name", data.Name);
					command.Parameters.AddWithValue(@":type", data.Type.ToString());
					command.ExecuteNonQuery();
				}
			}
			catch (SQLiteException e)
			{
				var status = Rollback(RemoteJointDbStatus.DatabaseCorrupt);
				if (e.ResultCode == SQLiteErrorCode.IoErr)
				{
					return status;
				}

				throw;
			}

			try
			{
				using (var command = this.Connection.CreateCommand())
				{
					command.CommandText =
							@"INSERT INTO modificationhistory VALUES (NULL, 'ConnectionAdded', :uid);";
					command.Parameters.AddWithValue(@":uid", data.Uid.ToString());
					command.ExecuteNonQuery();
				}
			}
			catch (SQLiteException e)
			{
				var status = Rollback(RemoteJointDbStatus.DatabaseCorrupt);
				if (e.ResultCode == SQLiteErrorCode.IoErr)
				{
					return status;
				}

				throw;
			}

			historyEntries.Add((data.Uid, @"ConnectionAdded"));

			foreach (var pair in data.Parts)
			{
				// The placement is stored as an origin and three axes, which GetJoint reassembles
				// into a Matrix.
				var coordinateSystem = pair.Value.Transform.GetCoordinateSystem();
				try
				{
					using (var command = this.Connection.CreateCommand())
					{
						command.CommandText =
								@"INSERT INTO connectionparts VALUES(
									:jointuid,
									:partuid,
									:key,
									:originx, :originy, :originz,
									:axisxx, :axisxy, :axisxz,
									:axisyx, :axisyy, :axisyz,
									:axiszx, :axiszy, :axiszz);";
						command.Parameters.AddWithValue(@":jointuid", data.Uid.ToString());
						command.Parameters.AddWithValue(@":partuid", pair.Value.Part.Uid.ToString());
						command.Parameters.AddWithValue(@":key", pair.Key);
						command.Parameters.AddWithValue(@":originx", coordinateSystem.Origin.X);
						command.Parameters.AddWithValue(@":originy", coordinateSystem.Origin.Y);
						command.Parameters.AddWithValue(@":originz", coordinateSystem.Origin.Z);
						command.Parameters.AddWithValue(@":axisxx", coordinateSystem.XAxis.X);
						command.Parameters.AddWithValue(@":axisxy", coordinateSystem.XAxis.Y);
						command.Parameters.AddWithValue(@":axisxz", coordinateSystem.XAxis.Z);
						command.Parameters.AddWithValue(@":axisyx", coordinateSystem.YAxis.X);
						command.Parameters.AddWithValue(@":axisyy", coordinateSystem.YAxis.Y);
						command.Parameters.AddWithValue(@":axisyz", coordinateSystem.YAxis.Z);
						command.Parameters.AddWithValue(@":axiszx", coordinateSystem.ZAxis.X);
						command.Parameters.AddWithValue(@":axiszy", coordinateSystem.ZAxis.Y);
						command.Parameters.AddWithValue(@":axiszz", coordinateSystem.ZAxis.Z);
						command.ExecuteNonQuery();
					}
				}
				catch (SQLiteException e)
				{
					var status = Rollback(RemoteJointDbStatus.DatabaseCorrupt);
					if (e.ResultCode == SQLiteErrorCode.IoErr)
					{
						return status;
					}

					throw;
				}
			}

			foreach (var pair in data.BlindCuts)
			{
				// Each cut gets a new guid, used for its extrudedcuts row, its sections row and
				// its segment rows. The Uid in the passed ZBlindCutData is not stored.
				var uid = Guid.NewGuid();
				try
				{
					using (var command = this.Connection.CreateCommand())
					{
						command.CommandText =
								@"INSERT INTO extrudedcuts VALUES (
									:uid,
									:jointuid,
									:key,
									:depth,
									:sketchfacerootx, :sketchfacerooty, :sketchfacerootz,
									:sketchfacenormalx, :sketchfacenormaly, :sketchfacenormalz);";
						command.Parameters.AddWithValue(@":uid", uid.ToString());
						command.Parameters.AddWithValue(@":jointuid", data.Uid.ToString());
						command.Parameters.AddWithValue(@":key", pair.Key);
						command.Parameters.AddWithValue(@":depth", pair.Value.Depth);
						command.Parameters.AddWithValue(@":sketchfacerootx", pair.Value.SketchFaceRoot.X);
						command.Parameters.AddWithValue(@":sketchfacerooty", pair.Value.SketchFaceRoot.Y);
						command.Parameters.AddWithValue(@":sketchfacerootz", pair.Value.SketchFaceRoot.Z);
						command.Parameters.AddWithValue(@":sketchfacenormalx", pair.Value.SketchFaceNormal.X);
						command.Parameters.AddWithValue(@":sketchfacenormaly", pair.Value.SketchFaceNormal.Y);
						command.Parameters.AddWithValue(@":sketchfacenormalz", pair.Value.SketchFaceNormal.Z);
						command.ExecuteNonQuery();
					}
				}
				catch (SQLiteException e)
				{
					var status = Rollback(RemoteJointDbStatus.DatabaseCorrupt);
					if (e.ResultCode == SQLiteErrorCode.IoErr)
					{
						return status;
					}

					throw;
				}

				try
				{
					using (var command = this.Connection.CreateCommand())
					{
						command.CommandText =
								@"INSERT INTO sections VALUES (:uid);";
						command.Parameters.AddWithValue(@":uid", uid.ToString());
						command.ExecuteNonQuery();
					}
				}
				catch (SQLiteException e)
				{
					var status = Rollback(RemoteJointDbStatus.DatabaseCorrupt);
					if (e.ResultCode == SQLiteErrorCode.IoErr)
					{
						return status;
					}

					throw;
				}

				// Loop and segment indices follow enumeration order from 0, which GetJoint sorts
				// by to rebuild the same order.
				var definitionIndex = 0;
				foreach (var contour in pair.Value.Section.Contours)
				{
					var segmentIndex = 0;
					foreach (var segment in contour.Segments)
					{
						try
						{
							using (var command = this.Connection.CreateCommand())
							{
								command.CommandText =
										@"INSERT INTO sectionsegments VALUES (
									NULL,
									:sectionuid,
									:loopindex,
									:segmentindex);";
								command.Parameters.AddWithValue(@":sectionuid", uid.ToString());
								command.Parameters.AddWithValue(@":loopindex", definitionIndex);
								command.Parameters.AddWithValue(@":segmentindex", segmentIndex);
								command.ExecuteNonQuery();
							}
						}
						catch (SQLiteException e)
						{
							var status = Rollback(RemoteJointDbStatus.DatabaseCorrupt);
							if (e.ResultCode == SQLiteErrorCode.IoErr)
							{
								return status;
							}

							throw;
						}

						try
						{
							using (var command = this.Connection.CreateCommand())
							{
								// LastInsertRowId is the rowid of the sectionsegments row inserted
								// just before on this connection. The line or arc row shares that
								// id, and the NATURAL JOIN in GetJoint relies on the shared id.
								command.Parameters.AddWithValue(@":id", this.Connection.LastInsertRowId);
								if (segment is Arc arc)
								{
									command.CommandText =
											@"INSERT INTO sectionarcs VALUES (
											:id,
											:centerx, :centery, :centerz,
											:negativedirection,
											:startx, :starty, :startz,
											:endx, :endy, :endz,
											:axisx, :axisy, :axisz);";

									command.Parameters.AddWithValue(@":centerx", arc.CenterPoint.X);
									command.Parameters.AddWithValue(@":centery", arc.CenterPoint.Y);
									command.Parameters.AddWithValue(@":centerz", arc.CenterPoint.Z);
									command.Parameters.AddWithValue(@":negativedirection", arc.NegativeDirection ? 1 : 0);
									command.Parameters.AddWithValue(@":startx", arc.StartPoint.X);
									command.Parameters.AddWithValue(@":starty", arc.StartPoint.Y);
									command.Parameters.AddWithValue(@":startz", arc.StartPoint.Z);
									command.Parameters.AddWithValue(@":endx", arc.EndPoint.X);
									command.Parameters.AddWithValue(@":endy", arc.EndPoint.Y);
									command.Parameters.AddWithValue(@":endz", arc.EndPoint.Z);
									command.Parameters.AddWithValue(@":axisx", arc.Axis.X);
									command.Parameters.AddWithValue(@":axisy", arc.Axis.Y);
									command.Parameters.AddWithValue(@":axisz", arc.Axis.Z);
								}
								else if (segment is Line line)
								{
									command.CommandText =
											@"INSERT INTO sectionlines VALUES (
											:id,
											:startx, :starty, :startz,
											:endx, :endy, :endz);";

									command.Parameters.AddWithValue(@":startx", line.StartPoint.X);
									command.Parameters.AddWithValue(@":starty", line.StartPoint.Y);
									command.Parameters.AddWithValue(@":startz", line.StartPoint.Z);
									command.Parameters.AddWithValue(@":endx", line.EndPoint.X);
									command.Parameters.AddWithValue(@":endy", line.EndPoint.Y);
									command.Parameters.AddWithValue(@":endz", line.EndPoint.Z);
								}
								command.ExecuteNonQuery();
							}
						}
						catch (SQLiteException e)
						{
							var status = Rollback(RemoteJointDbStatus.DatabaseCorrupt);
							if (e.ResultCode == SQLiteErrorCode.IoErr)
							{
								return status;
							}

							throw;
						}

						segmentIndex += 1;
					}

					definitionIndex += 1;
				}
			}

			// A nested call releases its savepoint into the caller's transaction. A standalone
			// call commits its own transaction, which also clears the file lists.
			if (transactionWasActive)
			{
				RemoteJointDbStatus savepointStatus;
				try
				{
					savepointStatus = this.CommitSavepoint(@"addjoint");
				}
				catch (SQLiteException e)
				{
					// CommitSavepoint and CommitTransaction already turn IoErr into a status, so
					// these catch blocks mostly see other codes, which are rethrown after the
					// savepoint or transaction is undone.
					var rollbackStatus = this.RollbackSavepoint(@"addjoint", RemoteJointDbStatus.DatabaseCorrupt);
					if (e.ResultCode == SQLiteErrorCode.IoErr)
					{
						return rollbackStatus;
					}

					throw;
				}
				if (savepointStatus != RemoteJointDbStatus.Ok)
				{
					return this.RollbackSavepoint(@"addjoint", savepointStatus);
				}
			}
			else
			{
				RemoteJointDbStatus transactionStatus;
				try
				{
					transactionStatus = this.CommitTransaction();
				}
				catch (SQLiteException e)
				{
					var cancelStatus = this.CancelTransactionInternal(RemoteJointDbStatus.DatabaseCorrupt);
					if (e.ResultCode == SQLiteErrorCode.IoErr)
					{
						return cancelStatus;
					}

					throw;
				}
				// A failed CommitTransaction leaves TransactionActive set, so
				// CancelTransactionInternal can still roll back and reset the state.
				if (transactionStatus != RemoteJointDbStatus.Ok)
				{
					return this.CancelTransactionInternal(transactionStatus);
				}
			}

			return RemoteJointDbStatus.Ok;
		}

		/// <summary>
		/// Inserts one T-joint situation row, either in its own transaction or in a savepoint of
		/// the active one, using the same commit and undo pattern as AddJoint but with no file
		/// work.
		/// </summary>
		public RemoteJointDbStatus AddTJointSituation(Guid uid, ZTJointSituation situation)
		{
			if (this.ReadOnly) throw new InvalidOperationException(@"The database was opened in read-only mode.");

			var transactionWasActive = this.TransactionActive;
			RemoteJointDbStatus Rollback(RemoteJointDbStatus status)
			{
				if (transactionWasActive)
				{
					return this.RollbackSavepoint(@"addtjointsituation", status);
				}
				return this.CancelTransactionInternal(status);
			}

			var initStatus = transactionWasActive ? this.CreateSavepoint(@"addtjointsituation") : this.BeginTransaction();
			if (initStatus != RemoteJointDbStatus.Ok) return initStatus;

			try
			{
				using (var command = this.Connection.CreateCommand())
				{
					command.CommandText =
							@"INSERT INTO tconnections VALUES (
								:uid,
								:endbeammanufacturer, :endbeamslotsize, :endbeamgridsize, :endbeamname,
								:crossbeammanufacturer, :crossbeamslotsize, :crossbeamgridsize, :crossbeamname,
								:endisslot,
								:crossisslot,
								:angle);";
					command.Parameters.AddWithValue(@":uid", uid.ToString());
					command.Parameters.AddWithValue(@":endbeammanufacturer", situation.EndBeamId.Manufacturer);
					command.Parameters.AddWithValue(@":endbeamslotsize", situation.EndBeamId.SlotSize);
					command.Parameters.AddWithValue(@":endbeamgridsize", situation.EndBeamId.GridSize);
					command.Parameters.AddWithValue(@":endbeamname", situation.EndBeamId.Name);
					command.Parameters.AddWithValue(@":crossbeammanufacturer", situation.CrossBeamId.Manufacturer);
					command.Parameters.AddWithValue(@":crossbeamslotsize", situation.CrossBeamId.SlotSize);
					command.Parameters.AddWithValue(@":crossbeamgridsize", situation.CrossBeamId.GridSize);
					command.Parameters.AddWithValue(@":crossbeamname", situation.CrossBeamId.Name);

					command.Parameters.AddWithValue(@":endisslot", situation.EndIsSlot ? 1 : 0);
					command.Parameters.AddWithValue(@":crossisslot", situation.CrossIsSlot ? 1 : 0);

					// A null Angle is bound as a null parameter value, which GetTJointSituation
					// reads back as null.
					if (situation.Angle.HasValue)
						command.Parameters.AddWithValue(@":angle", situation.Angle.Value);
					else
						command.Parameters.AddWithValue(@":angle", null);

					command.ExecuteNonQuery();
				}
			}
			catch (SQLiteException e)
			{
				var status = Rollback(RemoteJointDbStatus.DatabaseCorrupt);
				if (e.ResultCode == SQLiteErrorCode.IoErr)
				{
					return status;
				}

				throw;
			}

			if (transactionWasActive)
			{
				RemoteJointDbStatus savepointStatus;
				try
				{
					savepointStatus = this.CommitSavepoint(@"addtjointsituation");
				}
				catch (SQLiteException e)
				{
					var rollbackStatus = this.RollbackSavepoint(@"addtjointsituation", RemoteJointDbStatus.DatabaseCorrupt);
					if (e.ResultCode == SQLiteErrorCode.IoErr)
					{
						return rollbackStatus;
					}

					throw;
				}
				if (savepointStatus != RemoteJointDbStatus.Ok)
				{
					return this.RollbackSavepoint(@"addtjointsituation", savepointStatus);
				}
			}
			else
			{
				RemoteJointDbStatus transactionStatus;
				try
				{
					transactionStatus = this.CommitTransaction();
				}
				catch (SQLiteException e)
				{
					var cancelStatus = this.CancelTransactionInternal(RemoteJointDbStatus.DatabaseCorrupt);
					if (e.ResultCode == SQLiteErrorCode.IoErr)
					{
						return cancelStatus;
					}

					throw;
				}
				if (transactionStatus != RemoteJointDbStatus.Ok)
				{
					return this.CancelTransactionInternal(transactionStatus);
				}
			}

			return RemoteJointDbStatus.Ok;
		}

		/// <summary>
		/// Inserts one feet row using the same savepoint or transaction pattern as
		/// AddTJointSituation.
		/// </summary>
		public RemoteJointDbStatus AddFootBeamId(Guid uid, AluBeamId beamId)
		{
			if (this.ReadOnly) throw new InvalidOperationException(@"The database was opened in read-only mode.");

			var transactionWasActive = this.TransactionActive;
			RemoteJointDbStatus Rollback(RemoteJointDbStatus status)
			{
				if (transactionWasActive)
				{
					return this.RollbackSavepoint(@"addtjointsituation", status);
				}
				return this.CancelTransactionInternal(status);
			}

			var initStatus = transactionWasActive ? this.CreateSavepoint(@"addtjointsituation") : this.BeginTransaction();
			if (initStatus != RemoteJointDbStatus.Ok) return initStatus;

			try
			{
				using (var command = this.Connection.CreateCommand())
				{
					command.CommandText =
							@"INSERT INTO feet VALUES (:uid, :beammanufacturer, :beamslotsize, :beamgridsize, :beamname);";
					command.Parameters.AddWithValue(@":uid", uid.ToString());
					command.Parameters.AddWithValue(@":beammanufacturer", beamId.Manufacturer);
					command.Parameters.AddWithValue(@":beamslotsize", beamId.SlotSize);
					command.Parameters.AddWithValue(@":beamgridsize", beamId.GridSize);
					command.Parameters.AddWithValue(@":beamname", beamId.Name);
					command.ExecuteNonQuery();
				}
			}
			catch (SQLiteException e)
			{
				var status = Rollback(RemoteJointDbStatus.DatabaseCorrupt);
				if (e.ResultCode == SQLiteErrorCode.IoErr)
				{
					return status;
				}

				throw;
			}

			if (transactionWasActive)
			{
				RemoteJointDbStatus savepointStatus;
				try
				{
					savepointStatus = this.CommitSavepoint(@"addtjointsituation");
				}
				catch (SQLiteException e)
				{
					var rollbackStatus = this.RollbackSavepoint(@"addtjointsituation", RemoteJointDbStatus.DatabaseCorrupt);
					if (e.ResultCode == SQLiteErrorCode.IoErr)
					{
						return rollbackStatus;
					}

					throw;
				}
				if (savepointStatus != RemoteJointDbStatus.Ok)
				{
					return this.RollbackSavepoint(@"addtjointsituation", savepointStatus);
				}
			}
			else
			{
				RemoteJointDbStatus transactionStatus;
				try
				{
					transactionStatus = this.CommitTransaction();
				}
				catch (SQLiteException e)
				{
					var cancelStatus = this.CancelTransactionInternal(RemoteJointDbStatus.DatabaseCorrupt);
					if (e.ResultCode == SQLiteErrorCode.IoErr)
					{
						return cancelStatus;
					}

					throw;
				}
				if (transactionStatus != RemoteJointDbStatus.Ok)
				{
					return this.CancelTransactionInternal(transactionStatus);
				}
			}

			return RemoteJointDbStatus.Ok;
		}

		/// <summary>
		/// Deletes a joint from the database.
		/// </summary>
		public RemoteJointDbStatus DeleteJoint(Guid uid, out System.Collections.Generic.List<(Guid, string)> historyEntries)
		{
			// Deletes the section rows of the joint's cuts and then its connections row, and
			// writes a ConnectionDeleted history row. A uid with no rows deletes nothing but still
			// writes the history row and returns Ok. Removal of other rows that refer to the joint
			// depends on the schema; the connection enables foreign keys.
			if (this.ReadOnly) throw new InvalidOperationException(@"The database was opened in read-only mode.");

			historyEntries = new System.Collections.Generic.List<(Guid, string)>();

			var transactionWasActive = this.TransactionActive;
			RemoteJointDbStatus Rollback(RemoteJointDbStatus status)
			{
				if (transactionWasActive)
				{
					return this.RollbackSavepoint(@"deletejoint", status);
				}
				return this.CancelTransactionInternal(status);
			}

			var initStatus = transactionWasActive ? this.CreateSavepoint(@"deletejoint") : this.BeginTransaction();
			if (initStatus != RemoteJointDbStatus.Ok) return initStatus;

			try
			{
				using (var command = this.Connection.CreateCommand())
				{
					// The sections are found through the joint's extrudedcuts rows, so this delete
					// runs before the connections row is removed.
					command.CommandText =
						@"DELETE FROM sections
                          WHERE uid IN (
                              SELECT uid
                              FROM extrudedcuts
                              WHERE connectionuid = :uid);";
					command.Parameters.AddWithValue(@":uid", uid.ToString());
					command.ExecuteNonQuery();
				}
			}
			catch (SQLiteException e)
			{
				var status = Rollback(RemoteJointDbStatus.DatabaseCorrupt);
				if (e.ResultCode == SQLiteErrorCode.IoErr)
				{
					return status;
				}

				throw;
			}

			try
			{
				using (var command = this.Connection.CreateCommand())
				{
					command.CommandText =
						@"DELETE FROM connections
                          WHERE uid = :uid;";
					command.Parameters.AddWithValue(@":uid", uid.ToString());
					command.ExecuteNonQuery();
				}
			}
			catch (SQLiteException e)
			{
				var status = Rollback(RemoteJointDbStatus.DatabaseCorrupt);
				if (e.ResultCode == SQLiteErrorCode.IoErr)
				{
					return status;
				}

				throw;
			}

			try
			{
				using (var command = this.Connection.CreateCommand())
				{
					command.CommandText =
							@"INSERT INTO modificationhistory VALUES (NULL, 'ConnectionDeleted', :uid);";
					command.Parameters.AddWithValue(@":uid", uid.ToString());
					command.ExecuteNonQuery();
				}
			}
			catch (SQLiteException e)
			{
				var status = Rollback(RemoteJointDbStatus.DatabaseCorrupt);
				if (e.ResultCode == SQLiteErrorCode.IoErr)
				{
					return status;
				}

				throw;
			}

			historyEntries.Add((uid, @"ConnectionDeleted"));

			if (transactionWasActive)
			{
				RemoteJointDbStatus savepointStatus;
				try
				{
					savepointStatus = this.CommitSavepoint(@"deletejoint");
				}
				catch (SQLiteException e)
				{
					var rollbackStatus = this.RollbackSavepoint(@"deletejoint", RemoteJointDbStatus.DatabaseCorrupt);
					if (e.ResultCode == SQLiteErrorCode.IoErr)
					{
						return rollbackStatus;
					}

					throw;
				}
				if (savepointStatus != RemoteJointDbStatus.Ok)
				{
					return this.RollbackSavepoint(@"deletejoint", savepointStatus);
				}
			}
			else
			{
				RemoteJointDbStatus transactionStatus;
				try
				{
					transactionStatus = this.CommitTransaction();
				}
				catch (SQLiteException e)
				{
					var cancelStatus = this.CancelTransactionInternal(RemoteJointDbStatus.DatabaseCorrupt);
					if (e.ResultCode == SQLiteErrorCode.IoErr)
					{
						return cancelStatus;
					}

					throw;
				}
				if (transactionStatus != RemoteJointDbStatus.Ok)
				{
					return this.CancelTransactionInternal(transactionStatus);
				}
			}

			return RemoteJointDbStatus.Ok;
		}

		/// <summary>
		/// Deletes a part: first every joint that places it, through DeleteJoint, then its file,
		/// after a backup copy into Limbo, then its parts row and a PartDeleted history row.
		/// historyEntries gathers the entries from the joint deletions followed by this call's own
		/// entry.
		/// </summary>
		public RemoteJointDbStatus DeletePart(Guid uid, out System.Collections.Generic.List<(Guid, string)> historyEntries)
		{
			if (this.ReadOnly) throw new InvalidOperationException(@"The database was opened in read-only mode.");

			historyEntries = new System.Collections.Generic.List<(Guid, string)>();
			string file = null;
			// The backup name is the part uid with no extension. A later deletion of the same uid
			// overwrites it.
			var limboFile = Path.Combine(this.LimboFolder, uid.ToString());
			// Set once this call's pair has been added to DeletedParts, so a nested Rollback
			// removes exactly that last entry.
			var fileCommitted = false;

			var transactionWasActive = this.TransactionActive;
			// In its own transaction, CancelTransactionInternal restores the file through
			// DeletedParts. Nested, the file is copied back from Limbo here when a path was found,
			// and this call's DeletedParts entry is dropped before rolling back to the savepoint.
			RemoteJointDbStatus Rollback(RemoteJointDbStatus status)
			{
				if (!transactionWasActive)
				{
					return this.CancelTransactionInternal(status);
				}

				if (file != null)
				{
					try
					{
						File.Copy(limboFile, file, true);
					}
					catch (UnauthorizedAccessException)
					{
						status = RemoteJointDbStatus.ReadOnlyDirectory;
					}
					catch (DirectoryNotFoundException)
					{
						status = RemoteJointDbStatus.DirectoryNotFound;
					}
					catch (FileNotFoundException)
					{
						status = RemoteJointDbStatus.NotConnectedDirectory;
					}
					catch (IOException)
					{
						status = RemoteJointDbStatus.DatabaseCorrupt;
					}
				}

				if (fileCommitted)
				{
					this.DeletedParts.RemoveAt(this.DeletedParts.Count - 1);
				}
				return this.RollbackSavepoint(@"deletepart", status);
			}

			// Shared commit step: a nested call releases its savepoint into the caller's
			// transaction, and a standalone call commits its own transaction.
			RemoteJointDbStatus Commit()
			{
				if (transactionWasActive)
				{
					RemoteJointDbStatus savepointStatus;
					try
					{
						savepointStatus = this.CommitSavepoint(@"deletepart");
					}
					catch (SQLiteException e)
					{
						var rollbackStatus = this.RollbackSavepoint(@"deletepart", RemoteJointDbStatus.DatabaseCorrupt);
						if (e.ResultCode == SQLiteErrorCode.IoErr)
						{
							return rollbackStatus;
						}

						throw;
					}
					if (savepointStatus != RemoteJointDbStatus.Ok)
					{
						return this.RollbackSavepoint(@"deletepart", savepointStatus);
					}
				}
				else
				{
					RemoteJointDbStatus transactionStatus;
					try
					{
						transactionStatus = this.CommitTransaction();
					}
					catch (SQLiteException e)
					{
						var cancelStatus = this.CancelTransactionInternal(RemoteJointDbStatus.DatabaseCorrupt);
						if (e.ResultCode == SQLiteErrorCode.IoErr)
						{
							return cancelStatus;
						}

						throw;
					}
					if (transactionStatus != RemoteJointDbStatus.Ok)
					{
						return this.CancelTransactionInternal(transactionStatus);
					}
				}

				return RemoteJointDbStatus.Ok;
			}

			var initStatus = transactionWasActive ? this.CreateSavepoint(@"deletepart") : this.BeginTransaction();
			if (initStatus != RemoteJointDbStatus.Ok) return initStatus;

			try
			{
				Directory.CreateDirectory(this.LimboFolder);
			}
			catch (DirectoryNotFoundException)
			{
				return Rollback(RemoteJointDbStatus.DirectoryNotFound);
			}
			catch (UnauthorizedAccessException)
			{
				return Rollback(RemoteJointDbStatus.ReadOnlyDirectory);
			}
			catch (IOException)
			{
				var status = File.Exists(this.PartFolder)
						? RemoteJointDbStatus.NotConnectedDirectory
						: RemoteJointDbStatus.DirectoryNotFound;
				return Rollback(status);
			}

			var jointReferences = new System.Collections.Generic.List<Guid>();
			try
			{
				using (var command = this.Connection.CreateCommand())
				{
					command.CommandText =
							@"SELECT DISTINCT connectionuid
							  FROM connectionparts
							  WHERE partuid = :partuid;";
					command.Parameters.AddWithValue(@":partuid", uid.ToString());
					using (var reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							jointReferences.Add(Guid.Parse(reader.GetString(0)));
						}
					}
				}
			}
			catch (SQLiteException e)
			{
				var status = Rollback(RemoteJointDbStatus.DatabaseCorrupt);
				if (e.ResultCode == SQLiteErrorCode.IoErr)
				{
					return status;
				}

				throw;
			}

			foreach (var jointUid in jointReferences)
			{
				try
				{
					// TransactionActive is true at this point, so each DeleteJoint nests under its
					// own deletejoint savepoint inside this call's transaction or savepoint.
					this.DeleteJoint(jointUid, out var newHistoryEntries);
					historyEntries.AddRange(newHistoryEntries);
				}
				catch (SQLiteException)
				{
					Rollback(RemoteJointDbStatus.Ok);
					throw;
				}
			}

			try
			{
				using (var command = this.Connection.CreateCommand())
				{
					command.CommandText =
							@"SELECT filename
							  FROM parts
							  WHERE uid = :uid;";
					command.Parameters.AddWithValue(@":uid", uid.ToString());
					using (var reader = command.ExecuteReader())
					{
						if (reader.Read())
						{
							file = Path.Combine(this.PartFolder, reader.GetString(0));
						}
						else
						{
							file = null;
						}
					}
				}

			}
			catch (SQLiteException e)
			{
				var status = Rollback(RemoteJointDbStatus.DatabaseCorrupt);
				if (e.ResultCode == SQLiteErrorCode.IoErr)
				{
					return status;
				}

				throw;
			}

			// With no parts row, no file or row is touched. Any joint deletions done above are
			// committed and Ok is returned without a PartDeleted entry.
			if (file == null)
			{
				return Commit();
			}

			try
			{
				// The backup copy comes before the delete so the file can be restored. A part file
				// already missing from disk skips the copy and the deletion continues.
				File.Copy(file, limboFile, true);
			}
			catch (FileNotFoundException)
			{
				// No need to really copy if file is missing.
			}
			catch (DirectoryNotFoundException)
			{
				return Rollback(RemoteJointDbStatus.DirectoryNotFound);
			}
			catch (UnauthorizedAccessException)
			{
				return Rollback(RemoteJointDbStatus.ReadOnlyDirectory);
			}
			catch (IOException)
			{
				return Rollback(RemoteJointDbStatus.DatabaseCorrupt);
			}

			try
			{
				File.Delete(file);
			}
			catch (UnauthorizedAccessException)
			{
				var status = Directory.Exists(file)
						? RemoteJointDbStatus.NotConnectedDirectory
						: RemoteJointDbStatus.ReadOnlyDirectory;
				return Rollback(status);
			}
			catch (DirectoryNotFoundException)
			{
				return Rollback(RemoteJointDbStatus.DirectoryNotFound);
			}
			catch (IOException)
			{
				return Rollback(RemoteJointDbStatus.DatabaseLocked);
			}

			// The backup pair is recorded so that the transaction's rollback or Dispose can
			// restore the file.
			this.DeletedParts.Add((file, limboFile));
			// From here on, DeletedParts holds this call's pair at its end, for the nested
			// Rollback above.
			fileCommitted = true;

			try
			{
				using (var command = this.Connection.CreateCommand())
				{
					command.CommandText =
							@"DELETE FROM parts
							  WHERE uid = :uid;";
					command.Parameters.AddWithValue(@":uid", uid.ToString());
					command.ExecuteNonQuery();
				}
			}
			catch (SQLiteException e)
			{
				var status = Rollback(RemoteJointDbStatus.DatabaseCorrupt);
				if (e.ResultCode == SQLiteErrorCode.IoErr)
				{
					return status;
				}

				throw;
			}

			try
			{
				using (var command = this.Connection.CreateCommand())
				{
					command.CommandText =
							@"INSERT INTO modificationhistory VALUES (NULL, 'PartDeleted', :uid);";
					command.Parameters.AddWithValue(@":uid", uid.ToString());
					command.ExecuteNonQuery();
				}
			}
			catch (SQLiteException e)
			{
				var status = Rollback(RemoteJointDbStatus.DatabaseCorrupt);
				if (e.ResultCode == SQLiteErrorCode.IoErr)
				{
					return status;
				}

				throw;
			}

			historyEntries.Add((uid, @"PartDeleted"));

			// Reached only after the file, the row and the history entry have all been handled;
			// commits according to transactionWasActive.
			return Commit();
		}

		#endregion
	}
}
