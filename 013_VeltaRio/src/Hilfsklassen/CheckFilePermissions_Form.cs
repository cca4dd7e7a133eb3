/*
 * Shows whether the program's working folders and files can be written, and lets the user act on
 * each entry. The constructor builds a custom image list box over the designer's list box and
 * fills it through CheckPermissionsAndFillListBox, which the refresh button and the reuse-path
 * item call again. Each row's image index is the permission code from CheckFilePermissions, and
 * the legend images and the support mail both read that code. OpenTheForm is set during filling
 * for callers, and ContextMenuOpened is kept by the menu's Opened and Closed events so hover
 * handling leaves the selection alone while the menu is shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace VeltaRio.Hilfsklassen
{
    public partial class CheckFilePermissions_Form : Form
    {
        /// <summary>
        /// Set true by the menu's Opened event and false by its Closed event, so the mouse-leave
        /// handler keeps the selected row while the context menu is up.
        /// </summary>
        public bool ContextMenuOpened { get; private set; }

        /// <summary>
        /// Recomputed on every fill; it is true when any of the checked locations reports a code
        /// that calls for the dialog.
        /// </summary>
        public bool OpenTheForm { get; private set; }

        /// <summary>
        /// Row list that is actually shown; it is created here rather than in the designer, so it
        /// is not among the designer-disposed components list.
        /// </summary>
        public GListBox permissionListBox = new GListBox();

        public CheckFilePermissions_Form()
        {
            InitializeComponent();

            // The four images are added in the same order as the designer legend (write-no,
            // write-yes, question, not-used), so a row's permission code 0–3 picks the matching
            // legend picture.
            ImageList iguana = new ImageList { ImageSize = new Size(50, 50) };
            iguana.Images.Add(Properties.Resources.writeno);
            iguana.Images.Add(Properties.Resources.writeyes);
            iguana.Images.Add(Properties.Resources.question);
            iguana.Images.Add(Properties.Resources.nouse);

            permissionListBox.ImageList = iguana;
            Controls.Add(permissionListBox);
            permissionListBox.Parent = this;
            permissionListBox.BringToFront();
            permissionListBox.Font = new Font("Verdana", 16f);
            permissionListBox.BorderStyle = BorderStyle.None;
            // Size, location and anchor are copied from the hidden designer list box, so moving
            // that box in the designer moves the visible list too.
            permissionListBox.Height = checkFilePermissionsListBox.Height;
            permissionListBox.Width = checkFilePermissionsListBox.Width;
            permissionListBox.Location = checkFilePermissionsListBox.Location;
            permissionListBox.Anchor = checkFilePermissionsListBox.Anchor;
            permissionListBox.Focus();
            // Row height of 78 leaves room for the 50×50 image plus text lines.
            permissionListBox.ItemHeight = 78;
            permissionListBox.MouseDown += PermissionListBox_MouseDown;
            permissionListBox.MouseMove += ListBoxHover_MouseMove;
            permissionListBox.MouseLeave += ListBoxHover_MouseLeave;

            // Every visible caption is replaced by localized text, so the designer Text values
            // never reach the user.
            Text = LangStuff.GetText(136);
            // The localized caption uses "\n\r" as its line break, which is swapped for the
            // platform newline.
            chekFilePermCapLbl.Text = LangStuff.GetText(126).Replace("\n\r", Environment.NewLine);
            writeYesLbl.Text = LangStuff.GetText(127);
            writeNoLbl.Text = LangStuff.GetText(128);
            notFoundLbl.Text = LangStuff.GetText(129);
            notUsedLbl.Text = LangStuff.GetText(130);
            refreshPermsBtn.Text = LangStuff.GetText(131);
            contactSupportBtn.Text = LangStuff.GetText(132);
            pfadInZwischenablageKopierenToolStripMenuItem.Text = LangStuff.GetText(113);
            ordnerOeffnenToolStripMenuItem.Text = LangStuff.GetText(114);
            alsReusePfadWählenToolStripMenuItem.Text = LangStuff.GetText(115);
            skipPermissionCheckChkBox.Text = LangStuff.GetText(137);

            // The handler is detached while the stored flag is copied in; otherwise setting
            // Checked to true here would raise the warning dialog before the form is even shown.
            skipPermissionCheckChkBox.CheckedChanged -= skipPermissionCheckChkBox_CheckedChanged;
            skipPermissionCheckChkBox.Checked = VeltaRio.SkipPermissionCheck;
            skipPermissionCheckChkBox.CheckedChanged += skipPermissionCheckChkBox_CheckedChanged;

            // Fill My Button with Colors
            foreach (Control button in CustomButtonColor.GetAll(this, typeof(Button)))
            {
                var btn = (Button)button;
                try
                {
                    // Only buttons without a background image and with non-empty text are
                    // recolored on the normal path; the catch branch recolors the button anyway
                    // after logging.
                    var bgImg = btn.BackgroundImage; // if the backgropud is not null the function will error out
                    if (bgImg == null) // resize the image according to the height of the control and change the background color
                    {
                        if (!string.IsNullOrEmpty(btn.Text))
                        {
                            CustomButtonColor.ChangeButtonColor(btn);
                        }
                    }
                }
                catch (Exception ex) // we are here because there is an image so call it without resizing and without ChangebtnColor
                {
                    VeltaRio.Log.Debug(ex);
                    CustomButtonColor.ChangeButtonColor(btn);
                }
            }

            // Filling runs in the constructor, so OpenTheForm is already valid when the caller
            // decides whether to show the form.
            CheckPermissionsAndFillListBox();
        }

        private void PermissionListBox_MouseDown(object sender, MouseEventArgs e)
        {
            // Selection follows the click point first, so the context menu's Opening check sees
            // the row under the pointer; IndexFromPoint gives -1 on empty space, which clears the
            // selection.
            GListBox listBox = (GListBox)sender;
            var point = new Point(e.X, e.Y);
            listBox.SelectedIndex = listBox.IndexFromPoint(point);

            if (e.Button == MouseButtons.Right)
            {
                listBoxContextMenu.Show(listBox, e.X, e.Y);
            }
        }

        /// <summary>
        /// Rebuilds the list from scratch with up to four rows in fixed order: Custom Dirs, UG
        /// Custom Dirs, UGII Env, Program Data; a code outside a switch's cases adds no row for
        /// that location.
        /// </summary>
        private void CheckPermissionsAndFillListBox()
        {
            string customDir = NXInfo.GetCustomDirFromNXInfo(); // %UGII_USER_DIR%\custom
            string ugcustomDir = NXInfo.GetUGCustomDirFromNXInfo(); // %UGII_CUSTOM_DIRECTORY_FILE%
            string ugiiEnvFile = NXEnv.SSPUGIIEnvFile;

            // The constructor of CheckFilePermissions is where the codes are computed; this method
            // only reads its four properties.
            var permissions = new CheckFilePermissions(customDir, ugcustomDir, ugiiEnvFile, "");

            permissionListBox.Items.Clear();
            // Reset before the switches, because each switch may only raise it; a refresh that now
            // finds everything writable clears it again.
            OpenTheForm = false; // only open the form||  if one of these files has no write acces to the user

            // The permission code is passed straight through as the row's image index.
            switch (permissions.CustomDirWritePerm)
            {
                case 0:
                    permissionListBox.Items.Add(new GListBoxItem("Custom Dirs", customDir, 0, "", ""));
                    break;
                case 1:
                    permissionListBox.Items.Add(new GListBoxItem("Custom Dirs", customDir, 1, "", ""));
                    break;
                case 2:
                    permissionListBox.Items.Add(new GListBoxItem("Custom Dirs", customDir, 2, "", ""));
                    break;
                case 3:
                    permissionListBox.Items.Add(new GListBoxItem("Custom Dirs", customDir, 3, "", ""));
                    break;
            }

            switch (permissions.UgCustomDirWritePerm)
            {
                case 0:
                    permissionListBox.Items.Add(new GListBoxItem("UG Custom Dirs", ugcustomDir, 0, "", ""));
                    // The UG custom directory only forces the dialog when the user custom
                    // directory is not writable (code 1); e.g. Custom=1, UgCustom=0 leaves
                    // OpenTheForm false, Custom=0, UgCustom=0 sets it true.
                    if (permissions.CustomDirWritePerm != 1)
                    {
                        OpenTheForm = true;
                    } // only open form if UGII_User_dir is not available for write
                    break;
                case 1:
                    permissionListBox.Items.Add(new GListBoxItem("UG Custom Dirs", ugcustomDir, 1, "", ""));
                    break;
                case 2:
                    permissionListBox.Items.Add(new GListBoxItem("UG Custom Dirs", ugcustomDir, 2, "", ""));
                    if (permissions.CustomDirWritePerm != 1)
                    {
                        OpenTheForm = true; // only open form if UGII_User_dir is not available for write
                    }

                    break;
                case 3:
                    permissionListBox.Items.Add(new GListBoxItem("UG Custom Dirs", ugcustomDir, 3, "", ""));
                    if (permissions.CustomDirWritePerm != 1)
                    {
                        OpenTheForm = true; // only open form if UGII_User_dir is not available for write
                    }

                    break;
            }

            switch (permissions.UgiiEnvWritePerm)
            {
                // Codes 0 and 2 for the environment file always set OpenTheForm; code 3 adds a row
                // but does not.
                case 0:
                    permissionListBox.Items.Add(new GListBoxItem("UGII Env", ugiiEnvFile, 0, "", ""));
                    OpenTheForm = true;
                    break;
                case 1:
                    permissionListBox.Items.Add(new GListBoxItem("UGII Env", ugiiEnvFile, 1, "", ""));
                    break;
                case 2:
                    permissionListBox.Items.Add(new GListBoxItem("UGII Env", ugiiEnvFile, 2, "", ""));
                    OpenTheForm = true;
                    break;
                case 3:
                    permissionListBox.Items.Add(new GListBoxItem("UGII Env", ugiiEnvFile, 3, "", ""));
                    break;
            }

            // The program-data row shows a fixed subfolder of the machine-wide application data
            // folder rather than a path read from the checker.
            string kliProgData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zenledex");

            // This switch has no case 3, so a code of 3 here leaves out the Program Data row.
            switch (permissions.ProgramDataWritePerm)
            {
                case 0:
                    permissionListBox.Items.Add(new GListBoxItem("Program Data", kliProgData, 0, "", ""));
                    OpenTheForm = true;
                    break;
                case 1:
                    permissionListBox.Items.Add(new GListBoxItem("Program Data", kliProgData, 1, "", ""));
                    break;
                case 2:
                    permissionListBox.Items.Add(new GListBoxItem("Program Data", kliProgData, 2, "", ""));
                    OpenTheForm = true;
                    break;
            }
        }

        private void CheckFileRights_Form_Load(object sender, EventArgs e)
        {
        }

        private void PermissionListBox_Click(object sender, EventArgs e)
        {
            // Casts e to MouseEventArgs and toggles the context menu: closes it if already shown,
            // otherwise opens it at the click point.
            base.OnClick(e);
            MouseEventArgs args = (MouseEventArgs)e;
            var listBox = (GListBox)sender;
            permissionListBox.SelectedIndex = listBox.SelectedIndex;
            Console.WriteLine(ContextMenuOpened);
            if (ContextMenuOpened)
            {
                listBoxContextMenu.Close();
            }
            else
            {
                listBoxContextMenu.Show(listBox, args.X, args.Y);
            }
        }

        /// <summary>
        /// Copies the absolute form of the selected row's path; the menu only opens with a row
        /// selected, so the index is valid here.
        /// </summary>
        private void pfadInZwischenablageKopierenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GListBox listBox = permissionListBox;
            var item = (GListBoxItem)(listBox.Items[listBox.SelectedIndex]);
            string path = Path.GetFullPath(item.Line2);
            Clipboard.SetText(path);
        }

        private void ordnerOeffnenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GListBox listBox = permissionListBox;
            var item = (GListBoxItem)(listBox.Items[listBox.SelectedIndex]);
            // Both forms are taken up front: the full path decides the branch, the parent
            // directory is the fallback target.
            string path = Path.GetDirectoryName(item.Line2);
            string pathToFile = Path.GetFullPath(item.Line2);

            // An existing file is opened in Explorer with the file highlighted; anything else,
            // such as a folder or a missing path, opens its parent, e.g. "C:\a\dir" opens "C:\a".
            if (File.Exists(pathToFile))
            {
                System.Diagnostics.Process.Start("explorer.exe", $"/select,\"{pathToFile}\"");
            }
            else
            {
                System.Diagnostics.Process.Start("explorer.exe", $"{path}");
            }
        }

        /// <summary>
        /// Fires for clicks on the form itself, so sender is the form, the cast yields null, and
        /// the list selection is cleared when the user clicks outside it.
        /// </summary>
        private void CheckFileRights_Form_MouseDown(object sender, MouseEventArgs e)
        {
            var listBox = sender as GListBox;
            if (listBox != permissionListBox)
            {
                permissionListBox.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Hover selection: the cursor is mapped into list coordinates and the row under it is
        /// selected; empty space below the last row (index -1) keeps the current selection.
        /// </summary>
        private void ListBoxHover_MouseMove(object sender, MouseEventArgs e)
        {
            // https://stackoverflow.com/questions/658690/how-to-get-the-listitem-under-the-mouse-pointer-on-a-mousemove-with-c-sharp
            var listBox = (GListBox)sender;
            var point = listBox.PointToClient(Cursor.Position);
            int index = listBox.IndexFromPoint(point);
            if (index < 0)
            {
                return;
            }

            listBox.SelectedIndex = index;
        }

        private void ListBoxHover_MouseLeave(object sender, EventArgs e)
        {
            // While the context menu is open, the pointer leaving the list must not clear the row
            // the menu acts on.
            if (ContextMenuOpened == false)
            {
                var listBox = (GListBox)sender;
                listBox.ClearSelected();
            }
        }

        private void contextMenuStrip1_Opened(object sender, EventArgs e)
        {
            ContextMenuOpened = true;
        }

        private void contextMenuStrip1_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            ContextMenuOpened = false;
        }

        private void refreshPermsBtn_Click(object sender, EventArgs e)
        {
            CheckPermissionsAndFillListBox();
        }

        private void contactSupportBtn_Click(object sender, EventArgs e)
        {
            // Versions whose major part has at least four characters are written as the major
            // version plus " Series"; shorter ones use the full version string.
            string mailSubject = string.Format(LangStuff.GetText(103), NX.NXVersionMajor.Length >= 4 ? NX.NXVersionMajor + " Series" : NX.NXVersion); //StrSubjSuppMail
            string mailBody = string.Format(LangStuff.GetText(104), VeltaRio.InstProgramVersion); //StrBodySuppMail

            // One block per row: the localized line with caption and path, the status text picked
            // by image index with leading spaces trimmed, then two breaks.
            foreach (var line in permissionListBox.Items)
            {
                var line2 = (GListBoxItem)line;
                mailBody = mailBody + string.Format(LangStuff.GetText(105), line2.Text, line2.Line2); // StrBodyPermissionLine
                switch (line2.ImageIndex)
                {
                    case 0:
                        mailBody = mailBody + LangStuff.GetText(128).TrimStart(' '); // notWriteable
                        break;
                    case 1:
                        mailBody = mailBody + LangStuff.GetText(127).TrimStart(' '); // Writeable
                        break;
                    case 2:
                        mailBody = mailBody + LangStuff.GetText(129).TrimStart(' '); // notFound
                        break;
                    case 3:
                        mailBody = mailBody + LangStuff.GetText(130).TrimStart(' '); // notUsed
                        break;
                }

                mailBody = mailBody + "<br><br>"; //new line
            }
            // Only spaces and the "<br>" markers are encoded for the mailto URI, e.g. "a b<br>"
            // becomes "a%20b%0A"; other characters are passed as they are.
            System.Diagnostics.Process.Start("mailto:support@zenledex.com?subject=" + mailSubject.Replace(" ", "%20") + "&body=" + mailBody.Replace(" ", "%20").Replace("<br>", "%0A"));
        }

        private void skipPermissionCheckChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (skipPermissionCheckChkBox.Checked)
            {
                // Ticking asks for confirmation; Yes stores the flag and closes the form so the
                // check is bypassed.
                DialogResult skipPermissionCheck = MessageBox.Show(LangStuff.GetText(138), LangStuff.GetText(50), MessageBoxButtons.YesNo, MessageBoxIcon.Warning); // StrWarnSkipPermissionCheck StrWarnCaption
                if (skipPermissionCheck == DialogResult.Yes)
                {
                    VeltaRio.SkipPermissionCheck = true;
                    Close();
                } // close to skip
                else
                {
                    // Unticking here re-enters this handler with Checked false, which runs the
                    // else branch and stores false again.
                    skipPermissionCheckChkBox.Checked = false;
                    VeltaRio.SkipPermissionCheck = false;
                }
            }
            else
            {
                VeltaRio.SkipPermissionCheck = false;
            }
        }

        /// <summary>
        /// Cancels the menu when no row is selected, so the item handlers can index Items without a
        /// bounds check.
        /// </summary>
        private void listBoxContextMenu_Opening(object sender, CancelEventArgs e)
        {
            GListBox listBox = permissionListBox;
            if (listBox.SelectedIndex < 0)
            {
                e.Cancel = true;
                return;
            }

            var item = (GListBoxItem)(listBox.Items[listBox.SelectedIndex]);
            // Only show this for Reuse Lib Stuff
            if (item.Text.IndexOf("reuse", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                alsReusePfadWählenToolStripMenuItem.Visible = true;
            }
            else
            {
                alsReusePfadWählenToolStripMenuItem.Visible = false;
            }

            // With an empty path the item is visible but greyed out, since there is nothing to
            // choose.
            if (string.IsNullOrEmpty(item.Line2))
            {
                alsReusePfadWählenToolStripMenuItem.Enabled = false;
            }
            else
            {
                alsReusePfadWählenToolStripMenuItem.Enabled = true;
            }

            // The check mark shows which row's path matches the current reuse library path by
            // exact string comparison.
            if (item.Line2.Equals(NXReuse.PathToReuseLibFile))
            {
                alsReusePfadWählenToolStripMenuItem.Checked = true;
            }
            else
            {
                alsReusePfadWählenToolStripMenuItem.Checked = false;
            }
        }

        private void alsReusePfadWählenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clicking an already checked entry does nothing; otherwise the full path becomes the
            // reuse library path and the list is rebuilt.
            if (!alsReusePfadWählenToolStripMenuItem.Checked)
            {
                GListBox listBox = permissionListBox;
                int selectedIndex = listBox.SelectedIndex;
                var item = (GListBoxItem)(listBox.Items[selectedIndex]);
                string usedPath = Path.GetFullPath(item.Line2);
                NXReuse.PathToReuseLibFile = usedPath;
                CheckPermissionsAndFillListBox();
                // Rebuilding clears the selection, so the previous index is restored to keep the
                // same row highlighted.
                if (listBox.Items.Count >= selectedIndex)
                {
                    listBox.SelectedIndex = selectedIndex;
                }
            }
        }
    }
}
