using VelriVan.Connection;
using VelriVan.Connection.Commands;
using VelriVan.Data;
using VelriVan.Enums;
using VelriVan.Properties;
using System;
using System.IO;
using System.Security;
using System.Xml.Linq;

namespace VelriVan
{
	/// <summary>
	/// Wraps one BoltService per connection; every dialog and lookup method requires Connect to
	/// have run first, and Disconnect drops the service so a later Connect starts a new one.
	/// </summary>
	public class BoltWrapper
	{
		public bool Connected
		{
			get;
			private set;
		}

		public BoltWrapper(string basePath, int port, Language language)
		{
			this.basePath = basePath ?? throw new ArgumentNullException(nameof(basePath));

			// Ensure that the path exists.
			if (!Directory.Exists(basePath))
			{
				throw new DirectoryNotFoundException(basePath);
			}

			// Validate port number.
			if (port < 1024 ||
				port > 65535)
			{
				// Ports below 1024 are rejected along with anything above 65535, so the accepted
				// range is 1024 to 65535 inclusive.
				throw new ArgumentOutOfRangeException(nameof(port), "Invalid port number.");
			}
			this.port = port;

			// A cast integer outside the Language members would pass the type check, so the value
			// is checked against the defined members.
			if (!Enum.IsDefined(typeof(Language), language))
			{
				throw new ArgumentOutOfRangeException(nameof(language));
			}
			this.language = language;
		}

		/// <summary>
		/// Starts the bolt service and connects to it.
		/// </summary>
		public void Connect()
		{
			service = new BoltService(port, language, basePath);
			service.Connect();
			// Connected is set only after service.Connect returns, so a failing connect leaves the
			// wrapper reporting not connected.
			Connected = true;
		}

		/// <summary>
		/// Disconnects from the bolt service.
		/// </summary>
		public void Disconnect()
		{
			// Calling Disconnect when not connected does nothing, so it may be called repeatedly.
			if (Connected)
			{
				service.Disconnect();
				service = null;
				Connected = false;
			}
		}

		/// <summary>
		/// Shows a dialog that lets the user modify the bolt connection.
		/// </summary>
		/// <param name="init">An object describing the initial state of the dialog.</param>
		/// <param name="imperialUnits">True to display imperial units, false for metric units.</param>
		/// <returns>An object describing the new ending result of the dialog.</returns>
		/// <exception cref="InvalidOperationException">Thrown when not connected to the bolt service.</exception>
		public BoltDocument ShowBoltDialog(BoltDocument init, bool imperialUnits)
		{
			if (!Connected)
				throw new InvalidOperationException("We are not connected to the bolt service.");
			if (init == null)
				throw new ArgumentNullException(nameof(init));

			// Serialize the document into XML that can be sent to the bolt service.
			var xml = init.ToXml(service, imperialUnits, out string resultFile);
			// The file name includes the connection ID, so wrappers with different connections
			// write separate files, while calls on one connection reuse and overwrite the same
			// file.
			var tempName = $"schrbdlg-init-{service.ConnectionId}.xml";
			var tempPath = (string)null;

			// Dump the XML into a temporary file.
			try
			{
				tempPath = Path.Combine(
					Path.GetTempPath(),
					tempName);
				// Any earlier file from this connection is deleted first so the service cannot
				// read stale content; File.Delete does not throw when the file is absent.
				File.Delete(tempPath);
				xml.Save(tempPath);
			}
			catch (UnauthorizedAccessException e)
			{
				// Unauthorized access, I/O and security failures while writing the file are all
				// reported as the same bolt service XML file error, with the cause kept as the
				// inner exception.
				throw new BoltServiceException(Resources.BoltServiceExceptionXmlFile, e);
			}
			catch (IOException e)
			{
				throw new BoltServiceException(Resources.BoltServiceExceptionXmlFile, e);
			}
			catch (SecurityException e)
			{
				throw new BoltServiceException(Resources.BoltServiceExceptionXmlFile, e);
			}

			// Send a command to the bolt service that'll read the temporary file.
			// The bolt service will display the dialog.
			var cmd = new Show(tempPath);
			service.ExecuteCommand(cmd);

			// The bolt service has written the bolt result to a separate temporary file.
			// If everything's fine, this file will contain a SCHRAUBENDATEN element.
			if (!cmd.Result.IsOkay)
				throw new BoltServiceException(Resources.BoltServiceExceptionDefault);
			// The result file path comes from ToXml above; it is read only after the command
			// reports success.
			var resultDoc = XElement.Load(resultFile);

			// Parse the resulting XML into a bolt document.
			try
			{
				// A result the BoltDocument constructor rejects with ArgumentException is rethrown
				// as an XML result error.
				return new BoltDocument(resultDoc, false);
			}
			catch (ArgumentException e)
			{
				throw new BoltServiceException(Resources.BoltServiceExceptionXmlResult, e);
			}
		}

