/*
 * Manages a local bolt service that is reached over TCP on a fixed port. The constructor checks
 * that the required program and data files exist under the base path, copies the two language
 * databases into a cache directory, and records every resolved location in a path map. Connect
 * starts the service through the starter program when nothing is listening on the port, then sends
 * a fixed sequence of setup commands. ExecuteCommand opens a fresh TCP connection for each
 * command, and Disconnect sends an exit command and deletes the per-process temporary files.
 * ConnectionId, set to the current process id, marks the connected state and gates ExecuteCommand.
 */
namespace VelriVan.Connection
{
	internal class BoltService : System.IDisposable
	{
		private bool disposed;

		/// <summary>
		/// Maps each resource name to its full path. After construction, the two data-file entries
		/// point at the cached copies rather than at the base path.
		/// </summary>
		private readonly System.Collections.Generic.Dictionary<string, string> paths;

		internal int Port { get; }

		internal Enums.Language Language { get; }

		internal string BasePath { get; }

		/// <summary>
		/// Null while not connected. While connected it holds the current process id, which also
		/// names the temporary XML files.
		/// </summary>
		internal int? ConnectionId { get; private set; }

		internal System.Collections.Generic.IReadOnlyDictionary<string, string> Paths => paths;

		internal string CachePath { get; }

