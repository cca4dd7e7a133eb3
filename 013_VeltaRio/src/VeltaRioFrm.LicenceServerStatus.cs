/*
 * Checks whether the license server host and port typed on the form can be reached, and shows the
 * status of the NX License Service in a label. The connection check colours both input fields:
 * yellow while testing, then green or coral. A successful check made after the install Next button
 * was clicked stores host and port in NX. It then either saves them and returns to the SSP
 * Verwaltung tab or advances the wizard.
 */
using VeltaRio.Networking;
using System;
using System.ComponentModel;
using System.Diagnostics.Eventing.Reader;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.AccessControl;
using System.ServiceProcess;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using VeltaRio.Properties;

namespace VeltaRio
{
	public partial class VeltaRioFrm : Form
	{
		private void TestLicServerConnection()
		{
			var iPTest1 = new Regex(@"^(([a-zA-Z0-9]|[a-zA-Z0-9][a-zA-Z0-9\-]*[a-zA-Z0-9])\.)*([A-Za-z0-9]|[A-Za-z0-9][A-Za-z0-9\-]*[A-Za-z0-9])$", RegexOptions.CultureInvariant);

			// If both the port and hostname are filled in, check the connection
			if (!String.IsNullOrEmpty(netPCComboBox.Text) && !String.IsNullOrEmpty(portLicServTxtBox.Text))
			{
				string licServerHost = netPCComboBox.Text;
				int portLicServerHost = System.Convert.ToInt32(portLicServTxtBox.Text, CultureInfo.InvariantCulture);

				if (iPTest1.IsMatch(licServerHost))
				{
					// Yellow shows a check in progress; the cursor is reset once either outcome
					// has set its colour.
					Cursor.Current = Cursors.WaitCursor;
					netPCComboBox.BackColor = Color.Yellow;
					portLicServTxtBox.BackColor = Color.Yellow;

					bool connPossible = LicenseServerComm.CheckLicenseServerConn(licServerHost, portLicServerHost);

					switch (connPossible)
					{
						case true:
							netPCComboBox.BackColor = Color.PaleGreen;
							portLicServTxtBox.BackColor = Color.PaleGreen;

							// Host and port are copied into NX only when this check follows the
							// install Next click.
							if (sspLicServInstallNextClicked)
							{
								NX.SSPLicServHost = netPCComboBox.Text;
								NX.SSPLicServPort = portLicServTxtBox.Text;

								// Coming from the SSP Verwaltung tab, the values are persisted to
								// registry and data path here, because the wizard is not advanced.
								if (prevTab.Equals("sspverwalttab", StringComparison.OrdinalIgnoreCase))
								{
									NXRegistry.WriteLicServerToRegistry();
									NX.WriteLicserverToDataPath();

									// Navigate back to SSP Verwaltung tab, don't trigger the automatic next button click
									this.installTabCtrl.SelectedTab = this.sspVerwaltTab;
								}
								else
								{
									// Trigger automatic next button click
									this.NextBtnClick(this, null);
								}
							}
							break;

						case false:
							netPCComboBox.BackColor = Color.LightCoral;
							portLicServTxtBox.BackColor = Color.LightCoral;
							break;
					}
					Cursor.Current = Cursors.Default;
				}
				else
				{
					// Only the host fails here; the host is inserted into warning text 211.
					MessageBox.Show(string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(211), licServerHost), LangStuff.GetText(44), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		} // TestLicServerConnection: end



		/// <summary>
		/// Refreshes the info about the NX License Service
		/// </summary>
		private void RefreshServiceStatus()
		{
			// Three states: registered and running, registered but stopped, or not registered at
			// all.
			if (LicenseServer.IsServiceRegistered() && LicenseServer.IsServiceRunning())
			{
				srvStatusLbl.BackColor = Color.LightGreen;
				srvStatusLbl.Text = LangStuff.GetText(238);
			}
			else if (LicenseServer.IsServiceRegistered() && !LicenseServer.IsServiceRunning())
			{
				srvStatusLbl.BackColor = Color.Coral;
				srvStatusLbl.Text = LangStuff.GetText(239);
			}
			else
			{
				srvStatusLbl.BackColor = Color.DimGray;
				srvStatusLbl.Text = LangStuff.GetText(242);
			}
		} // RefreshServiceStatus: end


		private void DebugTesting()
		{
		}
	}
}
