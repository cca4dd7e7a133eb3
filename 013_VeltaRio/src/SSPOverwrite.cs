/*
 * Shows a dialog that lists each SSP version reported by NXRegistry, with its install path and the
 * profile path from NX, and lets the user pick one row. Load fills the grid and leaves OK
 * disabled. A cell click stores the row index in selectedRow and enables OK only for data rows.
 * OK, or a double-click on a row, sets ClosedNormally to false and closes the form. The caller
 * then reads ClosedNormally and selectedRow to learn whether a row was chosen, and which one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VeltaRio.Properties;

namespace VeltaRio
{
    public partial class SSPOverwrite : Form
    {
        /// <summary>
        /// Starts true and turns false only on the OK path, so closing through the window's close
        /// box leaves it true.
        /// </summary>
        public bool ClosedNormally { get; private set; } = true;
        public int selectedRow = -1;

        public SSPOverwrite() { InitializeComponent(); }

        private void SSPOverwrite_Load(object sender, EventArgs e)
        {
            sspOverwVersionTable.Columns[1].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;

            sspOverwVersionTable.Columns[0].HeaderText = LangStuff.GetText(22);
            sspOverwVersionTable.Columns[1].HeaderText = LangStuff.GetText(32);
            sspOverwVersionTable.Columns[2].HeaderText = LangStuff.GetText(67);

            Text = LangStuff.GetText(149);
            sspOverwVersCapLbl.Text = LangStuff.GetText(215);

            SSPOverwVersBtn.Text = "OK";
            SSPOverwVersBtn.Enabled = false;

            //--------------------------------------------- Get Installed Versions
            List<string> installedVersions;
            installedVersions = NXRegistry.GetInstalledSSPVersions();
            foreach (string version in installedVersions)
            {
                string path = NXRegistry.GetSSPInstallPathForVersion(version);
                string profilePath = NX.GetProfilePathForSSPVersion(version);
                var v = version;
                // Only the part before the first underscore is displayed, e.g. "12_x" shows as
                // "12"; the untrimmed key has already been passed to both path lookups above.
                if (v.Contains("_"))
                {
                    int index = v.IndexOf("_", StringComparison.OrdinalIgnoreCase);
                    v = v.Substring(0, index);
                }

                sspOverwVersionTable.Rows.Add(v, path, profilePath);
            }
            sspOverwVersionTable.ClearSelection();

            //------------------------------------------------ Style Buttons
            foreach (Control ctrl in CustomButtonColor.GetAll(this, typeof(Button)))
                if (!ctrl.Name.Equals("button1"))
                    CustomButtonColor.ChangeButtonColor((Button)ctrl);
        }

        private void SSPOverwVersBtn_Click(object sender, EventArgs e)
        {
            ClosedNormally = false;
            Close();
        }

        private void SSPOverwVersionTable_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicking a column header raises CellClick with RowIndex -1, which resets selectedRow
            // and disables OK again.
            selectedRow = e.RowIndex;
            SSPOverwVersBtn.Enabled = e.RowIndex >= 0;
        }

        private void SSPOverwVersionTable_DoubleClick(object sender, EventArgs e)
        {
            // Guards against a double-click whose preceding click landed on the header and left
            // selectedRow at -1.
            if (selectedRow < 0)
                return;
            SSPOverwVersBtn_Click(sender, e);
        }
    }
}