		/// <summary>
		/// Shows a dialog that lets the user modify the bolt connection.
		/// </summary>
		/// <param name="init">An object describing the initial state of the dialog.</param>
		/// <param name="imperialUnits">True to display imperial units, false for metric units.</param>
		/// <returns>An object describing the new ending result of the dialog.</returns>
		/// <exception cref="InvalidOperationException">Thrown when not connected to the bolt service.</exception>
		public BoltDocument ShowBoltDialog(bool imperialUnits) =>
			// Use the default document.
			ShowBoltDialog(new BoltDocument(), imperialUnits);

		/// <summary>
		/// Shows a dialog that lets the user change administrative settings.
		/// </summary>
		/// <param name="imperialUnits">True to display imperial units, false for metric units.</param>
		/// <exception cref="InvalidOperationException">Thrown when not connected to the bolt service.</exception>
		public void ShowAdminDialog(bool imperialUnits)
		{
			if (!Connected)
				throw new InvalidOperationException("We are not connected to the bolt service.");

			// Use the document from the administration class.
			var xml = BoltDocument.GetAdminDocument().ToXml(service, imperialUnits, out _);
			// Uses the same per-connection file name as the bolt dialog, so the two dialogs
			// overwrite each other's init file.
			var tempName = $"schrbdlg-init-{service.ConnectionId}.xml";
			var tempPath = (string)null;

			// Dump the XML into a temporary file.
			try
			{
				tempPath = Path.Combine(
					Path.GetTempPath(),
					tempName);
				File.Delete(tempPath);
				xml.Save(tempPath);
			}
			catch (UnauthorizedAccessException e)
			{
				throw new BoltServiceException(Resources.BoltServiceExceptionXmlFile, e);
			}
			catch (IOException e)
			{
				throw new BoltServiceException(Resources.BoltServiceExceptionXmlFile, e);
			}
			catch (SecurityException e)
			{
				throw new BoltServiceException(Resources.BoltServiceExceptionXmlFile, e);
			}
			
			// Send commands to the bolt service.
			var csCmd = new Show(tempPath);
			// The command result is not inspected here, so a failed admin dialog raises no error
			// from this method.
			service.ExecuteCommand(csCmd);
		}

		/// <summary>
		/// Changes the grip length of a connection document to the length closest to
		/// its original grip length.
		/// </summary>
		/// <param name="connection">A connection to change the grip length of.</param>
		/// <param name="gripLength">The new grip length, in SI units.</param>
		/// <returns>A new document describing the modified bolt connection.</returns>
		/// <exception cref="InvalidOperationException">Thrown when not connected to the bolt service.</exception>
		/// <exception cref="ArgumentNullException">Thrown when connection document is null.</exception>
		/// <exception cref="ArgumentException">Thrown when document has no connection.</exception>
		/// <exception cref="ArgumentOutOfRangeException">Thrown when grip length is negative.</exception>
		public BoltDocument SetGripLength(BoltDocument connection, double gripLength)
		{
			// Check validity of all arguments and state.
			if (!Connected)
				throw new InvalidOperationException("We are not connected to the SCHRBDLG service.");
			if (connection == null)
				throw new ArgumentNullException(nameof(connection));
			if (connection.DocumentType != DocumentType.Connection)
				throw new ArgumentException("This command only works with connection documents.");
			// Zero is rejected as well as negative lengths.
			if (gripLength <= 0)
				throw new ArgumentOutOfRangeException(nameof(gripLength));

			// Serialize the document into XML that can be sent to the bolt service.
			var xml = connection.ToXml(service, out _);
			var tempName = $"schrbdlg-init-{service.ConnectionId}.xml";
			var tempPath = string.Empty;

			// Dump the XML into a temporary file.
			try
			{
				tempPath = Path.Combine(
					Path.GetTempPath(),
					tempName);
				File.Delete(tempPath);
				xml.Save(tempPath);
			}
			catch (UnauthorizedAccessException e)
			{
				throw new BoltServiceException(Resources.BoltServiceExceptionXmlFile, e);
			}
			catch (IOException e)
			{
				throw new BoltServiceException(Resources.BoltServiceExceptionXmlFile, e);
			}
			catch (SecurityException e)
			{
				throw new BoltServiceException(Resources.BoltServiceExceptionXmlFile, e);
			}

			// Send a command to the bolt service to change the grip length.
			var cmd = new SetGripLength(tempPath, gripLength);
			service.ExecuteCommand(cmd);

			// Load the document the command produced.
			if (cmd.Result.Content == null)
				return new BoltDocument();
			try
			{
				return new BoltDocument(cmd.Result.Content, false);
			}
			catch (ArgumentException e)
			{
				throw new BoltServiceException(Resources.BoltServiceExceptionXmlResult, e);
			}
		}

