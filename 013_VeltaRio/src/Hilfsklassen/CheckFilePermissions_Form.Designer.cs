namespace VeltaRio.Hilfsklassen
{
    partial class CheckFilePermissions_Form
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckFilePermissions_Form));
            this.checkFilePermissionsListBox = new System.Windows.Forms.ListBox();
            this.writeNoLbl = new System.Windows.Forms.Label();
            this.legendeImageList = new System.Windows.Forms.ImageList(this.components);
            this.writeYesLbl = new System.Windows.Forms.Label();
            this.notFoundLbl = new System.Windows.Forms.Label();
            this.notUsedLbl = new System.Windows.Forms.Label();
            this.listBoxContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.pfadInZwischenablageKopierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ordnerOeffnenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alsReusePfadWählenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chekFilePermCapLbl = new System.Windows.Forms.Label();
            this.refreshPermsBtn = new System.Windows.Forms.Button();
            this.contactSupportBtn = new System.Windows.Forms.Button();
            this.skipPermissionCheckChkBox = new System.Windows.Forms.CheckBox();
            this.listBoxContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkFilePermissionsListBox
            // 
            this.checkFilePermissionsListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkFilePermissionsListBox.Font = new System.Drawing.Font("Verdana", 11F);
            this.checkFilePermissionsListBox.FormattingEnabled = true;
            this.checkFilePermissionsListBox.ItemHeight = 18;
            this.checkFilePermissionsListBox.Location = new System.Drawing.Point(13, 98);
            this.checkFilePermissionsListBox.Name = "checkFilePermissionsListBox";
            this.checkFilePermissionsListBox.Size = new System.Drawing.Size(765, 418);
            this.checkFilePermissionsListBox.TabIndex = 0;
            this.checkFilePermissionsListBox.Visible = false;
            // 
            // writeNoLbl
            // 
            this.writeNoLbl.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.writeNoLbl.Font = new System.Drawing.Font("Verdana", 8F);
            this.writeNoLbl.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.writeNoLbl.ImageIndex = 0;
            this.writeNoLbl.ImageList = this.legendeImageList;
            this.writeNoLbl.Location = new System.Drawing.Point(193, 582);
            this.writeNoLbl.Name = "writeNoLbl";
            this.writeNoLbl.Size = new System.Drawing.Size(213, 50);
            this.writeNoLbl.TabIndex = 2;
            this.writeNoLbl.Text = "writeNoLbl";
            this.writeNoLbl.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // legendeImageList
            // 
            this.legendeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("legendeImageList.ImageStream")));
            this.legendeImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.legendeImageList.Images.SetKeyName(0, "writeno.png");
            this.legendeImageList.Images.SetKeyName(1, "writeyes.png");
            this.legendeImageList.Images.SetKeyName(2, "question.png");
            this.legendeImageList.Images.SetKeyName(3, "nouse.png");
            // 
            // writeYesLbl
            // 
            this.writeYesLbl.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.writeYesLbl.Font = new System.Drawing.Font("Verdana", 8F);
            this.writeYesLbl.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.writeYesLbl.ImageIndex = 1;
            this.writeYesLbl.ImageList = this.legendeImageList;
            this.writeYesLbl.Location = new System.Drawing.Point(12, 582);
            this.writeYesLbl.Name = "writeYesLbl";
            this.writeYesLbl.Size = new System.Drawing.Size(175, 50);
            this.writeYesLbl.TabIndex = 3;
            this.writeYesLbl.Text = "writeYesLbl";
            this.writeYesLbl.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // notFoundLbl
            // 
            this.notFoundLbl.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.notFoundLbl.Font = new System.Drawing.Font("Verdana", 8F);
            this.notFoundLbl.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.notFoundLbl.ImageIndex = 2;
            this.notFoundLbl.ImageList = this.legendeImageList;
            this.notFoundLbl.Location = new System.Drawing.Point(396, 582);
            this.notFoundLbl.Name = "notFoundLbl";
            this.notFoundLbl.Size = new System.Drawing.Size(187, 50);
            this.notFoundLbl.TabIndex = 4;
            this.notFoundLbl.Text = "notFoundLbl";
            this.notFoundLbl.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // notUsedLbl
            // 
            this.notUsedLbl.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.notUsedLbl.Font = new System.Drawing.Font("Verdana", 8F);
            this.notUsedLbl.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.notUsedLbl.ImageIndex = 3;
            this.notUsedLbl.ImageList = this.legendeImageList;
            this.notUsedLbl.Location = new System.Drawing.Point(589, 582);
            this.notUsedLbl.Name = "notUsedLbl";
            this.notUsedLbl.Size = new System.Drawing.Size(194, 50);
            this.notUsedLbl.TabIndex = 5;
            this.notUsedLbl.Text = "notUsedLbl";
            this.notUsedLbl.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // listBoxContextMenu
            // 
            this.listBoxContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pfadInZwischenablageKopierenToolStripMenuItem,
            this.ordnerOeffnenToolStripMenuItem,
            this.alsReusePfadWählenToolStripMenuItem});
            this.listBoxContextMenu.Name = "contextMenuStrip1";
            this.listBoxContextMenu.Size = new System.Drawing.Size(298, 70);
            this.listBoxContextMenu.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.contextMenuStrip1_Closed);
            this.listBoxContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.listBoxContextMenu_Opening);
            this.listBoxContextMenu.Opened += new System.EventHandler(this.contextMenuStrip1_Opened);
            // 
            // pfadInZwischenablageKopierenToolStripMenuItem
            // 
            this.pfadInZwischenablageKopierenToolStripMenuItem.Name = "pfadInZwischenablageKopierenToolStripMenuItem";
            this.pfadInZwischenablageKopierenToolStripMenuItem.Size = new System.Drawing.Size(297, 22);
            this.pfadInZwischenablageKopierenToolStripMenuItem.Text = "Pfad zur Datei in Zwischenablage kopieren";
            this.pfadInZwischenablageKopierenToolStripMenuItem.Click += new System.EventHandler(this.pfadInZwischenablageKopierenToolStripMenuItem_Click);
            // 
            // ordnerOeffnenToolStripMenuItem
            // 
            this.ordnerOeffnenToolStripMenuItem.Name = "ordnerOeffnenToolStripMenuItem";
            this.ordnerOeffnenToolStripMenuItem.Size = new System.Drawing.Size(297, 22);
            this.ordnerOeffnenToolStripMenuItem.Text = "Ordner öffnen...";
            this.ordnerOeffnenToolStripMenuItem.Click += new System.EventHandler(this.ordnerOeffnenToolStripMenuItem_Click);
            // 
            // alsReusePfadWählenToolStripMenuItem
            // 
            this.alsReusePfadWählenToolStripMenuItem.Name = "alsReusePfadWählenToolStripMenuItem";
            this.alsReusePfadWählenToolStripMenuItem.Size = new System.Drawing.Size(297, 22);
            this.alsReusePfadWählenToolStripMenuItem.Text = "Als Reuse Pfad wählen.";
            this.alsReusePfadWählenToolStripMenuItem.Click += new System.EventHandler(this.alsReusePfadWählenToolStripMenuItem_Click);
            // 
            // chekFilePermCapLbl
            // 
            this.chekFilePermCapLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chekFilePermCapLbl.Font = new System.Drawing.Font("Verdana", 12F);
            this.chekFilePermCapLbl.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chekFilePermCapLbl.Location = new System.Drawing.Point(12, 9);
            this.chekFilePermCapLbl.Name = "chekFilePermCapLbl";
            this.chekFilePermCapLbl.Size = new System.Drawing.Size(615, 86);
            this.chekFilePermCapLbl.TabIndex = 6;
            this.chekFilePermCapLbl.Text = "chekFilePermCapLbl";
            this.chekFilePermCapLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // refreshPermsBtn
            // 
            this.refreshPermsBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.refreshPermsBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.refreshPermsBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.refreshPermsBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.refreshPermsBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.refreshPermsBtn.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.refreshPermsBtn.Location = new System.Drawing.Point(633, 32);
            this.refreshPermsBtn.Name = "refreshPermsBtn";
            this.refreshPermsBtn.Size = new System.Drawing.Size(145, 42);
            this.refreshPermsBtn.TabIndex = 7;
            this.refreshPermsBtn.Text = "refreshPermsBtn";
            this.refreshPermsBtn.UseVisualStyleBackColor = true;
            this.refreshPermsBtn.Click += new System.EventHandler(this.refreshPermsBtn_Click);
            // 
            // contactSupportBtn
            // 
            this.contactSupportBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.contactSupportBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.contactSupportBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.contactSupportBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.contactSupportBtn.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.contactSupportBtn.Location = new System.Drawing.Point(303, 522);
            this.contactSupportBtn.Name = "contactSupportBtn";
            this.contactSupportBtn.Size = new System.Drawing.Size(145, 42);
            this.contactSupportBtn.TabIndex = 8;
            this.contactSupportBtn.Text = "contactSupportBtn";
            this.contactSupportBtn.UseVisualStyleBackColor = true;
            this.contactSupportBtn.Click += new System.EventHandler(this.contactSupportBtn_Click);
            // 
            // skipPermissionCheckChkBox
            // 
            this.skipPermissionCheckChkBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.skipPermissionCheckChkBox.AutoSize = true;
            this.skipPermissionCheckChkBox.Location = new System.Drawing.Point(615, 536);
            this.skipPermissionCheckChkBox.Name = "skipPermissionCheckChkBox";
            this.skipPermissionCheckChkBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.skipPermissionCheckChkBox.Size = new System.Drawing.Size(163, 17);
            this.skipPermissionCheckChkBox.TabIndex = 9;
            this.skipPermissionCheckChkBox.Text = "skipPermissionCheckChkBox";
            this.skipPermissionCheckChkBox.UseVisualStyleBackColor = true;
            this.skipPermissionCheckChkBox.CheckedChanged += new System.EventHandler(this.skipPermissionCheckChkBox_CheckedChanged);
            // 
            // CheckFilePermissions_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(790, 641);
            this.Controls.Add(this.skipPermissionCheckChkBox);
            this.Controls.Add(this.contactSupportBtn);
            this.Controls.Add(this.refreshPermsBtn);
            this.Controls.Add(this.chekFilePermCapLbl);
            this.Controls.Add(this.notUsedLbl);
            this.Controls.Add(this.notFoundLbl);
            this.Controls.Add(this.writeYesLbl);
            this.Controls.Add(this.writeNoLbl);
            this.Controls.Add(this.checkFilePermissionsListBox);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(1920, 680);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(806, 680);
            this.Name = "CheckFilePermissions_Form";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CheckFilePermissions_Form";
            this.Load += new System.EventHandler(this.CheckFileRights_Form_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CheckFileRights_Form_MouseDown);
            this.listBoxContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ListBox checkFilePermissionsListBox;
        private System.Windows.Forms.Label writeNoLbl;
        private System.Windows.Forms.Label writeYesLbl;
        private System.Windows.Forms.Label notFoundLbl;
        private System.Windows.Forms.Label notUsedLbl;
        private System.Windows.Forms.ContextMenuStrip listBoxContextMenu;
        private System.Windows.Forms.ToolStripMenuItem pfadInZwischenablageKopierenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ordnerOeffnenToolStripMenuItem;
        private System.Windows.Forms.Label chekFilePermCapLbl;
        private System.Windows.Forms.Button refreshPermsBtn;
        private System.Windows.Forms.Button contactSupportBtn;
        private System.Windows.Forms.CheckBox skipPermissionCheckChkBox;
        private System.Windows.Forms.ToolStripMenuItem alsReusePfadWählenToolStripMenuItem;
        private System.Windows.Forms.ImageList legendeImageList;
    }
}
