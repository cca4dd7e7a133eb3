/*
 * Works like SSPOverwrite but shows only a version column and a path column, and picks its data
 * source at construction. When InstallDstv is true, the versions and paths come from Dstv;
 * otherwise they come from SWX. Load fills the grid and leaves OK disabled. A cell click stores
 * the row index in selectedRow and enables OK only for data rows. OK, or a double-click on a row,
 * sets ClosedNormally to false and closes the form, after which the caller reads both public
 * members.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VeltaRio.Properties;

namespace VeltaRio
{
    public partial class SWSSPOverwrite : Form
    {
        public bool ClosedNormally { get; private set; } = true;
        public int selectedRow = -1;
        /// <summary>
        /// Set once in the constructor and read by Load to choose both the version source and the
        /// first column's header text.
        /// </summary>
        readonly bool InstallDstv;

        public SWSSPOverwrite(bool Dstv = false)
        {
            InstallDstv = Dstv;
            InitializeComponent();
        }

        private void SWSSPOverwrite_Load(object sender, EventArgs e)
        {
            swSSPOverwVersionTable.Columns[1].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;

            swSSPOverwVersionTable.Columns[0].HeaderText = InstallDstv ? LangStuff.GetText(310) : LangStuff.GetText(23);
            swSSPOverwVersionTable.Columns[1].HeaderText = LangStuff.GetText(32);

            Text                    = LangStuff.GetText(149);
            swSSPOverwVersCapLbl.Text  = LangStuff.GetText(215);

            swSSPOverwVersBtn.Text = "OK";
            swSSPOverwVersBtn.Enabled = false;

            //--------------------------------------------- Get Installed Versions
            List<string> installedVersions;
            // Here Dstv names the type, not the constructor's bool parameter, which is out of
            // scope in this method.
            if (InstallDstv)
                installedVersions = Dstv.GetInstalledVersions();
            else
                installedVersions = SWX.GetInstalledVersions(false);

            foreach (string version in installedVersions)
            {
                string path;
                if (InstallDstv)
                    path = Dstv.GetInstallPathForVersion(version);
                else
                    path = SWX.GetInstallPathForVersion(version);
                
                var v = version;
                // Only the part before the first underscore is displayed, e.g. "12_x" shows as
                // "12", while the untrimmed key was already used for the path lookup.
                if (v.Contains("_"))
                {
                    int index = v.IndexOf("_", StringComparison.OrdinalIgnoreCase);
                    v = v.Substring(0, index);
                }

                swSSPOverwVersionTable.Rows.Add(v, path);
            }
            swSSPOverwVersionTable.ClearSelection();

            //------------------------------------------------ Style Buttons
            foreach (Control ctrl in CustomButtonColor.GetAll(this, typeof(Button)))
                if (!ctrl.Name.Equals("button1"))
                    CustomButtonColor.ChangeButtonColor((Button)ctrl);
        }

        private void SWSSPOverwVersBtn_Click(object sender, EventArgs e)
        {
            ClosedNormally = false;
            Close();
        }

        private void SSPOverwVersionTable_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            selectedRow = e.RowIndex;
            // A header click gives RowIndex -1, which both clears the choice and disables OK.
            swSSPOverwVersBtn.Enabled = e.RowIndex >= 0;
        }

        private void SSPOverwVersionTable_DoubleClick(object sender, EventArgs e)
        {
            if (selectedRow < 0)
                return;
            SWSSPOverwVersBtn_Click(sender, e);
        }
    }
}