		internal BoltService(int port, Enums.Language language, string basePath)
		{
			Port = port;
			BasePath = basePath ?? throw new System.ArgumentNullException(nameof(basePath));
			if (!System.Enum.IsDefined(typeof(Enums.Language), language))
			{
				throw new System.ArgumentOutOfRangeException(nameof(language));
			}
			Language = language;
			// The failed-command log sits under Logs in this directory, while CachePath adds the
			// further schrbdlg level.
			string cachePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "Zenledex", "AllaRel parametric");
			CachePath = System.IO.Path.Combine(cachePath, "schrbdlg");
			System.IO.Directory.CreateDirectory(CachePath);
			System.Collections.Generic.List<string> fileNames = new System.Collections.Generic.List<string>
			{
				Properties.Resources.FileCalc64,
				Properties.Resources.FileDataDe,
				Properties.Resources.FileDataEn,
				Properties.Resources.FileExec64,
				Properties.Resources.FileStrings,
				Properties.Resources.FileStarter
			};
			paths = new System.Collections.Generic.Dictionary<string, string>();
			// The first missing file aborts construction before anything is created or copied in
			// the cache.
			foreach (string fileName in fileNames)
			{
				string path = System.IO.Path.Combine(basePath, fileName);
				if (!System.IO.File.Exists(path))
				{
					throw new System.IO.FileNotFoundException("File missing.", path);
				}
				paths[fileName] = path;
			}
			string directoryPath = System.IO.Path.Combine(basePath, Properties.Resources.DirIcons);
			if (!System.IO.Directory.Exists(directoryPath))
			{
				throw new System.IO.DirectoryNotFoundException(directoryPath);
			}
			paths[Properties.Resources.DirIcons] = directoryPath;
			paths[Properties.Resources.FileFailedCommands] = System.IO.Path.Combine(cachePath, "Logs", Properties.Resources.FileFailedCommands);
			System.Collections.Generic.List<string> cachedFileNames = new System.Collections.Generic.List<string>
			{
				Properties.Resources.FileDataDe,
				Properties.Resources.FileDataEn
			};
			// Only an existing cached copy gets the views. A database copied fresh in the else
			// branch receives them the next time a BoltService is constructed.
			foreach (string fileName in cachedFileNames)
			{
				string cachedPath = System.IO.Path.Combine(CachePath, fileName);
				if (System.IO.File.Exists(cachedPath))
				{
					using (System.Data.SQLite.SQLiteConnection connection = new System.Data.SQLite.SQLiteConnection(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Data Source=\"{0}\"; Foreign Keys=True;", cachedPath)))
					{
						connection.Open();
						using (System.Data.SQLite.SQLiteTransaction transaction = connection.BeginTransaction())
						{
							// For example, with standard 'ISO 4017', diameter 12, length 40,
							// material '8.8' and surface 'zn', printf gives 'ISO
							// 4017-M12X40-8.8-zn', and stripping 'ISO ' leaves
							// '4017-M12X40-8.8-zn'. 'DIN EN ' is removed before 'DIN ' and 'EN '
							// so the whole prefix goes at once.
							string commandTextScrew = "CREATE VIEW IF NOT EXISTS DSTV_screw AS\n" +
								"	SELECT screw.id, replace(replace(replace(replace(printf('%s-M%dX%d-%s-%s', data.standard, screw.diameter, screw.length, screw.material, screw.surface), 'DIN EN ', ''), 'ISO ', ''), 'DIN ', ''), 'EN ', '') AS description\n" +
								"	FROM screw, data\n" +
								"	WHERE screw.dataid = data.id;";
							string commandTextNut = "CREATE VIEW IF NOT EXISTS DSTV_nut AS\n" +
								"	SELECT nut.id, replace(replace(replace(replace(printf('%s-MU%d-%s-%s', data.standard, nut.diameter, nut.material, nut.surface), 'DIN EN ', ''), 'ISO ', ''), 'DIN ', ''), 'EN ', '') AS description\n" +
								"	FROM nut, data\n" +
								"	WHERE nut.dataid = data.id;";
							// Washers additionally collapse '-A-' or '-B-' to a single hyphen
							// after the prefixes are stripped.
							string commandTextWasher = "CREATE VIEW IF NOT EXISTS DSTV_washer AS\n" +
								"	SELECT washer.id, replace(replace(replace(replace(replace(replace(printf('%s-S%d-%s-%s', data.standard, washer.diameter, washer.material, washer.surface), 'DIN EN ', ''), 'ISO ', ''), 'DIN ', ''), 'EN ', ''), '-A-', '-'), '-B-', '-') AS description\n" +
								"	FROM washer, data\n" +
								"	WHERE washer.dataid = data.id;";
							using (System.Data.SQLite.SQLiteCommand command = connection.CreateCommand())
							{
								// All three statements run as one batch in the transaction. IF NOT
								// EXISTS lets every later construction rerun them harmlessly.
								command.CommandText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}\n{1}\n{2}", commandTextScrew, commandTextNut, commandTextWasher);
								command.ExecuteNonQuery();
								transaction.Commit();
							}
						}
					}
				}
				else
				{
					System.IO.File.Copy(paths[fileName], cachedPath);
				}
				// From here on the service is pointed at the cached copy for both languages.
				paths[fileName] = cachedPath;
			}
		}

		internal void Connect()
		{
			if (ConnectionId != null)
			{
				return;
			}
			// The id is set before the try so that RegisterClient can use it. The outer catch
			// clears it again on any failure, so Connect can be retried.
			ConnectionId = System.Diagnostics.Process.GetCurrentProcess().Id;
			try
			{
			System.Net.IPEndPoint[] endPoints = null;
			try
			{
				endPoints = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners();
			}
			catch (System.Net.NetworkInformation.NetworkInformationException exception)
			{
				throw new BoltServiceException(Properties.Resources.BoltServiceExceptionNetwork, exception);
			}
			string tempDirectory = System.IO.Path.GetTempPath();
			string filePathData = Language == Enums.Language.German ? paths[Properties.Resources.FileDataDe] : paths[Properties.Resources.FileDataEn];
			// If something already listens on the port, launching is skipped and only the setup
			// commands are sent.
			if (!System.Linq.Enumerable.Any(endPoints, point => point.Port == Port))
			{
				Data.BoltDocument document = new Data.BoltDocument();
				// The process id in the name lets Disconnect rebuild the same file name and delete
				// it.
				string fileNameStart = "schrbdlg-start-" + ConnectionId + ".xml";
				string filePathStart = null;
				System.Xml.Linq.XElement element = document.ToXml(this, out string failedPath);
				try
				{
					filePathStart = System.IO.Path.Combine(tempDirectory, fileNameStart);
					// File.Delete does not throw for a missing file, so this only removes a
					// leftover from an earlier run with the same id.
					System.IO.File.Delete(filePathStart);
					element.Save(filePathStart);
				}
				catch (System.UnauthorizedAccessException exception)
				{
					throw new BoltServiceException(Properties.Resources.BoltServiceExceptionXmlFile, exception);
				}
				catch (System.IO.IOException exception)
				{
					throw new BoltServiceException(Properties.Resources.BoltServiceExceptionXmlFile, exception);
				}
				catch (System.Security.SecurityException exception)
				{
					throw new BoltServiceException(Properties.Resources.BoltServiceExceptionXmlFile, exception);
				}
				string exec64 = paths[Properties.Resources.FileExec64];
				string logFile = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "Zenledex", "AllaRel parametric", "schrbdlg", "boltstatus.log");
				// Passes the service executable, the transport, the port, the language database,
				// the status log inside CachePath and the start XML, in that order, to the
				// starter.
				string arguments = $"\"{exec64}\" tcp {Port} \"{filePathData}\" \"{logFile}\" \"{filePathStart}\"";
				System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo(paths[Properties.Resources.FileStarter], arguments);
				System.Diagnostics.Process process = null;
				try
				{
					process = System.Diagnostics.Process.Start(info);
				}
				catch (System.ComponentModel.Win32Exception exception)
				{
					ConnectionId = null;
					throw new BoltServiceException(Properties.Resources.BoltServiceExceptionStart, exception);
				}
				if (process == null)
				{
					ConnectionId = null;
					throw new BoltServiceException(Properties.Resources.BoltServiceExceptionStart);
				}
				// Connect does not return until the starter process has exited, polling every 100
				// ms.
				while (!process.HasExited)
				{
					System.Threading.Thread.Sleep(100);
				}
			}
			// Setup runs in this order on every Connect, including when the service was already
			// running.
			ExecuteCommand(new Commands.SetEncoding());
			ExecuteCommand(new Commands.SetEnvironment(Language, paths[Properties.Resources.FileStrings], paths[Properties.Resources.DirIcons], tempDirectory, filePathData));
			ExecuteCommand(new Commands.RegisterClient(ConnectionId.Value));
			ExecuteCommand(new Commands.SetCommFormat(Enums.CommFormat.Xml));
			}
			catch
			{
				ConnectionId = null;
				throw;
			}
		}

		internal void ExecuteCommand(Commands.Command command)
		{
			if (command == null)
			{
				throw new System.ArgumentNullException(nameof(command));
			}
			if (ConnectionId == null)
			{
				throw new System.InvalidOperationException("The connection to the bolt service has not been established.");
			}
			// Each command uses its own connection, because the reply is read until the service
			// closes the socket.
			System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient();
			try
			{
				client.Connect("localhost", Port);
			}
			catch (System.Net.Sockets.SocketException exception)
			{
				throw new BoltServiceException(Properties.Resources.BoltServiceExceptionNetwork, exception.ErrorCode, exception);
			}
			System.Net.Sockets.NetworkStream stream = client.GetStream();
			string request = "";
			try
			{
				request = command.Serialize();
				byte[] sendBuffer = System.Text.Encoding.UTF8.GetBytes(request);

				stream.Write(sendBuffer, 0, sendBuffer.Length);
				// The comparison is on the exact type, so only ExitClient itself is sent without
				// waiting for a reply.
				if (command.GetType() == typeof(Commands.ExitClient))
				{
					stream.Close();
					client.Close();
					return;
				}
				System.Collections.Generic.List<byte> receiveBuffer = new System.Collections.Generic.List<byte>();
				byte[] buffer = new byte[1024];
				// Reads until the service closes the connection after its reply, which may come in
				// several packets.
				int count;
				do
				{
					count = stream.Read(buffer, 0, buffer.Length);
					receiveBuffer.AddRange(System.Linq.Enumerable.Take(buffer, count));
				}
				while (count > 0);
				// The command parses the raw reply bytes itself; an empty list means the service
				// closed without answering.
				command.SetResult(receiveBuffer);
			}
			catch (System.IO.IOException exception)
			{
				throw new BoltServiceException(Properties.Resources.BoltServiceExceptionInterrupted, exception);
			}
			catch (System.ObjectDisposedException exception)
			{
				throw new BoltServiceException(Properties.Resources.BoltServiceExceptionInterrupted, exception);
			}
			catch (BoltServiceException)
			{
				// Only a BoltServiceException raised inside the try, for example by Serialize or
				// SetResult, reaches this handler. Those thrown by the two handlers above do not,
				// so their requests are not appended to the failed-command log.
				System.IO.StreamWriter writer = new System.IO.StreamWriter(paths[Properties.Resources.FileFailedCommands], true, System.Text.Encoding.UTF8);
				writer.Write(request);
				writer.Write("\n\n");
				writer.Close();
				throw;
			}
			finally
			{
				stream.Close();
				client.Close();
			}
		}

		internal void Disconnect()
		{
			if (ConnectionId == null)
			{
				return;
			}
			try
			{
				// A failed exit is ignored so that cleanup and the state reset still happen.
				ExecuteCommand(new Commands.ExitClient(ConnectionId.Value));
			}
			catch (BoltServiceException) { }
			try
			{
				const string fileNameRet = "schrbdlg-ret-{0}.xml";
				const string fileNameInit = "schrbdlg-init-{0}.xml";
				const string fileNameStart = "schrbdlg-start-{0}.xml";
				string tempDirectory = System.IO.Path.GetTempPath();

				// If one delete throws, the files after it are left in place, though the catch
				// still lets ConnectionId be cleared.
				System.IO.File.Delete(System.IO.Path.Combine(tempDirectory, string.Format(fileNameRet, ConnectionId.Value)));
				System.IO.File.Delete(System.IO.Path.Combine(tempDirectory, string.Format(fileNameInit, ConnectionId.Value)));
				System.IO.File.Delete(System.IO.Path.Combine(tempDirectory, string.Format(fileNameStart, ConnectionId.Value)));
			}
			catch (System.IO.IOException) { }
			catch (System.UnauthorizedAccessException) { }
			catch (System.Security.SecurityException) { }

			// Clearing the id makes a second Disconnect a no-op and requires Connect before any
			// further ExecuteCommand.
			ConnectionId = null;
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The disposed flag makes repeated calls harmless; the connection is closed only on the
		/// explicit path.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposed)
			{
				return;
			}
			// The connection is closed only from Dispose, not from the finalizer.
			if (disposing)
			{
				Disconnect();
			}
			disposed = true;
		}

		~BoltService() => Dispose(false);
	}
}