		/// <summary>
		/// Gets a standard set for a screw.
		/// </summary>
		/// <param name="klId">A KL-ID, e.g. "160220400002".</param>
		/// <param name="thread">A thread specification, e.g. "M16".</param>
		/// <param name="gripLength">A grip length, in SI units.</param>
		/// <param name="diameterKey">A specification for what diameter to use.</param>
		/// <returns>An object representing a full bolt connection.</returns>
		/// <exception cref="ArgumentNullException">Thrown when any of the parameters that are required to be non-null are null.</exception>
		/// <exception cref="ArgumentOutOfRangeException">Thrown when grip length or diameter key are invalid.</exception>
		/// <exception cref="InvalidOperationException">Thrown when not connected to the bolt service.</exception>
		public BoltDocument GetStandardSet(string klId, string thread, double gripLength, DiameterKey diameterKey)
		{
			// All argument checks run before the connection check, so bad arguments are reported
			// even while disconnected.
			if (klId == null)
				throw new ArgumentNullException(nameof(klId));
			if (thread == null)
				throw new ArgumentNullException(nameof(thread));
			if (gripLength <= 0)
				throw new ArgumentOutOfRangeException(nameof(gripLength));
			if (!Enum.IsDefined(typeof(DiameterKey), diameterKey))
				throw new ArgumentOutOfRangeException(nameof(diameterKey));
			if (!Connected)
				throw new InvalidOperationException("We are not connected to the SCHRBDLG service.");

			// Ask the bolt service for a standard set.
			var cmd = new GetStandardSet(
				klId,
				diameterKey,
				thread,
				gripLength,
				service.Language,
				service.Paths[Resources.FileStrings]);
			service.ExecuteCommand(cmd);

			// Load the document the command produced.
			if (cmd.Result.Content == null)
				return new BoltDocument();
			try
			{
				return new BoltDocument(cmd.Result.Content, false);
			}
			catch (ArgumentException e)
			{
				throw new BoltServiceException(Resources.BoltServiceExceptionXmlResult, e);
			}
		}

		/// <summary>
		/// Gets a standard set for a screw.
		/// </summary>
		/// <param name="connection">A document containing a bolt connection that'll be extended with default components.</param>
		/// <returns>An object representing a full bolt connection.</returns>
		/// <exception cref="ArgumentNullException">Thrown when the connection document is null.</exception>
		/// <exception cref="InvalidOperationException">Thrown when not connected to the bolt service.</exception>
		public BoltDocument RestoreSet(BoltDocument connection)
		{
			if (connection == null)
				throw new ArgumentNullException(nameof(connection));
			if (!Connected)
				throw new InvalidOperationException("We are not connected to the SCHRBDLG service.");

			// Ask the bolt service to fill in the missing components from the document.
			var cmd = new Restore(connection);
			service.ExecuteCommand(cmd);

			// Load the document the command produced.
			if (cmd.Result.Content == null)
				return new BoltDocument();
			try
			{
				return new BoltDocument(cmd.Result.Content, false);
			}
			catch (ArgumentException e)
			{
				throw new BoltServiceException(Resources.BoltServiceExceptionXmlResult, e);
			}
		}

		/// <summary>
		/// Finds the KL-ID of a screw based on its received/legacy standard name.
		/// </summary>
		/// <param name="standard">A standard name, e.g. 'DIN 931-M16x50'.</param>
		/// <returns>The KL-ID, e.g. '160220400002', or null if no matching screw was found.</returns>
		/// <exception cref="InvalidOperationException">Thrown when not connected to the bolt service.</exception>
		public string FindScrewKlId(string standard)
		{
			if (!Connected)
				throw new InvalidOperationException("We are not connected to the SCHRBDLG service.");
			if (standard == null)
				throw new ArgumentNullException(nameof(standard));
			// Quotes, semicolons and backslashes are refused because the name is placed directly
			// inside the quoted SQL literals below.
			if (standard.IndexOfAny(new[] { '\'', '"', ';', '\\' }) != -1)
				throw new ArgumentException("The standard name contains illegal characters.");

			// Execute a SQL command against the database.
			var sqlCmd = new SqlRequest(
				"SELECT DISTINCT klid " +
				"FROM data " +
				"JOIN screw ON data.id = screw.dataid " +
				$"WHERE standard = '{standard}' OR standard_old = '{standard}';");
			service.ExecuteCommand(sqlCmd);

			// We're only interested in the first result.
			if (sqlCmd.Result.Result.Count == 0)
				return null;
			sqlCmd.Result.Result[0].TryGetValue("klid", out string klId);
			return klId;
		}

		private readonly string basePath;
		private readonly int port;
		public readonly Language language;
		private BoltService service;
	}
}
