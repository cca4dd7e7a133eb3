/*
 * Runs the SW-related install and uninstall pages of the main form's tab wizard. Event handlers
 * read table rows, text boxes and the DStV mode flag, store the chosen paths, versions and
 * license-server settings in the static SWX or Dstv state, and then switch installTabCtrl to the
 * next page. The uninstall flow starts in the tab-enter handler, which fills the version table,
 * continues through the Next handlers that set SWX.VersionToUninstall or VersionsToUninstall, and
 * ends at the DoIt button. The license-server page keeps its test result in the back colors of the
 * host and port boxes. The prevTab field records which page a back or next step should return to,
 * and the public progress setters relabel and re-enable the action buttons once they reach 100.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using VeltaRio.Networking;
using VeltaRio.Properties;

namespace VeltaRio
{
    /// <summary>
    /// VeltaRio Hauptform
    /// </summary>
    public partial class VeltaRioFrm : Form
    {
        #region VeltaRioFrm

        /* ##### ###### ## ## ###
         * ## ## ## ### ###
         * ## ## ## #### # # # ##
         * ## ## ## # ## # # # ##
         * ## ## ## # ## # ###### # # ##
         * ## ## ## # ## # # # ##
         * ##### ###### # ## # # # ##
         * 
         * KL-INSTALLHAUPTDIALOG
         * #####################
         */

        private void SWOverwriteFrm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The catch logs any failure through SWError, such as a sender that is not an
            // SWSSPOverwrite or a cell with a null Value, so the closing dialog never throws into
            // the form.
            try
            {
                // The handler is attached to the overwrite dialog's FormClosing, so sender is that
                // dialog and its public state is still readable while it closes.
                var swSSPOverwTemp = (SWSSPOverwrite)sender;

                // A normal close means the dialog handled the selection itself, so nothing on this
                // form is changed.
                if (swSSPOverwTemp.ClosedNormally) return;

                // A selectedRow of -1 or less means no row was picked, so there is no path to take
                // over.
                if (swSSPOverwTemp.selectedRow <= -1) return;

                // Falscher, aber gefundener Installationsort im Vorfeld vom Nutzer geändert.
                // Variablen müssen deshalb im Vorfeld korrigiert werden.

                // gefundene InstallPath holen
                string foundDir =
                    swSSPOverwTemp.swSSPOverwVersionTable[1, swSSPOverwTemp.selectedRow].Value.ToString();

                // gefundene InstallPath prüfen
                VeltaRio.VersionToOverwrite = SWX.GetVersionFromInstallPath(foundDir);

                // erstbeste gefundene ManProfilePath holen
                var foundProfileDir = SWX.GetProfilePathForSSPVersion(VeltaRio.VersionToOverwrite);

                // Variablen und Lables/textboxes entsprechend updaten
                swSSPChoosePathTxtBox.Text = foundDir;
                // The text boxes and the SWX fields are set to the same two values so that later
                // pages, which may read either one, see the corrected location.
                swSSPManProfilePathTxtBox.Text = foundProfileDir;
                SWX.InstallPath = foundDir;
                SWX.ManualProfilePath = foundProfileDir;

                // tab 2 anzeigen, nun mit aktualisierter übergebener Pfad-Variable 
                installTabCtrl.SelectedTab = swSSPChangePathTab;
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, so on failure the text boxes keep their old values
                // and the tab does not change.
                VeltaRio.Log.SWError(ex);
            }
        }

        /// <summary>
        /// Panel2Collapsed doubles as the toggle state, so one button both opens and closes the
        /// manual profile path panel.
        /// </summary>
        private void SWSSPManProfilePathExpandBtn_Click(object sender, EventArgs e)
        {
            // A collapsed panel means the current click should expand it, and an open panel means
            // it should collapse.
            if (swSSPManProfilePathSplitContainer.Panel2Collapsed)
            {
                SWSSPManProfilePathExpand();
            }
            else
            {
                SWSSPManProfilePathCollapse();
            }
        }

        /// <summary>
        /// Opens the second split panel and moves the toggle button down by 88 pixels from its
        /// stored base location so it stays below the revealed panel. Example: a base Y of 40
        /// places the button at Y 128.
        /// </summary>
        private void SWSSPManProfilePathExpand()
        {
            // The offset is always added to swSSPManProfilePathExpandBtnLoc and never to the
            // button's current location, so repeated expands cannot push it further down.
            var expandLoc = new Point(swSSPManProfilePathExpandBtnLoc.X, swSSPManProfilePathExpandBtnLoc.Y + 88);
            swSSPManProfilePathExpandBtn.Location = expandLoc;
            // The image swaps to Collapse so the button shows the action its next click will
            // perform.
            swSSPManProfilePathExpandBtn.Image = Resources.Collapse;
            swSSPManProfilePathSplitContainer.Panel2Collapsed = false;
        }

        /// <summary>
        /// Restores the button to its stored base location and Expand image, then hides the panel,
        /// exactly undoing SWSSPManProfilePathExpand.
        /// </summary>
        private void SWSSPManProfilePathCollapse()
        {
            var expandLoc = new Point(swSSPManProfilePathExpandBtnLoc.X, swSSPManProfilePathExpandBtnLoc.Y);
            swSSPManProfilePathExpandBtn.Location = expandLoc;
            swSSPManProfilePathExpandBtn.Image = Resources.Expand;
            swSSPManProfilePathSplitContainer.Panel2Collapsed = true;
        }

        /// <summary>
        /// Button für den alternativen User-Profiles-Pfad gedrückt
        /// </summary>
        private void SWSSPManProfilePathBtn_Click(object sender, EventArgs e)
        {
            // The description text comes from LangStuff, so it follows the currently selected UI
            // language.
            var swSSPManProfilePathBrowserDialog = new FolderBrowserDialog
            {
                Description = LangStuff.GetText(31)
            };

            // The dialog is preselected on the existing folder only when the text box holds a path
            // that exists. Otherwise it simply opens at the Desktop root.
            if (Directory.Exists(swSSPManProfilePathTxtBox.Text))
            {
                swSSPManProfilePathBrowserDialog.RootFolder = Environment.SpecialFolder.Desktop;
                swSSPManProfilePathBrowserDialog.SelectedPath = swSSPManProfilePathTxtBox.Text;
                // The two Tab keystrokes are queued just before the modal dialog opens, and only
                // in the branch that preselects a path.
                SendKeys.Send("{TAB}{TAB}");
            }
            else
            {
                // Both branches use the Desktop root, so the two branches differ only in the
                // preselected path and the keystrokes.
                swSSPManProfilePathBrowserDialog.RootFolder = Environment.SpecialFolder.Desktop;
            }

            // ShowDialog blocks until the user closes the browser, and the text box keeps its old
            // value unless this returns OK.
            DialogResult result = swSSPManProfilePathBrowserDialog.ShowDialog();
            // A blank SelectedPath is ignored even on OK, so the text box is never cleared through
            // this dialog.
            if (result == DialogResult.OK && !string.IsNullOrWhiteSpace(swSSPManProfilePathBrowserDialog.SelectedPath))
            {
                // Only the text box is updated here. SWX.ManualProfilePath is not changed by this
                // handler.
                swSSPManProfilePathTxtBox.Text = swSSPManProfilePathBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Llizenzservice Backbutton 
        /// </summary>
        private void SWLicServConnBackBtn_Click(object sender, EventArgs e)
        {
            // prevTab holds the Name of the page that opened the license-server page. Coming from
            // the management tab leads back there, and any other origin falls back to the
            // change-path tab.
            if (prevTab.Equals(swSSPVerwaltTab.Name)) installTabCtrl.SelectedTab = swSSPVerwaltTab;
            else installTabCtrl.SelectedTab = swSSPChangePathTab;
        }

        /// <summary>
        /// Wenn man auf den Zeigen-Button zum anzeigen des Logs drückt
        /// </summary>
        private void SWSSPShowInstallLogBtn_Click(object sender, EventArgs e)
        {
            // Opening the log is left to the logger, so this button has no state of its own.
            VeltaRio.Log.ShowInstallLog();
        }

        /// <summary>
        /// sobald der SW-SSP-Uninstalltab aufgerufen wird
        /// </summary>
        private void UninstallSWSSPTab_Enter(object sender, EventArgs e)
        {
            // The SW version label is hidden on entry and shown again only by
            // UninstallSWSSPDoItTab_Enter when a specific SW version is known.
            uninstallSWVersionLbl.Hide();

            // The first column header depends on the mode, so switching DStV mode changes the
            // header text on the next entry.
            uninstallSWSSPVersTable.Columns[0].HeaderText = Dstv.DstvMode ? LangStuff.GetText(310) : LangStuff.GetText(22);
            // Headers are reassigned on every entry so they follow a language change made on this
            // tab.
            uninstallSWSSPVersTable.Columns[1].HeaderText = LangStuff.GetText(32);
            // Rows are cleared first because this handler runs on every entry and would otherwise
            // duplicate the list.
            uninstallSWSSPVersTable.Rows.Clear();

            // A value of -1 means no SW version is chosen yet. Only then, and only if SWX reports
            // an installation, does the handler try to pick one.
            if (SWX.SWVersionToInstallFor == -1 && SWX.Exists())
            {
                // With several installed SW versions, only those with at least one installed
                // package count. Example: SW versions 2021 and 2022 where only 2022 has packages
                // lead to 2022 being chosen automatically.
                if (SWX.InstalledSWVersions.Count > 1)
                {
                    // Item1 of each InstalledSWVersions tuple is the SW version number used by the
                    // lookups below.
                    IEnumerable<int> swVersions = SWX.InstalledSWVersions.Select(x => x.Item1);

                    // Collects the SW versions that have at least one package installed for the
                    // current mode.
                    var sspForSW = new List<int>();

                    // Each SW version is queried with the mode's own lookup, so DStV and SSP
                    // packages are counted separately.
                    foreach (int swVersion in swVersions)
                    {
                        // The mode is checked inside the loop, so one pass can use only one of the
                        // two lookups.
                        if (Dstv.DstvMode)
                        {
                            // check if any versions installed
                            if (Dstv.GetInstalledVersions(swVersion).Count > 0) sspForSW.Add(swVersion);
                        }
                        else
                        {
                            // check if any versions installed
                            if (SWX.GetInstalledVersions(swVersion, false).Count > 0) sspForSW.Add(swVersion);
                        }
                    }

                    // Exactly one match is selected silently. Several matches fill the combo box
                    // instead, and none makes the handler return with an empty table.
                    if (sspForSW.Count == 1)
                    {
                        // Setting SWVersionToInstallFor here lets the block below fill the table
                        // in the same call.
                        SWX.SWVersionToInstallFor = sspForSW.First();
                    }
                    else if (sspForSW.Count > 1)
                    {
                        // if swSSPOverw. versions available for multiple SW versions then let's select
                        swVersionsComboBox.Items.Clear();
                        // The combo box is filled with the candidates. SWVersionToInstallFor stays
                        // -1, so the table below stays empty and the Next handlers route to the SW
                        // version selection page.
                        foreach (int swv in sspForSW)
                        {
                            // Items are added as int values and not as text.
                            swVersionsComboBox.Items.Add(swv);
                        }

                        // Recording the current tab lets the back handlers recognize that the
                        // selection page was reached from here.
                        prevTab = installTabCtrl.SelectedTab.Name;
                    }
                    else return;
                }
                else if (SWX.InstalledSWVersions.Count == 1)
                {
                    // With a single installed SW version there is nothing to choose, even if it
                    // has no packages, so its number is used directly.
                    SWX.SWVersionToInstallFor = SWX.InstalledSWVersions.Select(x => x.Item1).First();
                }
                else return;
            }

            // Fills the table only when a SW version is known, whether it was set before entry or
            // chosen above.
            if (SWX.SWVersionToInstallFor != -1)
            {
                // versions receives one entry per installed package for the chosen SW version,
                // taken from the mode's own source.
                List<string> versions;
                // The DStV and SSP lookups return the same list shape, so the loop below handles
                // both modes.
                if (Dstv.DstvMode)
                    // get installed versions
                    versions = Dstv.GetInstalledVersions(SWX.SWVersionToInstallFor);
                else
                    // get installed versions
                    versions = SWX.GetInstalledVersions(SWX.SWVersionToInstallFor, false);

                // for each version of this sw version
                foreach (string version in versions)
                {
                    // The install path is looked up per version with the same mode switch, so the
                    // row's path matches the mode's version list.
                    string insPath = Dstv.DstvMode
                        ? Dstv.GetInstallPathForVersion(version)
                        : SWX.GetInstallPathForVersion(version);

                    // A trailing backslash is dropped for display. Example: C:\Pkg\ becomes
                    // C:\Pkg. Only one character is removed.
                    if (insPath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                    {
                        // Substring(0, Length - 1) removes just the final character.
                        insPath = insPath.Substring(0, insPath.Length - 1);
                    }
                    // Only the displayed version is shortened. The path in column 1 is what later
                    // handlers use to recover the full version.
                    string ver = version;
                    // Any text from the first underscore on is cut off. Example: 2023_a shows as
                    // 2023, and a version without an underscore is shown unchanged.
                    if (ver.Contains("_"))
                    {
                        // IndexOf returns the first underscore, so for a_b_c the result is a.
                        int us = ver.IndexOf("_", StringComparison.OrdinalIgnoreCase);
                        // The underscore itself is excluded from the shortened text.
                        ver = ver.Substring(0, us);
                    }
                    
                    // Column 0 holds the shortened version and column 1 the path. The Next handler
                    // reads both columns by these indexes.
                    uninstallSWSSPVersTable.Rows.Add(ver, insPath);
                }
            }
        }

        /// <summary>
        /// Dispatches to the DStV or SSP variant. The two differ only in their label prefix and the
        /// LangStuff text ids they use.
        /// </summary>
        private void UninstallSWSSPNextBtn_Click(object sender, EventArgs e)
        {
            // The mode is read at click time, so a mode change after the tab was entered still
            // takes effect here.
            if (Dstv.DstvMode)
                UninstallSWDstvNextBtn();
            else
                UninstallSWSSPNextBtn();
        }

        /// <summary>
        /// Next-Button im UninstallSWSSPTab gedrückt
        /// </summary>
        private void UninstallSWSSPNextBtn()
        {
            // Uninstall only SSP for SW Versions (see task bar)
            if (!string.IsNullOrEmpty(SWX.VersionToUninstall) && SWX.SWVersionToInstallFor != -1)
            {
                // say in install tab which version will be uninstalled, read from commandline arg.
                if (cmdLineArg.ToLower(CultureInfo.InvariantCulture).Contains(SWX.VersionToUninstall))
                {
                    // The shortened version fills the {0} placeholder of the caption, while the
                    // label below shows the full SWX.VersionToUninstall.
                    string ver = SWX.VersionToUninstall;
                    // Same underscore rule as the table rows, so the caption and the table show
                    // the same short form.
                    if (ver.Contains("_"))
                    {
                        // The first underscore marks the cut point.
                        int us = ver.IndexOf("_", StringComparison.OrdinalIgnoreCase);
                        // Characters from the underscore onward are dropped.
                        ver = ver.Substring(0, us);
                    }

                    // The label shows the version exactly as stored, without shortening.
                    uninstallSWSSPVersLbl.Text = "SSP Version: " + SWX.VersionToUninstall;
                    // The label stays visible until one of the back handlers hides it again.
                    uninstallSWSSPVersLbl.Show();
                    // Texts 240 and 171 are joined with a newline before formatting, so a {0}
                    // placeholder in either text receives ver.
                    uninstallSWSSPActionCaptionLbl.Text = string.Format(CultureInfo.InvariantCulture,
                        LangStuff.GetText(240) + "\n" + LangStuff.GetText(171), ver);
                    // This skips the version table completely and goes straight to the
                    // confirmation page. If the command-line check above fails, the click leaves
                    // the tab unchanged.
                    installTabCtrl.SelectedTab = uninstallSWSSPDoItTab;
                }
            }
            else
            {
                // More than one combo entry together with no chosen SW version means the tab-enter
                // handler found packages for several SW versions, so the user has to pick one
                // first.
                if (swVersionsComboBox.Items.Count > 1 &&
                    SWX.SWVersionToInstallFor == -1) // if swSSPOverw. versions available for multiple SW versions
                {
                    // The caption uses the SSP-specific text id 99 for the selection page.
                    swSSPSWVersionsCapLbl.Text = LangStuff.GetText(99);
                    // prevTab lets UninstallSWSSPVersBackBtn_Click return to the selection page
                    // instead of this one.
                    prevTab = installTabCtrl.SelectedTab.Name;
                    // The selection page decides the SW version before the version table is used.
                    installTabCtrl.SelectedTab = swSSPSWVersionsTab;
                }
                else installTabCtrl.SelectedTab = uninstallSWSSPVersTab;
            }
        }

        /// <summary>
        /// DStV counterpart of UninstallSWSSPNextBtn. It uses the same SWX.VersionToUninstall and
        /// SWVersionToInstallFor state, with the DStV prefix and text ids 312 and 313.
        /// </summary>
        private void UninstallSWDstvNextBtn()
        {
            // Uninstall only SSP for SW Versions (see task bar)
            if (!string.IsNullOrEmpty(SWX.VersionToUninstall) && SWX.SWVersionToInstallFor != -1)
            {
                // say in install tab which version will be uninstalled, read from commandline arg.
                if (cmdLineArg.ToLower(CultureInfo.InvariantCulture).Contains(SWX.VersionToUninstall))
                {
                    // The shortened version fills the caption's placeholder, and the label keeps
                    // the full value.
                    string ver = SWX.VersionToUninstall;
                    // The text is cut at the first underscore, just as in the SSP variant.
                    if (ver.Contains("_"))
                    {
                        // Finds the first underscore that marks the cut point.
                        int us = ver.IndexOf("_", StringComparison.OrdinalIgnoreCase);
                        // Keeps only the text before that underscore.
                        ver = ver.Substring(0, us);
                    }

                    // Only the prefix differs from the SSP label.
                    uninstallSWSSPVersLbl.Text = "DStV Version: " + SWX.VersionToUninstall;
                    // The label stays visible until a back handler hides it.
                    uninstallSWSSPVersLbl.Show();
                    // Text 312 replaces 240, and the rest matches the SSP variant.
                    uninstallSWSSPActionCaptionLbl.Text = string.Format(CultureInfo.InvariantCulture,
                        LangStuff.GetText(312) + "\n" + LangStuff.GetText(171), ver);
                    // Goes straight to the confirmation page. If the command-line check fails, the
                    // tab does not change.
                    installTabCtrl.SelectedTab = uninstallSWSSPDoItTab;
                }
            }
            else
            {
                // Same selection rule as the SSP variant: several candidate SW versions and none
                // chosen yet.
                if (swVersionsComboBox.Items.Count > 1 &&
                    SWX.SWVersionToInstallFor == -1) // if swSSPOverw. versions available for multiple SW versions
                {
                    // DStV caption text id 313 for the selection page.
                    swSSPSWVersionsCapLbl.Text = LangStuff.GetText(313);
                    // Stores the origin so the back handler can return here.
                    prevTab = installTabCtrl.SelectedTab.Name;
                    // Opens the SW version selection page.
                    installTabCtrl.SelectedTab = swSSPSWVersionsTab;
                }
                else installTabCtrl.SelectedTab = uninstallSWSSPVersTab;
            }
        }

        /// <summary>
        /// Back-Button im UninstallSWSSPVersTab gedrückt
        /// </summary>
        private void UninstallSWSSPVersBackBtn_Click(object sender, EventArgs e)
        {
            // The SW version label is hidden because the next page shown may not have a chosen SW
            // version.
            uninstallSWVersionLbl.Hide();
            // When the table was reached through the selection page, Back returns there and clears
            // the choice so a different SW version can be picked.
            if (prevTab == swSSPSWVersionsTab.Name)
            {
                // Resetting to -1 makes the next tab entry and the Next handlers treat the SW
                // version as unchosen again.
                SWX.SWVersionToInstallFor = -1; // don't show Solidworks version name
                // Overwriting prevTab stops a second Back from looping back to the selection page.
                prevTab = uninstallSWSSPVersTab.Name; // don't come back here
                // Returns to the SW version selection page.
                installTabCtrl.SelectedTab = swSSPSWVersionsTab;
            }
            else installTabCtrl.SelectedTab = uninstallSWSSPTab;
        }

        /// <summary>
        /// Back-Button im uninstallSWSSPDostIt-Tab
        /// </summary>
        private void UninstallSWSSPBackBtn_Click(object sender, EventArgs e)
        {
            // When the version came from the command line, the table was skipped, so Back returns
            // to the start tab. Otherwise it returns to the version table.
            if (!string.IsNullOrEmpty(SWX.VersionToUninstall) &&
                cmdLineArg.ToLower(CultureInfo.InvariantCulture).Contains(SWX.VersionToUninstall))
            {
                // Returns to the start tab that the command-line path jumped from.
                installTabCtrl.SelectedTab = uninstallSWSSPTab;
                // Both branches hide the version label because only the confirmation page shows
                // it.
                uninstallSWSSPVersLbl.Hide();
            }
            else
            {
                // Returns to the version table the user came from.
                installTabCtrl.SelectedTab = uninstallSWSSPVersTab;
                // Hidden for the same reason as in the other branch.
                uninstallSWSSPVersLbl.Hide();
            }
        }

        /// <summary>
        /// Next-Button im UninstallSWSSPVersions-Tab gedrückt
        /// </summary>
        private void UninstallSWSSPVersNextBtn_Click(object sender, EventArgs e)
        {
            // The catch logs failures such as no selected row, where SelectedRows[0] throws, and
            // leaves the tab unchanged.
            try
            {
                // With several rows selected, every selection is collected into
                // VersionsToUninstall and the caption has no version placeholder. A single row
                // sets VersionToUninstall instead.
                if (uninstallSWSSPVersTable.SelectedRows.Count > 1)
                {
                    // Collects the full versions of all selected rows.
                    var selectedVersions = new List<string>();

                    // Iterates the selection in SelectedRows order, which is not necessarily the
                    // table order.
                    for (int i = 0; i < uninstallSWSSPVersTable.SelectedRows.Count; i++)
                    {
                        // The full version is rebuilt from the path in column 1, because column 0
                        // holds only the shortened display form.
                        string selectedPath = uninstallSWSSPVersTable[1, uninstallSWSSPVersTable.SelectedRows[i].Index]
                            .Value.ToString();
                        // Each path is resolved with the mode's own lookup.
                        selectedVersions.Add(Dstv.DstvMode
                            ? Dstv.GetVersionFromInstallPath(selectedPath)
                            : SWX.GetVersionFromInstallPath(selectedPath));
                    }

                    // Stores the list for the uninstall step. VersionToUninstall is left unchanged
                    // in this branch.
                    SWX.VersionsToUninstall = selectedVersions;

                    // Only text 171 is shown because no single version fits a placeholder.
                    uninstallSWSSPActionCaptionLbl.Text = LangStuff.GetText(171);

                    // Opens the confirmation page for the batch.
                    installTabCtrl.SelectedTab = uninstallSWSSPDoItTab;
                }
                else
                {
                    // Column 0 gives the short display version for the label.
                    string version = uninstallSWSSPVersTable[0, uninstallSWSSPVersTable.SelectedRows[0].Index]
                        .Value.ToString();
                    // Column 1 gives the path used to recover the full version.
                    string selectedPath = uninstallSWSSPVersTable[1, uninstallSWSSPVersTable.SelectedRows[0].Index]
                        .Value.ToString();

                    // The mode decides which lookup resolves the path and which texts are shown.
                    if (Dstv.DstvMode)
                    {
                        // The full DStV version from the path becomes the value used by the
                        // uninstall.
                        SWX.VersionToUninstall = Dstv.GetVersionFromInstallPath(selectedPath);
                        // The label shows the short form from column 0, while the caption below
                        // shows the full resolved version.
                        uninstallSWSSPVersLbl.Text = "DStV Version: " + version;
                        // Texts 312 and 171 are joined, and {0} receives the full version.
                        uninstallSWSSPActionCaptionLbl.Text = string.Format(CultureInfo.InvariantCulture,
                            LangStuff.GetText(312) + "\n" + LangStuff.GetText(171), SWX.VersionToUninstall);
                    }
                    else
                    {
                        // The full SSP version from the path becomes the value used by the
                        // uninstall.
                        SWX.VersionToUninstall = SWX.GetVersionFromInstallPath(selectedPath);
                        // The label shows the short form for SSP.
                        uninstallSWSSPVersLbl.Text = "SSP Version: " + version;
                        // Texts 240 and 171 are joined, and {0} receives the full version.
                        uninstallSWSSPActionCaptionLbl.Text = string.Format(CultureInfo.InvariantCulture,
                            LangStuff.GetText(240) + "\n" + LangStuff.GetText(171),
                            SWX.VersionToUninstall);
                    }

                    // The label is shown only for a single selection, so the batch branch leaves
                    // it hidden.
                    uninstallSWSSPVersLbl.Show();
                    // Opens the confirmation page.
                    installTabCtrl.SelectedTab = uninstallSWSSPDoItTab;
                }
            }
            catch (Exception ex)
            {
                // Logged only, so the user stays on the table and can select a row and click
                // again.
                VeltaRio.Log.SWError(ex);
            }
        }

        /// <summary>
        /// Wenn der TabAction angezeigt wird
        /// </summary>
        private void UninstallSWSSPDoItTab_Enter(object sender, EventArgs e)
        {
            // The SW version label is shown only when one is chosen. The uninstall tab handler
            // hides it again on re-entry.
            if (SWX.SWVersionToInstallFor != -1)
            {
                // The label combines a fixed prefix with the chosen SW version number.
                uninstallSWVersionLbl.Text = "SOLIDWORKS: " + SWX.SWVersionToInstallFor;
                // Makes the SW version label visible on the confirmation page.
                uninstallSWVersionLbl.Show();
            }

            // Clears any result text left from an earlier visit.
            uninstallSWSSPActionDoneLbl.Text = "";
        }

        /// <summary>
        /// DisableSSP-Button im UninstallSSPDoIt-Tab gedrückt
        /// </summary>
        private void UninstallSWSSPDoItBtn_Click(object sender, EventArgs e)
        {
            // Back is disabled once the action starts. Only the progress setter later re-enables
            // the DoIt button itself.
            uninstallSWSSPBackBtn.Enabled = false;
            // Caption and result texts are cleared so the progress updates start on empty labels.
            uninstallSWSSPActionCaptionLbl.Text = "";
            // The result label is cleared as well before the progress updates begin.
            uninstallSWSSPActionDoneLbl.Text = "";
            // The labels are moved to fixed heights 120 and 190 so they sit around the progress
            // bar that appears below.
            uninstallSWSSPActionCaptionLbl.Location = new Point(uninstallSWSSPActionCaptionLbl.Location.X, 120);
            // The result label is placed at height 190.
            uninstallSWSSPActionDoneLbl.Location = new Point(uninstallSWSSPActionDoneLbl.Location.X, 190);

            // The bar is shown before the work starts so the progress updates are visible.
            uninstallSWSSPProgressBar.Show();

            // The bar value acts as state. Below 100 the click starts the uninstall, and at 100,
            // after SetSWSSPUninstallProgress has relabeled the button, the same button closes the
            // program.
            if (uninstallSWSSPProgressBar.Value < 100)
            {
                // The button is disabled during the run and re-enabled by
                // SetSWSSPUninstallProgress at 100.
                uninstallSWSSPDoItBtn.Enabled = false;
                // Starts the uninstall for the active mode.
                if (Dstv.DstvMode)
                    Dstv.UninstallDstvForSW();
                else
                    SWX.UninstallSSPForSW();
            }
            else
            {
                // directClose is set before SoftClose, so the close path can read it.
                directClose = true;
                // Starts the program's close sequence.
                VeltaRio.SoftClose();
                // The button is re-enabled after SoftClose returns.
                uninstallSWSSPDoItBtn.Enabled = true;
            }
        }

        /// <summary>
        /// bei Änderung der Deinstallations-ComboBox
        /// </summary>
        private void UninstallSWSSPComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs only while the uninstall start tab is shown, so filling the combo box elsewhere
            // does not change the language.
            if (ReferenceEquals(installTabCtrl.SelectedTab, uninstallSWSSPTab))
            {
                // The selected index maps directly into langlist, so both lists must keep the same
                // order.
                string temp = langlist[uninstallSWSSPComboBox.SelectedIndex];
                // Takes the two characters after the first equals sign. Example: x=de gives de.
                // Without an equals sign, IndexOf returns -1 and the first two characters are
                // used.
                string lang = temp.Substring(temp.IndexOf("=", StringComparison.OrdinalIgnoreCase) + 1, 2);

                // Setting the language affects every later LangStuff.GetText call.
                LangStuff.Language = lang;

                // The form texts are refreshed once the language has changed.
                RefreshLanguage();

                // The argument is the inverse of the DStV mode flag.
                RefreshLanguageForDstv(!Dstv.DstvMode);

                // Reloads the version lists for the current SW version, which may still be -1.
                RefreshInstalledAndAvailableVersionsForSW(SWX.SWVersionToInstallFor);
            }
        }

        #region sw SSP Install

        #region sw SSP - customization

        /// <summary>
        /// Any edit resets both boxes to white, which clears the earlier test result. The Next
        /// handler reads these colors as state, so a changed host must be tested again.
        /// </summary>
        private void SWNetPCComboBox_TextChanged(object sender, EventArgs e)
        {
            // White means untested.
            swNetPCComboBox.BackColor = Color.White;
            // The port box is reset along with the host box.
            swPortLicServTxtBox.BackColor = Color.White;

            // Test and Next are enabled only when both fields have text. The null-conditional
            // guards a null Text, and a null Text counts as filled here.
            if (swNetPCComboBox.Text?.Length == 0 || swPortLicServTxtBox.Text?.Length == 0)
            {
                // The test button is unavailable while a field is empty.
                swLicServConnTestBtn.Enabled = false;
                // Next is unavailable while a field is empty.
                swLicServConnNextBtn.Enabled = false;
            }
            else
            {
                // Both fields have text, so testing is allowed.
                swLicServConnTestBtn.Enabled = true;
                // Next is allowed as well.
                swLicServConnNextBtn.Enabled = true;
            }
        }

        /// <summary>
        /// Keeps the port box limited to empty or a decimal number from 0 to 65535, restoring the
        /// last accepted text after an invalid edit.
        /// </summary>
        private void SWPortLicServTxtBox_TextChanged(object sender, EventArgs e)
        {
            // The pattern splits 0..65535 by digit count and leading digits. Example: 65535 passes
            // through 6553[0-5], while 65536 and any non-digit fail.
            var portRegex = new Regex(@"^$|^([0-9]{1,4}|[1-5][0-9]{4}|6[0-4][0-9]{3}|65[0-4][0-9]{2}|655[0-2][0-9]|6553[0-5])$", RegexOptions.CultureInvariant);

            // The text is read once so the check and the store use the same value.
            string sText = swPortLicServTxtBox.Text;

            // On a match the new text becomes the last good value.
            if (portRegex.IsMatch(sText))
            {
                // A valid edit clears any earlier test color.
                swNetPCComboBox.BackColor = Color.White;
                // The port box is reset to white too.
                swPortLicServTxtBox.BackColor = Color.White;
                // Reassigning the unchanged text raises TextChanged again. That nested call
                // matches too and stores the same value.
                swPortLicServTxtBox.Text = sText;
                // tempSWPortLicServTxtBoxText holds the last accepted text, used for restoring
                // after an invalid edit.
                tempSWPortLicServTxtBoxText = swPortLicServTxtBox.Text;
            }
            else
            {
                // revert to old good value
                swPortLicServTxtBox.Text = tempSWPortLicServTxtBoxText;
                // Restoring the text moves the caret, so it is placed back at the end. Example:
                // typing a fifth digit into 7000 to make 70000 fails, and 7000 returns with the
                // caret after the last zero.
                swPortLicServTxtBox.Select(swPortLicServTxtBox.Text.Length, 0);
            }

            // Same enable rule as the host handler, evaluated after a possible restore.
            if (swNetPCComboBox.Text?.Length == 0 || swPortLicServTxtBox.Text?.Length == 0)
            {
                // The test button is disabled while a field is empty.
                swLicServConnTestBtn.Enabled = false;
                // Next is disabled while a field is empty.
                swLicServConnNextBtn.Enabled = false;
            }
            else
            {
                // Both fields have text, so testing is allowed.
                swLicServConnTestBtn.Enabled = true;
                // Next is allowed as well.
                swLicServConnNextBtn.Enabled = true;
            }
        }

        /// <summary>
        /// Enter in the host box starts the connection test.
        /// </summary>
        private void SWNetPCComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the plain Return key counts, because KeyData includes modifiers, so
            // Shift+Return is ignored.
            if (e.KeyData == Keys.Return)
            {
                // if server name or port is filled
                if (swNetPCComboBox.Text != string.Empty || swPortLicServTxtBox.Text != string.Empty)
                {
                    // Either field being filled is enough to call the test, which itself still
                    // requires both fields.
                    SWLicServConnTestBtn_Click(sender, e);
                }
            }
        }

        /// <summary>
        /// Enter in the port box behaves the same as in the host box.
        /// </summary>
        private void SWPortLicServTxtBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the plain Return key counts.
            if (e.KeyData == Keys.Return)
            {
                // if server name or port is filled
                if (swNetPCComboBox.Text != string.Empty || swPortLicServTxtBox.Text != string.Empty)
                {
                    // Same call as from the host box.
                    SWLicServConnTestBtn_Click(sender, e);
                }
            }
        }

        #endregion sw SSP - customization

        /// <summary>
        /// test lic server conn button for sw SSP
        /// </summary>
        private void SWLicServConnTestBtn_Click(object sender, EventArgs e)
        {
            // The button and the Enter keys share one test routine.
            SWTestLicServerConnection();
        }

        /// <summary>
        /// to test lic server conn
        /// </summary>
        private void SWTestLicServerConnection()
        {
            // Accepts dot-separated labels of letters, digits and hyphens, with no label starting
            // or ending in a hyphen. Example: srv-01.local passes, while -srv or srv_01 fail. An
            // IPv4 address passes as well, since it is digit labels.
            var hostRegex = new Regex(@"^(([a-zA-Z0-9]|[a-zA-Z0-9][a-zA-Z0-9\-]*[a-zA-Z0-9])\.)*([A-Za-z0-9]|[A-Za-z0-9][A-Za-z0-9\-]*[A-Za-z0-9])$", RegexOptions.CultureInvariant);

            // Without both values nothing happens and the colors stay as they are.
            if (!string.IsNullOrEmpty(swNetPCComboBox.Text) && !string.IsNullOrEmpty(swPortLicServTxtBox.Text))
            {
                // The host text is read once for the check and the connection.
                string sHost = swNetPCComboBox.Text;
                // The port text can only hold 0..65535 digits, so the conversion succeeds here.
                var portNum = Convert.ToInt32(swPortLicServTxtBox.Text, CultureInfo.InvariantCulture);

                // A host that fails the pattern gets a message and is not contacted.
                if (hostRegex.IsMatch(sHost))
                {
                    // The wait cursor covers the blocking connection check.
                    Cursor.Current = Cursors.WaitCursor;
                    // Yellow marks a test in progress.
                    swNetPCComboBox.BackColor = Color.Yellow;
                    // The port box turns yellow together with the host box.
                    swPortLicServTxtBox.BackColor = Color.Yellow;

                    // Runs synchronously on the UI thread, so the form waits until it returns.
                    bool bServConnectionOK = LicenseServerComm.CheckLicenseServerConn(sHost, portNum);
                    // The result is shown as the color of both boxes.
                    if (bServConnectionOK)
                    {
                        // PaleGreen means the server was reached, and the Next handler checks for
                        // this color.
                        swNetPCComboBox.BackColor = Color.PaleGreen;
                        // The port box turns green as well.
                        swPortLicServTxtBox.BackColor = Color.PaleGreen;

                        // The flag is set when Next was clicked before a successful test. A later
                        // success then stores the values and advances without a second click.
                        if (sspLicServInstallNextClicked)
                        {
                            // The values are stored in SWX and written to the SWX registry in this
                            // path.
                            SWX.LicServHost = swNetPCComboBox.Text;
                            // The port is stored as text.
                            SWX.LicServPort = swPortLicServTxtBox.Text;

                            // From the management tab the server is saved right away and the user
                            // returns there. Otherwise the wizard moves on.
                            if (prevTab.Equals(swSSPVerwaltTab.Name))
                            {
                                // Writes the stored server to the registry.
                                SWXRegistry.WriteLicServerToRegistry();
                                // Returns to the management tab.
                                installTabCtrl.SelectedTab = swSSPVerwaltTab;
                            }
                            else
                            {
                                // Advances the wizard with a null event argument.
                                NextBtnClick(this, null);
                            }
                        }
                    }
                    else
                    {
                        // LightCoral means the test failed. The Next handler then asks whether to
                        // continue anyway.
                        swNetPCComboBox.BackColor = Color.LightCoral;
                        // The port box turns coral as well.
                        swPortLicServTxtBox.BackColor = Color.LightCoral;
                    }

                    // The cursor is restored after either result.
                    Cursor.Current = Cursors.Default;
                }
                else
                {
                    // Text 211 receives the rejected host in its placeholder.
                    MessageBox.Show(String.Format(CultureInfo.InvariantCulture, LangStuff.GetText(211), sHost),
                    LangStuff.GetText(44), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Reads the loaded page's text through the clipboard and colors the boxes green or coral
        /// depending on whether both marker strings are present.
        /// </summary>
        [Obsolete]
        private void SWCheckWebpage(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // The wait cursor covers the clipboard round trip.
            Cursor.Current = Cursors.WaitCursor;

            // Any failure marks both boxes as failed and restores the cursor.
            try
            {
                // Saves the user's clipboard text so it can be put back after the copy below
                // overwrites it.
                var byteArray = Clipboard.GetText();

                // The sender is the browser that finished loading.
                var tempWB = (WebBrowser)sender;
                // Select All and Copy place the page's visible text on the clipboard, which is the
                // only way the text is read here.
                tempWB.Document.ExecCommand("SelectAll", false, null);
                // Copies the selection to the clipboard.
                tempWB.Document.ExecCommand("Copy", false, null);

                // Lowercasing makes the marker check case-insensitive.
                string content = Clipboard.GetText().ToLower(CultureInfo.InvariantCulture);
                // Both markers must be present for the green result.
                if (content.Contains("zenledex") && content.Contains("hwid = "))
                {
                    // Green marks success, as in the direct test.
                    swNetPCComboBox.BackColor = Color.PaleGreen;
                    // The port box turns green as well.
                    swPortLicServTxtBox.BackColor = Color.PaleGreen;

                    // Advances only when Next was clicked earlier, following the same rule as the
                    // direct test.
                    if (sspLicServInstallNextClicked)
                    {
                        // Stores the host and port in SWX.
                        SWX.LicServHost = swNetPCComboBox.Text;
                        // The port is stored as text.
                        SWX.LicServPort = swPortLicServTxtBox.Text;

                        // From the management tab the server is saved and the user returns there.
                        if (prevTab.Equals(swSSPVerwaltTab.Name))
                        {
                            // Writes the server to the SWX registry.
                            SWXRegistry.WriteLicServerToRegistry();
                            // Returns to the management tab.
                            installTabCtrl.SelectedTab = swSSPVerwaltTab;
                        }
                        else
                        {
                            // Otherwise the wizard moves on.
                            NextBtnClick(sender, e);
                        }
                    }
                }
                else
                {
                    // Missing markers count as a failed test.
                    swNetPCComboBox.BackColor = Color.LightCoral;
                    // The port box turns coral as well.
                    swPortLicServTxtBox.BackColor = Color.LightCoral;
                }

                // Both browsers are disposed. The collect, wait and collect sequence then runs
                // pending finalizers and reclaims what they release.
                wb.Dispose();
                // Disposes the browser that raised the event.
                tempWB.Dispose();
                // First collection pass.
                GC.Collect();
                // Waits for pending finalizers to run.
                GC.WaitForPendingFinalizers();
                // Second pass reclaims objects released by those finalizers.
                GC.Collect();

                // The clipboard is cleared first so the page text does not stay on it. Saved text
                // is restored only when it is non-empty.
                Clipboard.Clear();
                // An empty saved clipboard is left cleared.
                if (!string.IsNullOrEmpty(byteArray))
                    Clipboard.SetText(byteArray);

                // Cursor restored on success.
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                // Failures are logged at debug level and shown as a failed test.
                VeltaRio.Log.SWDebug(ex);
                // The host box turns coral.
                swNetPCComboBox.BackColor = Color.LightCoral;
                // The port box turns coral.
                swPortLicServTxtBox.BackColor = Color.LightCoral;
                // Cursor restored on failure.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// lic server conn next button for sw has been pressed
        /// </summary>
        private void SWLicServConnNextBtn_Click(object sender, EventArgs e)
        {
            // Neither green nor coral means untested. The flag is cleared so the test below does
            // not advance on its own, because this handler advances after it.
            if (swNetPCComboBox.BackColor != Color.PaleGreen && swNetPCComboBox.BackColor != Color.LightCoral)
            {
                // Cleared so the test cannot trigger a second advance.
                sspLicServInstallNextClicked = false;
                // Runs the test and then falls through to the color checks. Example: an untested
                // reachable server turns green and proceeds within this one click.
                SWLicServConnTestBtn_Click(sender, e);
            }

            // Green proceeds with the setter for the active mode.
            if (swNetPCComboBox.BackColor == Color.PaleGreen)
            {
                // Chooses the DStV or SSP setter.
                if(Dstv.DstvMode) DstvSWSetLicServer(sender, e);
                else SSPSWSetLicServer(sender, e);
            }
            else if (swNetPCComboBox.BackColor == Color.LightCoral && swPortLicServTxtBox.BackColor == Color.LightCoral)
            {
                // Both boxes coral means the test failed. The user can continue anyway with Yes.
                var result1 = MessageBox.Show(LangStuff.GetText(207) + "\n" + LangStuff.GetText(208),
                                LangStuff.GetText(75), MessageBoxButtons.YesNo,
                                MessageBoxIcon.Asterisk);

                // Continuing stores the untested values just like a success.
                if (result1 == DialogResult.Yes)
                {
                    // Chooses the setter for the active mode.
                    if (Dstv.DstvMode) DstvSWSetLicServer(sender, e);
                    else SSPSWSetLicServer(sender, e);
                }
            }
            else
            {
                // Any other color, for example white after a rejected host, sets the flag so a
                // later successful test advances by itself.
                sspLicServInstallNextClicked = true;
            }
        }

        /// <summary>
        /// Stores the entered server in SWX, then either saves it to the registry and returns to
        /// the management tab or advances the wizard, depending on prevTab.
        /// </summary>
        private void SSPSWSetLicServer(object sender, EventArgs e)
        {
            // The host text is stored as typed.
            SWX.LicServHost = swNetPCComboBox.Text;
            // The port text is stored as typed.
            SWX.LicServPort = swPortLicServTxtBox.Text;

            // prevTab decides whether the server is saved immediately or the wizard continues.
            if (prevTab.Equals(swSSPVerwaltTab.Name))
            {
                // Saves the server to the SWX registry.
                SWXRegistry.WriteLicServerToRegistry();
                // Returns to the management tab.
                installTabCtrl.SelectedTab = swSSPVerwaltTab;
            }
            else
            {
                // Advances the wizard.
                NextBtnClick(sender, e);
            }
        }

        /// <summary>
        /// DStV counterpart that stores the values in Dstv and writes them with DstvRegistry.
        /// </summary>
        private void DstvSWSetLicServer(object sender, EventArgs e)
        {
            // The host text is stored in Dstv.
            Dstv.LicServHost = swNetPCComboBox.Text;
            // The port text is stored in Dstv.
            Dstv.LicServPort = swPortLicServTxtBox.Text;

            // The same prevTab rule as the SSP setter.
            if (prevTab.Equals(swSSPVerwaltTab.Name))
            {
                // Saves the server to the DStV registry.
                DstvRegistry.WriteLicServerToRegistry();
                // Returns to the management tab.
                installTabCtrl.SelectedTab = swSSPVerwaltTab;
            }
            else
            {
                // Advances the wizard.
                NextBtnClick(sender, e);
            }
        }

        /// <summary>
        /// Going back clears the pending-next flag so a later test on the license page does not
        /// advance unasked.
        /// </summary>
        private void SWSSPInstBackBtn_Click(object sender, EventArgs e)
        {
            // Clears the flag before the shared back handler runs.
            sspLicServInstallNextClicked = false;
            // Hands navigation to the shared back handler.
            BackBtn_Click(sender, e);
        }

        /// <summary>
        /// SSP instllation running, do this
        /// </summary>
        public void SetSWProgress(int progress, string actionDone)
        {
            // The label is set first, so at 100 the final text below replaces the step text.
            swSSPActionDoneLbl.Text = actionDone;
            // The value must lie within the bar's Minimum..Maximum range, or the ProgressBar
            // setter throws.
            swSSPProgressBar.Value = progress;

            // Reaching exactly 100 turns the install button into a finish button.
            if (swSSPProgressBar.Value == 100)
            {
                // caseSWSSPUninstall selects the done texts. Only the install case offers the log
                // button.
                if (!caseSWSSPUninstall)
                {
                    // Install done text built from ids 59 and 60.
                    swSSPActionDoneLbl.Text = LangStuff.GetText(59) + "\n" + LangStuff.GetText(60);
                    // The button is relabeled with text 17.
                    swSSPInstBtn.Text = LangStuff.GetText(17);
                    // The button is re-enabled as the finish button.
                    swSSPInstBtn.Enabled = true;
                    // The log button appears only after an install.
                    swSSPShowInstallLogBtn.Show();
                }
                else
                {
                    // Uninstall done text built from ids 120 and 60.
                    swSSPActionDoneLbl.Text = LangStuff.GetText(120) + "\n" + LangStuff.GetText(60);
                    // The button is relabeled with text 17.
                    swSSPInstBtn.Text = LangStuff.GetText(17);
                    // The button is re-enabled.
                    swSSPInstBtn.Enabled = true;
                }

                // The button color follows the chrome color. Pure white becomes 240,240,240, and
                // colors with every channel at or below 212 are brightened by 20 percent. Example:
                // 200,100,50 becomes 240,120,60.
                Color? col = CustomButtonColor.GetChromeColor();
                // A null chrome color falls back to a fixed light gray.
                if (col != null)
                {
                    // Takes the value out of the nullable.
                    Color sysColor = (Color)col;
                    // Pure white is swapped for light gray.
                    if (sysColor == Color.FromArgb(255, 255, 255, 255))
                        sysColor = Color.FromArgb(255, 240, 240, 240);
                    else if (sysColor.R <= 212 && sysColor.G <= 212 && sysColor.B <= 212)
                        sysColor = Color.FromArgb(
                            sysColor.A,
                            Convert.ToInt16(sysColor.R * 1.2f > 255 ? 255 : sysColor.R * 1.2f),
                            Convert.ToInt16(sysColor.G * 1.2f > 255 ? 255 : sysColor.G * 1.2f),
                            Convert.ToInt16(sysColor.B * 1.2f > 255 ? 255 : sysColor.B * 1.2f));

                    // Colors with any channel above 212, other than white, are used unchanged.
                    swSSPInstBtn.BackColor = sysColor;
                }
                else
                {
                    // Fallback color when no chrome color is available.
                    var sysColor = Color.FromArgb(255, 240, 240, 240);
                    // Applies the fallback gray to the button.
                    swSSPInstBtn.BackColor = sysColor;
                }
            }

            // Invalidate, Update and Refresh force an immediate repaint of the label.
            swSSPActionDoneLbl.Invalidate();
            // Update paints the invalidated area now.
            swSSPActionDoneLbl.Update();
            // Refresh invalidates and repaints again.
            swSSPActionDoneLbl.Refresh();

            // The progress bar is repainted in the same way.
            swSSPProgressBar.Invalidate();
            // Update paints the bar now.
            swSSPProgressBar.Update();
            // Refresh repaints the bar again.
            swSSPProgressBar.Refresh();

            // DoEvents processes pending window messages so the repaint and input are handled
            // between progress calls.
            Application.DoEvents();
        }

        /// <summary>
        /// SSP instllation running, do this
        /// </summary>
        public void SetSWSSPUninstallProgress(int progress, string actionDone)
        {
            // Uninstall counterpart of SetSWProgress. It has no install or uninstall case and no
            // log button.
            uninstallSWSSPActionDoneLbl.Text = actionDone;
            // The value must stay inside the bar's range, or the setter throws.
            uninstallSWSSPProgressBar.Value = progress;

            // At 100 the DoIt button becomes the close button read by UninstallSWSSPDoItBtn_Click.
            if (uninstallSWSSPProgressBar.Value == 100)
            {
                // Uninstall done text built from ids 120 and 60.
                uninstallSWSSPActionDoneLbl.Text = LangStuff.GetText(120) + "\n" + LangStuff.GetText(60);
                // The button is relabeled with text 17.
                uninstallSWSSPDoItBtn.Text = LangStuff.GetText(17);
                // Re-enabling lets the second click reach the close branch.
                uninstallSWSSPDoItBtn.Enabled = true;

                // Same color rule as SetSWProgress: white becomes 240 gray, and dark colors are
                // brightened by 20 percent.
                Color? col = CustomButtonColor.GetChromeColor();
                // A null chrome color falls back to light gray.
                if (col != null)
                {
                    // Takes the value out of the nullable.
                    Color sysColor = (Color)col;
                    // Pure white is swapped for light gray.
                    if (sysColor == Color.FromArgb(255, 255, 255, 255))
                        sysColor = Color.FromArgb(255, 240, 240, 240);
                    else if ((sysColor.R <= 212) && (sysColor.G <= 212) && (sysColor.B <= 212))
                        sysColor = Color.FromArgb(
                            sysColor.A,
                            Convert.ToInt16(sysColor.R * 1.2f > 255 ? 255 : sysColor.R * 1.2f),
                            Convert.ToInt16(sysColor.G * 1.2f > 255 ? 255 : sysColor.G * 1.2f),
                            Convert.ToInt16(sysColor.B * 1.2f > 255 ? 255 : sysColor.B * 1.2f));

                    // Applies the adjusted color to the DoIt button.
                    uninstallSWSSPDoItBtn.BackColor = sysColor;
                }
                else
                {
                    // Fallback color when no chrome color is available.
                    var sysColor = Color.FromArgb(255, 240, 240, 240);
                    // Applies the fallback gray to the DoIt button.
                    uninstallSWSSPDoItBtn.BackColor = sysColor;
                }
            }
        }

        /// <summary>
        /// Sets caption like "It may take some time..."
        /// </summary>
        /// <param name="caption"></param>
        private void SetSWSSPUninstallCaption(string caption)
        {
            // Replaces the uninstall caption text.
            uninstallSWSSPActionCaptionLbl.Text = caption;
        }

        /// <summary>
        /// Beginn Installation sw SSP Button gedrückt
        /// </summary>
        private void SWSSPInstBtn_Click(object sender, EventArgs e)
        {
            // The bar is shown before the install so progress updates are visible.
            swSSPProgressBar.Show();
            // Clears any earlier result text.
            swSSPActionDoneLbl.Text = "";
            // The label is placed at height 120 using actionDoneLbl's X position.
            swSSPActionDoneLbl.Location = new Point(actionDoneLbl.Location.X, 120);

            // The bar value acts as state. Below 100 the click installs, and at 100 it runs the
            // mode's installed-version check.
            if (swSSPProgressBar.Value < 100)
            {
                // vorher
                Cursor = Cursors.WaitCursor;
                // das ist der wichtige Aufruf! Installiert SSP!
                if(Dstv.DstvMode) Dstv.InstallDstvForSW();
                else SWX.InstallSSPForSW();
                // nachher
                Cursor = Cursors.Default;
                // Both buttons are disabled after the install call returns. The progress setter is
                // what re-enables the install button at 100.
                swSSPInstBtn.Enabled = false;
                // The back button is disabled as well.
                swSSPInstBackBtn.Enabled = false;
            }
            else
            {
                // Runs the installed-version check for the active mode.
                if (Dstv.DstvMode)
                    Dstv.CheckForInstalledSSPVersion();
                else
                    SWX.CheckForInstalledDSTVVersion();
            }
        }

        #endregion sw SSP Install

        #endregion VeltaRioFrm
    }
}
