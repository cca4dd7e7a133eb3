/*
 * Rebuilds every text of the main window from LangStuff lookups and then moves the controls whose
 * placement is computed from their current size, so the form can be refreshed after a language
 * change. The work falls into three regions: the swSSP pages, which are filled only when
 * SWX.Exists() is true or a command-line argument is present; the NX/SSP pages; and the shared
 * pages (welcome, program list, install path, service and license management, uninstall). Each
 * position is computed from a control's current width, so every layout step follows the text
 * assignment for the control it measures. The method reads cmdLineArg, caseUninstall,
 * Dstv.DstvMode, the selected tab and the license service state. It writes the expand-button
 * location fields and the abort message fields, and last of all switches the thread culture to
 * LangStuff.Language.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using VeltaRio.Properties;

namespace VeltaRio
{
    /// <summary>
    ///     Hauptfenster dieser Applikation
    /// </summary>
    public partial class VeltaRioFrm : Form
    {

        /// <summary>
        ///     Aktualisiert alle Texte auf der GUI. Anschließend werden die dazu gehörigen Positionswerte neu berechnet.       
        /// </summary>
        private void RefreshLanguage()
        {
            // Text 269 is used as a composite format string, and VeltaRio.InstProgramVersion fills
            // its placeholder; InvariantCulture keeps that formatting independent of the thread
            // culture, which is only changed at the end of this method.
            instProgramVersionLbl.Text = string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(269), VeltaRio.InstProgramVersion);
            // The version label, the logo and the other labels handled the same way below are
            // re-parented to the form itself and brought to the front of its z-order, so they are
            // drawn above the tab control instead of inside one tab page.
            instProgramVersionLbl.Parent = this;
            instProgramVersionLbl.BringToFront();

            logoPictureBox.Image = Resources.logo;
            logoPictureBox.Parent = this;
            logoPictureBox.BringToFront();


            #region SOLIDWORKS / PDM Teil

            // The whole swSSP region is skipped when SWX.Exists() is false and cmdLineArg is null
            // or empty, and those controls then keep whatever texts they already had.
            if (SWX.Exists() || !string.IsNullOrEmpty(cmdLineArg))
            {
                swSSPSWVersionsCapLbl.Text = LangStuff.GetText(98);
                swVersionLbl.Text = @"SOLIDWORKS-Version:";

                // The version combo box is refilled only when more than one installed version is
                // reported; a null list counts as 0. With zero or one entry, the box keeps its
                // previous items untouched.
                if ((SWX.InstalledSWVersions?.Count ?? 0) > 1)
                {
                    swVersionsComboBox.Items.Clear();
                    foreach (var v in SWX.InstalledSWVersions)
                    {
                        // Only the first component of each version entry is shown in the combo
                        // box.
                        swVersionsComboBox.Items.Add(v.Item1);
                    }                    
                }

                // The header assignments index columns 0 to 2, so the table must already have at
                // least three columns, or the indexer throws.
                swSSPVersionTable.Columns[0].HeaderText = LangStuff.GetText(37);
                swSSPVersionTable.Columns[1].HeaderText = @"Changelog";
                swSSPVersionTable.Columns[2].HeaderText = LangStuff.GetText(176);

                // Each refresh selects the new-install option again, so a choice made earlier on
                // this page is reset whenever the language is reloaded.
                swNeuInstRadioBtn.Checked = true;
                swUpdateInstRadioBtn.Text = LangStuff.GetText(173);
                swNeuInstRadioBtn.Text = LangStuff.GetText(174);

                swSSPVersCapLbl.Text = LangStuff.GetText(181) + "\n" + LangStuff.GetText(182);

                swSSPVersLbl.ForeColor = System.Drawing.Color.DimGray;
                swSSPVersLbl.Parent = this;
                swSSPVersLbl.BringToFront();

                swSWVersLbl.ForeColor = System.Drawing.Color.DimGray;
                swSWVersLbl.Parent = this;
                swSWVersLbl.BringToFront();

                // Each radio button is centred horizontally across the full width of
                // installTabCtrl while keeping its Y. Example: tab width 1000 and button width 210
                // give x = (1000 - 210) / 2 = 395. An odd difference is truncated by integer
                // division.
                int tabPageWidth = installTabCtrl.Size.Width;
                int rbWidth = swUpdateInstRadioBtn.Size.Width;
                int x = (tabPageWidth - rbWidth) / 2;
                int y = swUpdateInstRadioBtn.Location.Y;

                System.Drawing.Point loc = new System.Drawing.Point(x, y);
                swUpdateInstRadioBtn.Location = loc;

                rbWidth = swNeuInstRadioBtn.Size.Width;
                x = (tabPageWidth - rbWidth) / 2;
                y = swNeuInstRadioBtn.Location.Y;

                loc = new System.Drawing.Point(x, y);
                swNeuInstRadioBtn.Location = loc;

                // Every forward button of the swSSP pages uses text 3 and every back button text
                // 2, so changing those two entries relabels all of them together.
                swOrNxNextBtn.Text = LangStuff.GetText(3);
                swSSPVersNextBtn.Text = LangStuff.GetText(3);
                swLicServConnNextBtn.Text = LangStuff.GetText(3);
                swSSPChoosePathNextBtn.Text = LangStuff.GetText(3);
                uninstallSWSSPNextBtn.Text = LangStuff.GetText(3);
                swSSPSWVersionsNextBtn.Text = LangStuff.GetText(3);
                downloadSWSSPStartBtn.Text = LangStuff.GetText(78);

                swOrNxBackBtn.Text = LangStuff.GetText(2);
                swSSPVersBackBtn.Text = LangStuff.GetText(2);
                swLicServConnBackBtn.Text = LangStuff.GetText(2);
                swSSPChoosePathBackBtn.Text = LangStuff.GetText(2);
                swSSPSWVersionsBackBtn.Text = LangStuff.GetText(2);
                swSSPChangePathBtn.Text = LangStuff.GetText(19);
                swSSPManProfilePathBtn.Text = LangStuff.GetText(19);
                downloadSWSSPCancelBtn.Text = LangStuff.GetText(73);
                downloadSWSSPActionDoneLbl.Text = LangStuff.GetText(74);
                // The progress text starts out empty, so no status from an earlier run is shown
                // after a refresh.
                downloadSWSSPProgressLbl.Text = @"";

                swNetPCComboBox.Items.Clear();
                // With AutoCompleteSource.ListItems, the typed-ahead suggestions come only from
                // the combo box's own Items collection, which has just been emptied.
                swNetPCComboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                swNetPCComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;

                srvLbl.Text = LangStuff.GetText(199);
                portLbl.Text = LangStuff.GetText(200);
                // The server and port captions are right-aligned so that they end 16 pixels left
                // of their input control. Example: combo box at X 300 and label width 80 give 300
                // - 16 - 80 = 204.
                x = swNetPCComboBox.Location.X - 16 - swSrvLbl.Width;
                y = swSrvLbl.Location.Y;
                loc = new System.Drawing.Point(x, y);
                swSrvLbl.Location = loc;
                x = swPortLicServTxtBox.Location.X - 16 - swPortLbl.Width;
                y = swPortLbl.Location.Y;
                loc = new System.Drawing.Point(x, y);
                swPortLbl.Location = loc;

                swLicServConnTestBtn.Text = LangStuff.GetText(195);
                swLicServConnLbl.Text = LangStuff.GetText(196) + "\n" + LangStuff.GetText(197);                
                

                swSSPManProfilePathExpandBtn.Text = LangStuff.GetText(38);
                // The expand button is moved onto the tab page so it can sit over the split
                // container. Its X is centred on the container width, e.g. container 600 and
                // button 120 give 240. The result is stored in swSSPManProfilePathExpandBtnLoc,
                // which outlives this method.
                swSSPManProfilePathExpandBtn.Parent = swSSPChangePathTab;
                swSSPManProfilePathExpandBtnLoc = new System.Drawing.Point(swSSPManProfilePathExpandBtn.Location.X, swSSPManProfilePathExpandBtn.Location.Y);
                swSSPManProfilePathExpandBtnLoc.X = (swSSPManProfilePathSplitContainer.Size.Width - swSSPManProfilePathExpandBtn.Size.Width) / 2;
                swSSPManProfilePathExpandBtn.Location = swSSPManProfilePathExpandBtnLoc;
                swSSPManProfilePathExpandBtn.BringToFront();
                // The second panel is collapsed on every refresh, so the manual profile path area
                // starts hidden again after a language change.
                swSSPManProfilePathSplitContainer.Panel2Collapsed = true;
                swSSPManProfilePathCaptionLbl.Text = LangStuff.GetText(39);


                swSSPVerwaltLbl.Text = LangStuff.GetText(64);
                changeSWSSPLicServBtn.Text = LangStuff.GetText(223);
                changeActiveSWSSPVersionLbl.Text = LangStuff.GetText(65);
                deactivateAllVersionsBtn.Text = LangStuff.GetText(321);
                // The caption is centred over the version table by centring it within the table
                // width and then offsetting it by the table's X. Example: table at X 50 with width
                // 600 and caption width 200 give (600 - 200) / 2 + 50 = 250.
                x = (swSSPVersionVerwaltTable.Size.Width - changeActiveSWSSPVersionLbl.Size.Width) / 2;
                x += swSSPVersionVerwaltTable.Location.X;
                y = changeActiveSWSSPVersionLbl.Location.Y;
                loc = new System.Drawing.Point(x, y);
                changeActiveSWSSPVersionLbl.Location = loc;

                // Dstv.DstvMode chooses between two sets of uninstall texts: 226, 227 and 229
                // normally, and 303, 304 and 305 in that mode. Texts 108, 111 and 112 appear in
                // both.
                if (!Dstv.DstvMode)
                {
                    uninstallSWSSPWelcomeLbl.Text = string.Format(CultureInfo.InvariantCulture,
                        @"{0}", LangStuff.GetText(108) + LangStuff.GetText(226));

                    uninstallSWSSPCaptionLbl.Text = string.Format(CultureInfo.InvariantCulture,
                        "{0} \n {1} {2}",
                        LangStuff.GetText(227), LangStuff.GetText(111), LangStuff.GetText(112));

                    uninstallSWSSPVersCaptionLbl.Text = LangStuff.GetText(229);
                }
                else
                {
                    uninstallSWSSPWelcomeLbl.Text = string.Format(CultureInfo.InvariantCulture,
                        @"{0}", LangStuff.GetText(108) + LangStuff.GetText(303));

                    uninstallSWSSPCaptionLbl.Text = string.Format(CultureInfo.InvariantCulture,
                        "{0} \n {1} {2}",
                        LangStuff.GetText(304), LangStuff.GetText(111), LangStuff.GetText(112));

                    uninstallSWSSPVersCaptionLbl.Text = LangStuff.GetText(305);
                }                

                uninstallSWSSPVersBackBtn.Text = LangStuff.GetText(2);
                uninstallSWSSPVersNextBtn.Text = LangStuff.GetText(3);
                uninstallSWSSPDoItBtn.Text = LangStuff.GetText(116);
                uninstallSWSSPBackBtn.Text = LangStuff.GetText(2);


                // These version labels are moved onto the form and placed in front like the
                // others, but are hidden straight away, so a refresh always leaves them invisible.
                uninstallSWSSPVersLbl.ForeColor = System.Drawing.Color.DimGray;
                uninstallSWSSPVersLbl.Parent = this;
                uninstallSWSSPVersLbl.BringToFront();
                uninstallSWSSPVersLbl.Hide();

                uninstallSWVersionLbl.ForeColor = System.Drawing.Color.DimGray;
                uninstallSWVersionLbl.Parent = this;
                uninstallSWVersionLbl.BringToFront();
                uninstallSWVersionLbl.Hide();

                // The pack-as-ZIP button gets its caption here but is hidden, so after a refresh
                // it stays invisible until something shows it again.
                swSSPPackZIPFileBtn.Text = LangStuff.GetText(84);
                swSSPPackZIPFileBtn.Hide();
            }

            #endregion

            #region NX/SSP-Teil

            // The SSP version forward button is disabled on every refresh, whatever state it had
            // before.
            SSPVersNextBtn.Enabled = false;

            nxVersCaptionLbl.Text = LangStuff.GetText(180) + "\n" + LangStuff.GetText(179);
            downloadSSPCancelBtn.Text = LangStuff.GetText(73);
            downloadSSPActionDoneLbl.Text = LangStuff.GetText(74);
            downloadSSPStartBtn.Text = LangStuff.GetText(78);
            downloadSSPProgressLbl.Text = @"";
            sspPackZIPFileBtn.Text = LangStuff.GetText(84);
            sspPackZIPFileBtn.Hide();

            sspVersionTable.Columns[0].HeaderText = LangStuff.GetText(175);
            sspVersionTable.Columns[1].HeaderText = @"Changelog";
            sspVersionTable.Columns[2].HeaderText = LangStuff.GetText(176);

            neuInstRadioBtn.Checked = true;
            updateInstRadioBtn.Text = LangStuff.GetText(173);
            neuInstRadioBtn.Text = LangStuff.GetText(174);

            sspVersCapLbl.Text = LangStuff.GetText(181) + "\n" + LangStuff.GetText(182);

            // The same centring as in the swSSP region, applied to the NX/SSP radio buttons: (tab
            // width - control width) / 2, with Y kept.
            int tabPageWidth2 = installTabCtrl.Size.Width;
            int rbWidth2 = updateInstRadioBtn.Size.Width;
            int x2 = (tabPageWidth2 - rbWidth2) / 2;
            int y2 = updateInstRadioBtn.Location.Y;

            System.Drawing.Point loc2 = new System.Drawing.Point(x2, y2);
            updateInstRadioBtn.Location = loc2;

            rbWidth2 = neuInstRadioBtn.Size.Width;
            x2 = (tabPageWidth2 - rbWidth2) / 2;
            y2 = neuInstRadioBtn.Location.Y;

            loc2 = new System.Drawing.Point(x2, y2);
            neuInstRadioBtn.Location = loc2;

            // Text 256 is used as a format string whose single placeholder receives texts 257, 258
            // and 259 joined together, and only the part that came from text 258 is made
            // clickable.
            nxInstallChoiceLbl.Text =
                string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(256),
                    LangStuff.GetText(257) + LangStuff.GetText(258) + LangStuff.GetText(259));
            // The link start is the last occurrence of text 258 in the finished label, compared
            // case-insensitively, and the link length is the length of text 258. Example: a format
            // "Pick {0}" with parts "ab", "cd" and "ef" gives "Pick abcdef", so the link starts at
            // 7 with length 2. Searching from the end avoids an earlier copy of the same words in
            // the format text.
            int posStart = nxInstallChoiceLbl.Text.LastIndexOf(LangStuff.GetText(258),
                System.StringComparison.OrdinalIgnoreCase);
            nxInstallChoiceLbl.LinkArea = new LinkArea(posStart, LangStuff.GetText(258).Length);

            standardInstRadio.Text = LangStuff.GetText(185);
            customInstRadio.Text = LangStuff.GetText(186);
            standardInstLbl.Text = LangStuff.GetText(187);
            customInstLbl.Text = LangStuff.GetText(188) + "\n" + LangStuff.GetText(189);

            // Both description labels and then both radio buttons are centred across the tab
            // control width by the same formula, each keeping its current Y.
            int tabPageWidth3 = installTabCtrl.Size.Width;
            int labelWidth3 = standardInstLbl.Size.Width;
            int x3 = (tabPageWidth3 - labelWidth3) / 2;
            int y3 = standardInstLbl.Location.Y;

            System.Drawing.Point loc3 = new System.Drawing.Point(x3, y3);
            standardInstLbl.Location = loc3;

            labelWidth3 = customInstLbl.Size.Width;
            x3 = (tabPageWidth3 - labelWidth3) / 2;
            y3 = customInstLbl.Location.Y;

            loc3 = new System.Drawing.Point(x3, y3);
            customInstLbl.Location = loc3;

            int rbWidth3 = standardInstRadio.Size.Width;
            int x4 = (tabPageWidth3 - rbWidth3) / 2;
            int y4 = standardInstRadio.Location.Y;

            System.Drawing.Point loc4 = new System.Drawing.Point(x4, y4);
            standardInstRadio.Location = loc4;

            rbWidth3 = customInstRadio.Size.Width;
            x4 = (tabPageWidth3 - rbWidth3) / 2;
            y4 = customInstRadio.Location.Y;

            loc4 = new System.Drawing.Point(x4, y4);
            customInstRadio.Location = loc4;

            sspChangePathBtn.Text = LangStuff.GetText(19);
            sspCustomProfilePathBtn.Text = LangStuff.GetText(19);
            metricTemplateLbl.Text = LangStuff.GetText(194);
            inchTemplateLbl.Text = LangStuff.GetText(164);
            asmTemplateLbl.Text = LangStuff.GetText(252);
            sspLanguageLbl.Text = LangStuff.GetText(13);
            teamCentNodeLbl.Text = LangStuff.GetText(201);
            teamCentItemTypeLbl.Text = LangStuff.GetText(202);
            teamCenterOptionsExpandBtn.Text = LangStuff.GetText(203);
            sspCustomProfilePathExpandBtn.Text = LangStuff.GetText(38);
            referenceSetLbl.Text = LangStuff.GetText(204);
            batchFileCheckBox.Text = LangStuff.GetText(248);

            // The checkbox and its info button are centred as a pair on the options tab, then
            // shifted 10 pixels to the left. Example: tab width 1000, checkbox 300 and button 40
            // give (1000 - 300 - 40) / 2 - 10 = 320.
            int x5 = NXOptionsTab.Width;
            int labelWidth5 = batchFileCheckBox.Width;
            int buttonWidth5 = batchFileInfoBtn.Width;
            x5 = (x5 - labelWidth5 - buttonWidth5) / 2 - 10;
            int y5 = batchFileCheckBox.Location.Y;

            System.Drawing.Point loc5 = new System.Drawing.Point(x5, y5);
            batchFileCheckBox.Location = loc5;

            // The info button sits 20 pixels right of the checkbox. Its Y centres it vertically on
            // the checkbox, minus one more pixel. Example: checkbox Y 100, button height 30 and
            // checkbox height 20 give 100 - 5 - 1 = 94.
            x5 = batchFileCheckBox.Location.X + batchFileCheckBox.Width + 20;
            y5 = batchFileCheckBox.Location.Y - ((batchFileInfoBtn.Height - batchFileCheckBox.Height) / 2) -
                 1;
            loc5 = new System.Drawing.Point(x5, y5);
            batchFileInfoBtn.Location = loc5;

            sspCustomProfilePathCapLbl.Text = LangStuff.GetText(39);
            // The custom profile path panel is collapsed again, and its expand button is moved
            // onto the tab page and centred on the split container, like the swSSP one; the
            // location is kept in sspCustomProfilePathExpandBtnLoc.
            sspCustomProfilePathSplitContainer.Panel2Collapsed = true;
            sspCustomProfilePathExpandBtn.Parent = sspChangePathTab;
            sspCustomProfilePathExpandBtnLoc = new System.Drawing.Point(sspCustomProfilePathExpandBtn.Location.X,
                sspCustomProfilePathExpandBtn.Location.Y);
            sspCustomProfilePathExpandBtnLoc.X =
                (sspCustomProfilePathSplitContainer.Size.Width - sspCustomProfilePathExpandBtn.Size.Width) / 2;
            sspCustomProfilePathExpandBtn.Location = sspCustomProfilePathExpandBtnLoc;
            sspCustomProfilePathExpandBtn.BringToFront();

            // The options expand button is centred on its split container in the same way, and its
            // location is saved in teamCenterOptionsExpandBtnLoc. Unlike the other expand buttons,
            // it is not brought to the front here.
            teamCenterOptionsExpandBtn.Parent = NXOptionsTab;
            teamCenterOptionsExpandBtnLoc = new System.Drawing.Point(teamCenterOptionsExpandBtn.Location.X,
                teamCenterOptionsExpandBtn.Location.Y);
            teamCenterOptionsExpandBtnLoc.X =
                (teamCenterOptionsSplitContainer.Size.Width - teamCenterOptionsExpandBtn.Size.Width) / 2;
            teamCenterOptionsExpandBtn.Location = teamCenterOptionsExpandBtnLoc;

            // Each option caption is right-aligned so that its right edge lands at X 370, whatever
            // its translated width. Example: a caption 120 pixels wide is placed at 370 - 120 =
            // 250.
            x2 = 370 - metricTemplateLbl.Width;
            y2 = metricTemplateLbl.Location.Y;

            loc2 = new System.Drawing.Point(x2, y2);
            metricTemplateLbl.Location = loc2;

            x2 = 370 - inchTemplateLbl.Width;
            y2 = inchTemplateLbl.Location.Y;

            loc2 = new System.Drawing.Point(x2, y2);
            inchTemplateLbl.Location = loc2;

            x2 = 370 - asmTemplateLbl.Width;
            y2 = asmTemplateLbl.Location.Y;

            loc2 = new System.Drawing.Point(x2, y2);
            asmTemplateLbl.Location = loc2;

            x2 = 370 - referenceSetLbl.Width;
            y2 = referenceSetLbl.Location.Y;

            loc2 = new System.Drawing.Point(x2, y2);
            referenceSetLbl.Location = loc2;

            x2 = 370 - sspLanguageLbl.Width;
            y2 = sspLanguageLbl.Location.Y;

            loc2 = new System.Drawing.Point(x2, y2);
            sspLanguageLbl.Location = loc2;

            x2 = 370 - teamCentNodeLbl.Width;
            y2 = teamCentNodeLbl.Location.Y;

            loc2 = new System.Drawing.Point(x2, y2);
            teamCentNodeLbl.Location = loc2;

            x2 = 370 - teamCentItemTypeLbl.Width;
            y2 = teamCentItemTypeLbl.Location.Y;

            loc2 = new System.Drawing.Point(x2, y2);
            teamCentItemTypeLbl.Location = loc2;

            x2 = (996 - batchFileCheckBox.Width) / 2;
            y2 = batchFileCheckBox.Location.Y;

            loc2 = new System.Drawing.Point(x2, y2);
            batchFileCheckBox.Location = loc2;

            // The network computer list is emptied and autocomplete is restricted to the list's
            // own items before GetNetworkComputers runs.
            netPCComboBox.Items.Clear();
            netPCComboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            netPCComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            GetNetworkComputers();

            srvLbl.Text = LangStuff.GetText(199);
            portLbl.Text = LangStuff.GetText(200);
            // The same right-alignment as in the swSSP region: each caption ends 16 pixels left of
            // its input control.
            x2 = netPCComboBox.Location.X - 16 - srvLbl.Width;
            y2 = srvLbl.Location.Y;
            loc2 = new System.Drawing.Point(x2, y2);
            srvLbl.Location = loc2;
            x2 = portLicServTxtBox.Location.X - 16 - portLbl.Width;
            y2 = portLbl.Location.Y;
            loc2 = new System.Drawing.Point(x2, y2);
            portLbl.Location = loc2;

            licServConnTestBtn.Text = LangStuff.GetText(195);
            licServConnLbl.Text = LangStuff.GetText(196) + "\n" + LangStuff.GetText(197);
            nxConfigFileCaptionLbl.Text = LangStuff.GetText(250);
            nxConfigFileCopyBtn.Text = LangStuff.GetText(254);
            sspVerwaltLbl.Text = LangStuff.GetText(220);

            // With no NX.NXVersion the button gets plain text 222. Otherwise text 253 is formatted
            // with a version string: a major version of four or more characters is shown as that
            // major plus " Series" (e.g. "1234" gives "1234 Series"), and a shorter one falls back
            // to the full NX.NXVersion.
            if (string.IsNullOrEmpty(NX.NXVersion))
                changeNXOptionsBtn.Text = LangStuff.GetText(222);
            else
                changeNXOptionsBtn.Text =
                    string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(253),
                        NX.NXVersionMajor.Length >= 4 ? NX.NXVersionMajor + " Series" : NX.NXVersion);

            changeLicServBtn.Text = LangStuff.GetText(223);
            changeActiveSSPVersionLbl.Text = LangStuff.GetText(221);
            // Centres the SSP caption over its management table, using the same formula as the
            // swSSP caption above.
            x2 = (sspVersionVerwaltTable.Size.Width - changeActiveSSPVersionLbl.Size.Width) / 2;
            x2 += sspVersionVerwaltTable.Location.X;
            y2 = changeActiveSSPVersionLbl.Location.Y;
            loc2 = new System.Drawing.Point(x2, y2);
            changeActiveSSPVersionLbl.Location = loc2;

            // These uninstall texts use the same IDs as the non-DstvMode branch of the swSSP
            // region, with no mode check here.
            uninstallSSPWelcomeLbl.Text = string.Format(CultureInfo.InvariantCulture,
                @"{0}", LangStuff.GetText(108) + LangStuff.GetText(226));

            uninstallSSPCaptionLbl.Text = string.Format(CultureInfo.InvariantCulture,
                "{0} \n {1} {2}",
                LangStuff.GetText(227), LangStuff.GetText(111), LangStuff.GetText(112));

            uninstallSSPVersCaptionLbl.Text = LangStuff.GetText(229);
            uninstallSSPVersBackBtn.Text = LangStuff.GetText(2);
            uninstallSSPVersNextBtn.Text = LangStuff.GetText(3);
            uninstallSSPDoItBtn.Text = LangStuff.GetText(116);
            uninstallSSPBackBtn.Text = LangStuff.GetText(2);
            uninstallDoItBtn.Text = LangStuff.GetText(116);

            // The NX/SSP version labels get the same dim colour and form-level z-order treatment;
            // the two uninstall labels are also hidden immediately.
            nxVersLbl.ForeColor = System.Drawing.Color.DimGray;
            nxVersLbl.Parent = this;
            nxVersLbl.BringToFront();
            sspVersLbl.ForeColor = System.Drawing.Color.DimGray;
            sspVersLbl.Parent = this;
            sspVersLbl.BringToFront();
            uninstallSSPVersLbl.ForeColor = System.Drawing.Color.DimGray;
            uninstallSSPVersLbl.Parent = this;
            uninstallSSPVersLbl.BringToFront();
            uninstallSSPVersLbl.Hide();

            uninstallBackBtn.Text = LangStuff.GetText(2);
            uninstallNXVersLbl.ForeColor = System.Drawing.Color.DimGray;
            uninstallNXVersLbl.Parent = this;
            uninstallNXVersLbl.BringToFront();
            uninstallNXVersLbl.Hide();

            // VeltaRio.LoadMessageBoxButtonTexts runs as part of every refresh, before the general
            // texts are set.
            VeltaRio.LoadMessageBoxButtonTexts();

            #endregion

            #region Allgemein

            copyrightLbl.Text = LangStuff.GetText(14);
            copyrightLbl.Parent = this;
            copyrightLbl.BringToFront();

            abortBtn.Text = LangStuff.GetText(1);
            uninstallAbortBtn.Text = LangStuff.GetText(1);
            uninstallSSPAbortBtn.Text = LangStuff.GetText(1);
            uninstallSWSSPAbortBtn.Text = LangStuff.GetText(1);

            abortMsgLbl.Text = LangStuff.GetText(7);
            abortYesBtn.Text = LangStuff.GetText(139);
            abortNoBtn.Text = LangStuff.GetText(140);

            // The abort title and message are kept in fields rather than on controls, so they hold
            // the language that was active at the last refresh.
            abortMsgTitle = LangStuff.GetText(6);
            abortMsg = LangStuff.GetText(7);

            //Buttons
            langNextBtn.Text = LangStuff.GetText(3);
            // Every forward button in the shared and NX/SSP pages uses text 3 and every back
            // button text 2, matching the swSSP region.
            progNextBtn.Text = LangStuff.GetText(3);
            choosePathNextBtn.Text = LangStuff.GetText(3);
            macNextBtn.Text = LangStuff.GetText(3);
            uninstallNextBtn.Text = LangStuff.GetText(3);
            uninstallSSPNextBtn.Text = LangStuff.GetText(3);
            NXVersNextBtn.Text = LangStuff.GetText(3);
            SSPVersNextBtn.Text = LangStuff.GetText(3);
            instChoiceNextBtn.Text = LangStuff.GetText(3);
            sspChoosePathNextBtn.Text = LangStuff.GetText(3);
            nxOptionsNextBtn.Text = LangStuff.GetText(3);
            licServConnNextBtn.Text = LangStuff.GetText(3);
            nxConfigFileNextBtn.Text = LangStuff.GetText(3);

            progBackBtn.Text = LangStuff.GetText(2);
            choosePathBackBtn.Text = LangStuff.GetText(2);
            macBackBtn.Text = LangStuff.GetText(2);
            NXVersBackBtn.Text = LangStuff.GetText(2);
            SSPVersBackBtn.Text = LangStuff.GetText(2);
            sspChoosePathBackBtn.Text = LangStuff.GetText(2);
            nxOptionsBackBtn.Text = LangStuff.GetText(2);
            licServConnBackBtn.Text = LangStuff.GetText(2);
            nxConfigFileBackBtn.Text = LangStuff.GetText(2);
            instChoiceBackBtn.Text = LangStuff.GetText(2);

            //Willkommensseite
            welcomeLbl.Text = string.Format(CultureInfo.InvariantCulture,
                LangStuff.GetText(8), LangStuff.GetText(306));
            // Caption text 11 and text 12 are joined by a line break, like the other two-line
            // captions in this method.
            captionLbl.Text = LangStuff.GetText(11) + "\n" + LangStuff.GetText(12);

            //Fenster-Titel und Seiten-Überschrift
            if (installTabCtrl.SelectedTab == sspVerwaltTab)
                Text = LangStuff.GetText(224);
            else if (installTabCtrl.SelectedTab == swSSPVerwaltTab)
                Text = LangStuff.GetText(63);
            else if (installTabCtrl.SelectedTab == verwaltTab)
                Text = LangStuff.GetText(166);
            else
            {
                Text = LangStuff.GetText(306) + @" " + LangStuff.GetText(9);
            }

            chooseProgLbl.Text = LangStuff.GetText(141);
            titleLbl.Text = LangStuff.GetText(306) + @" " + LangStuff.GetText(9);
            titleLbl.Parent = this;
            titleLbl.BringToFront();

            // The program list is rebuilt from scratch, so it ends up with two or three entries:
            // one integration entry chosen by the conditions below, an entry with image index 2
            // only when SWX.Exists() is true, and the entry with image index 0, which is always
            // added.
            progListBoxImg.Items.Clear();

            // Example: SWX present, two installed NX versions and DstvMode off selects the text
            // 236 entry. SWX present with zero versions, or with DstvMode on, selects text 286.
            // SWX absent selects text 285, whatever the version count.
            if (SWX.Exists() && NXRegistry.GetInstalledNXVersionsCount() > 0 &&
                !Dstv.DstvMode)
            {
                // In each pair of branches, a third line is passed only when its lookup is
                // non-empty; otherwise an empty string is passed, so a null lookup never reaches
                // GListBoxItem. This first branch reads its third line from a different key than
                // the two below.
                if (!string.IsNullOrEmpty(LangStuff.GetText("progListSSPSW3rdLine"))) // SSP Prog & SW-Prog-Integration
                    progListBoxImg.Items.Add(new GListBoxItem(LangStuff.GetText(143), LangStuff.GetText(236), 1,
                        LangStuff.GetText("progListToolTipSSPNX"), LangStuff.GetText("progListSSPSW3rdLine")));
                else
                    progListBoxImg.Items.Add(new GListBoxItem(LangStuff.GetText(143), LangStuff.GetText(236), 1,
                        LangStuff.GetText("progListToolTipSSPNX"), ""));
            }
            else if (SWX.Exists() && ((NXRegistry.GetInstalledNXVersionsCount() == 0) || Dstv.DstvMode))
            {
                if (!string.IsNullOrEmpty(LangStuff.GetText("progListSSP3rdLine"))) //SSP-SW Integration (only)
                    progListBoxImg.Items.Add(new GListBoxItem(LangStuff.GetText(143), LangStuff.GetText(286), 1,
                        LangStuff.GetText("progListToolTipSSPSW"), LangStuff.GetText("progListSSP3rdLine")));
                else
                    progListBoxImg.Items.Add(new GListBoxItem(LangStuff.GetText(143), LangStuff.GetText(286), 1,
                        LangStuff.GetText("progListToolTipSSPSW"), ""));
            }
            else
            {
                if (!string.IsNullOrEmpty(LangStuff.GetText("progListSSP3rdLine"))) //SSP-Prog Integration
                    progListBoxImg.Items.Add(new GListBoxItem(LangStuff.GetText(143), LangStuff.GetText(285), 1,
                        LangStuff.GetText("progListToolTipSSPNX"), LangStuff.GetText("progListSSP3rdLine")));
                else
                    progListBoxImg.Items.Add(new GListBoxItem(LangStuff.GetText(143), LangStuff.GetText(285), 1,
                        LangStuff.GetText("progListToolTipSSPNX"), ""));
            }

            // This entry uses image index 2 and appears only while SWX.Exists() is true, so the
            // list length depends on it.
            if (SWX.Exists())
            {
                if (!string.IsNullOrEmpty(LangStuff.GetText("progListDstv3rdLine")))
                    progListBoxImg.Items.Add(new GListBoxItem(LangStuff.GetText(296), LangStuff.GetText(297), 2,
                        LangStuff.GetText("progListToolTipDstvSW"), LangStuff.GetText("progListDstv3rdLine")));
                else
                    progListBoxImg.Items.Add(new GListBoxItem(LangStuff.GetText(296), LangStuff.GetText(297), 2,
                        LangStuff.GetText("progListToolTipDstvSW"), ""));
            }

            // The final entry is added unconditionally with image index 0, so it is always the
            // last item in the list.
            if (!string.IsNullOrEmpty(LangStuff.GetText("progListLC3rdLine")))
                progListBoxImg.Items.Add(new GListBoxItem(LangStuff.GetText(142), LangStuff.GetText(260), 0,
                    LangStuff.GetText("progListToolTipLCServ"), LangStuff.GetText("progListLC3rdLine")));
            else
                progListBoxImg.Items.Add(new GListBoxItem(LangStuff.GetText(142), LangStuff.GetText(260), 0,
                    LangStuff.GetText("progListToolTipLCServ"), ""));

            // The choice list always holds exactly two entries, texts 4 and 5, with image indices
            // 0 and 1 and no second line or tooltip.
            swOrNXListBox.Items.Clear();
            swOrNXListBox.Items.Add(new GListBoxItem(LangStuff.GetText(4), @"", 0, @"", ""));
            swOrNXListBox.Items.Add(new GListBoxItem(LangStuff.GetText(5), @"", 1, @"", ""));


            //Installationspfad
            choosePathLbl.Text = LangStuff.GetText(18);
            changePathBtn.Text = LangStuff.GetText(19);

            // The default install path is the 32-bit Program Files folder combined with the two
            // LangStuff variables "Verz" and "Verz 1". Path.Combine throws if any of these parts
            // is null.
            string prgFolderPathX86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            var prgFolderPath = System.IO.Path.Combine(prgFolderPathX86, LangStuff.GetVarValue("Verz"),
                LangStuff.GetVarValue("Verz 1"));
            choosePathTxtBox.Text = prgFolderPath;
            // Selecting a zero-length range at index 0 puts the caret at the start of the path and
            // leaves no text selected.
            choosePathTxtBox.Select(0, 0);


            //MAC-Addr

            macLbl.Text = LangStuff.GetText(94);
            custMacAddressBtn.Text = LangStuff.GetText(268);


            //Zurück & Installieren
            installBackBtn.Text = LangStuff.GetText(2);
            sspInstBackBtn.Text = LangStuff.GetText(2);
            swSSPInstBackBtn.Text = LangStuff.GetText(2);

            // All three install buttons get text 16 here; in the uninstall case further down,
            // installBtn is overwritten with text 116, so that assignment must stay after this
            // one.
            installBtn.Text = LangStuff.GetText(16);
            sspInstBtn.Text = LangStuff.GetText(16);
            swSSPInstBtn.Text = LangStuff.GetText(16);
            // Status labels are cleared, progress bars hidden and the labels moved back to a fixed
            // Y while keeping their X, so a refresh restores the same layout regardless of an
            // earlier run.
            actionDoneLbl.Text = @"";
            installProgressBar.Hide();
            actionDoneLbl.Location = new System.Drawing.Point(actionDoneLbl.Location.X, 180);

            sspActionDoneLbl.Text = @"";
            sspProgressBar.Hide();
            sspActionDoneLbl.Location = new System.Drawing.Point(sspActionDoneLbl.Location.X, 237);
            swSSPActionDoneLbl.Text = @"";
            swSSPProgressBar.Hide();
            swSSPActionDoneLbl.Location = new System.Drawing.Point(swSSPActionDoneLbl.Location.X, 237);

            sspShowInstallLogBtn.Text = LangStuff.GetText(26);
            // The log buttons are labelled but hidden, so they are invisible after every refresh.
            sspShowInstallLogBtn.Hide();

            swSSPShowInstallLogBtn.Text = LangStuff.GetText(26);
            swSSPShowInstallLogBtn.Hide();

            //Service- und Lizenz-Verwaltung
            verwaltLbl.Text = LangStuff.GetText(155);

            reqLicenseBtn.Text = LangStuff.GetText(161);
            editLcFileBtn.Text = LangStuff.GetText(160);
            serviceStartBtn.Text = LangStuff.GetText(158);
            serviceStopBtn.Text = LangStuff.GetText(159);
            serviceInstBtn.Text = LangStuff.GetText(156);
            serviceDeInstBtn.Text = LangStuff.GetText(157);
            changeMacBtn.Text = LangStuff.GetText(217);

            srvStatusCapLbl.Text = LangStuff.GetText(243);
            srvStatusPageBtn.Text = LangStuff.GetText(244);
            curMacAddressCapLbl.Text = LangStuff.GetText(245);
            macToClipBtn.Text = LangStuff.GetText(246);

            // When the service is registered, start is enabled only while it is not running and
            // stop only while it is running; install is disabled and uninstall enabled. When it is
            // not registered, only install is enabled.
            if (LicenseServer.IsServiceRegistered())
            {
                serviceStartBtn.Enabled = !LicenseServer.IsServiceRunning();
                serviceStopBtn.Enabled = LicenseServer.IsServiceRunning();
                serviceInstBtn.Enabled = !LicenseServer.IsServiceRegistered();
                serviceDeInstBtn.Enabled = LicenseServer.IsServiceRegistered();
            }
            else
            {
                serviceStartBtn.Enabled = false;
                serviceStopBtn.Enabled = false;
                serviceInstBtn.Enabled = true;
                serviceDeInstBtn.Enabled = false;
            }

            //Deinstallation
            swOrNxCaptionLbl.Text = LangStuff.GetText(34) + "\n" + LangStuff.GetText(35);
            // The uninstall caption and done labels are pinned to fixed Y values with their X
            // kept, and all three uninstall progress bars are hidden.
            uninstallActionCaptionLbl.Location = new System.Drawing.Point(uninstallActionCaptionLbl.Location.X,
                170);
            uninstallActionDoneLbl.Location = new System.Drawing.Point(uninstallActionDoneLbl.Location.X, 240);
            uninstallProgressBar.Hide();
            uninstallSSPActionDoneLbl.Location = new System.Drawing.Point(uninstallSSPActionDoneLbl.Location.X,
                170);
            uninstallSSPActionCaptionLbl.Location = new System.Drawing.Point(uninstallSSPActionCaptionLbl.Location.X,
                240);
            uninstallSSPProgressBar.Hide();
            uninstallSWSSPActionDoneLbl.Location = new System.Drawing.Point(uninstallSWSSPActionDoneLbl.Location.X,
                170);
            uninstallSWSSPActionCaptionLbl.Location = new System.Drawing.Point(uninstallSWSSPActionCaptionLbl.Location.X,
                240);
            uninstallSWSSPProgressBar.Hide();

            //Deinstallation
            if (!caseUninstall)
            {
                // When caseUninstall is false, the welcome label is hidden and the caption takes
                // over its location with a height of 110, so the five-part text formatted below
                // fits in the space the welcome label used.
                uninstallWelcomeLbl.Visible = false;
                uninstallCaptionLbl.Location = uninstallWelcomeLbl.Location;
                uninstallCaptionLbl.Height = 110;
                uninstallCaptionLbl.Text = string.Format(CultureInfo.InvariantCulture,
                    "{0} \n\n {1} \n {2} \n\n {3} {4}", LangStuff.GetText(122), LangStuff.GetText(123) + LangStuff.GetText(124), LangStuff.GetText(125),
                    LangStuff.GetText(111), LangStuff.GetText(112));
                actionDoneLbl.Text = LangStuff.GetText(170);
                sspActionDoneLbl.Text = LangStuff.GetText(170);
                swSSPActionDoneLbl.Text = LangStuff.GetText(170);
            }
            else
            {
                // When caseUninstall is true, the pages use uninstall wording: texts 108 with 109
                // for the welcome, 110, 111 and 112 for the caption, text 171 for all three done
                // labels, and text 116 for installBtn.
                uninstallWelcomeLbl.Text = string.Format(CultureInfo.InvariantCulture,
                    @"{0}", LangStuff.GetText(108) + LangStuff.GetText(109));
                uninstallCaptionLbl.Text = string.Format(CultureInfo.InvariantCulture,
                    "{0} \n {1} {2}",
                    LangStuff.GetText(110), LangStuff.GetText(111), LangStuff.GetText(112));
                actionDoneLbl.Text = LangStuff.GetText(171);
                sspActionDoneLbl.Text = LangStuff.GetText(171);
                swSSPActionDoneLbl.Text = LangStuff.GetText(171);
                installBtn.Text = LangStuff.GetText(116);
            }

            // The reuse page texts are set outside the conditional branches, so they are refreshed
            // in every mode.
            nxReuseTabBackBtn.Text = LangStuff.GetText(2);
            nxReuseTabNextBtn.Text = LangStuff.GetText(3);
            reuseTabWriteYesLbl.Text = LangStuff.GetText(127);
            reuseTabWriteNoLbl.Text = LangStuff.GetText(128);
            reuseTabNotFoundLbl.Text = LangStuff.GetText(129);
            reuseTabDefaultLbl.Text = LangStuff.GetText(106);
            nxReuseTabLbl.Text = LangStuff.GetText(107);
            refreshReuseBtn.Text = LangStuff.GetText(131);

            pfadInZwischenablageKopierenToolStripMenuItem.Text = LangStuff.GetText(113);
            ordnerOeffnenToolStripMenuItem.Text = LangStuff.GetText(114);

            #endregion

            // The thread culture and UI culture are switched only after all texts are set. The
            // explicit InvariantCulture formatting above is unaffected, and later
            // culture-dependent formatting on this thread follows LangStuff.Language.
            System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(LangStuff.Language);
            System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(LangStuff.Language);
        }
    }
}
