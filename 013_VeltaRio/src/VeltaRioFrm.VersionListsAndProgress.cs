/*
 * Builds the version tables and progress displays of the main form. The three Refresh methods
 * share one pattern for NX, SW and Dstv packages. Each reads its installed and locally available
 * lists, and NX and SW also use a cached online list. Each cuts installed names at the first
 * underscore, removes duplicates, and merges the lists into one union sorted in reverse comparer
 * order. It then writes one grid row per entry with a localized status text, dims or colours some
 * rows, and restores or clears the selection. The Set...Progress methods are fed a percentage; at
 * exactly 100 they show a completion text, re-enable the action button and recolour it from the
 * chrome colour. ProcessCmdKey consumes the Ctrl+Tab and Ctrl+PageUp/PageDown combinations.
 */
using VeltaRio.Helper.MyAssembly.BaseClassLib;
using VeltaRio.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static VeltaRio.Helper.MyAssembly.BaseClassLib.NativeMethods;
using Message = System.Windows.Forms.Message;
using System.Data.SQLite;

namespace VeltaRio
{
    public partial class VeltaRioFrm : Form
    {
        /// <summary>
        /// Rebuilds the NX list box, the SSP version grid and the SSP language combo box from the
        /// registry, the local package lists and the cached online list. The online list is only
        /// re-fetched when forceOnlineUpdate is set or the cached list is empty, so repeated calls
        /// stay local.
        /// </summary>
        private void RefreshInstalledAndAvailableVersions(bool forceOnlineUpdate = false)
        {
            installedNXVersions = NXRegistry.GetInstalledNXVersions();

            // The local lookup depends on the major version: a four-character major queries the
            // fixed key "1847", any other non-empty major is passed through, and an empty major
            // uses the parameterless overload.
            if (!string.IsNullOrEmpty(NX.NXVersionMajor))
            {
                if (NX.NXVersionMajor.Length == 4)
                    availableSSPVersions = NX.GetAvailableSSPVersions("1847");
                else
                    availableSSPVersions = NX.GetAvailableSSPVersions(NX.NXVersionMajor);
            }
            else
                availableSSPVersions = NX.GetAvailableSSPVersions();

            // A forced refresh always takes this first branch and passes NX.NXVersion as it is.
            // The second branch only runs for an empty cache when no NX version is known, and the
            // online query then ignores the version.
            if (forceOnlineUpdate || (onlineAvailableSSPVersions.Count == 0 && !string.IsNullOrEmpty(NX.NXVersion)))
                onlineAvailableSSPVersions = NXUpdater.GetAllAvailableVersions(NXUpdater.ShowBetas, NX.NXVersion)?.ToList();
            else if (forceOnlineUpdate || (onlineAvailableSSPVersions.Count == 0 && string.IsNullOrEmpty(NX.NXVersion)))
                onlineAvailableSSPVersions = NXUpdater.GetAllAvailableVersions(NXUpdater.ShowBetas)?.ToList();

            // The updater may return null, and the ?.ToList() above keeps that null. Replacing it
            // with an empty list lets the Count, Union and Contains calls below run without null
            // checks.
            if (onlineAvailableSSPVersions == null)
                onlineAvailableSSPVersions = new List<string>();

            // The shared flag is true only when neither the local list nor the online list has an
            // entry; installed versions are not counted.
            if (availableSSPVersions.Count == 0 && onlineAvailableSSPVersions.Count == 0)
                VeltaRio.NoVersionsAvailable = true;
            else
                VeltaRio.NoVersionsAvailable = false;

            installedSSPVersions = NXRegistry.GetInstalledSSPVersions();

            // Installed names are cut at their first underscore so that they match the other
            // lists, e.g. "2306_2" becomes "2306". A name that starts with "_" becomes "", and the
            // RemoveAll below discards it.
            for (int j = 0; j < installedSSPVersions.Count; j++)
            {
                if (installedSSPVersions[j].Contains("_"))
                {
                    string vorne = installedSSPVersions[j];
                    int kuerzerBis = vorne.IndexOf("_", StringComparison.OrdinalIgnoreCase);


                    string vorneKuerzer = vorne.Substring(0, kuerzerBis);
                    installedSSPVersions[j] = vorneKuerzer;
                }
            }

            installedSSPVersions.RemoveAll(x => x.Equals(""));
            // Distinct keeps one entry per version name, so each version gets one row and the
            // Contains checks in the loop give one answer per version.
            installedSSPVersions = installedSSPVersions.Distinct().ToList();
            availableSSPVersions.RemoveAll(x => x?.Length == 0);
            availableSSPVersions = availableSSPVersions.Distinct().ToList();


            bool installedVersionExists = false;
            bool availableVersionExists = false;
            bool onlineVersionExists = false;

            // Both controls are emptied before refilling. Because the grid starts empty and the
            // loop adds exactly one row per union entry, Rows[i] below is the row for union[i].
            NXVersionsListBox.Items.Clear();

            sspVersionTable.Rows.Clear();



            foreach (var item in installedNXVersions)
            {
                NXVersionsListBox.Items.Add(item);

            }

            neuInstRadioBtn.Hide();
            updateInstRadioBtn.Hide();

            // Union also removes duplicates, so a version found in several sources appears once.
            List<string> union = installedSSPVersions.Union(availableSSPVersions).Union(onlineAvailableSSPVersions).ToList();

            CustomVersionStringComparer customVersionStringComparer = new CustomVersionStringComparer(StringComparer.CurrentCulture);

            // The list is sorted with the custom comparer and then reversed, so the grid lists
            // versions in descending comparer order.
            union.Sort(customVersionStringComparer);
            union.Reverse();

            // The localized fragments are read once and combined below into texts of the form
            // "availability / installation".
            var installiertBoth = LangStuff.GetText(177);
            var installiertOnly = LangStuff.GetText(178);
            var availableBoth = LangStuff.GetText(183);
            var availableOnly = LangStuff.GetText(184);
            var zusatzOnline = LangStuff.GetText(71);

            Color darkerYellow = Color.Khaki;

            // The five branches cover every combination that can occur, because each union entry
            // comes from at least one list and is present in at least one of them. So each pass
            // adds exactly one row, and the index stays aligned.
            for (int i = 0; i < union.Count; i++)
            {
                installedVersionExists = installedSSPVersions.Contains(union[i]);
                availableVersionExists = availableSSPVersions.Contains(union[i]);
                onlineVersionExists = onlineAvailableSSPVersions.Contains(union[i]);

                if (availableVersionExists & installedVersionExists)
                {
                    sspVersionTable.Rows.Add(union[i], "Details", availableBoth + " / " + installiertBoth);
                }
                else if (availableVersionExists && !installedVersionExists)
                {
                    sspVersionTable.Rows.Add(union[i], "Details", availableBoth + " / " + installiertOnly);
                }
                else if (!availableVersionExists && (installedVersionExists && !onlineVersionExists))
                {
                    // The version is installed but offered neither locally nor online, so its row
                    // is greyed out, also when selected.
                    sspVersionTable.Rows.Add(union[i], "Details", availableOnly + " / " + installiertBoth);

                    sspVersionTable.Rows[i].DefaultCellStyle.ForeColor = Color.DimGray;
                    sspVersionTable.Rows[i].DefaultCellStyle.SelectionForeColor = Color.DimGray;
                    sspVersionTable.Rows[i].DefaultCellStyle.BackColor = Color.Empty;
                }
                else if (!availableVersionExists && !installedVersionExists && onlineVersionExists)
                {
                    // The version is offered only online; the extra fragment marks the online
                    // source, and the row is shown as not installed.
                    sspVersionTable.Rows.Add(union[i], "Details", availableBoth + " " + zusatzOnline + " / " + installiertOnly);
                }
                else if (!availableVersionExists && installedVersionExists && onlineVersionExists)
                {
                    sspVersionTable.Rows.Add(union[i], "Details", availableBoth + " " + zusatzOnline + " / " + installiertBoth);
                }

                // This runs after the branch styling, so an entry whose name ends in "b" gets the
                // Khaki background even on a greyed row that had just been reset to Color.Empty.
                if (union[i].EndsWith("b"))
                    sspVersionTable.Rows[i].DefaultCellStyle.BackColor = darkerYellow;
            }

            // With no versions at all, a single grey placeholder row shows the localized message
            // formatted with the NX version. It fills only the first two cells.
            if (sspVersionTable.Rows.Count == 0)
            {
                sspVersionTable.Rows.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, LangStuff.GetText(95), NX.NXVersion), "");
                sspVersionTable.Rows[0].DefaultCellStyle.ForeColor = Color.DimGray;
                sspVersionTable.Rows[0].DefaultCellStyle.SelectionForeColor = Color.DimGray;
                sspVersionTable.Rows[0].DefaultCellStyle.BackColor = Color.Empty;
            }


