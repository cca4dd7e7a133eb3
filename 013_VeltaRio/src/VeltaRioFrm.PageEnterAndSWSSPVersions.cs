/*
 * Handles the Enter events of the wizard's tab pages and the button, list, tooltip and combo box
 * events around them. It fills tables and labels from registry and language-text lookups and moves
 * installTabCtrl from page to page. The main path runs through the SW version pages. A cell click
 * picks a version and sets the Next button's state. Next then either starts a download or prepares
 * default install and profile paths, and the path page's Next checks for an existing install
 * before calling NextBtnClick. State is shared through form fields such as prevTab, the
 * *WasVisible flags and swSSPDefaultPath, and through the static holders SWX, Dstv, NX and
 * VeltaRio, with Dstv.DstvMode choosing between two parallel branches at each step.
 */
namespace VeltaRio
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Management;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.ServiceProcess;
    using System.Windows.Forms;
    using static global::VeltaRio.Helper.MyAssembly.BaseClassLib.NativeMethods;
    public partial class VeltaRioFrm : Form
    {

        /// <summary>
        /// Fills the uninstall table with one row per installed SSP version under each installed NX
        /// version. Each row shows the NX version, the SSP version cut at its first underscore, and
        /// its install path. Headers are reset from the language texts on every entry, and rows are
        /// cleared first so entering the page again does not duplicate them.
        /// </summary>
        private void UninstallSSPTab_Enter(object sender, EventArgs e)
        {
            uninstallSSPVersTable.Columns[0].HeaderText = LangStuff.GetText(218);
            uninstallSSPVersTable.Columns[1].HeaderText = LangStuff.GetText(22);
            uninstallSSPVersTable.Columns[2].HeaderText = LangStuff.GetText(32);
            uninstallSSPVersTable.Rows.Clear();
            List<string> inst_nx_vers = NXRegistry.GetInstalledNXVersions();
            // This list is reused for every NX version and cleared at the top of each outer pass,
            // so SSP versions of one NX version never carry over into the next.
            List<string> instSspVers = new List<string>();
            foreach (string nxVers_i in inst_nx_vers)
            {
                instSspVers.Clear();
                foreach (string sspVers_i in NXRegistry.GetInstalledSSPVersions(nxVers_i))
                {
                    instSspVers.Add(sspVers_i);
                }
                foreach (string sspVers_i in instSspVers)
                {
                    // NX.NXVersion is set as a side effect for each row. After the loop it holds
                    // the last NX version that had at least one SSP version, and it is not touched
                    // at all when no SSP version is found.
                    NX.NXVersion = nxVers_i;
                    // The major version is the part before the first dot, e.g. "1899.0" gives
                    // "1899". A version without a dot, e.g. "2206", is its own major.
                    NX.NXVersionMajor = NX.GetMajorVersion(NX.NXVersion);
                    // Drops one trailing backslash for display. For example, "C:\SSP\" is shown as
                    // "C:\SSP", while a path ending in two backslashes keeps one of them.
                    string sspVersPath = NXRegistry.GetSSPInstallPathForVersion(sspVers_i);
                    if (sspVersPath.EndsWith("\\", StringComparison.OrdinalIgnoreCase))
                    {
                        sspVersPath = sspVersPath.Substring(0, sspVersPath.Length - 1);
                    }
                    string vers = sspVers_i;
                    // Keeps only the text before the first underscore: "2.4_1" is shown as "2.4",
                    // and a version without an underscore is shown unchanged.
                    if (vers.Contains("_"))
                    {
                        int indexOfUnderscore = vers.IndexOf("_", StringComparison.OrdinalIgnoreCase);
                        vers = vers.Substring(0, indexOfUnderscore);
                    }
                    uninstallSSPVersTable.Rows.Add(nxVers_i, vers, sspVersPath);
                }
            }
        }

        private void UninstallSSPDoItTab_Enter(object sender, EventArgs e)
        {
            // Clears the result text so a message from an earlier uninstall run is not shown on
            // entry.
            uninstallSSPActionDoneLbl.Text = "";
        }

        private void SSPNXVers_Enter(object sender, EventArgs e)
        {
            // Next is only disabled here, never enabled. With no selected row the user must click
            // a version first; an existing selection leaves the button as it was.
            if(sspVersionTable.SelectedRows.Count == 0) SSPVersNextBtn.Enabled = false;
            sspVersLbl.Hide();
        }

        private void NXInstChoiceTab_Enter(object sender, EventArgs e)
        {
        }

        private void NXVersion_Enter(object sender, EventArgs e)
        {
            // Makes the list box exactly as tall as its items. For example, 5 items at a 13 px
            // font height give 5 * 13 = 65 px, and an empty list gets a height of 0.
            NXVersionsListBox.ItemHeight = NXVersionsListBox.Font.Height;
            NXVersionsListBox.Height = NXVersionsListBox.Items.Count * NXVersionsListBox.ItemHeight;
            nxVersLbl.Hide();
        }

        /// <summary>
        /// Records which of the four version labels were visible in the *WasVisible flags and then
        /// hides them, so the abort page shows none and the earlier state can be restored from the
        /// flags. directClose and abortCancel are reset to the same values each time this page is
        /// entered.
        /// </summary>
        private void AbortTab_Enter(object sender, EventArgs e)
        {
            if (nxVersLbl.Visible == true)
            {
                NXVersLblWasVisible = true;
                nxVersLbl.Hide();
            }
            else NXVersLblWasVisible = false;
            if (sspVersLbl.Visible == true)
            {
                SSPVersLblWasVisible = true;
                sspVersLbl.Hide();
            }
            else SSPVersLblWasVisible = false;
            if (swVersionLbl.Visible == true)
            {
                SWXVersLblWasVisible = true;
                swVersionLbl.Hide();
            }
            else SWXVersLblWasVisible = false;
            if (swSSPVersLbl.Visible == true)
            {
                SWSSPVersLblWasVisible = true;
                swSSPVersLbl.Hide();
            }
            else SWSSPVersLblWasVisible = false;
            directClose = true;
            abortCancel = false;
        }

        private void SSPChangePathTab_Enter(object sender, EventArgs e)
        {
            nxVersLbl.Show();
            sspVersLbl.Show();
        }

        /// <summary>
        /// Prefills license server name and port from registry values whose value names come from
        /// language variables. An empty or missing value leaves the control's current text. Any
        /// exception is logged, so the page still opens with whatever the controls held.
        /// </summary>
        private void SSPLicServerTab_Enter(object sender, EventArgs e)
        {
            try
            {
                string nxServerRegName = LangStuff.GetVarValue("Server Regname");
                string nxLicPortRegName = LangStuff.GetVarValue("Port Name");

                string existingServerName = VeltaRio.ReadValueFromRegistry(@"SOFTWARE\Zenledex GmbH\AllaRelNX", nxServerRegName, false);
                string existingPortName = VeltaRio.ReadValueFromRegistry(@"SOFTWARE\Zenledex GmbH\AllaRelNX", nxLicPortRegName, false);
                if (!String.IsNullOrEmpty(existingServerName))
                {
                    netPCComboBox.Text = existingServerName;
                }
                if (!String.IsNullOrEmpty(existingPortName))
                {
                    portLicServTxtBox.Text = existingPortName;
                }
            }
            catch (Exception ex)
            {
                VeltaRio.Log.NXDebug(ex);
            }
            // The NX and SSP version labels are shown unless the page was reached from
            // "sspverwalttab", in which case their visibility is left as it was.
            if (!prevTab.Equals("sspverwalttab", StringComparison.OrdinalIgnoreCase))
            {
                nxVersLbl.Show();
                sspVersLbl.Show();
            }
        }

        /// <summary>
        /// Loads the current options and selects the first language when none is set and the list
        /// is not empty. The Team Center section is expanded if either Team Center value is set.
        /// Afterwards every option field is disabled and every checkbox unticked, whatever
        /// GetNXOptions filled in.
        /// </summary>
        private void NXOptionsTab_Enter(object sender, EventArgs e)
        {
            GetNXOptions();
            if (string.IsNullOrEmpty(NXEnv.SSPLang) && sspLangComboBox.Items.Count > 0)
            {
                sspLangComboBox.SelectedIndex = 0;
                sspLangComboBox.Refresh();
            }
            if (!string.IsNullOrEmpty(NXEnv.SSPTeamCenterItemType) || !string.IsNullOrEmpty(NXEnv.SSPTeamCenterNode))
                TeamCenterOptionsExpand();
            else
                TeamCenterOptionsCollapse();
            referenceSetTxtBox.Enabled = false;
            metricTemplateTxtBox.Enabled = false;
            inchTemplateTxtBox.Enabled = false;
            asmTemplateTxtBox.Enabled = false;
            sspLangComboBox.Enabled = false;
            teamCentNodeTxtBox.Enabled = false;
            teamCentItemTypeTxtBox.Enabled = false;
            writableReuseLibComboBox.Enabled = false;
            referenceSetCheckBox.Checked = false;
            metricTemplateCheckBox.Checked = false;
            inchTemplateCheckBox.Checked = false;
            asmTemplateCheckBox.Checked = false;
            langCheckBox.Checked = false;
            teamCentNodeCheckBox.Checked = false;
            teamCentItemTypeCheckBox.Checked = false;
            writableReuseLibCheckBox.Checked = false;
            // With no reuse library entries, the reuse row is disabled completely, including its
            // checkbox and label.
            if(writableReuseLibComboBox.Items.Count == 0)
            {
                writableReuseLibComboBox.Enabled = false;
                writableReuseLibCheckBox.Enabled = false;
                writableReuseLibLbl.Enabled = false;
            }
            // Coming from "sspverwalttab", the NX version is taken from the first selected row of
            // that table, then versions are refreshed and options loaded again for that version.
            // With no selected row or a null cell the exception is swallowed, and the reuse row is
            // still cleared and disabled below.
            if (prevTab.Equals("sspverwalttab", StringComparison.OrdinalIgnoreCase))
            {
                string nx_version = string.Empty;
                try
                {
                    nx_version = sspVersionVerwaltTable.SelectedRows[0].Cells[0].Value.ToString();
                    if (!string.IsNullOrEmpty(nx_version))
                    {
                        NX.NXVersion = nx_version;
                        NX.NXVersionMajor = NX.GetMajorVersion(NX.NXVersion);
                    }
                    RefreshInstalledAndAvailableVersions(false);
                    GetNXOptions();
                }
                catch
                {
                }
                // Runs on this path whether or not the block above succeeded, so the reuse list is
                // always empty afterwards.
                writableReuseLibComboBox.Items.Clear();
                writableReuseLibComboBox.Enabled = false;
                writableReuseLibCheckBox.Enabled = false;
                writableReuseLibLbl.Enabled = false;
            }
        }

        private void UninstallDoItTab_Enter(object sender, EventArgs e)
        {
            uninstallActionDoneLbl.Text = "";
        }

        private void LanguageTab_Enter(object sender, EventArgs e)
        {
            titleLbl.Hide();
        }

        /// <summary>
        /// Shows the title, records this page as prevTab and sets SWX.ReloadVersions, so SW
        /// versions are read again on the following pages.
        /// </summary>
        private void InstallChoiceTab_Enter(object sender, EventArgs e)
        {
            titleLbl.Show();
            prevTab = installTabCtrl.SelectedTab.Name;
            SWX.ReloadVersions = true;
        }

        /// <summary>
        /// Refreshes service status and MAC address, then horizontally centres the two value labels
        /// over reqLicenseBtn and the two caption labels over serviceInstBtn, keeping each label's
        /// Y. The texts are set before the positions are computed because centring uses the labels'
        /// current widths.
        /// </summary>
        private void VerwaltTab_Enter(object sender, EventArgs e)
        {
            titleLbl.Hide();
            RefreshServiceStatus();
            curMacAddressLbl.Text = VeltaRio.RefreshMacAddress();
            curMacAddressCapLbl.Text = LangStuff.GetText(245);
            srvStatusCapLbl.Text = LangStuff.GetText(243);
            // Example: a button at X = 100 with width 200 and a label 120 wide gives 100 + (200 -
            // 120) / 2 = 140. Integer division drops a half pixel, and a label wider than the
            // button ends up left of the button's X.
            int midXBtnOne = reqLicenseBtn.Location.X + (reqLicenseBtn.Width - curMacAddressLbl.Width) / 2;
            int midXBtnTwo = reqLicenseBtn.Location.X + (reqLicenseBtn.Width - srvStatusLbl.Width) / 2;
            int midXBtnThree = serviceInstBtn.Location.X + (serviceInstBtn.Width - curMacAddressCapLbl.Width) / 2;
            int midXBtnFour = serviceInstBtn.Location.X + (serviceInstBtn.Width - srvStatusCapLbl.Width) / 2;

            Point newLocOne = new Point(midXBtnOne, curMacAddressLbl.Location.Y);
            Point newLocTwo = new Point(midXBtnTwo, srvStatusLbl.Location.Y);
            Point newLocThree = new Point(midXBtnThree, curMacAddressCapLbl.Location.Y);
            Point newLocFour = new Point(midXBtnFour, srvStatusCapLbl.Location.Y);

            curMacAddressLbl.Location = newLocOne;
            srvStatusLbl.Location = newLocTwo;
            curMacAddressCapLbl.Location = newLocThree;
            srvStatusCapLbl.Location = newLocFour;

            prevTab = installTabCtrl.SelectedTab.Name;
        }

        //Handles the mouse cursor entering the "?"-Button
        private void ReuseInfoBtn_MouseEnter(object sender, EventArgs e)
        {
            // Sets up the tooltip on every mouse entry. AutoPopDelay 32000 keeps it up for 32
            // seconds. Without desktop composition it uses balloon style, otherwise
            // InfoBtnToolTip_Draw paints it.
            reuseToolTip.OwnerDraw = true;
            reuseToolTip.ForeColor = Color.Black;
            reuseToolTip.BackColor = Color.White;
            reuseToolTip.AutoPopDelay = 32000;

            if (!DwmIsCompositionEnabled())
                reuseToolTip.IsBalloon = true;
            else
                reuseToolTip.Draw += InfoBtnToolTip_Draw;

            reuseToolTip.Popup += ReuseInfoBtnToolTip_Popup;

            Button button = (Button)sender;
            reuseToolTip.InitialDelay = 0;
            // The tip is hidden first so that, with InitialDelay 0, the freshly set text appears
            // at once in place of any earlier tip.
            reuseToolTip.Hide(button);
            // The reuse library file path is shown only when the combo box has entries; otherwise
            // the tip text is empty.
            string reusePath = (writableReuseLibComboBox.Items.Count > 0) ? NXReuse.PathToReuseLibFile : "";
            reuseToolTip.SetToolTip(button, reusePath);
        }

        private void ReuseInfoBtn_MouseLeave(object sender, EventArgs e)
        {
            reuseToolTip.Hide((Button)sender);
        }

        /// <summary>
        /// Sizes the tip to its text measured in 11.3 pt Verdana, while InfoBtnToolTip_Draw draws
        /// it at 11 pt, so the box is sized from the larger font. The font is disposed after
        /// measuring.
        /// </summary>
        private void ReuseInfoBtnToolTip_Popup(object sender, PopupEventArgs e)
        {
            using (Font tipfont = new Font("Verdana", 11.3f))
            {
                e.ToolTipSize = TextRenderer.MeasureText(reuseToolTip.GetToolTip(e.AssociatedControl), tipfont);
            }
        }


        //Handles the mouse cursor entering the "?"-Button
        private void InfoButton_MouseEnter(object sender, EventArgs e)
        {
            // Same setup as ReuseInfoBtn_MouseEnter, but the text comes from the language texts,
            // keyed by the hovered button's Name.
            infoBtnToolTip.OwnerDraw = true;
            infoBtnToolTip.ForeColor = Color.Black;
            infoBtnToolTip.BackColor = Color.White;
            infoBtnToolTip.AutoPopDelay = 32000;

            if (!DwmIsCompositionEnabled())
                infoBtnToolTip.IsBalloon = true;
            else
                infoBtnToolTip.Draw += InfoBtnToolTip_Draw;

            infoBtnToolTip.Popup += InfoBtnToolTip_Popup;

            Button button = (Button)sender;
            infoBtnToolTip.InitialDelay = 0;
            infoBtnToolTip.Hide(button);
            string toolTip = InfoButtonToolTips(button.Name);
            infoBtnToolTip.SetToolTip(button, toolTip);
        }

        /// <summary>
        /// Returns the language text keyed by a control name. Any lookup exception is logged and
        /// yields an empty string, so hovering an info button never throws.
        /// </summary>
        private string InfoButtonToolTips(string buttonName)
        {
            try
            {
                return LangStuff.GetText(buttonName);
            }
            catch (Exception e)
            {
                VeltaRio.Log.Debug(e);
                return "";
            }

        }

        private void InfoButton_MouseLeave(object sender, EventArgs e)
        {
            infoBtnToolTip.Hide((Button)sender);
        }

        private void InfoBtnToolTip_Popup(object sender, PopupEventArgs e)
        {
            using (Font tipfont = new Font("Verdana", 11.3f))
            {
                e.ToolTipSize = TextRenderer.MeasureText(infoBtnToolTip.GetToolTip(e.AssociatedControl), tipfont);
            }
        }

        /// <summary>
        /// Shared painter for both owner-drawn tooltips: background, border, then the text in 11 pt
        /// Verdana with the ActiveCaptionText system brush inside the tip's bounds. NoWrap keeps
        /// long paths on one line, so the popup handlers' measured width must fit the whole text.
        /// </summary>
        private void InfoBtnToolTip_Draw(object sender, DrawToolTipEventArgs e)
        {
            e.DrawBackground();
            e.DrawBorder();
            using (StringFormat drawformat = new StringFormat())
            {
                drawformat.FormatFlags = StringFormatFlags.NoWrap;
                using (Font infobtnFont = new Font("Verdana", 11f))
                {
                    e.Graphics.DrawString(e.ToolTipText, infobtnFont, SystemBrushes.ActiveCaptionText, e.Bounds, drawformat);
                }
            }
        }


        /// <summary>
        /// Shows Panel2 and moves the expand button 67 px below its base position in
        /// teamCenterOptionsExpandBtnLoc. Because both this and TeamCenterOptionsCollapse start
        /// from that stored base, repeated calls do not make the button drift.
        /// </summary>
        private void TeamCenterOptionsExpand()
        {
            Point newLoc = new Point(teamCenterOptionsExpandBtnLoc.X, teamCenterOptionsExpandBtnLoc.Y + 67);
            teamCenterOptionsExpandBtn.Location = newLoc;
            teamCenterOptionsExpandBtn.Image = global::VeltaRio.Properties.Resources.Collapse;
            teamCenterOptionsSplitContainer.Panel2Collapsed = false;
        }

        private void TeamCenterOptionsCollapse()
        {
            Point newLoc = new Point(teamCenterOptionsExpandBtnLoc.X, teamCenterOptionsExpandBtnLoc.Y);
            teamCenterOptionsExpandBtn.Location = newLoc;
            teamCenterOptionsExpandBtn.Image = global::VeltaRio.Properties.Resources.Expand;
            teamCenterOptionsSplitContainer.Panel2Collapsed = true;
        }

        private void LinkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the info file in Notepad. An exception from Process.Start is not caught here.
            System.Diagnostics.Process.Start("notepad.exe", NX.AllaRelInfoFile);
        }

        /// <summary>
        /// Selects whichever list item is under the cursor while the mouse moves. Over empty space
        /// IndexFromPoint returns -1, and the previous selection is kept.
        /// </summary>
        private void ListBoxHover_MouseMove(object sender, MouseEventArgs e)
        {
            ListBox hoverListbox = (ListBox)sender;
            System.Drawing.Point loc = hoverListbox.PointToClient(Cursor.Position);

            int index = hoverListbox.IndexFromPoint(loc);
            if (index < 0) return;

            hoverListbox.SelectedIndex = index;
        }

        private void ListBoxHover_MouseLeave(object sender, EventArgs e)
        {
            ListBox hoverListbox = (ListBox)sender;
            // Clears the hover selection once the mouse leaves, so no item stays highlighted.
            hoverListbox.ClearSelected();
        }

        private void NXConfigFileTab_Enter(object sender, EventArgs e)
        {
            // Prefills the path with getNXInfo.dll in the Resources folder under the application's
            // base directory.
            nxConfigFilePathTxtBox.Text = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "getNXInfo.dll");
            nxVersLbl.Hide();
        }

        /// <summary>
        /// The dialog is modeless; its result is handled in CustMacAddressClosing when it closes.
        /// </summary>
        private void CustMacAddressBtn_Click(object sender, EventArgs e)
        {
            LCCustomMacAddress mieingabeDialog = new LCCustomMacAddress();
            mieingabeDialog.Show();
            mieingabeDialog.BringToFront();
            mieingabeDialog.FormClosing += CustMacAddressClosing;
        }

        /// <summary>
        /// If closed with Save, the custom MAC and IP address are taken over, MacSelectedFromTable
        /// becomes the inverse of the manual flag, and the wizard advances as if Next were pressed
        /// on lcServMacTab. Any other close clears the custom values and goes back to table
        /// selection.
        /// </summary>
        private void CustMacAddressClosing(object sender, FormClosingEventArgs e)
        {
            LCCustomMacAddress mieFrm = (LCCustomMacAddress)sender;
            if (mieFrm.closedBySaveButton)
            {
                LicenseServer.CustomMacAddress = mieFrm.custMacAddress;
                LicenseServer.CustomMacIPAddress = mieFrm.custMacIPAddress;
                LicenseServer.MacSelectedFromTable = !mieFrm.macSelectedManually;
                NextBtnClick(lcServMacTab, null);
            }
            else
            {
                LicenseServer.CustomMacAddress = "";
                LicenseServer.CustomMacIPAddress = "";
                LicenseServer.MacSelectedFromTable = true;
            }
        }
        private void SWOrNX_Enter(object sender, EventArgs e)
        {
            // The title is text 306 and text 9 joined by a single space.
            titleLbl.Text = LangStuff.GetText(306) + " " + LangStuff.GetText(9);
        }

        private void SWSSPVersBackBtn_Click(object sender, EventArgs e)
        {
            // With more than one installed SW version, Back returns to the SW version page with
            // the combo box preselected by matching its item text to SWVersionToInstallFor. If no
            // item matches, the selection is unchanged. A null InstalledSWVersions makes the
            // comparison false and goes to the install choice page.
            if (SWX.InstalledSWVersions?.Count > 1)
            {
                for (int i = 0; i < swVersionsComboBox.Items.Count; i++)
                {
                    if ((swVersionsComboBox.Items[i].ToString()).Equals(SWX.SWVersionToInstallFor.ToString()))
                    {
                        swVersionsComboBox.SelectedIndex = i;
                        break;
                    }
                }
                installTabCtrl.SelectedTab = swSSPSWVersionsTab;
            }
            else
            {
                installTabCtrl.SelectedTab = installChoiceTab;
            }
            swSWVersLbl.Hide();
        }

        private void SWSSPVersNextBtn_Click(object sender, EventArgs e)
        {
            // Nothing moves on while an SW process is running. Without a selected row the click
            // also does nothing.
            if (SWX.SWProcessRunning())
            {
                MessageBox.Show(LangStuff.GetText(70), LangStuff.GetText(76), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (swSSPVersionTable.SelectedRows.Count > 0)
            {
                if (Dstv.DstvMode)
                    DstvSWInstallVersNext();
                else
                    SSPSWInstallVersNext();
            }
        }

        /// <summary>
        /// Uses SWX.Version, set by SelectSSPSWVersion. A version that is only available online is
        /// downloaded first; a locally available one leads to path preparation.
        /// </summary>
        private void SSPSWInstallVersNext()
        {
            swSSPVersLbl.Text = "SSP SW-Version: " + SWX.Version;
            swSSPVersLbl.Show();
            bool versionCheck = availableSWSSPVersions.Contains(SWX.Version);
            bool onlineVersionCheck = onlineAvailableSWSSPVersions.Contains(SWX.Version);
            if (!versionCheck && onlineVersionCheck)
            {
                // Switches to the download page with a wait cursor. The zip file name comes from
                // InstUpdater.DownloadNewestVersion, and the actual download runs through
                // SWUpdater.DownloadVersion.
                this.Cursor = Cursors.WaitCursor;
                downloadSWSSPActionDoneLbl.Text = LangStuff.GetText(74);
                downloadSWSSPCancelBtn.Text = LangStuff.GetText(73);
                installTabCtrl.SelectedTab = downloadSWSSPVersionTab;
                string zip_file = InstUpdater.DownloadNewestVersion("sw", true);
                downloadSWSSPActionDoneLbl.Text = LangStuff.GetText(74);
                downloadSWSSPCancelBtn.Text = LangStuff.GetText(73);
                downloadSWSSPStartBtn.Enabled = false;
                swSSPPackZIPFileBtn.Enabled = false;
                downloadSWSSPProgressLbl.Text = "";
                SWUpdater.DownloadVersion(SWX.Version, zip_file);
                Cursor = Cursors.Default;
            }
            else
            {
                string sswVersToInstall = SWX.Version;
                // The default path is the language template with the version put in for {0}; a
                // template "C:\SSP\{0}" with version "3.1" gives "C:\SSP\3.1".
                swSSPDefaultPath = string.Format(CultureInfo.InvariantCulture, LangStuff.GetVarValue("SW SSP Standard Pfad"), sswVersToInstall);
                swSSPChoosePathTxtBox.Text = swSSPDefaultPath;
                swSSPChoosePathTxtBox.Select(0, 0);
                swSSPManProfilePathTxtBox.Text = "";
                // For an update with more than one installed version, the user picks one in
                // SWSSPOverwrite and the flow continues in SWOverwriteFrm_FormClosing. With
                // exactly one, its install and profile paths are prefilled and the path page
                // opens. With none, the page stays where it is.
                if (swUpdateInstRadioBtn.Checked)
                {
                    VeltaRio.IsUpdateInst = true;
                    VeltaRio.IsFreshInst = false;
                    int num_installed_vers = SWX.GetInstalledVersionsCount();
                    if (num_installed_vers > 1)
                    {
                        SWSSPOverwrite overwriteFrm = new SWSSPOverwrite(false);
                        overwriteFrm.Show();
                        overwriteFrm.BringToFront();
                        overwriteFrm.FormClosing += SWOverwriteFrm_FormClosing;
                    }
                    else if (num_installed_vers == 1)
                    {
                        string sswInstalledVersion = SWX.GetInstalledVersions(false)[0];
                        string sswInstalledPath = SWX.GetInstallPathForVersion(sswInstalledVersion);
                        VeltaRio.VersionToOverwrite = sswInstalledVersion;
                        string sswInstalledProfilePath = SWX.GetProfilePathForSSPVersion(VeltaRio.VersionToOverwrite);
                        swSSPChoosePathTxtBox.Text = sswInstalledPath;
                        swSSPManProfilePathTxtBox.Text = sswInstalledProfilePath;
                        installTabCtrl.SelectedTab = swSSPChangePathTab;
                    }

                }
                else
                {
                    VeltaRio.IsFreshInst = true;
                    VeltaRio.IsUpdateInst = false;
                    // For a fresh install, _1, _2 and so on are appended until
                    // GetVersionFromInstallPath reports nothing for the path. For example,
                    // "C:\SSP\3.1\" taken becomes "C:\SSP\3.1_1\", then "C:\SSP\3.1_2\". Trailing
                    // backslashes are trimmed before the suffix, so each candidate ends in exactly
                    // one.
                    int i = 1;
                    string newInstPath = swSSPDefaultPath;
                    while (!String.IsNullOrEmpty(SWX.GetVersionFromInstallPath(newInstPath)))
                    {
                        if(swSSPDefaultPath.EndsWith("\\", StringComparison.OrdinalIgnoreCase))
                        {
                            newInstPath = swSSPDefaultPath.TrimEnd(new char[] { '\\' }) + "_" + i.ToString() + "\\";
                        }
                        else
                        {
                            newInstPath = swSSPDefaultPath + "_" + i.ToString() + "\\";
                        }
                        i++;
                    }
                    swSSPChoosePathTxtBox.Text = newInstPath;
                    installTabCtrl.SelectedTab = swSSPChangePathTab;
                }

                // The profile path defaults to the install path plus the subfolder from the
                // language variable, but only if the update case has not already filled it in.
                if (String.IsNullOrEmpty(swSSPManProfilePathTxtBox.Text))
                    swSSPManProfilePathTxtBox.Text = Path.Combine(swSSPChoosePathTxtBox.Text, LangStuff.GetVarValue("SW SSP Standard Profil Unterordner"));
                // Puts the caret at the start with nothing selected, so the beginning of a long
                // path is visible.
                swSSPManProfilePathTxtBox.Select(0, 0);
            }
        }

        /// <summary>
        /// Same flow as SSPSWInstallVersNext for Dstv, without a download step or a profile path.
        /// The overwrite dialog is constructed with true rather than false.
        /// </summary>
        private void DstvSWInstallVersNext()
        {
            string dstvVersToInstall = Dstv.Version;
            swSSPVersLbl.Text = "DStV-Version: " + dstvVersToInstall;
            swSSPVersLbl.Show();
            swSSPDefaultPath = string.Format(CultureInfo.InvariantCulture, LangStuff.GetVarValue("SW Dstv Standard Pfad"), dstvVersToInstall);
            swSSPChoosePathTxtBox.Text = swSSPDefaultPath;
            swSSPChoosePathTxtBox.Select(0, 0);
            swSSPManProfilePathTxtBox.Text = "";
            if (swUpdateInstRadioBtn.Checked)
            {
                VeltaRio.IsUpdateInst = true;
                VeltaRio.IsFreshInst = false;
                int num_installed_vers = Dstv.GetInstalledVersionsCount();
                if (num_installed_vers > 1)
                {
                    SWSSPOverwrite overwriteFrm = new SWSSPOverwrite(true);
                    overwriteFrm.Show();
                    overwriteFrm.BringToFront();
                    overwriteFrm.FormClosing += SWOverwriteFrm_FormClosing;
                }
                else if (num_installed_vers == 1)
                {
                    string dstvInstalledVersion = Dstv.GetInstalledVersions()[0];
                    string dstvInstalledPath = Dstv.GetInstallPathForVersion(dstvInstalledVersion);
                    VeltaRio.VersionToOverwrite = dstvInstalledVersion;
                    swSSPChoosePathTxtBox.Text = dstvInstalledPath;
                    installTabCtrl.SelectedTab = swSSPChangePathTab;
                }
            }
            else
            {
                VeltaRio.IsFreshInst = true;
                VeltaRio.IsUpdateInst = false;
                int i = 1;
                string newInstPath = swSSPDefaultPath;
                while (!String.IsNullOrEmpty(Dstv.GetVersionFromInstallPath(newInstPath)))
                {
                    if (swSSPDefaultPath.EndsWith("\\", StringComparison.OrdinalIgnoreCase))
                    {
                        newInstPath = swSSPDefaultPath.TrimEnd(new char[] { '\\' }) + "_" + i.ToString() + "\\";
                    }
                    else
                    {
                        newInstPath = swSSPDefaultPath + "_" + i.ToString() + "\\";
                    }
                    i++;
                }
                swSSPChoosePathTxtBox.Text = newInstPath;
                installTabCtrl.SelectedTab = swSSPChangePathTab;
            }
        }

        private void SWSSPChangePathTab_Enter(object sender, EventArgs e)
        {
            swSSPVersLbl.Show();
            // An update keeps the path of the install being overwritten fixed; a fresh install
            // lets the user edit or browse for it.
            if (VeltaRio.IsUpdateInst)
            {
                swSSPChoosePathTxtBox.Enabled = false;
                swSSPChangePathBtn.Enabled = false;
            }
            else
            {
                swSSPChoosePathTxtBox.Enabled = true;
                swSSPChangePathBtn.Enabled = true;
            }
        }

        /// <summary>
        /// Next is disabled until a row is selected. The SW version label is shown unless
        /// SWVersionToInstallFor is -1. In Dstv mode with exactly one available version, table row
        /// 0 is selected and applied as that version without a click.
        /// </summary>
        private void SWSSPVers_Enter(object sender, EventArgs e)
        {
            titleLbl.Show();
            if(swSSPVersionTable.SelectedRows.Count == 0) swSSPVersNextBtn.Enabled = false;
            swSSPVersLbl.Hide();
            if (!(SWX.SWVersionToInstallFor == -1))
            {
                swSWVersLbl.Text = "SW-Version: " + SWX.SWVersionToInstallFor.ToString();
                swSWVersLbl.Show();
            }
            if (Dstv.DstvMode)
            {
                if (availableSWDstvVersions.Count == 1)
                {
                    string firstAvailableDstvVersion = availableSWDstvVersions.First();
                    swSSPVersionTable.ClearSelection();
                    swSSPVersionTable.Rows[0].Selected = true;
                    SelectDstvSWVersion(firstAvailableDstvVersion);
                    VeltaRio.Log.Debug("Only one available DSTV version found. Selecting it.");
                }
            }
        }

        private void SWSSPVersionTable_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // A click on column 1, when that is a button column and on a data row, only clears
                // the selection and goes no further.
                if (e.ColumnIndex == 1)
                {
                    DataGridView senderGrid = (DataGridView)sender;
                    if (senderGrid.Columns[e.ColumnIndex] is DataGridViewButtonColumn && e.RowIndex >= 0)
                    {
                        swSSPVersionTable.ClearSelection();
                        return;
                    }
                }
                // While SW is running, a version can be picked only when SWX.JumpToVersion is set.
                if (SWX.SWProcessRunning() && !SWX.JumpToVersion)
                {
                    MessageBox.Show(LangStuff.GetText(70), LangStuff.GetText(76), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    swSSPVersionTable.ClearSelection();
                    return;
                }
                // Any exception, for example from a null cell, is caught below and logged as a
                // warning.
                var version = swSSPVersionTable[0, e.RowIndex].Value.ToString();
                if (Dstv.DstvMode)
                    SelectDstvSWVersion(version);
                else
                    SelectSSPSWVersion(version);

            }
            catch (Exception ex)
            {
                VeltaRio.Log.Warn(ex);
            }
        }

        /// <summary>
        /// Three cases decide the Next button. A version neither local nor online disables it. An
        /// online-only version enables it with text 72 and stores the version. A local version
        /// enables it with text 3, sets the path caption and stores the version. The new/update
        /// radio buttons appear only for a local version when something is already installed.
        /// </summary>
        private void SelectSSPSWVersion(string selectedItem)
        {
            bool versionCheck = availableSWSSPVersions.Contains(selectedItem);
            bool onlineVersionCheck = onlineAvailableSWSSPVersions.Contains(selectedItem);
            if (!versionCheck && !onlineVersionCheck)
            {
                swSSPVersNextBtn.Text = LangStuff.GetText(3);
                swSSPVersNextBtn.Enabled = false;
            }
            else if (!versionCheck && onlineVersionCheck)
            {
                swSSPVersNextBtn.Text = LangStuff.GetText(72);
                swSSPVersNextBtn.Enabled = true;
                SWX.Version = selectedItem;
            }
            else
            {
                swSSPVersNextBtn.Text = LangStuff.GetText(3);
                swSSPVersNextBtn.Enabled = true;
                swSSPChoosePathLbl.Text = string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(192), selectedItem);
                SWX.Version = selectedItem;
            }
            if (installedSWSSPVersions.Count > 0 & versionCheck)
            {
                swNeuInstRadioBtn.Show();
                swUpdateInstRadioBtn.Show();
            }
            else
            {
                swNeuInstRadioBtn.Hide();
                swUpdateInstRadioBtn.Hide();
            }
        }

        /// <summary>
        /// Dstv versions have no online case: a version not in availableSWDstvVersions simply
        /// disables Next, and Dstv.Version is set only for a valid choice.
        /// </summary>
        private void SelectDstvSWVersion(string selectedItem)
        {
            bool versionCheck = availableSWDstvVersions.Contains(selectedItem);
            if (!versionCheck)
            {
                swSSPVersNextBtn.Text = LangStuff.GetText(3);
                swSSPVersNextBtn.Enabled = false;
            }
            else
            {
                swSSPVersNextBtn.Text = LangStuff.GetText(3);
                swSSPVersNextBtn.Enabled = true;
                swSSPChoosePathLbl.Text = string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(307), selectedItem);
                Dstv.Version = selectedItem;
            }
            if (installedSWDstvVersions.Count > 0 & versionCheck)
            {
                swNeuInstRadioBtn.Show();
                swUpdateInstRadioBtn.Show();
            }
            else
            {
                swNeuInstRadioBtn.Hide();
                swUpdateInstRadioBtn.Hide();
            }
        }

        private void SWSSPChoosePathNextBtn_Click(object sender, EventArgs e)
        {
            // prevTab is recorded before dispatching, so the following page sees that it was
            // reached from the path page.
            prevTab = installTabCtrl.SelectedTab.Name;
            if (Dstv.DstvMode)
                DstvSWChoosePathNext(sender, e);
            else
                SSPSWChoosePathNext(sender, e);
        }

        private void SSPSWChoosePathNext(object sender, EventArgs e)
        {
            string chosenInstPath = swSSPChoosePathTxtBox.Text;
            string manualProfilePath = swSSPManProfilePathTxtBox.Text;
            string shadows = SWX.CheckPathForExistingInstall(chosenInstPath);
            // ManualProfilePath is stored before any check, so it is kept even when the user
            // cancels below.
            SWX.ManualProfilePath = manualProfilePath;
            bool showMessage2 = false;
            // The profile folder is searched only if it has subfolders. The search stops at the
            // first extension found recursively, and a hit makes the user choose whether profile
            // data is overwritten. Cancel sets showMessage2, which stops the wizard from
            // advancing.
            if (Directory.Exists(manualProfilePath))
            {
                string[] list = Directory.GetDirectories(manualProfilePath);
                if (list != null && list.Length > 0)
                {
                    bool cond = false;
                    string[] extensionsToCheck = { "*.sldprt", "*.xlsx", "*.xls" };
                    foreach (string extension in extensionsToCheck)
                    {
                        cond = VeltaRio.RecursiveDirSearch(manualProfilePath, extension);
                        if (cond)
                        {
                            break;
                        }
                    }
                    if (cond)
                    {
                        DialogResult answer = MessageBox.Show(LangStuff.GetText(41) + "\n\n" + LangStuff.GetText(42), "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        if (answer == DialogResult.Yes)
                        {
                            SWX.OverwriteProfileData = true;
                            showMessage2 = false;
                        }
                        else if (answer == DialogResult.No)
                        {
                            SWX.OverwriteProfileData = false;
                            showMessage2 = false;
                        }
                        else
                            showMessage2 = true;
                    }
                }
            }
            if (!showMessage2)
            {
                // For a fresh install, a non-empty result from CheckPathForExistingInstall blocks
                // with a warning naming both paths. Updates skip the check because their path is
                // the existing install's own.
                if (!VeltaRio.IsUpdateInst && !shadows.Equals(""))
                {
                    MessageBox.Show(string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(216), chosenInstPath, shadows), LangStuff.GetText(50), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    SWX.InstallPath = chosenInstPath;
                    NextBtnClick(sender, e);
                }
            }
        }

        private void DstvSWChoosePathNext(object sender, EventArgs e)
        {
            string chosenInstPath = swSSPChoosePathTxtBox.Text;
            string shadows = Dstv.CheckPathForExistingInstall(chosenInstPath);
            // Same existing-install check as the SSP branch, with no profile folder handling.
            if (!VeltaRio.IsUpdateInst && !shadows.Equals(""))
            {
                MessageBox.Show(string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(216), chosenInstPath, shadows), LangStuff.GetText(50), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                Dstv.InstallPath = chosenInstPath;
                NextBtnClick(sender, e);
            }
        }

        private void SWSSPLicServerTab_Enter(object sender, EventArgs e)
        {
            try
            {
                // Same prefill as SSPLicServerTab_Enter, with the registry key chosen by DstvMode.
                // There is no prevTab check, and the labels are left alone.
                string regPath = Dstv.DstvMode ? @"SOFTWARE\Zenledex GmbH\DStVAssistant\" : @"SOFTWARE\Zenledex GmbH\AllaRelSW\";
                string swServerRegName = LangStuff.GetVarValue("Server Regname");
                string swLicPortRegName = LangStuff.GetVarValue("Port Name");

                string existingServerName = VeltaRio.ReadValueFromRegistry(regPath, swServerRegName, false);
                string existingPortName = VeltaRio.ReadValueFromRegistry(regPath, swLicPortRegName, false);
                if (!String.IsNullOrEmpty(existingServerName))
                {
                    swNetPCComboBox.Text = existingServerName;
                }
                if (!String.IsNullOrEmpty(existingPortName))
                {
                    swPortLicServTxtBox.Text = existingPortName;
                }
            }
            catch (Exception ex)
            {
                VeltaRio.Log.SWDebug(ex);
            }
        }

        private void SWNetPCComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            swNetPCComboBox.BackColor = Color.White;
            swPortLicServTxtBox.BackColor = Color.White;
            // Selecting the entry with text 198 clears the selection again, so that entry cannot
            // stay chosen. When the entry is absent, IndexOf gives -1, which matches an empty
            // selection and just sets -1 again.
            if (swNetPCComboBox.SelectedIndex == swNetPCComboBox.Items.IndexOf(LangStuff.GetText(198)))
            {
                swNetPCComboBox.SelectedIndex = -1;
            }
        }

        private void SWNetPCComboBox_DropDown(object sender, EventArgs e)
        {
            // Opening the list resets any highlight colours on the server and port fields.
            swNetPCComboBox.BackColor = Color.White;
            swPortLicServTxtBox.BackColor = Color.White;
        }
    }
}
