/*
 * Drives the installer wizard's page flow. Button handlers on this partial form pick the next page
 * of installTabCtrl from the current tab, the prevTab string and several flags, and copy the
 * user's input into the static NX, NXEnv, LicenseServer, SWX and Dstv holders. prevTab is shared
 * state: handlers that open a page from a management tab set it, and Back, Next and the abort
 * dialog read it so they return to that tab instead of stepping by index. Many steps move by
 * SelectedIndex++ or --, so the order of pages in the tab control is part of the logic. The
 * license server handlers start, stop, install or remove the service, then read its real state
 * back to set the buttons.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.Security;
using System.Net.Http;
using System.Windows.Forms;
using System.Security.Principal;
using System.Xml.Linq;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Management;
using System.Linq;
using System.ComponentModel;
using Microsoft.CSharp.RuntimeBinder;
using System.ServiceProcess;
using System.Security.Policy;

using static VeltaRio.VeltaRio;
namespace VeltaRio
{
    public partial class VeltaRioFrm : Form
    {
        /// <summary>
        /// Runs when the WebBrowser finishes loading a page. It reads the page text by select-all
        /// and copy through the clipboard. The license server counts as reachable only if the
        /// lowercased text contains both marker strings. On success the host and port boxes turn
        /// green and, if the install step asked for it, the values are stored and the wizard moves
        /// on. A missing marker or any exception turns both boxes red.
        /// </summary>
        [Obsolete]
        private void CheckWebpage(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Saves the user's clipboard text because the select-all and copy below overwrite
                // it. It is put back at the end unless it was empty.
                string EditSelectableElements = Clipboard.GetText();
                WebBrowser browser = (WebBrowser)sender;
                browser.Document.ExecCommand("SelectAll", false, null);
                browser.Document.ExecCommand("Copy", false, null);
                // Lowercasing with the invariant culture makes the search ignore case. For
                // example, "HWID = " in the page also matches "hwid = ".
                string s = Clipboard.GetText().ToLower(CultureInfo.InvariantCulture);
                if (s.Contains("zenledex") && s.Contains("hwid = "))
                {
                    netPCComboBox.BackColor = Color.PaleGreen;
                    portLicServTxtBox.BackColor = Color.PaleGreen;
                    // Host and port are stored only when the license server step's Next started
                    // this check. Otherwise the green coloring is the only effect.
                    if (sspLicServInstallNextClicked)
                    {
                        NX.SSPLicServHost = netPCComboBox.Text;
                        NX.SSPLicServPort = portLicServTxtBox.Text;
                        // When the user came from the management tab, the new host and port go to
                        // the registry and the data path, and the wizard returns to that tab. In
                        // the install flow the generic Next handler advances one page instead.
                        if (prevTab.Equals("sspverwalttab", StringComparison.OrdinalIgnoreCase))
                        {
                            NXRegistry.WriteLicServerToRegistry();
                            NX.WriteLicserverToDataPath();
                            installTabCtrl.SelectedTab = sspVerwaltTab;
                        }
                        else
                        {
                            // NextBtnClick gets the browser as sender and the document event args,
                            // but it reads neither of them.
                            NextBtnClick(sender, e);
                        }
                    }
                }
                else
                {
                    netPCComboBox.BackColor = Color.LightCoral;
                    portLicServTxtBox.BackColor = Color.LightCoral;
                }
                // The page text is already read, so the browser and the wb field are disposed.
                // Waiting for finalizers between the two GC.Collect calls lets objects freed by
                // finalizers be collected in the second pass.
                wb.Dispose();
                browser.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                // Clears the clipboard so the copied page text does not stay on it. The earlier
                // text is then restored if there was any.
                Clipboard.Clear();
                if (!String.IsNullOrEmpty(EditSelectableElements))
                    Clipboard.SetText(EditSelectableElements);
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                // Any exception while reading the page or the clipboard is logged at debug level
                // and treated as a failed check. The wait cursor is reset here as well.
                Log.Debug(ex);
                netPCComboBox.BackColor = Color.LightCoral;
                portLicServTxtBox.BackColor = Color.LightCoral;
                Cursor.Current = Cursors.Default;
            }
        }


        /// <summary>
        /// NX Optionen
        /// </summary>
        private void SubmitNXOptions()
        {
            // An option reaches NXEnv only when its check box is ticked. An unticked option leaves
            // the value already stored in NXEnv unchanged.
            if (referenceSetCheckBox.Checked) NXEnv.SSPReferenceSet = referenceSetTxtBox.Text;
            if (metricTemplateCheckBox.Checked) NXEnv.SSPMetricTemplate = metricTemplateTxtBox.Text;
            if (inchTemplateCheckBox.Checked) NXEnv.SSPInchTemplate = inchTemplateTxtBox.Text;
            if (asmTemplateCheckBox.Checked) NXEnv.SSPAsmTemplate = asmTemplateTxtBox.Text;
            try
            {
                // SelectedItem is null when no language is chosen, so ToString throws. The catch
                // logs this and leaves SSPLang unchanged.
                NXEnv.SSPLang = sspLangComboBox.SelectedItem.ToString();
            }
            catch (Exception ex)
            {
                Log.NXError("'submitNXOptions' : Keine gewählte Sprache gefunden. | " + ex.Message);
            }
            // The two team center fields are taken only while their panel is shown, so values in a
            // collapsed panel are never submitted.
            if (!teamCenterOptionsSplitContainer.Panel2Collapsed)
            {
                if (teamCentNodeCheckBox.Checked) NXEnv.SSPTeamCenterNode = teamCentNodeTxtBox.Text;
                if (teamCentItemTypeCheckBox.Checked) NXEnv.SSPTeamCenterItemType = teamCentItemTypeTxtBox.Text;
            }
        }

        /// <summary>
        /// Does the reverse of SubmitNXOptions. It fills every option control from NXEnv whatever
        /// the check boxes say, including both team center fields.
        /// </summary>
        private void GetNXOptions()
        {
            referenceSetTxtBox.Text = NXEnv.SSPReferenceSet;
            metricTemplateTxtBox.Text = NXEnv.SSPMetricTemplate;
            inchTemplateTxtBox.Text = NXEnv.SSPInchTemplate;
            asmTemplateTxtBox.Text = NXEnv.SSPAsmTemplate;
            sspLangComboBox.SelectedItem = NXEnv.SSPLang;
            teamCentNodeTxtBox.Text = NXEnv.SSPTeamCenterNode;
            teamCentItemTypeTxtBox.Text = NXEnv.SSPTeamCenterItemType;
        }

        /// <summary>
        /// Opens a folder picker for the custom profile path. It starts at the current text when
        /// that folder exists. The text box changes only when the user confirms with OK and the
        /// picked path is not blank.
        /// </summary>
        private void SSPCustomProfilePathBtn_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderBrowser = new FolderBrowserDialog
            {
                Description = LangStuff.GetText(31)
            };
            if (Directory.Exists(sspCustomProfilePathTxtBox.Text))
            {
                folderBrowser.RootFolder = Environment.SpecialFolder.Desktop;
                folderBrowser.SelectedPath = sspCustomProfilePathTxtBox.Text;
                // Queues two Tab key presses before ShowDialog runs. This happens only when there
                // is an existing folder to preselect.
                SendKeys.Send("{TAB}{TAB}");
            }
            else
            {
                folderBrowser.RootFolder = Environment.SpecialFolder.Desktop;
            }
            DialogResult result = folderBrowser.ShowDialog();
            if (result == DialogResult.OK && !string.IsNullOrWhiteSpace(folderBrowser.SelectedPath))
            {
                sspCustomProfilePathTxtBox.Text = folderBrowser.SelectedPath;
            }
        }
        /// <summary>
        /// The button's action follows Panel2Collapsed, so clicks always alternate between
        /// expanding and collapsing.
        /// </summary>
        private void SSPCustomProfilePathExpandBtn_Click(object sender, EventArgs e)
        {
            if (sspCustomProfilePathSplitContainer.Panel2Collapsed)
            {
                SSPCustomProfilePathExpand();
            }
            else
            {
                SSPCustomProfilePathCollapse();
            }
        }
        private void SSPCustomProfilePathExpand()
        {
            // sspCustomProfilePathExpandBtnLoc is the button's base position. Expanding places the
            // button 88 pixels below it (a base Y of 200 gives 288). Collapsing puts it back at
            // the base, so repeated toggles never drift.
            Point newLoc = new Point(sspCustomProfilePathExpandBtnLoc.X, sspCustomProfilePathExpandBtnLoc.Y + 88);
            sspCustomProfilePathExpandBtn.Location = newLoc;
            sspCustomProfilePathExpandBtn.Image = Properties.Resources.Collapse;
            sspCustomProfilePathSplitContainer.Panel2Collapsed = false;
        }
        private void SSPCustomProfilePathCollapse()
        {
            Point newLoc = new Point(sspCustomProfilePathExpandBtnLoc.X, sspCustomProfilePathExpandBtnLoc.Y);
            sspCustomProfilePathExpandBtn.Location = newLoc;
            sspCustomProfilePathExpandBtn.Image = Properties.Resources.Expand;
            sspCustomProfilePathSplitContainer.Panel2Collapsed = true;
        }

        // Auswahl für einen License-Server Pfad
        private void ChangePathBtn_Click(object sender, EventArgs e)
        {
            // Same folder picking as the profile path button, but it fills choosePathTxtBox.
            // NextBtnClick later validates that path and creates the folder if needed.
            FolderBrowserDialog folderBrowser = new FolderBrowserDialog
            {
                Description = LangStuff.GetText(31)
            };
            if (Directory.Exists(choosePathTxtBox.Text))
            {
                folderBrowser.RootFolder = Environment.SpecialFolder.Desktop;
                folderBrowser.SelectedPath = choosePathTxtBox.Text;
                folderBrowser.Description = LangStuff.GetText(31);
                SendKeys.Send("{TAB}{TAB}");
            }
            else
            {
                folderBrowser.RootFolder = Environment.SpecialFolder.Desktop;
            }
            DialogResult result = folderBrowser.ShowDialog();
            if (result == DialogResult.OK && !string.IsNullOrWhiteSpace(folderBrowser.SelectedPath))
            {
                choosePathTxtBox.Text = folderBrowser.SelectedPath;
            }
        }

        /// <summary>
        /// Back from the path page jumps straight to the install choice page rather than stepping
        /// back by index.
        /// </summary>
        private void ChoosePathBackBtn_Click(object sender, EventArgs e)
        {
            installTabCtrl.SelectedTab = installChoiceTab;
        }

        // Button: Zurück zum vorherigen Fenster
        private void BackBtn_Click(object sender, EventArgs e)
        {
            // If prevTab names a management tab (compared ignoring case), Back returns to that
            // tab. Otherwise the current page decides where to go.
            if (prevTab.Equals("sspverwalttab", StringComparison.OrdinalIgnoreCase))
            {
                installTabCtrl.SelectedTab = sspVerwaltTab;
            }
            else if (prevTab.Equals("verwalttab", StringComparison.OrdinalIgnoreCase))
            {
                installTabCtrl.SelectedTab = verwaltTab;
            }
            else if (installTabCtrl.SelectedTab == nxInstChoiceTab)
            {
                // The reuse page's list box is refilled before the page is shown, so it does not
                // keep stale entries.
                FillReusePathListBox();
                installTabCtrl.SelectedTab = nxReuseTab;
            }
            else if (installTabCtrl.SelectedTab == swSSPChangePathTab)
                installTabCtrl.SelectedTab = swSSPVers;
            else if (installTabCtrl.SelectedTab == swOrNX || (NXAndOrSwInstalled() == 1 && installTabCtrl.SelectedTab == swSSPVers))
                installTabCtrl.SelectedTab = installChoiceTab;
            else
            {
                // Remembers the page being left in prevTab before moving back. Any page not
                // handled by the branches above goes back one index, which depends on the tab
                // order.
                prevTab = installTabCtrl.SelectedTab.Name;
                // On an update, Back from the options page goes to sspVers instead of the page
                // just before it by index. The change path page also returns to sspVers.
                if (updateInstRadioBtn.Checked && installTabCtrl.SelectedTab == NXOptionsTab)
                {
                    installTabCtrl.SelectedTab = sspVers;
                }
                else if (installTabCtrl.SelectedTab == sspChangePathTab)
                {
                    installTabCtrl.SelectedTab = sspVers;
                }
                else
                {
                    installTabCtrl.SelectedIndex--;
                }
            }
        }

        #region Abort


        // Button zum Abbrechen (nein= weiter in der Installation)
        private void AbortNoBtn_Click(object sender, EventArgs e)
        {
            // Declining the abort clears directClose and sets abortCancel. It re-shows each
            // version label whose WasVisible flag is set, then returns to saveTabAbortIndex, the
            // page AbortBtn_Click stored.
            directClose = false;
            abortCancel = true;
            if (NXVersLblWasVisible) nxVersLbl.Show();
            if (SSPVersLblWasVisible) sspVersLbl.Show();
            if (SWXVersLblWasVisible) swVersionLbl.Show();
            // Both SSP flags re-show the same sspVersLbl.
            if (SWSSPVersLblWasVisible) sspVersLbl.Show();
            installTabCtrl.SelectedIndex = saveTabAbortIndex;
        }

        // Button zum Abbrechen (Ja= Abbruch)
        private void AbortYesBtn_Click(object sender, EventArgs e)
        {
            // The user is asked only when environment variables are used, options changed, and
            // prevTab contains "verwalt" (ignoring case). Yes logs the user off through
            // Shutdown.LogOff. No, like the plain path, calls SoftClose. abortCancel is cleared on
            // every path before leaving.
            if (NXEnv.EnvVarUsed && (envOptionsChanged || NXOptionsChanged()) && prevTab.ToLower(CultureInfo.InvariantCulture).Contains("verwalt"))
            {
                DialogResult result = MessageBox.Show(LangStuff.GetText(233) + "\n" + LangStuff.GetText(234), LangStuff.GetText(237), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    abortCancel = false;
                    Shutdown.LogOff();
                }
                else
                {
                    abortCancel = false;
                    SoftClose();
                }
            }
            else
            {
                abortCancel = false;
                SoftClose();
            }
        }

        // Button: Installationsabbruch
        private void AbortBtn_Click(object sender, EventArgs e)
        {
            // Saves the current index first so the No button can return to exactly this page.
            saveTabAbortIndex = installTabCtrl.SelectedIndex;
            installTabCtrl.SelectedTab = abortTab;
        }
        #endregion

        // Button weiter (allgemein)
        private void NextBtnClick(object sender, EventArgs e)
        {
            // When the next page is the abort page, Next does nothing. This keeps the last real
            // page from stepping into the abort page.
            if (installTabCtrl.TabPages[installTabCtrl.SelectedIndex + 1].Name.Contains("abort"))
            {
            }
            else
            {
                // On the path page, network adapters are loaded first for the MAC page that
                // follows. An invalid path does nothing. A missing folder is created only after
                // the user agrees. The path goes into LicenseServer.InstallPath before the wizard
                // advances.
                if (installTabCtrl.TabPages[installTabCtrl.SelectedIndex].Name.Contains("lcServPathTab"))
                {
                    LadeNetzwerkAdapter();
                    string path = choosePathTxtBox.Text;
                    if (CheckIfPathIsValid(path))
                    {
                        if (Directory.Exists(path))
                        {
                            LicenseServer.InstallPath = path;
                            installTabCtrl.SelectedIndex++;
                        }
                        else
                        {
                            DialogResult createPath = MessageBox.Show(LangStuff.GetText(28) + "\n" + LangStuff.GetText(29),
                                LangStuff.GetText(30), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (createPath == DialogResult.Yes)
                            {
                                Directory.CreateDirectory(path);
                                LicenseServer.InstallPath = path;
                                installTabCtrl.SelectedIndex++;
                            }
                            else
                            {
                            }
                        }
                    }
                }
                else if (installTabCtrl.SelectedTab == lcServMacTab)
                {
                    // Moves the current cell to column 1, the MAC column, so a click on the
                    // adapter name in column 0 still reads the row's MAC.
                    if (macTable.Rows.Count > 0 && macTable.CurrentCell.ColumnIndex != 1)
                    {
                        macTable.CurrentCell = macTable[1, macTable.CurrentCell.RowIndex];
                    }

                    string inputMac = "";
                    string adapterName = "";
                    // A typed custom MAC is used unless a table row was picked. In that case
                    // adapterName stays empty, and the one-argument check below is used instead of
                    // the adapter check.
                    if (!String.IsNullOrEmpty(LicenseServer.CustomMacAddress) && !LicenseServer.MacSelectedFromTable)
                        inputMac = LicenseServer.CustomMacAddress;
                    else
                    {
                        // Column 1 holds the MAC and column 0 the adapter name of the current row.
                        inputMac = macTable[1, macTable.CurrentCell.RowIndex].Value.ToString();
                        adapterName = macTable[0, macTable.CurrentCell.RowIndex].Value.ToString();
                    }
                    if (!String.IsNullOrEmpty(adapterName))
                    {
                        if (LicenseServer.CheckIfMacAddressIsValid(adapterName, inputMac))
                        {
                            // Substring(2, 12) drops the first two characters and keeps the next
                            // twelve. For example, "AB001A2B3C4D5E" gives "001A2B3C4D5E". The
                            // input must have at least 14 characters.
                            string cutInputMac = inputMac.Substring(2, 12);
                            // In the install flow the MAC is only kept for the install page that
                            // comes next. Coming from the management tab, it is written to the
                            // registry right away, since no install step follows, and the wizard
                            // returns there.
                            if (!prevTab.Equals("verwalttab", StringComparison.OrdinalIgnoreCase))
                            {
                                LicenseServer.InstallMac = cutInputMac;
                                installTabCtrl.SelectedTab = lcServInstTab;
                            }
                            else
                            {
                                LicenseServer.InstallMac = cutInputMac;
                                LicenseServer.WriteMacToRegistry(cutInputMac);
                                // the service needs a restart here
                                if (LicenseServer.IsServiceRegistered())
                                {
                                    // Stop and start sit in separate try blocks, so a failed stop
                                    // is logged and the start is still tried. The buttons change
                                    // only after each call returns without an exception.
                                    try
                                    {
                                        LicenseServer.StopService();
                                        serviceStartBtn.Enabled = true;
                                        serviceStopBtn.Enabled = false;
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error(ex);
                                    }
                                    try
                                    {
                                        LicenseServer.StartService();
                                        serviceStartBtn.Enabled = false;
                                        serviceStopBtn.Enabled = true;
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error(ex);
                                    }
                                }
                                installTabCtrl.SelectedTab = verwaltTab;
                            }
                        }
                        else
                        {
                            // An invalid MAC disables the Next button, and the error message
                            // quotes the input as given.
                            macNextBtn.Enabled = false;
                            DialogResult result = MessageBox.Show("'" + inputMac + "' " + LangStuff.GetText(150), LangStuff.GetText(44), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        // The one-argument check returns an error text, or null when the MAC is
                        // valid. The else branch calls it again to get the text to show.
                        if (LicenseServer.CheckIfMacAddressIsValid(inputMac) == null)// no string was returned(meaning its valid)
                        {
                            string cutInputMac = inputMac.Substring(2, 12);
                            if (!prevTab.Equals("verwalttab", StringComparison.OrdinalIgnoreCase))
                            {
                                if (!String.IsNullOrEmpty(LicenseServer.CustomMacAddress) && !LicenseServer.MacSelectedFromTable)
                                    LicenseServer.InstallMac = cutInputMac + "@" + LicenseServer.CustomMacIPAddress;
                                else
                                    LicenseServer.InstallMac = cutInputMac;
                                installTabCtrl.SelectedTab = lcServInstTab;
                            }
                            else
                            {
                                if (!String.IsNullOrEmpty(LicenseServer.CustomMacAddress) && !LicenseServer.MacSelectedFromTable)
                                {
                                    LicenseServer.InstallMac = cutInputMac + "@" + LicenseServer.CustomMacIPAddress;
                                    LicenseServer.WriteMacToRegistry(cutInputMac + "@" + LicenseServer.CustomMacIPAddress);
                                }
                                else
                                {
                                    LicenseServer.InstallMac = cutInputMac;
                                    LicenseServer.WriteMacToRegistry(cutInputMac);
                                }
                                // the service needs a restart here
                                if (LicenseServer.IsServiceRegistered())
                                {
                                    // Same restart sequence as for a table MAC: stop, then start,
                                    // each logged on failure, with the buttons updated only after
                                    // success.
                                    try
                                    {
                                        LicenseServer.StopService();
                                        serviceStartBtn.Enabled = true;
                                        serviceStopBtn.Enabled = false;
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error(ex);
                                    }
                                    try
                                    {
                                        LicenseServer.StartService();
                                        serviceStartBtn.Enabled = false;
                                        serviceStopBtn.Enabled = true;
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Error(ex);
                                    }
                                }
                                installTabCtrl.SelectedTab = verwaltTab;
                            }
                        }
                        else
                        {
                            macNextBtn.Enabled = false;
                            DialogResult result = MessageBox.Show(LicenseServer.CheckIfMacAddressIsValid(inputMac), LangStuff.GetText(44), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
                else
                {
                    // The language page always moves ahead by exactly one index.
                    if (installTabCtrl.SelectedTab == languageTab)
                    {
                        installTabCtrl.SelectedIndex++;
                    }
                    else//stuff specific to sw change path tab:
                    {
                        // Coming from the SW change path page, Next jumps to the SW license server
                        // page. It clears prevTab so later Back and Next are not redirected again.
                        if (prevTab.Equals(swSSPChangePathTab.Name))
                        {
                            installTabCtrl.SelectedTab = swSSPLicServerTab;
                            prevTab = "";
                        }
                        else
                        {
                            installTabCtrl.SelectedIndex++;
                        }
                    }
                }
            }
        }

        // Button: Fenster Choose Program weiter
        private void ChooseProgNextClick(object sender, EventArgs e)
        {
            // The chosen language is written to the registry before the selection is checked, so
            // this happens even when no program is picked.
            WriteLangToRegistry();
            // The selected item is matched by its visible text against the localized names. The
            // list items must therefore use the same texts as LangStuff in the current language.
            if (progListBoxImg.SelectedIndex > -1)
            {
                string nxStr = LangStuff.GetText(142);
                string swStr = LangStuff.GetText(143);
                string dstvStr = LangStuff.GetText(296);
                string s4dStr = LangStuff.GetText(144);

                // Both names lead to the license server flow, and CheckLSVersion picks the page.
                // -2 stays put, -1 goes to the path page for a new install, and 0, 1 and 2 ask
                // whether to uninstall first. Cases 1 and 2 show the same texts.
                if (progListBoxImg.Text.Equals(nxStr) || progListBoxImg.Text.Equals(s4dStr))
                {
                    // Switches off Dstv mode and refreshes the texts for normal mode. The Dstv
                    // branch below does the opposite.
                    Dstv.DstvMode = false;
                    RefreshLanguageForDstv(true);
                    switch (LicenseServer.CheckLSVersion())
                    {
                        case -2:
                            break;
                        case -1:
                            installTabCtrl.SelectedTab = lcServPathTab;
                            break;
                        case 0:
                            {
                                DialogResult doit = MessageBox.Show(string.Format(CultureInfo.InvariantCulture, "{0} \n\n {1} \n {2}",
                                            LangStuff.GetText(92), LangStuff.GetText(168), LangStuff.GetText(169)),
                                            LangStuff.GetText(142) + " " + LangStuff.GetText(90), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                                if (doit == DialogResult.Yes)
                                {
                                    installTabCtrl.SelectedTab = uninstallTab;
                                }
                                else
                                {
                                }
                                break;
                            }
                        case 1:
                            {
                                DialogResult doit = MessageBox.Show(string.Format(CultureInfo.InvariantCulture, "{0} \n\n {1} \n {2}",
                                            LangStuff.GetText(212), LangStuff.GetText(213), LangStuff.GetText(169)),
                                            LangStuff.GetText(142) + " " + LangStuff.GetText(90), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                                if (doit == DialogResult.Yes)
                                {
                                    installTabCtrl.SelectedTab = uninstallTab;
                                }
                                else
                                {
                                }
                                break;
                            }
                        case 2:
                            {
                                DialogResult doit = MessageBox.Show(string.Format(CultureInfo.InvariantCulture, "{0} \n\n {1} \n {2}",
                                            LangStuff.GetText(212), LangStuff.GetText(213), LangStuff.GetText(169)),
                                            LangStuff.GetText(142) + " " + LangStuff.GetText(90), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                                if (doit == DialogResult.Yes)
                                {
                                    installTabCtrl.SelectedTab = uninstallTab;
                                }

                                break;
                            }
                    }
                }
                else if (progListBoxImg.Text.Equals(swStr))
                {
                    Dstv.DstvMode = false;
                    RefreshLanguageForDstv(true);
                    // -1 shows a notice and stays. 0 goes to the config file page. 1 goes to the
                    // SW version choice when more than one SW version is installed, or else
                    // straight to the versions page. 2 lets the user pick NX or SW.
                    switch (NXAndOrSwInstalled())
                    {
                        case -1:
                            MessageBox.Show(LangStuff.GetText(66), LangStuff.GetText(76),
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                            break;
                        case 0:
                            installTabCtrl.SelectedTab = nxConfigFileTab;
                            break;
                        case 1:
                            // `?.Count() > 1` is false when InstalledSWVersions is null, so a null
                            // list takes the single-version path.
                            if (SWX.InstalledSWVersions?.Count() > 1)
                            {
                                installTabCtrl.SelectedTab = swSSPSWVersionsTab;
                            }
                            else
                            {
                                RefreshSSPVersionsAndGoToVersionsTab();
                                if (NoSWVersionsAvailable)
                                    MessageBox.Show(LangStuff.GetText(89), LangStuff.GetText(75),
                                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            break;
                        case 2:
                            // NX or SW selection:
                            installTabCtrl.SelectedTab = swOrNX;
                            break;
                    }
                }
                else if (progListBoxImg.Text.Equals(dstvStr))
                {
                    Dstv.DstvMode = true;
                    RefreshLanguageForDstv(false);
                    // In Dstv mode, 0 does nothing. 1 and 2 both act like case 1 of the SW branch,
                    // but the table is filled with Dstv versions.
                    switch (NXAndOrSwInstalled())
                    {
                        case -1:
                            MessageBox.Show(LangStuff.GetText(66), LangStuff.GetText(76),
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                            break;
                        case 0:
                            // no SW installed
                            break;
                        case 1:
                        case 2:
                            // refresh SW versions and go to made list | and select it if its the only version:
                            if (SWX.InstalledSWVersions?.Count() > 1)
                                installTabCtrl.SelectedTab = swSSPSWVersionsTab;
                            else
                            {
                                RefreshDstvVersionsAndGoToVersionsTab();
                                if (NoSWVersionsAvailable)
                                    MessageBox.Show(LangStuff.GetText(322), LangStuff.GetText(75),
                                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            break;
                    }
                }

            }
            else
                MessageBox.Show(LangStuff.GetText(145), LangStuff.GetText(146), MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Fills the version table for SWX.SWVersionToInstallFor and shows swSSPVers. It clears the
        /// table selection while the page is shown, then leaves to installChoiceTab and comes back.
        /// The page is thus entered once more with no row selected.
        /// </summary>
        public void RefreshSSPVersionsAndGoToVersionsTab()
        {
            RefreshInstalledAndAvailableVersionsForSW(SWX.SWVersionToInstallFor);
            installTabCtrl.SelectedTab = swSSPVers;
            swSSPVersionTable.ClearSelection();//first always deselect
            installTabCtrl.SelectedTab = installChoiceTab;//if it has any kind of selection, prematurely select the realtab too (actv. box closes) (1 step)
            // the open the tab the field wants to open:
            installTabCtrl.SelectedTab = swSSPVers;
        }

        /// <summary>
        /// Same sequence as RefreshSSPVersionsAndGoToVersionsTab, but the table is filled with the
        /// Dstv versions for the same SW version.
        /// </summary>
        public void RefreshDstvVersionsAndGoToVersionsTab()
        {
            RefreshInstalledAndAvailableVersionsForDstvSW(SWX.SWVersionToInstallFor);
            installTabCtrl.SelectedTab = swSSPVers;
            swSSPVersionTable.ClearSelection();//first always deselect
            installTabCtrl.SelectedTab = installChoiceTab;//if it has any kind of selection, prematurely select the realtab too (actv. box closes) (1 step)
            // the open the tab the field wants to open:
            installTabCtrl.SelectedTab = swSSPVers;
        }

        // Button: NX Versions weiter
        private void NXVersNextBtn_Click(object sender, EventArgs e)
        {
                // With no selection only a warning appears. Otherwise the selected text becomes
                // NX.NXVersion, its major is derived, and the version lists are refreshed before
                // the label and page change.
                if (NXVersionsListBox.SelectedIndex > -1)
                {
                    NX.NXVersion = NXVersionsListBox.SelectedItem.ToString();
                    // The major version is the text before the first '.', for example "2212.1"
                    // gives "2212" and "12.0" gives "12". A version without a '.' is its own major.
                    NX.NXVersionMajor = NX.GetMajorVersion(NX.NXVersion);
                    RefreshInstalledAndAvailableVersions(false);
                    // A major of four or more characters shows the series text: "2212" gives "NX
                    // Version: 2212 Series". A shorter one such as "12" shows the full version,
                    // "NX-Version: 12.0".
                    if (!(NX.NXVersionMajor.Length < 4))
                        nxVersLbl.Text = "NX Version: " + NX.NXVersionMajor + " Series";
                    else
                        nxVersLbl.Text = "NX-Version: " + NX.NXVersion;
                    installTabCtrl.SelectedTab = sspVers;
                    // With no available versions, Next on the version page is disabled, so the
                    // user cannot go on without a version.
                    if (availableSSPVersions.Count == 0)
                    {
                        SSPVersNextBtn.Enabled = false;
                    }

                }
                else
                    MessageBox.Show(LangStuff.GetText(180), LangStuff.GetText(191),
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

        }

        /// <summary>
        /// One button does two jobs. While the progress bar is below 100 it starts the install or
        /// uninstall and disables itself and Back. At 100 it closes the wizard, and after an
        /// install it also calls LicenseServer.StartVerwalt.
        /// </summary>
        private void InstallBtn_Click(object sender, EventArgs e)
        {
            actionDoneLbl.Text = "";
            // Clears the result text and sets the label's Y to 120, keeping its X.
            actionDoneLbl.Location = new Point(actionDoneLbl.Location.X, 120);
            installProgressBar.Show();
            if (installProgressBar.Value == 100)
            {
                if (caseUninstall)
                {
                    directClose = true;
                    SoftClose();
                }
                else
                {
                    directClose = true;
                    SoftClose();
                    LicenseServer.StartVerwalt();
                }
            }
            else
            {
                if (caseUninstall)
                {
                    LicenseServer.UninstallLicServer();
                    installBtn.Enabled = false;
                    installBackBtn.Enabled = false;
                }
                else
                {
                    // Shows the wait cursor while InstallLicServer runs on the UI thread, then
                    // restores the default.
                    this.Cursor = Cursors.WaitCursor;
                    LicenseServer.InstallLicServer();
                    this.Cursor = Cursors.Default;
                    installBtn.Enabled = false;
                    installBackBtn.Enabled = false;
                }
            }
        }

        // Button: Lizenz anfordern
        private void ReqLicenseBtn_Click(object sender, EventArgs e)
        {
            LicenseServer.LizenzAnfordern();
        }

        // Button: Lizenz bearbeiten
        private void EditLcFileBtn_Click(object sender, EventArgs e)
        {
            LicenseServer.LizenzDateiBearbeiten();
        }

        // Button: Service (Der LicServ) starten
        private void ServiceStartBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // Waits 100 ms after starting and then asks whether the service runs. The buttons
                // follow that real state rather than assuming the start worked.
                LicenseServer.StartService();
                System.Threading.Thread.Sleep(100);
                bool boo = LicenseServer.IsServiceRunning();
                serviceStartBtn.Enabled = !boo;
                serviceStopBtn.Enabled = boo;
                RefreshServiceStatus();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        // Button: Service (Der LicServ) stoppen
        private void ServiceStopBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // Same pattern as the start button: stop, pause 100 ms, then set both buttons from
                // the running state.
                LicenseServer.StopService();
                System.Threading.Thread.Sleep(100);
                bool boo = LicenseServer.IsServiceRunning();
                serviceStartBtn.Enabled = !boo;
                serviceStopBtn.Enabled = boo;
                RefreshServiceStatus();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        // Button: Service (Der LicServ) installieren
        private void ServiceInstBtn_Click(object sender, EventArgs e)
        {
            // Sets all four buttons from two checks. Start and stop follow the running state, and
            // install and remove follow the registered state.
            LicenseServer.InstallService();
            System.Threading.Thread.Sleep(100);
            bool boo = LicenseServer.IsServiceRunning();
            bool boo2 = LicenseServer.IsServiceRegistered();
            serviceStartBtn.Enabled = !boo;
            serviceStopBtn.Enabled = boo;
            serviceInstBtn.Enabled = !boo2;
            serviceDeInstBtn.Enabled = boo2;
            RefreshServiceStatus();
        }

        // Button: Service (Der LicServ) entfernen
        private void ServiceDeInstBtn_Click(object sender, EventArgs e)
        {
            // prevTab names the management tab only while UninstallService runs and is cleared
            // right after.
            prevTab = verwaltTab.Name;
            LicenseServer.UninstallService();
            System.Threading.Thread.Sleep(100);
            bool boo = LicenseServer.IsServiceRunning();
            bool boo2 = LicenseServer.IsServiceRegistered();
            // When the service no longer runs, both start and stop are disabled. Otherwise they
            // follow its running state as usual.
            if (!boo)
            {
                serviceStartBtn.Enabled = false;
                serviceStopBtn.Enabled = false;
            }
            else
            {
                serviceStartBtn.Enabled = !boo;
                serviceStopBtn.Enabled = boo;
            }
            serviceInstBtn.Enabled = !boo2;
            serviceDeInstBtn.Enabled = boo2;
            RefreshServiceStatus();
            prevTab = "";
        }

        // Button: Mac Adress ändern (in der 'Verwalten' Abteilung)
        private void ChangeMacBtn_Click(object sender, EventArgs e)
        {
            // Reloads the adapters and stores the current page in prevTab. Next on the MAC page
            // then writes the registry, restarts the service and returns here instead of going to
            // the install page.
            LadeNetzwerkAdapter();
            prevTab = installTabCtrl.SelectedTab.Name;
            installTabCtrl.SelectedTab = lcServMacTab;
        }

        // Button: Deinstallieren / Weiter
        private void UninstallNextBtn_Click(object sender, EventArgs e)
        {
            uninstallActionCaptionLbl.Text = LangStuff.GetText(110) + "\n" + LangStuff.GetText(171);
            installTabCtrl.SelectedTab = uninstallDoItTab;
        }

        // Button: 'nxInstChoiceTab' weiter
        private void InstChoiceNextBtn_Click(object sender, EventArgs e)
        {
            // With a version already set, the wizard goes to the version page. It reselects
            // NX.SelectedVersion only if a row's first cell equals it exactly and it is in the
            // local or online list. It then runs the same handler as a click in that row.
            if (!string.IsNullOrEmpty(NX.NXVersion))
            {
                installTabCtrl.SelectedTab = sspVers;
                if (NoVersionsAvailable)
                    MessageBox.Show(LangStuff.GetText(89), LangStuff.GetText(75),
                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                if (NX.SelectedVersion == null)
                {
                    sspVersionTable.ClearSelection();
                }
                else
                {
                    // now find the version to select:
                    for (int i = 0; i < sspVersionTable.Rows.Count; i++)
                    {
                        string foundItem = sspVersionTable.Rows[i].Cells[0].Value.ToString();
                        if (!String.IsNullOrEmpty(foundItem) && (availableSSPVersions.Contains(NX.SelectedVersion) || onlineAvailableSSPVersions.Contains(NX.SelectedVersion)) && foundItem.Equals(NX.SelectedVersion))
                        {
                            sspVersionTable.Rows[i].Selected = true;
                            SSPNXVersionTable_CellClick(sspVersionTable, new DataGridViewCellEventArgs(sspChangelogBtnColumn.Index, i));
                            break;
                        }
                    }
                }
                sspVersCapLbl.Show();
                sspVersionTable.Show();


                if (!(NX.NXVersionMajor.Length < 4))
                    nxVersLbl.Text = "NX Version: " + NX.NXVersionMajor + " Series";
                else
                    nxVersLbl.Text = "NX Version: " + NX.NXVersion;
            }
            else
            {
                // With more than one installed version, the version page is shown briefly with its
                // table hidden so the selection can be cleared, then the NX version picker opens.
                // With none, an error is shown and logged. With exactly one, the first list item
                // is used.
                if (installedNXVersions.Count > 1)
                {
                    sspVersCapLbl.Hide();
                    sspVersionTable.Hide();
                    installTabCtrl.SelectedTab = sspVers;
                    sspVersionTable.ClearSelection();
                    installTabCtrl.SelectedTab = NXVersion;
                    sspVersCapLbl.Show();
                    sspVersionTable.Show();
                }
                else if (installedNXVersions.Count < 1)
                {
                    MessageBox.Show(LangStuff.GetText(209) + "\n" + LangStuff.GetText(210),
                        LangStuff.GetText(44), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    Log.NXError("Keine NX Version gefunden.");
                }
                else
                {
                    NX.NXVersion = NXVersionsListBox.Items[0].ToString();
                    NX.NXVersionMajor = NX.GetMajorVersion(NX.NXVersion);
                    RefreshInstalledAndAvailableVersions(false);
                    if (!(NX.NXVersionMajor.Length < 4))
                        nxVersLbl.Text = "NX Version: " + NX.NXVersionMajor + " Series";
                    else
                        nxVersLbl.Text = "NX-Version: " + NX.NXVersion;
                    installTabCtrl.SelectedTab = sspVers;
                    sspVersionTable.ClearSelection();
                    // Leaves the version page and enters it again after clearing the selection, so
                    // the page is entered with no row selected.
                    installTabCtrl.SelectedTab = nxInstChoiceTab;
                    installTabCtrl.SelectedTab = sspVers;
                }
            }
        }

        private void SSPVersBackBtn_Click(object sender, EventArgs e)
        {
            // Back goes to the NX version picker only when there was a choice to make and no
            // AllaRelInfoFile already fixes the version.
            if (installedNXVersions.Count > 1 && !File.Exists(NX.AllaRelInfoFile))
            {
                installTabCtrl.SelectedTab = NXVersion;
            }
            else
            {
                installTabCtrl.SelectedTab = nxInstChoiceTab;
            }
        }


    }
}
