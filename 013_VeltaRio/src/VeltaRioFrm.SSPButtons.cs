/*
 * Event handlers for the installer form's SSP pages: choosing a version and install path, the
 * license server connection, options, install and uninstall, plus the NX configuration-file step
 * and a few helper buttons. Navigation happens by assigning installTabCtrl.SelectedTab. Choices
 * are passed on through static properties on NX and flags on VeltaRio. Shared form fields carry
 * state between handlers: prevTab records which page opened a settings page so its buttons can
 * return there, sspDefaultPath is computed on the version page and read on the path page, and a
 * progress bar value of 100 turns a page's action button from "run" into "close". The license
 * server page keeps its last test result in the host and port boxes' background colours.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using VeltaRio.Hilfsklassen;

namespace VeltaRio {

    public partial class VeltaRioFrm : Form {

        /// <summary>
        /// Which text box receives the chosen folder depends on the tab that is showing. On any
        /// other tab the click does nothing.
        /// </summary>
        private void SSPChangePathBtn_Click(object sender, EventArgs e) {

            if (installTabCtrl.SelectedTab == sspChangePathTab) {
                //Wähle Speicherort vom ssp....
                FolderBrowserDialog frm = new FolderBrowserDialog() { Description = LangStuff.GetText(31) };
                // A dialog only starts in the typed folder when that folder exists. Otherwise it
                // opens at the desktop with nothing preselected.
                if (Directory.Exists(sspChoosePathTxtBox.Text)) {
                    frm.RootFolder = Environment.SpecialFolder.Desktop;
                    frm.SelectedPath = sspChoosePathTxtBox.Text;
                    // Sends two Tab keystrokes only when a folder is preselected. They are handled
                    // once the modal dialog below is active.
                    SendKeys.Send("{TAB}{TAB}");
                } else frm.RootFolder = Environment.SpecialFolder.Desktop;

                DialogResult dgResult = frm.ShowDialog();
                // Cancelling, or a blank selection, leaves the text box as it was.
                if (dgResult == DialogResult.OK && !string.IsNullOrWhiteSpace(frm.SelectedPath)) {
                    sspChoosePathTxtBox.Text = frm.SelectedPath;
                }
            } else if (installTabCtrl.SelectedTab == swSSPChangePathTab) {
                //Wähle Speicherort vom fe ssp...
                FolderBrowserDialog frm = new FolderBrowserDialog() { Description = LangStuff.GetText(31) };
                // Mirrors the branch above, but reads and writes the second path box.
                if (Directory.Exists(swSSPChoosePathTxtBox.Text)) {
                    frm.RootFolder = Environment.SpecialFolder.Desktop;
                    frm.SelectedPath = swSSPChoosePathTxtBox.Text;
                    SendKeys.Send("{TAB}{TAB}");
                } else frm.RootFolder = Environment.SpecialFolder.Desktop;

                DialogResult dgResult = frm.ShowDialog();
                if (dgResult == DialogResult.OK && !string.IsNullOrWhiteSpace(frm.SelectedPath)) {
                    swSSPChoosePathTxtBox.Text = frm.SelectedPath;
                }
            }
        }
        /// <summary>
        /// Handles Next on the version list. A selected row is required, and NX.SSPVersion and
        /// NX.NXVersionMajor are expected to be set already. The handler builds the default install
        /// path and then picks one of several routes: start a download, update over an installed
        /// SSP, or do a fresh install under a path that no registry entry uses yet.
        /// </summary>
        private void SSPVersNextBtn_Click(object sender, EventArgs e) {
            if (sspVersionTable.SelectedRows.Count > 0) {
                // Drops the dots from the version, so a version written 1.2.3 becomes 123. Both
                // values fill the placeholders of the path pattern held in the language file: the
                // major NX version goes to {0} and the dot-free version to {1}.
                string lastDigitsOfVersion = NX.SSPVersion.Replace(".", "");
                string dirSuffix = NX.NXVersionMajor;
                sspDefaultPath = string.Format(CultureInfo.InvariantCulture, LangStuff.GetVarValue("NX Standard Pfad"), dirSuffix, lastDigitsOfVersion);
                sspChoosePathTxtBox.Text = sspDefaultPath;
                // Clears any selection and puts the caret at the start of the path box.
                sspChoosePathTxtBox.Select(0, 0);

                sspVersLbl.Text = "SSP NX-Version: " + NX.SSPVersion;
                sspVersLbl.Show();

                // The download branch runs only for a version that is missing locally but listed
                // online. Any other combination, including a version found in neither list, goes
                // on to the install routes below.
                bool sspVersionAvailable = availableSSPVersions.Contains(NX.SSPVersion);
                bool onlyOnlineSSPAvailable = onlineAvailableSSPVersions.Contains(NX.SSPVersion);

                if (sspVersionAvailable == false && onlyOnlineSSPAvailable == true) {

                    Cursor = Cursors.WaitCursor;

                    downloadSSPActionDoneLbl.Text = LangStuff.GetText(74);
                    downloadSSPCancelBtn.Text = LangStuff.GetText(73);

                    installTabCtrl.SelectedTab = downloadSSPVersionTab;

                    // The returned folder location is the source that NXUpdater.DownloadVersion
                    // uses for the selected version.
                    string linkFolderUrl = InstUpdater.DownloadNewestVersion("nx", true);

                    downloadSSPActionDoneLbl.Text = LangStuff.GetText(74);
                    downloadSSPCancelBtn.Text = LangStuff.GetText(73);

                    // Start and ZIP stay disabled while the download runs;
                    // downloadSSPStartBtn_Click only launches the installer once the download
                    // progress bar reaches 100.
                    downloadSSPStartBtn.Enabled = false;
                    sspPackZIPFileBtn.Enabled = false;

                    downloadSSPProgressLbl.Text = "";

                    NXUpdater.DownloadVersion(NX.SSPVersion, linkFolderUrl);

                    Cursor = Cursors.Default;

                } else {
                    //Select installation type based on user choice (fresh or update) on first form.
                    if (updateInstRadioBtn.Checked) {

                        VeltaRio.IsUpdateInst = true;
                        VeltaRio.IsFreshInst = false;

                        // The update route splits on how many SSP installs the registry reports:
                        // more than one, exactly one, or none.
                        if (NXRegistry.GetInstalledSSPVersionsCount() > 1) {
                            //More than 1 ssp installed, inform the user
                            SSPOverwrite frm = new SSPOverwrite();
                            // The overwrite form is opened without blocking, so this handler keeps
                            // running. What happens next is left to Frm_FormClosing when that form
                            // closes.
                            frm.Show();
                            frm.BringToFront();
                            frm.FormClosing += new FormClosingEventHandler(Frm_FormClosing);
                        } else if (NXRegistry.GetInstalledSSPVersionsCount() == 1) {
                            VeltaRio.IsUpdateInst = true;
                            VeltaRio.IsFreshInst = false;

                            // With exactly one install, entry 0 is the only one. Its version and
                            // registry path become the overwrite target.
                            string instSSPVersion = NXRegistry.GetInstalledSSPVersions()[0];
                            string instSSPPath = NXRegistry.GetSSPInstallPathForVersion(instSSPVersion);
                            VeltaRio.VersionToOverwrite = instSSPVersion;

                            if (customInstRadio.Checked) {
                                //Custom install selected, user is allowed to change the path, profiles-path, licserv var, ...
                                sspChoosePathTxtBox.Text = instSSPPath;
                                sspCustomProfilePathTxtBox.Text = NX.GetProfilePathForSSPVersion(instSSPVersion);
                                installTabCtrl.SelectedTab = sspChangePathTab;
                            } else {
                                //Standard install selected, uses the default path set in language file
                                NX.SSPInstallPath = instSSPPath;
                                NX.CustomProfilePath = NX.GetProfilePathForSSPVersion(instSSPVersion);
                                // SubmitNXOptions is called before switching to the license page,
                                // on the standard route only; the custom route leaves it to the
                                // path page.
                                SubmitNXOptions();
                                installTabCtrl.SelectedTab = sspLicServerTab;
                            }

                        } else {
                            // No install is registered, so an update falls back to the default
                            // path, exactly like a fresh standard install.
                            if (customInstRadio.Checked) {
                                //Custom install selected, user is allowed to change the path, profiles-path, licserv var, ...
                                installTabCtrl.SelectedTab = sspChangePathTab;
                            } else {
                                //Standard install selected, uses the default path set in language file
                                NX.SSPInstallPath = sspDefaultPath;
                                NX.CustomProfilePath = Path.Combine(sspDefaultPath, LangStuff.GetVarValue("SSP Standard Profil Unterordner"));
                                SubmitNXOptions();
                                installTabCtrl.SelectedTab = sspLicServerTab;
                            }

                        }

                    } else {
                        VeltaRio.IsFreshInst = true;
                        VeltaRio.IsUpdateInst = false;

                        // Probes suffixes until the registry names no SSP version for the
                        // candidate path. Each candidate is rebuilt from sspDefaultPath, so
                        // suffixes are not chained. For a default of D:\SSP\ that is taken, the
                        // next try is D:\SSP_1\, then D:\SSP_2\, and so on.
                        int i = 1;
                        string checkUniquePath = sspDefaultPath;

                        while (!string.IsNullOrEmpty(NXRegistry.GetSSPVersionFromInstallPath(checkUniquePath))) {
                            // Checking for a trailing backslash keeps the suffix inside the folder
                            // name and avoids producing D:\SSP\_1\.
                            if (sspDefaultPath.EndsWith("\\", StringComparison.OrdinalIgnoreCase))
                                checkUniquePath = sspDefaultPath.Substring(0, sspDefaultPath.Length - 1) + "_"
                                    + i + "\\";
                            else checkUniquePath = sspDefaultPath + "_" + i + "\\";
                            i++;
                        }

                        if (customInstRadio.Checked) {
                            //Custom install selected, user is allowed to change the path, profiles-path, licserv var, ...
                            sspChoosePathTxtBox.Text = checkUniquePath;
                            installTabCtrl.SelectedTab = sspChangePathTab;
                        } else {
                            //Standard path: SPLM...
                            sspChoosePathTxtBox.Text = checkUniquePath;
                            NX.SSPInstallPath = checkUniquePath;
                            // The profile folder is taken from the unique path chosen above, so a
                            // suffixed install gets its own profile subfolder.
                            NX.CustomProfilePath = Path.Combine(checkUniquePath, LangStuff.GetVarValue("SSP Standard Profil Unterordner"));
                            SubmitNXOptions();
                            installTabCtrl.SelectedTab = sspLicServerTab;
                        }
                    }

                    // Runs after either branch and sets the profile path to a subfolder of
                    // whatever the path box now holds. The single-install custom case keeps the
                    // value set from the installed version's profile path.
                    if (!(VeltaRio.IsUpdateInst && NXRegistry.GetInstalledSSPVersionsCount() == 1 && customInstRadio.Checked))
                        sspCustomProfilePathTxtBox.Text = Path.Combine(sspChoosePathTxtBox.Text, LangStuff.GetVarValue("SSP Standard Profil Unterordner"));
                    // Clears any selection and puts the caret at the start of the profile path
                    // box.
                    sspCustomProfilePathTxtBox.Select(0, 0);
                }
            } else {
                // Without a selected version row nothing changes except this notice.
                MessageBox.Show(LangStuff.GetText(190), "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Commits the path page. The profile path is stored first. If the profile folder already
        /// holds files or subfolders, the user decides whether to overwrite it; Cancel leaves the
        /// page open. The install path is then checked for an SSP already registered there.
        /// </summary>
        private void SSPChoosePathNextBtn_Click(object sender, EventArgs e) {

            string nxPath = sspChoosePathTxtBox.Text;
            string userProfilePath = sspCustomProfilePathTxtBox.Text;
            // This is assigned before the prompt, so it stays set even when the user cancels.
            NX.CustomProfilePath = userProfilePath;

            if (Directory.Exists(userProfilePath) && (Directory.GetDirectories(userProfilePath).Length != 0 || Directory.GetFiles(userProfilePath).Length != 0)) {
                DialogResult userChoice = MessageBox.Show(LangStuff.GetText(41) + "\n" + LangStuff.GetText(42), LangStuff.GetText(76), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Information);
                if (userChoice == DialogResult.Yes) NX.OverwriteProfileDir = true;
                else if (userChoice == DialogResult.No) NX.OverwriteProfileDir = false;
                else return;
            } else NX.OverwriteProfileDir = true;

            // An empty result means no other SSP install was found at this path.
            string otherVersion = NX.CheckPathForExistingSSPInstall(nxPath);
            if (otherVersion.Equals("")) {
                NX.SSPInstallPath = nxPath;
                NextBtnClick(sender, e);
            } else {//Another SSP version is installed with the configured path
                // In an update, installing over an existing SSP at this path is expected. A fresh
                // install instead gets a warning and stays on this page.
                if (VeltaRio.IsUpdateInst) {
                    NX.SSPInstallPath = nxPath;
                    NextBtnClick(sender, e);
                } else {//Fresh install; not allowed here
                    DialogResult result = MessageBox.Show(string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(216), nxPath, otherVersion),
                        LangStuff.GetText(50), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

        }
        /// <summary>
        /// Back from the license page. Clearing sspLicServInstallNextClicked resets the state that
        /// the license Next button sets.
        /// </summary>
        private void SSPStandardInstallBackBtn_Click(object sender, EventArgs e) {
            sspLicServInstallNextClicked = false;
            if (prevTab.Equals("sspverwalttab", StringComparison.OrdinalIgnoreCase)) {
                installTabCtrl.SelectedTab = sspVerwaltTab;
            } else {
                if (customInstRadio.Checked == true) {
                    GetNXOptions();
                    // On the custom route the previous tab by index is the path page, so this
                    // depends on the tab order in the control. GetNXOptions runs first.
                    installTabCtrl.SelectedIndex--;
                } else {
                    // The standard route never showed the path page, so Back goes straight to the
                    // version list.
                    installTabCtrl.SelectedTab = sspVers;
                }
            }

        }

        /// <summary>
        /// The combo box colour records the last connection test: PaleGreen means it passed,
        /// LightCoral means it failed, any other colour means no test yet. An untested entry is
        /// tested first, synchronously. A pass or a confirmed failure then stores host and port.
        /// </summary>
        private void LicServConnNextBtn_Click(object sender, EventArgs e) {

            if (!netPCComboBox.BackColor.Equals(Color.PaleGreen) && !netPCComboBox.BackColor.Equals(Color.LightCoral)) {
                sspLicServInstallNextClicked = false;
                LicServConnTestBtn_Click(sender, e);
            }
            // When this page was opened from the management tab, the values are written straight
            // to the registry and a data file, and the user returns there. Otherwise the wizard
            // moves on.
            if (netPCComboBox.BackColor.Equals(Color.PaleGreen)) {
                NX.SSPLicServHost = netPCComboBox.Text;
                NX.SSPLicServPort = portLicServTxtBox.Text;

                if (prevTab.Equals("sspverwalttab", StringComparison.OrdinalIgnoreCase)) {
                    NXRegistry.WriteLicServerToRegistry();
                    NX.WriteLicserverToDataPath();//write to txt for nxov
                    // Environment variables may only take effect after a new login, so the user is
                    // offered a log-off. Declining goes back to the management tab.
                    if (NXEnv.EnvVarUsed) {
                        DialogResult result3 = MessageBox.Show(LangStuff.GetText(233) + "\n" + LangStuff.GetText(234),
                        LangStuff.GetText(62), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (result3 == DialogResult.Yes) {
                            //Restart
                            directClose = true;
                            Shutdown.LogOff();
                        } else {
                            installTabCtrl.SelectedTab = sspVerwaltTab;
                        }
                    } else {
                        installTabCtrl.SelectedTab = sspVerwaltTab;
                    }
                } else {
                    NextBtnClick(sender, e);
                }
            } else if (netPCComboBox.BackColor.Equals(Color.LightCoral) && portLicServTxtBox.BackColor.Equals(Color.LightCoral)) {
                DialogResult result2 = MessageBox.Show(LangStuff.GetText(207) + "\n" + LangStuff.GetText(208),
                LangStuff.GetText(75), MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                if (result2 == DialogResult.Yes) {
                    NX.SSPLicServHost = netPCComboBox.Text;
                    NX.SSPLicServPort = portLicServTxtBox.Text;

                    if (prevTab.Equals("sspverwalttab", StringComparison.OrdinalIgnoreCase)) {
                        NXRegistry.WriteLicServerToRegistry();
                        NX.WriteLicserverToDataPath();
                        installTabCtrl.SelectedTab = sspVerwaltTab;
                    } else {
                        NextBtnClick(sender, e);
                    }
                }
            } else {
                // Reached when the test fails for only one of the two boxes. Only this branch
                // leaves the flag set; the back buttons and ChangeLicServBtn clear it again.
                sspLicServInstallNextClicked = true;
            }
        }

        /// <summary>
        /// A single button both starts the install and finishes afterwards. Below 100 on the
        /// progress bar it installs. At 100 it closes the installer, first offering a log-off if
        /// environment variables were used.
        /// </summary>
        private void SSPInstBtn_Click(object sender, EventArgs e) {
            sspProgressBar.Show();
            sspActionDoneLbl.Text = "";
            sspActionDoneLbl.Location = new Point(actionDoneLbl.Location.X, 120);
            if (sspProgressBar.Value < 100) {
                Cursor = Cursors.WaitCursor;
                NX.InstallSSP();
                Cursor = Cursors.Default;
                // Install and Back are disabled once NX.InstallSSP returns.
                sspInstBtn.Enabled = false;
                sspInstBackBtn.Enabled = false;
            } else {
                if (NXEnv.EnvVarUsed) {
                    DialogResult logOff = MessageBox.Show(LangStuff.GetText(233) + "\n" + LangStuff.GetText(234),
                    LangStuff.GetText(62), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (logOff == DialogResult.Yes) {
                        Shutdown.LogOff();
                    } else {
                        directClose = true;
                        VeltaRio.SoftClose();
                    }
                } else {
                    directClose = true;
                    VeltaRio.SoftClose();
                }
            }
        }
        /// <summary>
        /// Submits the options. When opened from the management tab, the changes are applied right
        /// away instead of continuing the wizard, and this is refused while an NX process is
        /// running.
        /// </summary>
        private void NXOptionsNextBtn_Click(object sender, EventArgs e) {
            //SSP LicSrv and Firma
            SubmitNXOptions();

            if (prevTab.Equals("sspverwalttab", StringComparison.OrdinalIgnoreCase)) {
                string processName = NX.NXProcessRunning();
                if (!String.IsNullOrEmpty(processName)) {
                    MessageBox.Show(string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(251), processName), LangStuff.GetText(76),
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                } else {
                    // Writes the environment variables, copies the SSP language files (overwriting
                    // existing ones) and then deletes the old environment variables, in that
                    // order.
                    NXEnv.WriteEnvVars(false);
                    NX.CopySSPLangFiles(true);//overwrite
                    NXEnv.SSPDeleteOldEnvVars(false);
                    installTabCtrl.SelectedTab = sspVerwaltTab;
                }
            } else {
                NextBtnClick(sender, e);
            }

        }
        private void SSPInstBackBtn_Click(object sender, EventArgs e) {
            sspLicServInstallNextClicked = false;
            BackBtn_Click(sender, e);
        }
        private void LicServConnTestBtn_Click(object sender, EventArgs e) {
            Cursor = Cursors.WaitCursor;
            TestLicServerConnection();
            Cursor = Cursors.Default;
        }
        private void ChangeNXOptionsBtn_Click(object sender, EventArgs e) {
            // Records the calling tab's name so the options page can tell that it was opened from
            // management.
            prevTab = installTabCtrl.SelectedTab.Name;
            installTabCtrl.SelectedTab = NXOptionsTab;
        }
        private void ChangeLicServBtn_Click(object sender, EventArgs e) {
            prevTab = installTabCtrl.SelectedTab.Name;
            sspLicServInstallNextClicked = false;
            installTabCtrl.SelectedTab = sspLicServerTab;
        }
        /// <summary>
        /// Shortcut for an uninstall preset on the command line. The version-choice page is skipped
        /// when both uninstall values are set and the lowercased argument contains the SSP version.
        /// If either value is empty, the user picks versions on the selection page.
        /// </summary>
        private void UninstallSSPNextBtn_Click(object sender, EventArgs e) {
            if (!string.IsNullOrEmpty(NX.SSPVersionToUninstall) && !string.IsNullOrEmpty(NX.VersionToUninstallSSPFrom)) {
                if (cmdLineArg.ToLower(CultureInfo.InvariantCulture).Contains(NX.SSPVersionToUninstall)) {
                    //If start parameters where used and are valid, the uninstall options are pointless.
                    string onlyVersionStr = NX.SSPVersionToUninstall;
                    // Keeps only the text before the first underscore for the caption, so 1.2_3
                    // becomes 1.2.
                    if (onlyVersionStr.Contains("_")) {
                        int index = onlyVersionStr.IndexOf("_", StringComparison.OrdinalIgnoreCase);
                        onlyVersionStr = onlyVersionStr.Substring(0, index);
                    }
                    uninstallSSPVersLbl.Text = "SSP Version: " + NX.SSPVersionToUninstall;
                    uninstallSSPVersLbl.Show();
                    // A version with a dot and at least five characters, or without a dot and at
                    // least four, is shown as its major version plus " Series". For example, 2206
                    // qualifies, while 12.0 (dot, four characters) is shown unchanged.
                    if (NX.VersionToUninstallSSPFrom.Contains(".") && NX.VersionToUninstallSSPFrom.Length >= 5 || !NX.VersionToUninstallSSPFrom.Contains(".") && NX.VersionToUninstallSSPFrom.Length >= 4)
                        uninstallNXVersLbl.Text = "NX Version: " + NX.GetMajorVersion(NX.VersionToUninstallSSPFrom) + " Series";
                    else uninstallNXVersLbl.Text = "NX Version: " + NX.VersionToUninstallSSPFrom;
                    uninstallSSPActionCaptionLbl.Text = (NX.VersionToUninstallSSPFrom.Contains(".") && NX.VersionToUninstallSSPFrom.Length >= 5 || !NX.VersionToUninstallSSPFrom.Contains(".") && NX.VersionToUninstallSSPFrom.Length >= 4)
                        ? string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(228) + "\n" + LangStuff.GetText(171), onlyVersionStr, NX.GetMajorVersion(NX.VersionToUninstallSSPFrom) + " Series")
                        : string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(228) + "\n" + LangStuff.GetText(171), onlyVersionStr, NX.VersionToUninstallSSPFrom);
                    uninstallNXVersLbl.Show();
                    installTabCtrl.SelectedTab = uninstallSSPDoItTab;
                }
            } else {
                installTabCtrl.SelectedTab = uninstallSSPVersTab;
            }
        }
        /// <summary>
        /// Goes back to the uninstall start tab when a command-line preset applies, and to the
        /// version selection otherwise. Both version labels are hidden on every path.
        /// </summary>
        private void UninstallSSPBackBtn_Click(object sender, EventArgs e) {
            if (!string.IsNullOrEmpty(NX.SSPVersionToUninstall)) {
                if (cmdLineArg.ToLower(CultureInfo.InvariantCulture).Contains(NX.SSPVersionToUninstall)) {
                    installTabCtrl.SelectedTab = uninstallSSPTab;
                    uninstallSSPVersLbl.Hide();
                    uninstallNXVersLbl.Hide();
                } else {
                    installTabCtrl.SelectedTab = uninstallSSPVersTab;
                    uninstallSSPVersLbl.Hide();
                    uninstallNXVersLbl.Hide();
                }
            } else {
                installTabCtrl.SelectedTab = uninstallSSPVersTab;
                uninstallSSPVersLbl.Hide();
                uninstallNXVersLbl.Hide();
            }
        }
        private void UninstallSSPVersBackBtn_Click(object sender, EventArgs e) {
            installTabCtrl.SelectedTab = uninstallSSPTab;
        }
        /// <summary>
        /// Turns the selected table rows into uninstall targets. Column 0 holds the NX version,
        /// column 1 the SSP version text and column 2 the install path. The SSP version used for
        /// uninstalling is looked up in the registry by path, not read from column 1.
        /// </summary>
        private void UninstallSSPVersNextBtn_Click(object sender, EventArgs e) {


            try {
                if (uninstallSSPVersTable.SelectedRows.Count > 1) {
                    //Multiple Versions to uninstall.
                    NX.UninstallMultipleVersions = true;

                    var nxVerArr = new List<string>();
                    var sspVerArr = new List<string>();

                    // Fills the two lists in matching order, so index i of each list refers to the
                    // same selected row.
                    for (int i = 0; i < uninstallSSPVersTable.SelectedRows.Count; i++) {
                        string nxVer = uninstallSSPVersTable[0, uninstallSSPVersTable.SelectedRows[i].Index].Value.ToString();
                        nxVerArr.Add(nxVer);
                        string sspPath = uninstallSSPVersTable[2, uninstallSSPVersTable.SelectedRows[i].Index].Value.ToString();
                        string sspVer = NXRegistry.GetSSPVersionFromInstallPath(sspPath);
                        sspVerArr.Add(sspVer);
                    }

                    NX.SSPVersionsToUninstall = sspVerArr;
                    NX.NXVersionsToUninstallFrom = nxVerArr;

                    uninstallSSPActionCaptionLbl.Text = LangStuff.GetText(171);
                    installTabCtrl.SelectedTab = uninstallSSPDoItTab;
                } else {
                    NX.UninstallMultipleVersions = false;

                    // With no row selected, SelectedRows[0] throws. The catch below logs the error
                    // and the tab stays as it is.
                    string nxVersion = uninstallSSPVersTable[0, uninstallSSPVersTable.SelectedRows[0].Index].Value.ToString();
                    string nxSSPVersion = uninstallSSPVersTable[1, uninstallSSPVersTable.SelectedRows[0].Index].Value.ToString();

                    string sspPath = uninstallSSPVersTable[2, uninstallSSPVersTable.SelectedRows[0].Index].Value.ToString();
                    string sspVersion = NXRegistry.GetSSPVersionFromInstallPath(sspPath);

                    NX.VersionToUninstallSSPFrom = nxVersion;
                    NX.SSPVersionToUninstall = sspVersion;

                    if (NX.VersionToUninstallSSPFrom.Contains(".") && NX.VersionToUninstallSSPFrom.Length >= 5 || !NX.VersionToUninstallSSPFrom.Contains(".") && NX.VersionToUninstallSSPFrom.Length >= 4)
                        uninstallNXVersLbl.Text = "NX Version: " + NX.GetMajorVersion(NX.VersionToUninstallSSPFrom) + " Series";
                    else uninstallNXVersLbl.Text = "NX Version: " + NX.VersionToUninstallSSPFrom;
                    // The label shows the table's column 1 text, while the caption below uses the
                    // version found in the registry.
                    uninstallSSPVersLbl.Text = "SSP Version: " + nxSSPVersion;
                    uninstallSSPVersLbl.Show();
                    uninstallNXVersLbl.Show();

                    uninstallSSPActionCaptionLbl.Text = (NX.VersionToUninstallSSPFrom.Contains(".") && NX.VersionToUninstallSSPFrom.Length >= 5 || !NX.VersionToUninstallSSPFrom.Contains(".") && NX.VersionToUninstallSSPFrom.Length >= 4)
                        ? string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(228) + "\n" + LangStuff.GetText(171), NX.SSPVersionToUninstall, NX.GetMajorVersion(NX.VersionToUninstallSSPFrom) + " Series")
                        : string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(228) + "\n" + LangStuff.GetText(171), NX.SSPVersionToUninstall, NX.VersionToUninstallSSPFrom);
                    installTabCtrl.SelectedTab = uninstallSSPDoItTab;
                }
            } catch (Exception nre) {
                VeltaRio.Log.NXError(nre);
            }
        }

        /// <summary>
        /// Uses the same progress-bar switch as the install button. Below 100 it uninstalls either
        /// the prepared list or the single version; at 100 it closes the installer. The labels are
        /// cleared and moved to fixed vertical positions first.
        /// </summary>
        private void UninstallSSPDoItBtn_Click(object sender, EventArgs e) {
            uninstallSSPBackBtn.Enabled = false;
            uninstallSSPActionCaptionLbl.Text = "";
            uninstallSSPActionDoneLbl.Text = "";
            uninstallSSPActionCaptionLbl.Location = new Point(uninstallSSPActionCaptionLbl.Location.X, 120);
            uninstallSSPActionDoneLbl.Location = new Point(uninstallSSPActionDoneLbl.Location.X, 190);
            uninstallSSPProgressBar.Show();

            if (uninstallSSPProgressBar.Value < 100) {
                if (NX.UninstallMultipleVersions) {
                    NX.UninstallMultipleSSPNX();
                } else {
                    NX.UninstallSSP();
                }
            } else {
                directClose = true;
                VeltaRio.SoftClose();
            }
        }
        /// <summary>
        /// Toggles the Teamcenter options panel based on whether its second panel is collapsed.
        /// </summary>
        private void TeamCenterOptionsExbandBtn_Click(object sender, EventArgs e) {
            if (teamCenterOptionsSplitContainer.Panel2Collapsed) {
                TeamCenterOptionsExpand();
            } else {
                TeamCenterOptionsCollapse();
            }
        }
        private void Button1_Click_1(object sender, EventArgs e) {
            // Copies the configuration file path and confirms with a tooltip on the copy button.
            Clipboard.Clear();
            Clipboard.SetText(nxConfigFilePathTxtBox.Text);
            ToolTip t = new ToolTip();
            t.Show(LangStuff.GetText(247), nxConfigFileCopyBtn);
        }
        /// <summary>
        /// Reads the NX version from the info file and prepares the next step. The file must exist
        /// and no NX process may be running. The version is stored on NX, the reuse library path is
        /// set, and the file-permission check runs unless it is skipped. The version label is
        /// updated last.
        /// </summary>
        private void NXConfigFileNextBtn_Click(object sender, EventArgs e) {
            if (File.Exists(NX.AllaRelInfoFile)) {

                string processName = NX.NXProcessRunning();
                if (!String.IsNullOrEmpty(processName)) {
                    MessageBox.Show(string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(251), processName), LangStuff.GetText(76),
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                } else {
                    //Get NX Version with year (2206)
                    string majorVersion = NXInfo.GetVarFromNXInfoFile("UGII_MAJOR_VERSION");

					// A four-character major version is rounded down to a step of 25 counted from
					// 1847. For 2206: (2206 − 1847) / 25 = 359 / 25 = 14 by integer division, and
					// 1847 + 14 × 25 = 2197, giving NXVersion "2197.0".
					if (majorVersion.Length == 4)
					{
						bool parseSuccess = int.TryParse(majorVersion, out int majorVer);
						if (parseSuccess)
						{

							//Jedes Jahr kommen so 25 Versionen hinzu, je Jahr 25 hinzurechnen.
							int factor = (majorVer - 1847) / 25;
							int updatedMajorVer = (1847 + (factor) * 25);

							string convMajor = updatedMajorVer.ToString();
							NX.NXVersion = convMajor + ".0";
							NX.NXVersionMajor = convMajor;
						}
						else
						{
							VeltaRio.Log.NXError("Failed to parse Major NX Version '" + majorVersion + "' to Integer.");
							System.Windows.Forms.MessageBox.Show("Failed to parse Major NX Version '" + majorVersion + "' to Integer." + Environment.NewLine + Environment.NewLine + "Please contact your administrator.", "ERROR", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
							// A non-numeric four-character value stops here, before any reuse or
							// permission step.
							return;
						}
					}
					else
					{
						// Shorter major versions keep major.minor as read, for example a major of
						// 12 and a minor of 0 become 12.0.
						string nxFullVersion = NXInfo.GetVarFromNXInfoFile("UGII_MAJOR_VERSION") + "." + NXInfo.GetVarFromNXInfoFile("UGII_MINOR_VERSION");
						NX.NXVersion = nxFullVersion;
						NX.NXVersionMajor = NXInfo.GetVarFromNXInfoFile("UGII_MAJOR_VERSION");
					}

                    string reuseFile = NXRegistry.GetReuseLibFilePathFromRegistry();
                    // When the registry names a reuse file that does not exist, an empty path is
                    // stored instead.
                    NXReuse.SetUserReuseLibPath(File.Exists(reuseFile) ? reuseFile : "");
                    FillReusePathListBox();

                    if (VeltaRio.SkipPermissionCheck == false) {
                        CheckFilePermissions_Form perm = new CheckFilePermissions_Form();
                        // The permission form decides through OpenTheForm whether it needs to
                        // appear. If it does not, the versions are refreshed and the reuse tab is
                        // shown here.
                        if (perm.OpenTheForm) perm.Show(this);
                        else {
                            Cursor = Cursors.WaitCursor;
                            RefreshInstalledAndAvailableVersions(true);
                            installTabCtrl.SelectedTab = nxReuseTab;
                            Cursor = Cursors.Default;
                        }
                    } else {
                        // With the check skipped, the user must confirm. Answering No turns
                        // checking back on and opens the permission form.
                        DialogResult result = MessageBox.Show(LangStuff.GetText(138), LangStuff.GetText(50), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        if (result == DialogResult.Yes) {
                            Cursor = Cursors.WaitCursor;
                            RefreshInstalledAndAvailableVersions(true);
                            installTabCtrl.SelectedTab = nxReuseTab;
                            Cursor = Cursors.Default;
                        } else {
                            VeltaRio.SkipPermissionCheck = false;
                            CheckFilePermissions_Form perm = new CheckFilePermissions_Form();
                            if (perm.OpenTheForm) perm.Show(this);
                        }
                    }
                    if (!string.IsNullOrEmpty(NX.NXVersion) && !string.IsNullOrEmpty(NX.NXVersionMajor)) {
                        // The label shows a major version of four or more characters with "
                        // Series", and the full version otherwise.
                        if (NX.NXVersionMajor.Length >= 4) nxVersLbl.Text = "NX Version: " + NX.NXVersionMajor + " Series";
                        else nxVersLbl.Text = "NX-Version: " + NX.NXVersion;
                        nxVersLbl.Show();
                    }
                }
            } else {
                // Without the info file nothing else runs.
                MessageBox.Show(LangStuff.GetText(255), LangStuff.GetText(76), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        private void NXConfigFileBackBtn_Click(object sender, EventArgs e) {
            installTabCtrl.SelectedTab = installChoiceTab;
        }
        private void NXConfigFilePathTxtBox_Click(object sender, EventArgs e) {
            // Selects the whole path so it can be copied in one step.
            nxConfigFilePathTxtBox.Select(0, nxConfigFilePathTxtBox.Text.Length);
        }
        private void NXInstallChoiceLbl_Click(object sender, EventArgs e) {
        }
        private void SrvStatusPageBtn_Click(object sender, EventArgs e) {
            // Opens a fixed local address with port 15050 through the system's default handler.
            Process.Start("http://localhost:" + "15050");
        }
        private void MacToClipBtn_Click(object sender, EventArgs e) {
            // The registry value name comes from the language file. The "0x" prefix means the
            // clipboard text is never empty.
            string macRegValueName = LangStuff.GetVarValue("MAC Adresse");
            string mac = "0x" + VeltaRio.ReadValueFromRegistry(macRegValueName);
            Clipboard.Clear();
            Clipboard.SetText(mac);
            Point loc = new Point(macToClipBtn.Location.X + 50, macToClipBtn.Location.Y - 20);
            ToolTip t = new ToolTip();
            // The tooltip appears 50 pixels right of and 20 above the button, relative to
            // verwaltPnl, for 1000 ms.
            t.Show(LangStuff.GetText(247), verwaltPnl, loc, 1000);
        }
        /// <summary>
        /// Uses the same progress-bar switch for the license server: below 100 it uninstalls, and
        /// at 100 it closes.
        /// </summary>
        private void UninstallDoItBtn_Click(object sender, EventArgs e) {
            uninstallBackBtn.Enabled = false;
            uninstallActionCaptionLbl.Text = "";
            uninstallActionDoneLbl.Text = "";
            uninstallActionCaptionLbl.Location = new Point(uninstallActionCaptionLbl.Location.X, 120);
            uninstallActionDoneLbl.Location = new Point(uninstallActionDoneLbl.Location.X, 190);
            uninstallProgressBar.Show();

            if (uninstallProgressBar.Value < 100) {
                LicenseServer.UninstallLicServer();
            } else {
                directClose = true;
                VeltaRio.SoftClose();
            }
        }
        private void SSPShowInstallLogBtn_Click(object sender, EventArgs e) {
            VeltaRio.Log.ShowInstallLog();
        }

        private void refreshReuseBtn_Click(object sender, EventArgs e) {
            FillReusePathListBox();
        }

        private void downloadSSPStartBtn_Click(object sender, EventArgs e) {
            // Starts the downloaded installer only once the download progress bar has reached 100.
            // Otherwise the click is ignored.
            if (downloadSSPProgressBar.Value == 100)
                InstUpdater.StartDownloadedInstaller();
        }

        private void ChangeSWSSPLicServBtn_Click(object sender, EventArgs e) {
            // Same as ChangeLicServBtn_Click, but opens the second license server tab.
            prevTab = installTabCtrl.SelectedTab.Name;
            sspLicServInstallNextClicked = false;
            installTabCtrl.SelectedTab = swSSPLicServerTab;
        }

        /// <summary>
        /// Returns to the page recorded in prevTab. Unlike the checks above, these name comparisons
        /// are ordinal and case-sensitive. Any other value falls back to the install choice tab.
        /// </summary>
        private void SWSSPOptionsBackBtn_Click(object sender, EventArgs e) {
            if (prevTab.Equals(swOrNX.Name))
                installTabCtrl.SelectedTab = swOrNX;
            else if (prevTab.Equals(uninstallSWSSPVersTab.Name) || prevTab.Equals(uninstallSWSSPTab.Name))
                installTabCtrl.SelectedTab = uninstallSWSSPTab;
            else installTabCtrl.SelectedTab = installChoiceTab;
        }
    }
}