            // With no selected version, the grid's default first-row selection is removed so that
            // nothing looks chosen. Otherwise the selection is left as it is.
            if (NX.SelectedVersion == null)
            {
                sspVersionTable.ClearSelection();
            }

            try
            {
                // If GetSSPLangs throws, the exception is only logged and the combo box keeps its
                // previous items, because Clear runs after the call.
                List<string> sspLangs = NX.GetSSPLangs();

                sspLangComboBox.Items.Clear();




                if (sspLangs.Count > 0)
                {
                    foreach (var item in sspLangs)
                    {
                        sspLangComboBox.Items.Add(item);
                    }

                    // The first language is preselected, and its text is written into the box as
                    // well. An empty language list leaves the box empty with no selection.
                    sspLangComboBox.SelectedIndex = 0;

                    sspLangComboBox.Text = sspLangComboBox.Items[0].ToString();

                }


            }
            catch (Exception ex)
            {
                VeltaRio.Log.NXDebug(ex);

            }
        }

        /// <summary>
        /// Does the same rebuild as the NX method for the SW grid, limited to forSWVersion. The
        /// default -1 skips the online query and reuses whatever online list is cached, and the
        /// previous selection is restored by simulating a click.
        /// </summary>
        private void RefreshInstalledAndAvailableVersionsForSW(int forSWVersion = -1)
        {
            availableSWSSPVersions = SWX.GetAvailableVersions(forSWVersion);
            installedSWSSPVersions = SWX.GetInstalledVersions(false);

            if (forSWVersion != -1)
            {
                // The online list is re-queried when the cache is empty or the requested number
                // differs from the last one. A null cache with the same number is not re-queried,
                // because null?.Count == 0 is false.
                if ((onlineAvailableSWSSPVersions?.Count == 0) || (forSWVersion != SWX.LastSelectedSWVersion))
                {
                    // Online entries are tuples; an entry is kept when forSWVersion lies in its
                    // inclusive range Item2..Item3. For example, an entry with range 2020..2023 is
                    // kept for 2022 and for 2023 but dropped for 2024, and only Item1, the version
                    // string, is kept.
                    onlineAvailableSWSSPVersions = SWUpdater.GetAllAvailableVersions(SWUpdater.ShowBetas)
                        ?.Where(c => forSWVersion >= c.Item2 && forSWVersion <= c.Item3)
                        .Select(c => c.Item1)
                        .ToList();
                    // The number is remembered even when the query returned null, so a later call
                    // with the same number reuses the empty cache instead of asking again.
                    SWX.LastSelectedSWVersion = forSWVersion;
                }
            }

            if (onlineAvailableSWSSPVersions == null)
                onlineAvailableSWSSPVersions = new List<string>();

            if (availableSWSSPVersions.Count == 0 && onlineAvailableSWSSPVersions.Count == 0)
                VeltaRio.NoSWVersionsAvailable = true;
            else
                VeltaRio.NoSWVersionsAvailable = false;

            // The same underscore trimming as for NX, so installed names match the available and
            // online names.
            for (int j = 0; j < installedSWSSPVersions.Count; j++)
            {
                if (installedSWSSPVersions[j].Contains("_"))
                {
                    string vorne = installedSWSSPVersions[j];
                    int kuerzerBis = vorne.IndexOf("_", StringComparison.OrdinalIgnoreCase);


                    string vorneKuerzer = vorne.Substring(0, kuerzerBis);
                    installedSWSSPVersions[j] = vorneKuerzer;
                }
            }

            installedSWSSPVersions.RemoveAll(x => x.Equals(""));
            installedSWSSPVersions = installedSWSSPVersions.Distinct().ToList();
            availableSWSSPVersions.RemoveAll(x => x?.Length == 0);
            availableSWSSPVersions = availableSWSSPVersions.Distinct().ToList();


            bool installedVersionExists = false;
            bool availableVersionExists = false;
            bool onlineVersionExists = false;


            swSSPVersionTable.Rows.Clear();

            swNeuInstRadioBtn.Hide();
            swUpdateInstRadioBtn.Hide();

            List<string> union = installedSWSSPVersions.Union(availableSWSSPVersions).Union(onlineAvailableSWSSPVersions).ToList();

            var installiertBoth = LangStuff.GetText(177);
            var installiertOnly = LangStuff.GetText(178);
            var availableBoth = LangStuff.GetText(183);
            var availableOnly = LangStuff.GetText(184);
            var zusatzOnline = LangStuff.GetText(71);

            CustomVersionStringComparer customVersionStringComparer = new CustomVersionStringComparer(StringComparer.CurrentCulture);

            union.Sort(customVersionStringComparer);
            union.Reverse();

            Color darkerYellow = Color.Khaki;

            for (int i = 0; i < union.Count; i++)
            {
                installedVersionExists = installedSWSSPVersions.Contains(union[i]);
                availableVersionExists = availableSWSSPVersions.Contains(union[i]);
                onlineVersionExists = onlineAvailableSWSSPVersions.Contains(union[i]);

                // The row logic matches the NX grid, and the one-row-per-entry rule again keeps
                // Rows[i] aligned with union[i].
                if (availableVersionExists & installedVersionExists)
                {
                    swSSPVersionTable.Rows.Add(union[i], "Details", availableBoth + " / " + installiertBoth);
                }
                else if (availableVersionExists && !installedVersionExists)
                {
                    swSSPVersionTable.Rows.Add(union[i], "Details", availableBoth + " / " + installiertOnly);
                }
                else if (!availableVersionExists && (installedVersionExists && !onlineVersionExists))
                {
                    swSSPVersionTable.Rows.Add(union[i], "Details", availableOnly + " / " + installiertBoth);

                    swSSPVersionTable.Rows[i].DefaultCellStyle.ForeColor = Color.DimGray;
                    swSSPVersionTable.Rows[i].DefaultCellStyle.SelectionForeColor = Color.DimGray;
                    swSSPVersionTable.Rows[i].DefaultCellStyle.BackColor = Color.Empty;
                }
                else if (!availableVersionExists && !installedVersionExists && onlineVersionExists)
                {
                    swSSPVersionTable.Rows.Add(union[i], "Details", availableBoth + " " + zusatzOnline + " / " + installiertOnly);
                }
                else if (!availableVersionExists && installedVersionExists && onlineVersionExists)
                {
                    swSSPVersionTable.Rows.Add(union[i], "Details", availableBoth + " " + zusatzOnline + " / " + installiertBoth);
                }

                if (union[i].EndsWith("b"))
                    swSSPVersionTable.Rows[i].DefaultCellStyle.BackColor = darkerYellow;
            }

            // The placeholder uses a fixed localized text without a version number.
            if (swSSPVersionTable.Rows.Count == 0)
            {
                swSSPVersionTable.Rows.Add(LangStuff.GetText(97), "");
                swSSPVersionTable.Rows[0].DefaultCellStyle.ForeColor = Color.DimGray;
                swSSPVersionTable.Rows[0].DefaultCellStyle.SelectionForeColor = Color.DimGray;
                swSSPVersionTable.Rows[0].DefaultCellStyle.BackColor = Color.Empty;
            }

            if (SWX.SelectedVersion == null)
            {
                swSSPVersionTable.ClearSelection();
            }
            else
            {
                // The selected version is reselected only when it is still offered locally or
                // online and a row with exactly that text exists. The cell-click handler is called
                // directly with column 0 so that the same follow-up logic runs as for a user
                // click; the loop stops at the first match.
                for (int j = 0; j < swSSPVersionTable.Rows.Count; j++)
                {
                    string version = swSSPVersionTable.Rows[j].Cells[0].Value.ToString();
                    if (!string.IsNullOrEmpty(version) && (availableSWSSPVersions.Contains(SWX.SelectedVersion) || onlineAvailableSWSSPVersions.Contains(SWX.SelectedVersion)) && version.Equals(SWX.SelectedVersion))
                    {
                        swSSPVersionTable.Rows[j].Selected = true;
                        SWSSPVersionTable_CellClick(this, new DataGridViewCellEventArgs(0, j));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the same SW grid and radio buttons with Dstv versions. It has no online source, so
        /// the union is built from the installed and local lists only.
        /// </summary>
        private void RefreshInstalledAndAvailableVersionsForDstvSW(int forSWVersion = -1)
        {
            availableSWDstvVersions = Dstv.GetAvailableVersions(forSWVersion);
            installedSWDstvVersions = Dstv.GetInstalledVersions();

            if (onlineAvailableSWSSPVersions == null)
                onlineAvailableSWSSPVersions = new List<string>();

            // This sets the same flag as the SW method, but looks only at the local Dstv list.
            if (availableSWDstvVersions.Count == 0)
                VeltaRio.NoSWVersionsAvailable = true;
            else
                VeltaRio.NoSWVersionsAvailable = false;


            for (int j = 0; j < installedSWDstvVersions.Count; j++)
            {
                if (installedSWDstvVersions[j].Contains("_"))
                {

                    string vorne = installedSWDstvVersions[j];
                    int kuerzerBis = vorne.IndexOf("_", StringComparison.OrdinalIgnoreCase);

                    string vorneKuerzer = vorne.Substring(0, kuerzerBis);
                    installedSWDstvVersions[j] = vorneKuerzer;
                }
            }

            installedSWDstvVersions.RemoveAll(x => x.Equals(""));
            installedSWDstvVersions = installedSWDstvVersions.Distinct().ToList();
            availableSWDstvVersions.RemoveAll(x => x?.Length == 0);
            availableSWDstvVersions = availableSWDstvVersions.Distinct().ToList();


            bool installedVersionExists = false;
            bool availableVersionExists = false;

            // Clearing first keeps Rows[i] aligned with union[i], since each entry below adds
            // exactly one row.
            swSSPVersionTable.Rows.Clear();

            swNeuInstRadioBtn.Hide();
            swUpdateInstRadioBtn.Hide();

            List<string> union = installedSWDstvVersions.Union(availableSWDstvVersions).ToList();


            var installiertBoth = LangStuff.GetText(177);
            var installiertOnly = LangStuff.GetText(178);
            var availableBoth = LangStuff.GetText(183);
            var availableOnly = LangStuff.GetText(184);

            CustomVersionStringComparer customVersionStringComparer = new CustomVersionStringComparer(StringComparer.CurrentCulture);

            union.Sort(customVersionStringComparer);
            union.Reverse();

            Color darkerYellow = Color.Khaki;

            // With two sources, the three branches cover every entry. An installed version that is
            // not offered locally is greyed out.
            for (int i = 0; i < union.Count; i++)
            {
                installedVersionExists = installedSWDstvVersions.Contains(union[i]);
                availableVersionExists = availableSWDstvVersions.Contains(union[i]);

                if (availableVersionExists & installedVersionExists)
                {
                    swSSPVersionTable.Rows.Add(union[i], "Details", availableBoth + " / " + installiertBoth);
                }
                else if (availableVersionExists && !installedVersionExists)
                {
                    swSSPVersionTable.Rows.Add(union[i], "Details", availableBoth + " / " + installiertOnly);
                }
                else if (!availableVersionExists && installedVersionExists)
                {
                    swSSPVersionTable.Rows.Add(union[i], "Details", availableOnly + " / " + installiertBoth);

                    swSSPVersionTable.Rows[i].DefaultCellStyle.ForeColor = Color.DimGray;
                    swSSPVersionTable.Rows[i].DefaultCellStyle.SelectionForeColor = Color.DimGray;
                    swSSPVersionTable.Rows[i].DefaultCellStyle.BackColor = Color.Empty;
                }

                if (union[i].EndsWith("b"))
                    swSSPVersionTable.Rows[i].DefaultCellStyle.BackColor = darkerYellow;
            }

            if (swSSPVersionTable.Rows.Count == 0)
            {
                swSSPVersionTable.Rows.Add(LangStuff.GetText(97), "");
                swSSPVersionTable.Rows[0].DefaultCellStyle.ForeColor = Color.DimGray;
                swSSPVersionTable.Rows[0].DefaultCellStyle.SelectionForeColor = Color.DimGray;
                swSSPVersionTable.Rows[0].DefaultCellStyle.BackColor = Color.Empty;
            }

            if (Dstv.SelectedVersion == null)
            {
                swSSPVersionTable.ClearSelection();
            }
            else
            {
                for (int j = 0; j < swSSPVersionTable.Rows.Count; j++)
                {
                    string version = swSSPVersionTable.Rows[j].Cells[0].Value.ToString();
                    // Restoring the selection requires that the stored Dstv version is in the
                    // local list and matches a row text exactly. The click handler is then invoked
                    // as for the SW grid.
                    if (!string.IsNullOrEmpty(version) && availableSWDstvVersions.Contains(Dstv.SelectedVersion) && version.Equals(Dstv.SelectedVersion))
                    {
                        swSSPVersionTable.Rows[j].Selected = true;
                        SWSSPVersionTable_CellClick(this, new DataGridViewCellEventArgs(0, j));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Switches the shared SW panel between Dstv wording and the default SW wording. Both
        /// branches set the same five texts, so calling it with reset true fully undoes the Dstv
        /// captions and shows the four profile-path controls again.
        /// </summary>
        public void RefreshLanguageForDstv(bool reset = false)
        {
            if (!reset)
            {
                swSSPSWVersionsCapLbl.Text = LangStuff.GetText(299);

                swSSPVersionTable.Columns[0].HeaderText = LangStuff.GetText(298);
                swSSPVersCapLbl.Text = LangStuff.GetText(300) + "\n" + LangStuff.GetText(182);
                swLicServConnLbl.Text = LangStuff.GetText(196) + "\n" + LangStuff.GetText(301);
                changeActiveSWSSPVersionLbl.Text = LangStuff.GetText(302);

                swSSPManProfilePathExpandBtn.Hide();
                swSSPManProfilePathCaptionLbl.Hide();
                swSSPManProfilePathTxtBox.Hide();
                swSSPManProfilePathBtn.Hide();
            }
            else
            {
                swSSPSWVersionsCapLbl.Text = LangStuff.GetText(98);

                swSSPVersionTable.Columns[0].HeaderText = LangStuff.GetText(37);
                swSSPVersCapLbl.Text = LangStuff.GetText(181) + "\n" + LangStuff.GetText(182);
                swLicServConnLbl.Text = LangStuff.GetText(196) + "\n" + LangStuff.GetText(197);
                changeActiveSWSSPVersionLbl.Text = LangStuff.GetText(65);

                swSSPManProfilePathExpandBtn.Show();
                swSSPManProfilePathCaptionLbl.Show();
                swSSPManProfilePathTxtBox.Show();
                swSSPManProfilePathBtn.Show();
            }
        }







        /// <summary>
        /// Refills the adapter grid only when at least one adapter is returned. With none, the
        /// previous rows stay.
        /// </summary>
        private void LadeNetzwerkAdapter()
        {
            List<MacTuple> macTuples = LicenseServer.GetNetworkAdapters();

            if (macTuples.Count > 0)
            {
                macTable.Rows.Clear();


                foreach (var item in macTuples)
                {
                    // Invalid adapters are added too, but both cells are red, including the
                    // selection colour, so they stay red when highlighted.
                    if (!item.Valid)
                    {
                        int index = macTable.Rows.Add(item.AdapterName, item.MacAddress);
                        macTable.Rows[index].Cells[0].Style = new DataGridViewCellStyle() { ForeColor = Color.Red, SelectionForeColor = Color.Red };
                        macTable.Rows[index].Cells[1].Style = new DataGridViewCellStyle() { ForeColor = Color.Red, SelectionForeColor = Color.Red };
                    }
                    else
                        macTable.Rows.Add(item.AdapterName, item.MacAddress);
                }

                // No row is preselected and the Next button is disabled after every refill, so
                // this method never leaves a choice made.
                macTable.ClearSelection();
                macNextBtn.Enabled = false;
            }
        }

        /// <summary>
        /// Shows a step text and progress. ProgressBar.Value throws for values outside
        /// Minimum..Maximum. Only an exact 100 counts as finished: the text is replaced by a
        /// completion message chosen by caseUninstall, and the button is re-enabled.
        /// </summary>
        public void SetProgress(int progress, string actionDone)
        {
            actionDoneLbl.Text = actionDone;
            installProgressBar.Value = progress;

            if (installProgressBar.Value == 100)
            {
                if (!caseUninstall)
                {
                    actionDoneLbl.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} \n {1}", LangStuff.GetText(59), LangStuff.GetText(60));
                    installBtn.Text = LangStuff.GetText(17);
                    installBtn.Enabled = true;
                }
                else
                {
                    actionDoneLbl.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} \n {1} \n {2}", LangStuff.GetText(120), LangStuff.GetText(214), LangStuff.GetText(60));
                    installBtn.Text = LangStuff.GetText(17);
                    installBtn.Enabled = true;
                }

                //++++++++++++++++++++++++ farbe wegen darkmode ++++++++++++++++++
                Color? defColor = CustomButtonColor.GetChromeColor();
                // Pure white becomes (240,240,240). A colour with all channels at 212 or below is
                // scaled by 1.2 and capped at 255, e.g. (200,200,200) becomes (240,240,240) and
                // (30,30,30) becomes (36,36,36). Any other colour is used as it is.
                // Convert.ToInt16 rounds the float, so 212 * 1.2 = 254.4 gives 254.
                if (defColor != null)
                {
                    if (defColor == Color.FromArgb(255, 255, 255, 255))
                        defColor = Color.FromArgb(255, 240, 240, 240);
                    else if (defColor.Value.R <= 212 && defColor.Value.G <= 212 && defColor.Value.B <= 212) //dunkles design
                                                                                                           //mit 120% multiplizieren damit minimum 240 überschritten ist
                        defColor = Color.FromArgb(defColor.Value.A, Convert.ToInt16(defColor.Value.R * 1.2f > 255 ? 255 : defColor.Value.R * 1.2f), Convert.ToInt16(defColor.Value.G * 1.2f > 255 ? 255 : defColor.Value.G * 1.2f), Convert.ToInt16(defColor.Value.B * 1.2f > 255 ? 255 : defColor.Value.B * 1.2f));

                    installBtn.BackColor = defColor.Value;
                }
                else
                {
                    // Without a chrome colour, the button falls back to (240,240,240).
                    defColor = Color.FromArgb(255, 240, 240, 240);
                    installBtn.BackColor = defColor.Value;
                }
                //++++++++++++++++++++++++ farbe wegen darkmode ++++++++++++++++++
            }
        }

        /// <summary>
        /// Every update disables the install and back buttons. Only the install button is
        /// re-enabled at exactly 100, so the back button stays disabled after completion.
        /// </summary>
        public void SetSSPProgress(int progress, string actionDone)
        {

            sspActionDoneLbl.Text = actionDone;
            sspProgressBar.Value = progress;
            sspInstBtn.Enabled = false;
            sspInstBackBtn.Enabled = false;


            if (sspProgressBar.Value == 100)
            {
                sspInstBtn.Enabled = true;
                sspInstBtn.Text = LangStuff.GetText(17);
                // The install-log button is shown only after an installation, not after an
                // uninstall.
                if (!caseSSPUninstall)
                {
                    sspActionDoneLbl.Text = LangStuff.GetText(59) + "\n" + LangStuff.GetText(60);
                    sspInstBtn.Text = LangStuff.GetText(17);
                    sspInstBtn.Enabled = true;
                    sspShowInstallLogBtn.Show();
                }
                else
                {
                    sspActionDoneLbl.Text = LangStuff.GetText(120) + "\n" + LangStuff.GetText(60);
                    sspInstBtn.Text = LangStuff.GetText(17);
                    sspInstBtn.Enabled = true;
                }

                //++++++++++++++++++++++++ farbe wegen darkmode ++++++++++++++++++
                Color? defColor = CustomButtonColor.GetChromeColor();
                // Same recolouring rule as in SetProgress, applied to the SSP install button.
                if (defColor != null)
                {
                    if (defColor == Color.FromArgb(255, 255, 255, 255))
                        defColor = Color.FromArgb(255, 240, 240, 240);
                    else if (defColor.Value.R <= 212 && defColor.Value.G <= 212 && defColor.Value.B <= 212) //dunkles design
                                                                                                           //mit 120% multiplizieren damit minimum 240 überschritten ist
                        defColor = Color.FromArgb(defColor.Value.A, Convert.ToInt16(defColor.Value.R * 1.2f > 255 ? 255 : defColor.Value.R * 1.2f), Convert.ToInt16(defColor.Value.G * 1.2f > 255 ? 255 : defColor.Value.G * 1.2f), Convert.ToInt16(defColor.Value.B * 1.2f > 255 ? 255 : defColor.Value.B * 1.2f));

                    sspInstBtn.BackColor = defColor.Value;
                }
                else
                {
                    defColor = Color.FromArgb(255, 240, 240, 240);
                    sspInstBtn.BackColor = defColor.Value;
                }
                //++++++++++++++++++++++++ farbe wegen darkmode ++++++++++++++++++
            }
        }

        /// <summary>
        /// Uninstall progress for SSP: at exactly 100 the text becomes the uninstall completion
        /// message and the button is re-enabled and recoloured.
        /// </summary>
        public void SetSSPUninstallProgress(int progress, string actionDone)
        {

            uninstallSSPActionDoneLbl.Text = actionDone;
            uninstallSSPProgressBar.Value = progress;

            if (uninstallSSPProgressBar.Value == 100)
            {
                uninstallSSPActionDoneLbl.Text = LangStuff.GetText(120) + "\n" + LangStuff.GetText(60);
                uninstallSSPDoItBtn.Text = LangStuff.GetText(17);
                uninstallSSPDoItBtn.Enabled = true;


                //++++++++++++++++++++++++ farbe wegen darkmode ++++++++++++++++++
                Color? defColor = CustomButtonColor.GetChromeColor();
                // Same recolouring rule as in SetProgress.
                if (defColor != null)
                {
                    if (defColor == Color.FromArgb(255, 255, 255, 255))
                        defColor = Color.FromArgb(255, 240, 240, 240);
                    else if (defColor.Value.R <= 212 && defColor.Value.G <= 212 && defColor.Value.B <= 212) //dunkles design
                                                                                                            //mit 120% multiplizieren damit minimum 240 überschritten ist
                        defColor = Color.FromArgb(defColor.Value.A, Convert.ToInt16(defColor.Value.R * 1.2f > 255 ? 255 : defColor.Value.R * 1.2f), Convert.ToInt16(defColor.Value.G * 1.2f > 255 ? 255 : defColor.Value.G * 1.2f), Convert.ToInt16(defColor.Value.B * 1.2f > 255 ? 255 : defColor.Value.B * 1.2f));

                    uninstallSSPDoItBtn.BackColor = defColor.Value;
                }
                else
                {
                    defColor = Color.FromArgb(255, 240, 240, 240);
                    uninstallSSPDoItBtn.BackColor = defColor.Value;
                }
                //++++++++++++++++++++++++ farbe wegen darkmode ++++++++++++++++++
            }
        }

        public void SetSSPUninstallCaption(string caption)
        {
            uninstallSSPActionCaptionLbl.Text = caption;
        }

        /// <summary>
        /// Same pattern as the SSP uninstall method, for the uninstallProgressBar and
        /// uninstallDoItBtn controls.
        /// </summary>
        public void SetLCUninstallProgress(int progress, string actionDone)
        {
            uninstallActionDoneLbl.Text = actionDone;
            uninstallProgressBar.Value = progress;

            if (uninstallProgressBar.Value == 100)
            {
                uninstallActionDoneLbl.Text = LangStuff.GetText(120) + "\n" + LangStuff.GetText(60);
                uninstallDoItBtn.Text = LangStuff.GetText(17);
                uninstallDoItBtn.Enabled = true;

                //++++++++++++++++++++++++ farbe wegen darkmode ++++++++++++++++++
                Color? defColor = CustomButtonColor.GetChromeColor();
                // Same recolouring rule as in SetProgress.
                if (defColor != null)
                {
                    if (defColor == Color.FromArgb(255, 255, 255, 255))
                        defColor = Color.FromArgb(255, 240, 240, 240);
                    else if (defColor.Value.R <= 212 && defColor.Value.G <= 212 && defColor.Value.B <= 212) //dunkles design
                                                                                                            //mit 120% multiplizieren damit minimum 240 überschritten ist
                        defColor = Color.FromArgb(defColor.Value.A, Convert.ToInt16(defColor.Value.R * 1.2f > 255 ? 255 : defColor.Value.R * 1.2f), Convert.ToInt16(defColor.Value.G * 1.2f > 255 ? 255 : defColor.Value.G * 1.2f), Convert.ToInt16(defColor.Value.B * 1.2f > 255 ? 255 : defColor.Value.B * 1.2f));

                    uninstallDoItBtn.BackColor = defColor.Value;
                }
                else
                {
                    defColor = Color.FromArgb(255, 240, 240, 240);
                    uninstallDoItBtn.BackColor = defColor.Value;
                }
                //++++++++++++++++++++++++ farbe wegen darkmode ++++++++++++++++++
            }
        }
        #region TabCtrl switch with Tab next and previous key

        /// <summary>
        /// Returning true marks these key combinations as handled before the controls see them, so
        /// a TabControl cannot change pages with Ctrl+Tab or Ctrl+PageUp/PageDown, with or without
        /// Shift and Alt. Ctrl+Tab with Alt is not listed and goes to the base class like every
        /// other key.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Control | Keys.Tab:
                case Keys.Control | Keys.Shift | Keys.Tab:
                case Keys.Control | Keys.PageUp:
                case Keys.Control | Keys.PageDown:
                case Keys.Control | Keys.PageUp | Keys.Shift:
                case Keys.Control | Keys.PageDown | Keys.Shift:
                case Keys.Control | Keys.PageUp | Keys.Alt:
                case Keys.Control | Keys.PageDown | Keys.Alt:
                case Keys.Control | Keys.PageUp | Keys.Shift | Keys.Alt:
                case Keys.Control | Keys.PageDown | Keys.Shift | Keys.Alt:
                    return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        #region KLProcessForTeamCent

        /// <summary>
        /// Shows or hides the eight teamCent controls (check boxes, text boxes, labels and info
        /// buttons) together, so they never end up half visible.
        /// </summary>
        private void TeamCenterOptionsVisibility(bool visible)
        {
            if (visible)
            {
                teamCentItemTypeCheckBox.Show();
                teamCentNodeCheckBox.Show();

                teamCentNodeTxtBox.Show();
                teamCentItemTypeTxtBox.Show();

                teamCentNodeLbl.Show();
                teamCentItemTypeLbl.Show();

                teamCentNodeInfoBtn.Show();
                teamCentItemTypeInfoBtn.Show();
            }
            else
            {
                teamCentItemTypeCheckBox.Hide();
                teamCentNodeCheckBox.Hide();

                teamCentNodeTxtBox.Hide();
                teamCentItemTypeTxtBox.Hide();

                teamCentNodeLbl.Hide();
                teamCentItemTypeLbl.Hide();

                teamCentNodeInfoBtn.Hide();
                teamCentItemTypeInfoBtn.Hide();
            }
        }

        #endregion
    }
}
