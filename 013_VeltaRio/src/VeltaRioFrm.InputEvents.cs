/*
 * Event handlers for the installer form's tab pages. They cover SW and SSP version selection and
 * navigation, cancelling downloads, packing a ZIP, language switching, enabling fields from check
 * boxes, validating the license server port, checking MAC addresses, and activating SSP versions
 * in the management grid. The handlers share form state rather than passing values. prevTab
 * records the page a step came from, so later Next and Cancel handlers can pick where to go. SWX,
 * NX, Dstv and LicenseServer carry the chosen versions and flags between pages. Several grid and
 * key handlers only forward to other handlers or refresh methods.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Globalization;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using System.Management;
using System.Text.RegularExpressions;
using System.Linq;

namespace VeltaRio
{
    public partial class VeltaRioFrm : Form
    {
        #region SW_Events
        #region SS
        private void SWSSPSWVersionsNextBtn_Click(object sender, EventArgs e)
        {
            // With no entry selected the click does nothing at all; the wait cursor is not even
            // set.
            if (swVersionsComboBox.SelectedIndex != -1)
            {
                Cursor = Cursors.WaitCursor;
                // A non-numeric entry is ignored silently; only the wait cursor is set and then
                // reset below.
                bool isInt = int.TryParse(swVersionsComboBox.SelectedItem.ToString(), out int V);
                if (isInt)
                {
                    // Whether the same version was picked again must be read before
                    // SWVersionToInstallFor is overwritten on the next line. The refresh below
                    // depends on it.
                    bool sameVersionSelected = (SWX.SWVersionToInstallFor == V) ? true : false;
                    SWX.SWVersionToInstallFor = V;

                    swSWVersLbl.Text = "SW-Version: " + V;
                    swSWVersLbl.Show();

                    // prevTab decides the branch. Coming from either uninstall page rebuilds the
                    // uninstall grid. Otherwise the install version list is refreshed only when
                    // needed.
                    if (prevTab.Equals(uninstallSWSSPTab.Name) || prevTab.Equals(uninstallSWSSPVersTab.Name))
                    {
                        // The Get*VersionRows methods only append rows, so the grid is cleared
                        // first; without this every visit would duplicate the rows.
                        uninstallSWSSPVersTable.Rows.Clear();
                        if (Dstv.DstvMode)
                            GetSWDstvVersionRows();
                        else
                            GetSWSSPVersionRows();

                        // The grid's tab is shown and its selection cleared. The selection then
                        // goes through the versions tab and back, so the last tab change lands on
                        // the grid page with no row selected.
                        installTabCtrl.SelectedTab = uninstallSWSSPVersTab;
                        uninstallSWSSPVersTable.ClearSelection();
                        installTabCtrl.SelectedTab = swSSPSWVersionsTab;
                        installTabCtrl.SelectedTab = uninstallSWSSPVersTab;
                    }
                    else
                    {
                        // Example: picking 30 when SWVersionToInstallFor is already 30 and
                        // ReloadVersions is false skips the refresh and keeps the current lists.
                        // Picking 31, or setting ReloadVersions, reloads them.
                        if (!sameVersionSelected || SWX.ReloadVersions)
                        {
                            if (Dstv.DstvMode)
                            {
                                RefreshInstalledAndAvailableVersionsForDstvSW(SWX.SWVersionToInstallFor);
                                // The flag is cleared after a reload, so a later selection of the
                                // same version does not reload again.
                                SWX.ReloadVersions = false;
                            }
                            else
                            {
                                RefreshInstalledAndAvailableVersionsForSW(SWX.SWVersionToInstallFor);
                                SWX.ReloadVersions = false;
                            }

                        }
                        // Same tab bounce as in the uninstall branch, ending on swSSPVers with its
                        // grid selection cleared.
                        installTabCtrl.SelectedTab = swSSPVers;
                        swSSPVersionTable.ClearSelection();
                        installTabCtrl.SelectedTab = swSSPSWVersionsTab;
                        installTabCtrl.SelectedTab = swSSPVers;
                    }

                    // prevTab is updated only when the entry parsed as a number, so a rejected
                    // entry leaves the earlier origin in place.
                    prevTab = swSSPSWVersionsTab.Name;
                }
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Appends one row to uninstallSWSSPVersTable for each version from
        /// SWX.GetInstalledVersions(false). The row holds the version cut at its first underscore
        /// and the install path without one trailing backslash. Example: "2022_SP1" at "C:\Apps\X\"
        /// becomes the row ("2022", "C:\Apps\X"). The grid is not cleared here; the caller does
        /// that.
        /// </summary>
        private void GetSWSSPVersionRows()
        {
            foreach (string VersionToUninstallSSPFrom in SWX.GetInstalledVersions(false))
            {
                string path = SWX.GetInstallPathForVersion(VersionToUninstallSSPFrom);
                // Only one trailing backslash is removed; "C:\X\\" becomes "C:\X\".
                if (path.EndsWith("\\", StringComparison.OrdinalIgnoreCase))
                {
                    path = path.Substring(0, path.Length - 1);
                }

                string VersionToUninstallSSPFromToTable = VersionToUninstallSSPFrom;

                // Versions without an underscore are shown unchanged.
                if (VersionToUninstallSSPFromToTable.Contains("_"))
                {
                    int truncNoPos = VersionToUninstallSSPFromToTable.IndexOf("_", StringComparison.OrdinalIgnoreCase);
                    VersionToUninstallSSPFromToTable = VersionToUninstallSSPFromToTable.Substring(0, truncNoPos);
                }

                uninstallSWSSPVersTable.Rows.Add(new object[] { VersionToUninstallSSPFromToTable, path });
            }
        }
        /// <summary>
        /// Dstv counterpart of GetSWSSPVersionRows. It fills the same grid the same way, but the
        /// versions and paths come from Dstv.
        /// </summary>
        private void GetSWDstvVersionRows()
        {
            foreach (string SWVersionToUninstallFrom in Dstv.GetInstalledVersions())
            {
                string path = Dstv.GetInstallPathForVersion(SWVersionToUninstallFrom);
                if (path.EndsWith("\\", StringComparison.OrdinalIgnoreCase))
                {
                    path = path.Substring(0, path.Length - 1);
                }

                string SWVersionToUninstallFromToTable = SWVersionToUninstallFrom;
                if (SWVersionToUninstallFromToTable.Contains("_"))
                {
                    int truncNoPos = SWVersionToUninstallFromToTable.IndexOf("_", StringComparison.OrdinalIgnoreCase);
                    SWVersionToUninstallFromToTable = SWVersionToUninstallFromToTable.Substring(0, truncNoPos);
                }

                uninstallSWSSPVersTable.Rows.Add(new object[] { SWVersionToUninstallFromToTable, path });
            }
        }

        /// <summary>
        /// Cancels whichever of the two downloaders is busy, then leaves the download page.
        /// CancelAsync only requests the stop; the WebClient reports the end of the transfer
        /// through its own completion event.
        /// </summary>
        private void downloadSWSSPCancelBtn_Click(object sender, EventArgs e)
        {
            #region WebClient-Cancel
            if (InstDownloader.Busy)
                InstDownloader.WebClient.CancelAsync();
            if (SWDownloader.Busy)
                SWDownloader.WebClient.CancelAsync();
            #endregion

            // Coming from the management page hides both version labels before returning there.
            // Any other origin returns to the version list with the labels left as they are.
            if (prevTab.Equals(swSSPVerwaltTab.Name))
            {
                swSSPVersLbl.Hide();
                swSWVersLbl.Hide();
                installTabCtrl.SelectedTab = swSSPVerwaltTab;
            }
            else
                installTabCtrl.SelectedTab = swSSPVers;
        }

        /// <summary>As downloadSWSSPCancelBtn_Click: cancels any running download, then goes back to the version list.</summary>
        private void downloadSSPCancelBtn_Click(object sender, EventArgs e)
        {
            if (InstDownloader.Busy)
                InstDownloader.WebClient.CancelAsync();
            if (NXDownloader.Busy)
                NXDownloader.WebClient.CancelAsync();
            // Unlike the SW variant, the target page does not depend on prevTab.
            installTabCtrl.SelectedTab = sspVers;
        }

        private void downloadSWSSPStartBtn_Click(object sender, EventArgs e)
        {
            // Starting is only possible once the progress bar shows 100; clicks before that are
            // ignored.
            if (downloadSWSSPProgressBar.Value == 100)
                InstUpdater.StartDownloadedInstaller();
        }

        private void swSSPPackZIPFileBtn_Click(object sender, EventArgs e) // ZIP-Datei erstellen aus ...
        {
            // The using block disposes the dialog after it closes.
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                folderBrowserDialog.Description = LangStuff.GetText(88);
                DialogResult folderDialogResult = folderBrowserDialog.ShowDialog();

                // Cancelling the dialog, or a blank path, packs nothing.
                if (folderDialogResult == DialogResult.OK && !string.IsNullOrWhiteSpace(folderBrowserDialog.SelectedPath))
                {
                    SWUpdater.PackZIPFile(folderBrowserDialog.SelectedPath);
                }
            }
        }
        #endregion
        #endregion

        #region Events
        private void ChoosePathTxtBox_TextChanged(object sender, EventArgs e)
        {
            // Runs on every keystroke. Next stays disabled and the box stays red for as long as
            // the text is not a valid path.
            if (!VeltaRio.CheckIfPathIsValid(choosePathTxtBox.Text))
            {
                choosePathNextBtn.Enabled = false;
                choosePathTxtBox.BackColor = System.Drawing.Color.LightCoral;
            }
            else
            {
                choosePathNextBtn.Enabled = true;
                choosePathTxtBox.BackColor = System.Drawing.Color.White;
            }
        }

        private void LangComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index changes made while another tab is shown are ignored.
            if (installTabCtrl.SelectedTab == languageTab)
            {
                // This placeholder text in langlist means no languages were found, so no code can
                // be read from it.
                if (!langlist.Contains("Keine verfügbaren Sprachen gefunden."))
                {
                    string preferedLang = langlist[langComboBox.SelectedIndex];
                    // The language code is the two characters after the first "=": "German=de"
                    // yields "de". Without "=", IndexOf returns -1, so the first two characters
                    // are taken. An entry with fewer than two characters after that point makes
                    // Substring throw.
                    string lang = (preferedLang.Substring(preferedLang.IndexOf("=", StringComparison.OrdinalIgnoreCase) + 1, 2));
                    LangStuff.Language = lang;
                    // LangStuff.Language is set first, so both refresh calls read texts in the new
                    // language.
                    RefreshLanguage();
                    RefreshLanguageForDstv(!Dstv.DstvMode);

                    // NXAndOrSwInstalled is called up to twice. Results other than 1 or 2 skip the
                    // reload of the SW version lists.
                    if (VeltaRio.NXAndOrSwInstalled() == 1 || VeltaRio.NXAndOrSwInstalled() == 2)
                        // Installierte und verfügbare Versionen von SW werden nochmals angezeigt
                        RefreshInstalledAndAvailableVersionsForSW(SWX.SWVersionToInstallFor);
                }
            }
        }
        private void UninstallComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (installTabCtrl.SelectedTab == uninstallTab)
            {
                // Same code extraction as LangComboBox_SelectedIndexChanged, without the
                // placeholder check. A SelectedIndex of -1 would make the langlist indexer throw.
                string preferedLang = langlist[uninstallComboBox.SelectedIndex];
                string lang = (preferedLang.Substring(preferedLang.IndexOf("=", StringComparison.OrdinalIgnoreCase) + 1, 2));
                LangStuff.Language = lang;
                RefreshLanguage();
                RefreshLanguageForDstv(!Dstv.DstvMode);
            }
        }

        private void UninstallSSPComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (installTabCtrl.SelectedTab == uninstallSSPTab)
            {
                // Same extraction as the other language boxes. Afterwards the SSP version lists
                // are also reloaded with the new texts.
                string preferedLang = langlist[uninstallSSPComboBox.SelectedIndex];
                string lang = (preferedLang.Substring(preferedLang.IndexOf("=", StringComparison.OrdinalIgnoreCase) + 1, 2));
                LangStuff.Language = lang;
                RefreshLanguage();
                RefreshLanguageForDstv(!Dstv.DstvMode);
                RefreshInstalledAndAvailableVersions(false);
            }
        }
        [Obsolete]
        private void BatchFileCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (batchFileCheckBox.Checked)
            {

            }
            else
            {

            }
        }

        private void ReferenceSetCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Checking enables the reference set box and shows its text in black; unchecking
            // disables it and greys its text.
            if (referenceSetCheckBox.Checked)
            {
                referenceSetTxtBox.Enabled = true;
                referenceSetTxtBox.ForeColor = System.Drawing.Color.Black;
            }
            else
            {
                referenceSetTxtBox.Enabled = false;
                referenceSetTxtBox.ForeColor = System.Drawing.Color.DimGray;
            }
        }

        private void LangCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Checking enables the SSP language choice; unchecking disables it and resets it to
            // the first entry.
            if (langCheckBox.Checked)
            {
                sspLangComboBox.Enabled = true;
            }
            else
            {
                sspLangComboBox.Enabled = false;
                try
                {
                    // On an empty list, setting index 0 throws ArgumentOutOfRangeException. It is
                    // caught and logged, and the box stays disabled.
                    sspLangComboBox.SelectedIndex = 0;
                }
                catch (Exception exc2)
                {
                    VeltaRio.Log.Error("'langCheckBox_CheckedChanged' : Keine SSP Sprache in Liste | " + exc2.Message);
                }
            }
        }

        private void writableReuseLibCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (writableReuseLibCheckBox.Checked)
            {
                writableReuseLibComboBox.Enabled = true;
            }
            else
            {
                writableReuseLibComboBox.Enabled = false;
                try
                {
                    // As for the SSP language box: an empty list makes index 0 throw, and the
                    // exception is only logged.
                    writableReuseLibComboBox.SelectedIndex = 0;
                }
                catch (Exception exc2)
                {
                    VeltaRio.Log.Error("'writableReuseLibCheckBox_CheckedChanged' : Keine schreibbare Reuse Lib in Liste | " + exc2.Message);
                }
            }
        }
        private void MetricTemplateTxtBox_TextChanged(object sender, EventArgs e)
        {
            // Strips a ".prt" suffix as soon as it is typed or pasted, in any letter case:
            // "bracket.PRT" becomes "bracket".
            if (metricTemplateTxtBox.Text.EndsWith(".prt", System.StringComparison.OrdinalIgnoreCase))
            {
                // Assigning Text raises TextChanged again. "x.prt.prt" is therefore cut twice,
                // down to "x"; the cycle stops once no suffix is left.
                metricTemplateTxtBox.Text = metricTemplateTxtBox.Text.Substring(0, metricTemplateTxtBox.Text.Length - 4);
                // Assigning Text moves the caret to the start, so it is put back at the end for
                // further typing.
                metricTemplateTxtBox.SelectionStart = metricTemplateTxtBox.Text.Length;
            }
        }
        private void InchTemplateTxtBox_TextChanged(object sender, EventArgs e)
        {
            // Same ".prt" stripping as the metric template box.
            if (inchTemplateTxtBox.Text.EndsWith(".prt", System.StringComparison.OrdinalIgnoreCase))
            {
                inchTemplateTxtBox.Text = inchTemplateTxtBox.Text.Substring(0, inchTemplateTxtBox.Text.Length - 4);
                inchTemplateTxtBox.SelectionStart = inchTemplateTxtBox.Text.Length;
            }
        }
        private void AsmTemplateTxtBox_TextChanged(object sender, EventArgs e)
        {
            // Same ".prt" stripping, here for the assembly template box.
            if (asmTemplateTxtBox.Text.EndsWith(".prt", System.StringComparison.OrdinalIgnoreCase))
            {
                asmTemplateTxtBox.Text = asmTemplateTxtBox.Text.Substring(0, asmTemplateTxtBox.Text.Length - 4);
                asmTemplateTxtBox.SelectionStart = asmTemplateTxtBox.Text.Length;
            }
        }
        private void MetricTemplateCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Here the check box's own colour changes, not the text box's as in
            // ReferenceSetCheckBox_CheckedChanged.
            if (metricTemplateCheckBox.Checked)
            {
                metricTemplateTxtBox.Enabled = true;
                metricTemplateCheckBox.ForeColor = System.Drawing.Color.Black;
            }
            else
            {
                metricTemplateTxtBox.Enabled = false;
                metricTemplateCheckBox.ForeColor = System.Drawing.Color.DimGray;
            }
        }

        private void InchTemplateCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Same enable and colour rule as the metric template check box.
            if (inchTemplateCheckBox.Checked)
            {
                inchTemplateTxtBox.Enabled = true;
                inchTemplateCheckBox.ForeColor = System.Drawing.Color.Black;
            }
            else
            {
                inchTemplateTxtBox.Enabled = false;
                inchTemplateCheckBox.ForeColor = System.Drawing.Color.DimGray;
            }
        }
        private void AsmTemplateCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Same enable and colour rule as the metric template check box.
            if (asmTemplateCheckBox.Checked)
            {
                asmTemplateTxtBox.Enabled = true;
                asmTemplateCheckBox.ForeColor = System.Drawing.Color.Black;
            }
            else
            {
                asmTemplateTxtBox.Enabled = false;
                asmTemplateCheckBox.ForeColor = System.Drawing.Color.DimGray;
            }
        }

        private void NetPCComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            // Any selection clears the red error highlight of both connection fields.
            netPCComboBox.BackColor = System.Drawing.Color.White;
            portLicServTxtBox.BackColor = System.Drawing.Color.White;

            // Choosing the entry equal to text 198 clears the selection instead of keeping that
            // entry.
            if (netPCComboBox.SelectedIndex == netPCComboBox.Items.IndexOf(LangStuff.GetText(198)))
            {
                netPCComboBox.SelectedIndex = -1;
            }
        }

        private void NetPCComboBox_DropDown(object sender, EventArgs e)
        {
            // Opening the list clears the error highlight before the user picks a server.
            netPCComboBox.BackColor = System.Drawing.Color.White;
            portLicServTxtBox.BackColor = System.Drawing.Color.White;
        }

        private void NetPCComboBox_TextChanged(object sender, EventArgs e)
        {
            netPCComboBox.BackColor = System.Drawing.Color.White;
            portLicServTxtBox.BackColor = System.Drawing.Color.White;

            // Test and Next are enabled only while both the server and the port field contain
            // text.
            if (netPCComboBox.Text?.Length == 0 || portLicServTxtBox.Text?.Length == 0)
            {
                licServConnTestBtn.Enabled = false;
                licServConnNextBtn.Enabled = false;
            }
            else
            {
                licServConnTestBtn.Enabled = true;
                licServConnNextBtn.Enabled = true;
            }
        }

        private void PortLicServTxtBox_TextChanged(object sender, EventArgs e)
        {
            // Accepts an empty string or a number from 0 to 65535. Examples: "8080" and "0123"
            // match, "65536" and "00000" do not. The empty match lets the user delete the whole
            // port.
            Regex regex = new Regex("^$|^([0-9]{1,4}|[1-5][0-9]{4}|6[0-4][0-9]{3}|65[0-4][0-9]{2}|655[0-2][0-9]|6553[0-5])$", RegexOptions.CultureInvariant);

            string text = portLicServTxtBox.Text;
            if (regex.IsMatch(text))
            {
                netPCComboBox.BackColor = System.Drawing.Color.White;
                portLicServTxtBox.BackColor = System.Drawing.Color.White;
                portLicServTxtBox.Text = text;
                // Keeps the last accepted text, so a rejected keystroke can be undone below.
                tempPortLicServTxtBoxText = portLicServTxtBox.Text;
            }
            else
            {
                // Example: typing "7" after "6553" gives "65537", which is rejected, and the box
                // goes back to "6553". This assignment raises the handler again with the accepted
                // text, which matches and ends the cycle.
                portLicServTxtBox.Text = tempPortLicServTxtBoxText;
                // The caret is set after the last character, so typing continues at the end.
                portLicServTxtBox.Select(portLicServTxtBox.Text.Length, 0);
            }

            // Same rule as in NetPCComboBox_TextChanged, checked after the port may have been
            // reverted.
            if (netPCComboBox.Text?.Length == 0 || portLicServTxtBox.Text?.Length == 0)
            {
                licServConnTestBtn.Enabled = false;
                licServConnNextBtn.Enabled = false;
            }
            else
            {
                licServConnTestBtn.Enabled = true;
                licServConnNextBtn.Enabled = true;
            }
        }

        private void TeamCentNodeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking disables the node box and also empties it.
            if (teamCentNodeCheckBox.Checked)
            {
                teamCentNodeTxtBox.Enabled = true;
            }
            else
            {
                teamCentNodeTxtBox.Enabled = false;
                teamCentNodeTxtBox.Text = "";
            }
        }

        private void TeileTypCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking disables the item type box and also empties it.
            if (teamCentItemTypeCheckBox.Checked)
            {
                teamCentItemTypeTxtBox.Enabled = true;
            }
            else
            {
                teamCentItemTypeTxtBox.Enabled = false;
                teamCentItemTypeTxtBox.Text = "";
            }
        }
        private void MacTable_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // The flag is set before any check, so it is true even after a header click or a
                // click that fails validation.
                LicenseServer.MacSelectedFromTable = true;
                // Header clicks have RowIndex -1 and only set the flag above.
                if (e.RowIndex <= macTable.Rows.Count && e.RowIndex > -1)
                {
                    // Column 1 holds the address as displayed, column 0 the address passed for
                    // validation; both are needed by the two-argument check.
                    string displayMacAddress = macTable[1, e.RowIndex].Value.ToString();
                    string macAddress = macTable[0, e.RowIndex].Value.ToString();

                    if (LicenseServer.CheckIfMacAddressIsValid(macAddress, displayMacAddress))
                    {
                        macNextBtn.Enabled = true;
                    }
                    else
                    {
                        macNextBtn.Enabled = false;
                        DialogResult result;
                        // The one-argument overload returns an error message. A non-empty message
                        // is shown as is; otherwise a generic text 150 is shown with the displayed
                        // address in quotes.
                        if (!string.IsNullOrEmpty(LicenseServer.CheckIfMacAddressIsValid(displayMacAddress)))
                            result = MessageBox.Show(LicenseServer.CheckIfMacAddressIsValid(displayMacAddress), LangStuff.GetText(44), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        else
                            result = MessageBox.Show("'" + displayMacAddress + "' " + LangStuff.GetText(150), LangStuff.GetText(44), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception, for example from a cell with a null Value, is only logged as a
                // warning.
                VeltaRio.Log.Warn(exc);
            }
        }
        #region Versionsliste
        private void SSPNXVersionTable_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView senderGrid = (DataGridView)sender;

            // Only clicks on a button column in a data row are handled; header clicks have
            // RowIndex -1.
            if (senderGrid.Columns[e.ColumnIndex] is DataGridViewButtonColumn && e.RowIndex >= 0)
            {
                try
                {
                    // Column 0 of the clicked row is looked up in two lists: locally available
                    // versions and versions offered online.
                    string currVers = sspVersionTable[0, e.RowIndex].Value.ToString();
                    bool isInVersInstalledList = availableSSPVersions.Contains(sspVersionTable[0, e.RowIndex].Value.ToString());
                    bool currVersIsAvailOnline = onlineAvailableSSPVersions.Contains(currVers);

                    // In neither list: the Next button is disabled and NX.SSPVersion is left
                    // unchanged.
                    if (!isInVersInstalledList && !currVersIsAvailOnline)
                    {
                        SSPVersNextBtn.Text = LangStuff.GetText(3);
                        SSPVersNextBtn.Enabled = false;
                    }
                    else if (!isInVersInstalledList & currVersIsAvailOnline)
                    {
                        SSPVersNextBtn.Text = LangStuff.GetText(72);
                        SSPVersNextBtn.Enabled = true;
                        NX.SSPVersion = currVers;
                    }
                    else
                    {
                        SSPVersNextBtn.Text = LangStuff.GetText(3);
                        SSPVersNextBtn.Enabled = true;
                        sspChoosePathLbl.Text = string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(192), currVers);
                        NX.SSPVersion = currVers;
                    }

                    // The new-install and update choices are shown only when SSP versions are
                    // installed and the clicked version is locally available.
                    if (installedSSPVersions.Count > 0 & isInVersInstalledList)
                    {
                        neuInstRadioBtn.Show();
                        updateInstRadioBtn.Show();
                    }
                    else
                    {
                        neuInstRadioBtn.Hide();
                        updateInstRadioBtn.Hide();
                    }


                }
                catch (Exception exc)
                {
                    VeltaRio.Log.Warn(exc);
                }
            }
        }

        private void SSPVersionVerwaltTable_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                DataGridView senderGrid = (DataGridView)sender;
                // Only the activation check box column reacts here; clicks on other columns do
                // nothing.
                if (senderGrid.CurrentCell.ColumnIndex == 3) // 4. Spalte Aktiv-Checkbox 
                {
                    // Column 0 holds the release under which SSPVerwaltTab_Enter listed the row,
                    // not the SSP version from column 1.
                    string sspVersion = senderGrid.SelectedRows[0].Cells[0].Value.ToString();
                    string process = NX.NXProcessRunning();
                    // A non-empty result is a process name. Activation is refused while it runs,
                    // and the message shows that name.
                    if (!string.IsNullOrEmpty(process))
                    {
                        MessageBox.Show(string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(251), process), LangStuff.GetText(76), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    // Unchecks every row listed under the same release before the selected row is
                    // checked, so at most one row per release is checked. Example: rows ("2206",
                    // "1.2", "C:\A") and ("2206", "1.3", "C:\B"). Clicking the second row checks
                    // only it, and "C:\B\" is written.
                    foreach (DataGridViewRow row in sspVersionVerwaltTable.Rows)
                    {
                        var CurrentCell = (DataGridViewCheckBoxCell)row.Cells[3];
                        string CurrentSSPVersion = (row.Cells[0].Value).ToString();
                        if (CurrentSSPVersion.Equals(sspVersion))
                        {
                            CurrentCell.Value = CurrentCell.FalseValue;
                        }
                    }

                    DataGridViewRow selectedRow = senderGrid.SelectedRows[0];
                    var checkBoxCell = (DataGridViewCheckBoxCell)selectedRow.Cells[3];
                    checkBoxCell.Value = checkBoxCell.TrueValue;

                    // The path comes from column 2 of the current cell's row.
                    string path2EnvFile = senderGrid[2, senderGrid.CurrentCell.RowIndex].Value.ToString();

                    // The value is always written with a trailing backslash, whereas the grid
                    // shows paths without one.
                    if (!path2EnvFile.EndsWith("\\", StringComparison.OrdinalIgnoreCase))
                    {
                        path2EnvFile += "\\";
                    }

                    string nxVersion = sspVersion;
                    string envFileFromRegistry = NXEnv.GetEnvFilePathForNXVersion(nxVersion);
                    // The path is written to the environment file of this row's release.
                    // envOptionsChanged records that such a write happened.
                    NXEnv.WriteValueToEnvFile(envFileFromRegistry, "KL_NX_APPLICATION_PATH", path2EnvFile);
                    envOptionsChanged = true;
                }
            }
            catch (Exception exc)
            {
                VeltaRio.Log.NXError(exc);
            }
        }


        /// <summary>
        /// Performs the same activation as SSPVersionVerwaltTable_CellContentClick, but on a double
        /// click in any column instead of only the check box column.
        /// </summary>
        private void SSPVersionVerwaltTable_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                DataGridView senderGrid = (DataGridView)sender;
                // An exception here, such as no selected row, is caught below and logged.
                string sspVersion = senderGrid.SelectedRows[0].Cells[0].Value.ToString();
                string process = NX.NXProcessRunning();
                if (!string.IsNullOrEmpty(process))
                {
                    MessageBox.Show(string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(251), process), LangStuff.GetText(76), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                foreach (DataGridViewRow row in sspVersionVerwaltTable.Rows)
                {
                    var CurrentCell = (DataGridViewCheckBoxCell)row.Cells[3];
                    string CurrentSSPVersion = (row.Cells[0].Value).ToString();
                    if (CurrentSSPVersion.Equals(sspVersion))
                    {
                        CurrentCell.Value = CurrentCell.FalseValue;
                    }
                }

                DataGridViewRow selectedRow = senderGrid.SelectedRows[0];
                var checkBoxCell = (DataGridViewCheckBoxCell)selectedRow.Cells[3];
                checkBoxCell.Value = checkBoxCell.TrueValue;

                string path2EnvFile = senderGrid[2, senderGrid.CurrentCell.RowIndex].Value.ToString();

                if (!path2EnvFile.EndsWith("\\", StringComparison.OrdinalIgnoreCase))
                {
                    path2EnvFile += "\\";
                }

                string nxVersion = sspVersion;
                string envFileFromRegistry = NXEnv.GetEnvFilePathForNXVersion(nxVersion);
                NXEnv.WriteValueToEnvFile(envFileFromRegistry, "KL_NX_APPLICATION_PATH", path2EnvFile);
                envOptionsChanged = true;
            }
            catch (Exception exc)
            {
                VeltaRio.Log.NXError(exc);
            }
        }

        /// <summary>
        /// Remembers the release of the clicked row for the options button. A release without "."
        /// is its own major.
        /// </summary>
        private void SSPVersionVerwaltTable_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            string sspVersion = sspVersionVerwaltTable.SelectedRows[0].Cells[0].Value.ToString();
            NX.NXVersion = sspVersion;
            NX.NXVersionMajor = NX.GetMajorVersion(NX.NXVersion);
            // A major of four or more characters is labelled as a series: major "2206" gives "2206
            // Series". A shorter major shows the full NX.NXVersion instead.
            changeNXOptionsBtn.Text = string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(253), NX.NXVersionMajor.Length >= 4 ? NX.NXVersionMajor + " Series" : NX.NXVersion);
        }

        #endregion

        private void UninstallSSPVersTable_DoubleClick(object sender, EventArgs e)
        {
            // A double click always uninstalls a single version.
            NX.UninstallMultipleVersions = false;
            string SSPVersionToUninstall;
            // The first selected row provides the release (column 0), the displayed SSP version
            // (column 1) and the install path (column 2).
            string VersionToUninstallSSPFrom = uninstallSSPVersTable[0, uninstallSSPVersTable.SelectedRows[0].Index].Value.ToString();
            string sspVersion = uninstallSSPVersTable[1, uninstallSSPVersTable.SelectedRows[0].Index].Value.ToString();
            string installedSSPFilePath = uninstallSSPVersTable[2, uninstallSSPVersTable.SelectedRows[0].Index].Value.ToString();
            // The SSP version used for uninstalling is read from the install path in the registry;
            // column 1 is used only for the label.
            SSPVersionToUninstall = NXRegistry.GetSSPVersionFromInstallPath(installedSSPFilePath);
            NX.VersionToUninstallSSPFrom = VersionToUninstallSSPFrom;
            NX.SSPVersionToUninstall = SSPVersionToUninstall;

            // The long form is a release with a dot and at least 5 characters, or without a dot
            // and at least 4 characters. Both labels then use the major of this row's release.
            if (NX.VersionToUninstallSSPFrom.Contains('.') && NX.VersionToUninstallSSPFrom.Length >= 5 || !NX.VersionToUninstallSSPFrom.Contains('.') && NX.VersionToUninstallSSPFrom.Length >= 4)
                uninstallNXVersLbl.Text = "NX Version: " + NX.GetMajorVersion(NX.VersionToUninstallSSPFrom) + " Series";
            else
                uninstallNXVersLbl.Text = "NX Version: " + VersionToUninstallSSPFrom;

            // Column 1 is shown as it appears in the grid.
            uninstallSSPVersLbl.Text = "SSP Version: " + sspVersion;
            uninstallSSPVersLbl.Show();
            uninstallNXVersLbl.Show();
            // The confirmation caption joins texts 228 and 171 with a line break. {0} is the SSP
            // version from the registry; {1} is the release, chosen by the same long-form rule as
            // the NX label. Example: "2206" has no dot and 4 characters, so it is shown as a
            // series. "12.0" has a dot but only 4 characters, so it is shown as "12.0".
            uninstallSSPActionCaptionLbl.Text = (NX.VersionToUninstallSSPFrom.Contains('.') && NX.VersionToUninstallSSPFrom.Length >= 5 || !NX.VersionToUninstallSSPFrom.Contains('.') && NX.VersionToUninstallSSPFrom.Length >= 4) ? string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(228) + "\n" + LangStuff.GetText(171), NX.SSPVersionToUninstall, NX.GetMajorVersion(NX.VersionToUninstallSSPFrom) + " Series") : string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(228) + "\n" + LangStuff.GetText(171), NX.SSPVersionToUninstall, NX.VersionToUninstallSSPFrom);
            // The confirmation tab is opened only after all labels and NX fields are set.
            installTabCtrl.SelectedTab = uninstallSSPDoItTab;
        }
        private void VerwaltPnl_Paint(object sender, PaintEventArgs e)
        {
            // draws border around sspversiontable in sspverwalt
            ControlPaint.DrawBorder(e.Graphics, verwaltPnl.ClientRectangle, Color.Gainsboro, ButtonBorderStyle.Solid);
        }
        private void NXVersionsListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            try
            {
                // An empty list throws a deliberate exception, which the catch below logs as a
                // warning.
                if (NXVersionsListBox.Items.Count > 0)
                {
                    if (e.Index > -1)
                    {
                        // Get the Text
                        string text = NXVersionsListBox.Items[e.Index].ToString();
                        // Determine the width of the Text
                        float Width = e.Graphics.MeasureString(NXVersionsListBox.Items[e.Index].ToString(), e.Font).Width;
                        // Calculate the starting X position of the text
                        float x = (e.Bounds.Width / 2) - (Width / 2);
                        // Check if item is selected
                        if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                            e = new DrawItemEventArgs(e.Graphics, e.Font, e.Bounds, e.Index, e.State ^ DrawItemState.Selected, Color.Black, Color.FromArgb(224, 224, 224));
                        // Create a New Brush
                        SolidBrush brush = new SolidBrush(e.BackColor);
                        // Draw Background of the item using the Background color of the ListBox item
                        e.Graphics.FillRectangle(brush, e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height);
                        // Create another New Brush
                        SolidBrush brush2 = new SolidBrush(e.ForeColor);
                        // Draw the Text on the ListBox
                        e.Graphics.DrawString(text, e.Font, brush2, x, e.Bounds.Top);
                    }
                }
                else
                    throw new Exception("Die ListBox '" + NXVersionsListBox.Name + "' enthält keine Elemente.");
            }
            catch (Exception exc)
            {
                VeltaRio.Log.Warn(exc);
            }
        }
        private void NetPCComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData includes modifier keys, so only a plain Enter matches here, not Shift+Enter.
            if (e.KeyData == Keys.Return)
            {
                // The test runs when at least one of the two fields has text.
                if (netPCComboBox.Text != string.Empty || portLicServTxtBox.Text != string.Empty)
                {
                    LicServConnTestBtn_Click(sender, e);
                }
            }
        }

        private void PortLicServTxtBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                // Same Enter rule as in NetPCComboBox_KeyDown.
                if (netPCComboBox.Text != string.Empty || portLicServTxtBox.Text != string.Empty)
                {
                    LicServConnTestBtn_Click(sender, e);
                }
            }
        }

        private void NXVersionsListBox_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyCode ignores modifier keys, so Enter with Shift or Ctrl also moves on.
            if (e.KeyCode == Keys.Return)
            {
                NXVersNextBtn_Click(sender, e);
            }
        }

        private void SSPChoosePathTxtBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the path box acts like the Next button.
            if (e.KeyCode == Keys.Return)
            {
                SSPChoosePathNextBtn_Click(sender, e);
            }
        }

        private void ChoosePathTxtBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the path box acts like the Next button.
            if (e.KeyCode == Keys.Return)
            {
                NextBtnClick(sender, e);
            }
        }

        private void ProgListBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the program list acts like the Next button.
            if (e.KeyCode == Keys.Return)
            {
                ChooseProgNextClick(sender, e);
            }
        }

        private void SSPVerwaltTab_Enter(object sender, EventArgs e)
        {
            // -2 means that no row was selected before the rebuild. Without a selection
            // SelectedRows[0] throws, and the catch keeps -2.
            int rowPos = -2;
            try { if (sspVersionVerwaltTable.SelectedRows[0] != null) rowPos = sspVersionVerwaltTable.SelectedRows[0].Index; } catch { rowPos = -2; }

            titleLbl.Hide();
            // prevTab is set to this page, so later handlers know they came from the management
            // grid.
            prevTab = installTabCtrl.SelectedTab.Name;

            // The headers are set on every entry, so they follow the current language.
            sspVersionVerwaltTable.Columns[0].HeaderText = LangStuff.GetText(218); // Installierte SSP-Versionen
            sspVersionVerwaltTable.Columns[1].HeaderText = LangStuff.GetText(22); // Version
            sspVersionVerwaltTable.Columns[2].HeaderText = LangStuff.GetText(32); // Install Pfad
            sspVersionVerwaltTable.Columns[3].HeaderText = LangStuff.GetText(219); // Aktiviert?
            // The grid is rebuilt from the registry on each entry; no rows are kept from the last
            // visit.
            sspVersionVerwaltTable.Rows.Clear();

            // getAllInstalled SSPVersions
            List<string> installedNXVersions = NXRegistry.GetInstalledNXVersions();
            // This local list hides the form's installedSSPVersions field used in
            // SSPNXVersionTable_CellClick; that field is not changed here. The list is cleared for
            // each release.
            List<string> installedSSPVersions = new List<string>();
            foreach (string nxVers in installedNXVersions)
            {
                installedSSPVersions.Clear();
                foreach (string s in NXRegistry.GetInstalledSSPVersions(nxVers))
                {
                    installedSSPVersions.Add(s);
                }

                if (installedSSPVersions.Count != 0)
                    installedSSPVersions.Sort(new CustomVersionStringComparer(StringComparer.CurrentCulture)); // besser sortieren, getInstalledSSPVersions sortiert nicht richtig

                foreach (string installedSSP in installedSSPVersions)
                {
                    // NX.NXVersion and NXVersionMajor are set to the row's release before the path
                    // lookup. After the loop they are set again from the selected row.
                    NX.NXVersion = nxVers;
                    NX.NXVersionMajor = NX.GetMajorVersion(NX.NXVersion);
                    // Achtung, installedSSP könnte sowas sein wie 7.5.0.7, was aber nicht im Registry drin ist!!
                    string path = NXRegistry.GetSSPInstallPathForVersion(installedSSP);
                    // activatedSSPVersion is a form field. It ends up holding the activated path
                    // of the last release processed.
                    activatedSSPVersion = NXEnv.GetEnvVarForNXVersion(nxVers, "KL_NX_APPLICATION_PATH");
                    // One trailing backslash is removed from both paths, so "C:\A\" and "C:\A"
                    // compare equal below.
                    if (path.EndsWith("\\", StringComparison.OrdinalIgnoreCase))
                    {
                        path = path.Substring(0, path.Length - 1);
                    }

                    if (activatedSSPVersion.EndsWith("\\", StringComparison.OrdinalIgnoreCase))
                    {
                        activatedSSPVersion = activatedSSPVersion.Substring(0, activatedSSPVersion.Length - 1);
                    }

                    string sspVersion = installedSSP;
                    // Only the part before the first underscore is shown: "7.5_2" becomes "7.5".
                    if (sspVersion.Contains("_"))
                    {
                        int truncNoPos = sspVersion.IndexOf("_", StringComparison.OrdinalIgnoreCase);
                        sspVersion = sspVersion.Substring(0, truncNoPos);
                    }

                    // The row is marked active when its install path equals the activated path
                    // exactly, letter case included.
                    if (path.Equals(activatedSSPVersion))
                    {
                        sspVersionVerwaltTable.Rows.Add(new object[] { nxVers, sspVersion, path, "true" });
                    }
                    else
                    {
                        sspVersionVerwaltTable.Rows.Add(new object[] { nxVers, sspVersion, path, "false" });
                    }
                }
            }

            // If the grid now has fewer rows than before, the earlier selection is not restored.
            if (!(rowPos == -2) && rowPos < sspVersionVerwaltTable.Rows.Count)
            {
                // The row at the old position is selected again. It may now hold a different
                // version if the rows changed.
                sspVersionVerwaltTable.Rows[rowPos].Selected = true;
            }


            string sspVersion2 = "";
            // Falls back to the first row when nothing is selected. An empty grid leaves the
            // release as it was.
            try { sspVersion2 = sspVersionVerwaltTable.SelectedRows[0].Cells[0].Value.ToString(); }
            catch
            {
                if (sspVersionVerwaltTable.Rows.Count == 0) return;
                sspVersionVerwaltTable.Rows[0].Selected = true;
                sspVersion2 = sspVersionVerwaltTable.SelectedRows[0].Cells[0].Value.ToString();
            }
            // The release from column 0 of the selected row replaces the value left by the loop
            // above.
            NX.NXVersion = sspVersion2;
            // A release without "." is its own major.
            NX.NXVersionMajor = NX.GetMajorVersion(NX.NXVersion);
        }
        #endregion
    }
}
