using System.Windows.Forms;

namespace VeltaRio
{
    public partial class VeltaRioFrm : Form
    {
        /// <summary>
        /// Lays out the language, product choice and licence-server pages, the NX version, install
        /// choice and configuration-file pages and the version table of the NX version page, and
        /// adds the wizard pages to installTabCtrl in their order (Next and Back step through it).
        /// </summary>
        private void InitializeComponentPart2()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.installTabCtrl.Controls.Add(this.languageTab);
            this.installTabCtrl.Controls.Add(this.installChoiceTab);
            this.installTabCtrl.Controls.Add(this.lcServPathTab);
            this.installTabCtrl.Controls.Add(this.lcServMacTab);
            this.installTabCtrl.Controls.Add(this.lcServInstTab);
            this.installTabCtrl.Controls.Add(this.abortTab);
            this.installTabCtrl.Controls.Add(this.verwaltTab);
            this.installTabCtrl.Controls.Add(this.nxConfigFileTab);
            this.installTabCtrl.Controls.Add(this.nxReuseTab);
            this.installTabCtrl.Controls.Add(this.nxInstChoiceTab);
            this.installTabCtrl.Controls.Add(this.NXVersion);
            this.installTabCtrl.Controls.Add(this.sspVers);
            this.installTabCtrl.Controls.Add(this.downloadSSPVersionTab);
            this.installTabCtrl.Controls.Add(this.sspChangePathTab);
            this.installTabCtrl.Controls.Add(this.NXOptionsTab);
            this.installTabCtrl.Controls.Add(this.sspLicServerTab);
            this.installTabCtrl.Controls.Add(this.sspInstTab);
            this.installTabCtrl.Controls.Add(this.sspVerwaltTab);
            this.installTabCtrl.Controls.Add(this.instFailedTab);
            this.installTabCtrl.Controls.Add(this.uninstallTab);
            this.installTabCtrl.Controls.Add(this.uninstallDoItTab);
            this.installTabCtrl.Controls.Add(this.uninstallSSPTab);
            this.installTabCtrl.Controls.Add(this.uninstallSSPVersTab);
            this.installTabCtrl.Controls.Add(this.uninstallSSPDoItTab);
            this.installTabCtrl.Controls.Add(this.swOrNX);
            this.installTabCtrl.Controls.Add(this.swSSPSWVersionsTab);
            this.installTabCtrl.Controls.Add(this.swSSPVers);
            this.installTabCtrl.Controls.Add(this.downloadSWSSPVersionTab);
            this.installTabCtrl.Controls.Add(this.swSSPChangePathTab);
            this.installTabCtrl.Controls.Add(this.swSSPLicServerTab);
            this.installTabCtrl.Controls.Add(this.swSSPInstTab);
            this.installTabCtrl.Controls.Add(this.uninstallSWSSPTab);
            this.installTabCtrl.Controls.Add(this.uninstallSWSSPVersTab);
            // 
            // nxVersLbl
            // 
            this.nxVersLbl.AutoSize = true;
            this.nxVersLbl.Font = new System.Drawing.Font("Verdana", 9F);
            this.nxVersLbl.Location = new System.Drawing.Point(12, 108);
            this.nxVersLbl.Name = "nxVersLbl";
            this.nxVersLbl.Size = new System.Drawing.Size(94, 14);
            this.nxVersLbl.TabIndex = 23;
            this.nxVersLbl.Text = "nxVersLbl";
            this.nxVersLbl.Visible = false;
            // 
            // sspVersCapLbl
            // 
            this.sspVersCapLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.sspVersCapLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.sspVersCapLbl.Location = new System.Drawing.Point(11, 103);
            this.sspVersCapLbl.Name = "sspVersCapLbl";
            this.sspVersCapLbl.Size = new System.Drawing.Size(974, 66);
            this.sspVersCapLbl.TabIndex = 20;
            this.sspVersCapLbl.Text = "sspVersCapLbl";
            this.sspVersCapLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // SSPVersNextBtn
            // 
            this.SSPVersNextBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.SSPVersNextBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.SSPVersNextBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.SSPVersNextBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.SSPVersNextBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SSPVersNextBtn.Location = new System.Drawing.Point(829, 485);
            this.SSPVersNextBtn.Name = "SSPVersNextBtn";
            this.SSPVersNextBtn.Size = new System.Drawing.Size(145, 42);
            this.SSPVersNextBtn.TabIndex = 10;
            this.SSPVersNextBtn.Text = "SSPVersNextBtn";
            this.SSPVersNextBtn.UseVisualStyleBackColor = true;
            this.SSPVersNextBtn.Click += new System.EventHandler(this.SSPVersNextBtn_Click);
            // 
            // SSPVersBackBtn
            // 
            this.SSPVersBackBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.SSPVersBackBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.SSPVersBackBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.SSPVersBackBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.SSPVersBackBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SSPVersBackBtn.Location = new System.Drawing.Point(30, 485);
            this.SSPVersBackBtn.Name = "SSPVersBackBtn";
            this.SSPVersBackBtn.Size = new System.Drawing.Size(145, 42);
            this.SSPVersBackBtn.TabIndex = 18;
            this.SSPVersBackBtn.Text = "SSPVersBackBtn";
            this.SSPVersBackBtn.UseVisualStyleBackColor = true;
            this.SSPVersBackBtn.Click += new System.EventHandler(this.SSPVersBackBtn_Click);
            // 
            // neuInstRadioBtn
            // 
            this.neuInstRadioBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.neuInstRadioBtn.AutoSize = true;
            this.neuInstRadioBtn.Location = new System.Drawing.Point(374, 440);
            this.neuInstRadioBtn.Name = "neuInstRadioBtn";
            this.neuInstRadioBtn.Size = new System.Drawing.Size(135, 17);
            this.neuInstRadioBtn.TabIndex = 17;
            this.neuInstRadioBtn.Text = "neuInstRadioBtn";
            this.neuInstRadioBtn.TabStop = true;
            this.neuInstRadioBtn.UseVisualStyleBackColor = true;
            // 
            // updateInstRadioBtn
            // 
            this.updateInstRadioBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.updateInstRadioBtn.AutoSize = true;
            this.updateInstRadioBtn.Location = new System.Drawing.Point(374, 463);
            this.updateInstRadioBtn.Name = "updateInstRadioBtn";
            this.updateInstRadioBtn.Size = new System.Drawing.Size(153, 17);
            this.updateInstRadioBtn.TabIndex = 16;
            this.updateInstRadioBtn.Text = "updateInstRadioBtn";
            this.updateInstRadioBtn.TabStop = true;
            this.updateInstRadioBtn.UseVisualStyleBackColor = true;
            // 
            // sspVersionTable
            // 
            this.sspVersionTable.AllowUserToAddRows = false;
            this.sspVersionTable.AllowUserToDeleteRows = false;
            this.sspVersionTable.AllowUserToResizeColumns = false;
            this.sspVersionTable.AllowUserToResizeRows = false;
            this.sspVersionTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.sspVersionTable.BackgroundColor = System.Drawing.Color.White;
            this.sspVersionTable.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.sspVersionTable.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Verdana", 8.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.sspVersionTable.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.sspVersionTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.sspVersionTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.sspChangelogBtnColumn,
            this.dataGridViewTextBoxColumn2});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Verdana", 8.25F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.sspVersionTable.DefaultCellStyle = dataGridViewCellStyle2;
            this.sspVersionTable.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.sspVersionTable.GridColor = System.Drawing.Color.White;
            this.sspVersionTable.Location = new System.Drawing.Point(120, 180);
            this.sspVersionTable.MultiSelect = false;
            this.sspVersionTable.Name = "sspVersionTable";
            this.sspVersionTable.ReadOnly = true;
            this.sspVersionTable.RowHeadersVisible = false;
            this.sspVersionTable.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.sspVersionTable.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.sspVersionTable.RowTemplate.ReadOnly = true;
            this.sspVersionTable.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.sspVersionTable.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.sspVersionTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.sspVersionTable.ShowCellErrors = false;
            this.sspVersionTable.ShowEditingIcon = false;
            this.sspVersionTable.ShowRowErrors = false;
            this.sspVersionTable.Size = new System.Drawing.Size(756, 244);
            this.sspVersionTable.TabIndex = 16;
            this.sspVersionTable.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.SSPNXVersionTable_CellClick);
            this.sspVersionTable.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.swSSPVersionTable_CellContentClick);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.HeaderText = "Verfügbare SSP Versionen";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // sspChangelogBtnColumn
            // 
            this.sspChangelogBtnColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.sspChangelogBtnColumn.FillWeight = 30F;
            this.sspChangelogBtnColumn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.sspChangelogBtnColumn.HeaderText = "Changelog";
            this.sspChangelogBtnColumn.Name = "sspChangelogBtnColumn";
            this.sspChangelogBtnColumn.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn2.HeaderText = "Status";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // NXVersion
            // 
            this.NXVersion.BackColor = System.Drawing.Color.White;
            this.NXVersion.Controls.Add(this.NXVersBackBtn);
            this.NXVersion.Controls.Add(this.NXVersNextBtn);
            this.NXVersion.Controls.Add(this.NXVersionsListBox);
            this.NXVersion.Controls.Add(this.nxVersCaptionLbl);
            this.NXVersion.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.NXVersion.Location = new System.Drawing.Point(4, 20);
            this.NXVersion.Name = "NXVersion";
            this.NXVersion.Size = new System.Drawing.Size(1000, 536);
            this.NXVersion.TabIndex = 11;
            this.NXVersion.Text = "NXVersion";
            this.NXVersion.Enter += new System.EventHandler(this.NXVersion_Enter);
            // 
            // NXVersBackBtn
            // 
            this.NXVersBackBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.NXVersBackBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.NXVersBackBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.NXVersBackBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.NXVersBackBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.NXVersBackBtn.Location = new System.Drawing.Point(30, 485);
            this.NXVersBackBtn.Name = "NXVersBackBtn";
            this.NXVersBackBtn.Size = new System.Drawing.Size(145, 42);
            this.NXVersBackBtn.TabIndex = 12;
            this.NXVersBackBtn.Text = "NXVersBackBtn";
            this.NXVersBackBtn.UseVisualStyleBackColor = true;
            this.NXVersBackBtn.Click += new System.EventHandler(this.BackBtn_Click);
            // 
            // NXVersNextBtn
            // 
            this.NXVersNextBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.NXVersNextBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.NXVersNextBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.NXVersNextBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.NXVersNextBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.NXVersNextBtn.Location = new System.Drawing.Point(829, 485);
            this.NXVersNextBtn.Name = "NXVersNextBtn";
            this.NXVersNextBtn.Size = new System.Drawing.Size(145, 42);
            this.NXVersNextBtn.TabIndex = 11;
            this.NXVersNextBtn.Text = "NXVersNextBtn";
            this.NXVersNextBtn.UseVisualStyleBackColor = true;
            this.NXVersNextBtn.Click += new System.EventHandler(this.NXVersNextBtn_Click);
            // 
            // NXVersionsListBox
            // 
            this.NXVersionsListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.NXVersionsListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.NXVersionsListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.NXVersionsListBox.Font = new System.Drawing.Font("Verdana", 11F);
            this.NXVersionsListBox.FormattingEnabled = true;
            this.NXVersionsListBox.ItemHeight = 18;
            this.NXVersionsListBox.Location = new System.Drawing.Point(364, 200);
            this.NXVersionsListBox.Name = "NXVersionsListBox";
            this.NXVersionsListBox.Size = new System.Drawing.Size(265, 180);
            this.NXVersionsListBox.TabIndex = 10;
            this.NXVersionsListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.NXVersionsListBox_DrawItem);
            this.NXVersionsListBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NXVersionsListBox_KeyDown);
            // 
            // nxVersCaptionLbl
            // 
            this.nxVersCaptionLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.nxVersCaptionLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.nxVersCaptionLbl.Location = new System.Drawing.Point(11, 112);
            this.nxVersCaptionLbl.Name = "nxVersCaptionLbl";
            this.nxVersCaptionLbl.Size = new System.Drawing.Size(974, 66);
            this.nxVersCaptionLbl.TabIndex = 9;
            this.nxVersCaptionLbl.Text = "nxVersCaptionLbl";
            this.nxVersCaptionLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // nxInstChoiceTab
            // 
            this.nxInstChoiceTab.BackColor = System.Drawing.Color.White;
            this.nxInstChoiceTab.Controls.Add(this.nxInstallChoiceLbl);
            this.nxInstChoiceTab.Controls.Add(this.instChoiceBackBtn);
            this.nxInstChoiceTab.Controls.Add(this.instChoiceNextBtn);
            this.nxInstChoiceTab.Controls.Add(this.customInstLbl);
            this.nxInstChoiceTab.Controls.Add(this.standardInstLbl);
            this.nxInstChoiceTab.Controls.Add(this.customInstRadio);
            this.nxInstChoiceTab.Controls.Add(this.standardInstRadio);
            this.nxInstChoiceTab.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.nxInstChoiceTab.Location = new System.Drawing.Point(4, 20);
            this.nxInstChoiceTab.Name = "nxInstChoiceTab";
            this.nxInstChoiceTab.Size = new System.Drawing.Size(1000, 536);
            this.nxInstChoiceTab.TabIndex = 12;
            this.nxInstChoiceTab.Text = "nxInstChoiceTab";
            this.nxInstChoiceTab.Enter += new System.EventHandler(this.NXInstChoiceTab_Enter);
            // 
            // nxInstallChoiceLbl
            // 
            this.nxInstallChoiceLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.nxInstallChoiceLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.nxInstallChoiceLbl.LinkColor = System.Drawing.Color.Black;
            this.nxInstallChoiceLbl.Location = new System.Drawing.Point(11, 112);
            this.nxInstallChoiceLbl.Name = "nxInstallChoiceLbl";
            this.nxInstallChoiceLbl.Size = new System.Drawing.Size(974, 66);
            this.nxInstallChoiceLbl.TabIndex = 16;
            this.nxInstallChoiceLbl.Text = "nxInstallChoiceLbl";
            this.nxInstallChoiceLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.nxInstallChoiceLbl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabel1_LinkClicked);
            this.nxInstallChoiceLbl.Click += new System.EventHandler(this.NXInstallChoiceLbl_Click);
            // 
            // instChoiceBackBtn
            // 
            this.instChoiceBackBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.instChoiceBackBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.instChoiceBackBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.instChoiceBackBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.instChoiceBackBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.instChoiceBackBtn.Location = new System.Drawing.Point(30, 485);
            this.instChoiceBackBtn.Name = "instChoiceBackBtn";
            this.instChoiceBackBtn.Size = new System.Drawing.Size(145, 42);
            this.instChoiceBackBtn.TabIndex = 15;
            this.instChoiceBackBtn.Text = "instChoiceBackBtn";
            this.instChoiceBackBtn.UseVisualStyleBackColor = true;
            this.instChoiceBackBtn.Click += new System.EventHandler(this.BackBtn_Click);
            // 
            // instChoiceNextBtn
            // 
            this.instChoiceNextBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.instChoiceNextBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.instChoiceNextBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.instChoiceNextBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.instChoiceNextBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.instChoiceNextBtn.Location = new System.Drawing.Point(829, 485);
            this.instChoiceNextBtn.Name = "instChoiceNextBtn";
            this.instChoiceNextBtn.Size = new System.Drawing.Size(145, 42);
            this.instChoiceNextBtn.TabIndex = 14;
            this.instChoiceNextBtn.Text = "instChoiceNextBtn";
            this.instChoiceNextBtn.UseVisualStyleBackColor = true;
            this.instChoiceNextBtn.Click += new System.EventHandler(this.InstChoiceNextBtn_Click);
            // 
            // customInstLbl
            // 
            this.customInstLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.customInstLbl.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.customInstLbl.Location = new System.Drawing.Point(230, 300);
            this.customInstLbl.Name = "customInstLbl";
            this.customInstLbl.Size = new System.Drawing.Size(700, 40);
            this.customInstLbl.TabIndex = 13;
            this.customInstLbl.Text = "customInstLbl";
            this.customInstLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // standardInstLbl
            // 
            this.standardInstLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.standardInstLbl.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.standardInstLbl.Location = new System.Drawing.Point(230, 230);
            this.standardInstLbl.Name = "standardInstLbl";
            this.standardInstLbl.Size = new System.Drawing.Size(700, 40);
            this.standardInstLbl.TabIndex = 12;
            this.standardInstLbl.Text = "standardInstLbl";
            this.standardInstLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // customInstRadio
            // 
            this.customInstRadio.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.customInstRadio.AutoSize = true;
            this.customInstRadio.Font = new System.Drawing.Font("Verdana", 11F);
            this.customInstRadio.Location = new System.Drawing.Point(100, 310);
            this.customInstRadio.Name = "customInstRadio";
            this.customInstRadio.Size = new System.Drawing.Size(120, 17);
            this.customInstRadio.TabIndex = 11;
            this.customInstRadio.Text = "customInstRadio";
            this.customInstRadio.TabStop = true;
            this.customInstRadio.UseVisualStyleBackColor = true;
            // 
            // standardInstRadio
            // 
            this.standardInstRadio.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.standardInstRadio.AutoSize = true;
            this.standardInstRadio.Checked = true;
            this.standardInstRadio.Font = new System.Drawing.Font("Verdana", 11F);
            this.standardInstRadio.Location = new System.Drawing.Point(100, 240);
            this.standardInstRadio.Name = "standardInstRadio";
            this.standardInstRadio.Size = new System.Drawing.Size(120, 17);
            this.standardInstRadio.TabIndex = 10;
            this.standardInstRadio.Text = "standardInstRadio";
            this.standardInstRadio.TabStop = true;
            this.standardInstRadio.UseVisualStyleBackColor = true;
            // 
            // nxConfigFileTab
            // 
            this.nxConfigFileTab.BackColor = System.Drawing.Color.White;
            this.nxConfigFileTab.Controls.Add(this.nxConfigFileCaptionLbl);
            this.nxConfigFileTab.Controls.Add(this.nxConfigFileCopyBtn);
            this.nxConfigFileTab.Controls.Add(this.nxConfigFilePathTxtBox);
            this.nxConfigFileTab.Controls.Add(this.nxConfigFileNextBtn);
            this.nxConfigFileTab.Controls.Add(this.nxConfigFileBackBtn);
            this.nxConfigFileTab.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.nxConfigFileTab.Location = new System.Drawing.Point(4, 20);
            this.nxConfigFileTab.Name = "nxConfigFileTab";
            this.nxConfigFileTab.Size = new System.Drawing.Size(1000, 536);
            this.nxConfigFileTab.TabIndex = 10;
            this.nxConfigFileTab.Text = "nxConfigFileTab";
            this.nxConfigFileTab.Enter += new System.EventHandler(this.NXConfigFileTab_Enter);
            // 
            // nxConfigFileCaptionLbl
            // 
            this.nxConfigFileCaptionLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.nxConfigFileCaptionLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.nxConfigFileCaptionLbl.Location = new System.Drawing.Point(11, 112);
            this.nxConfigFileCaptionLbl.Name = "nxConfigFileCaptionLbl";
            this.nxConfigFileCaptionLbl.Size = new System.Drawing.Size(974, 120);
            this.nxConfigFileCaptionLbl.TabIndex = 20;
            this.nxConfigFileCaptionLbl.Text = "nxConfigFileCaptionLbl";
            this.nxConfigFileCaptionLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // nxConfigFileCopyBtn
            // 
            this.nxConfigFileCopyBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nxConfigFileCopyBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.nxConfigFileCopyBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.nxConfigFileCopyBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.nxConfigFileCopyBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.nxConfigFileCopyBtn.Location = new System.Drawing.Point(737, 258);
            this.nxConfigFileCopyBtn.Name = "nxConfigFileCopyBtn";
            this.nxConfigFileCopyBtn.Size = new System.Drawing.Size(65, 23);
            this.nxConfigFileCopyBtn.TabIndex = 19;
            this.nxConfigFileCopyBtn.Text = "nxConfigFileCopyBtn";
            this.nxConfigFileCopyBtn.UseVisualStyleBackColor = true;
            this.nxConfigFileCopyBtn.Click += new System.EventHandler(this.Button1_Click_1);
            // 
            // nxConfigFilePathTxtBox
            // 
            this.nxConfigFilePathTxtBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.nxConfigFilePathTxtBox.BackColor = System.Drawing.Color.White;
            this.nxConfigFilePathTxtBox.Font = new System.Drawing.Font("Verdana", 8.75F);
            this.nxConfigFilePathTxtBox.Location = new System.Drawing.Point(202, 258);
            this.nxConfigFilePathTxtBox.Name = "nxConfigFilePathTxtBox";
            this.nxConfigFilePathTxtBox.Size = new System.Drawing.Size(529, 22);
            this.nxConfigFilePathTxtBox.TabIndex = 18;
            this.nxConfigFilePathTxtBox.Text = "nxConfigFilePathTxtBox";
            this.nxConfigFilePathTxtBox.ReadOnly = true;
            this.nxConfigFilePathTxtBox.Click += new System.EventHandler(this.NXConfigFilePathTxtBox_Click);
            // 
            // nxConfigFileNextBtn
            // 
            this.nxConfigFileNextBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.nxConfigFileNextBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.nxConfigFileNextBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.nxConfigFileNextBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.nxConfigFileNextBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.nxConfigFileNextBtn.Location = new System.Drawing.Point(829, 485);
            this.nxConfigFileNextBtn.Name = "nxConfigFileNextBtn";
            this.nxConfigFileNextBtn.Size = new System.Drawing.Size(145, 42);
            this.nxConfigFileNextBtn.TabIndex = 17;
            this.nxConfigFileNextBtn.Text = "nxConfigFileNextBtn";
            this.nxConfigFileNextBtn.UseVisualStyleBackColor = true;
            this.nxConfigFileNextBtn.Click += new System.EventHandler(this.NXConfigFileNextBtn_Click);
            // 
            // nxConfigFileBackBtn
            // 
            this.nxConfigFileBackBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.nxConfigFileBackBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.nxConfigFileBackBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.nxConfigFileBackBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.nxConfigFileBackBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.nxConfigFileBackBtn.Location = new System.Drawing.Point(30, 485);
            this.nxConfigFileBackBtn.Name = "nxConfigFileBackBtn";
            this.nxConfigFileBackBtn.Size = new System.Drawing.Size(145, 42);
            this.nxConfigFileBackBtn.TabIndex = 16;
            this.nxConfigFileBackBtn.Text = "nxConfigFileBackBtn";
            this.nxConfigFileBackBtn.UseVisualStyleBackColor = true;
            this.nxConfigFileBackBtn.Click += new System.EventHandler(this.NXConfigFileBackBtn_Click);
            // 
            // lcServInstTab
            // 
            this.lcServInstTab.BackColor = System.Drawing.Color.White;
            this.lcServInstTab.Controls.Add(this.installBackBtn);
            this.lcServInstTab.Controls.Add(this.actionDoneLbl);
            this.lcServInstTab.Controls.Add(this.installBtn);
            this.lcServInstTab.Controls.Add(this.installProgressBar);
            this.lcServInstTab.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lcServInstTab.Location = new System.Drawing.Point(4, 20);
            this.lcServInstTab.Name = "lcServInstTab";
            this.lcServInstTab.Size = new System.Drawing.Size(1000, 536);
            this.lcServInstTab.TabIndex = 5;
            this.lcServInstTab.Text = "lcServInstTab";
            // 
            // installBackBtn
            // 
            this.installBackBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.installBackBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.installBackBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.installBackBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.installBackBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.installBackBtn.Location = new System.Drawing.Point(30, 485);
            this.installBackBtn.Name = "installBackBtn";
            this.installBackBtn.Size = new System.Drawing.Size(145, 42);
            this.installBackBtn.TabIndex = 9;
            this.installBackBtn.Text = "installBackBtn";
            this.installBackBtn.UseVisualStyleBackColor = true;
            this.installBackBtn.Click += new System.EventHandler(this.BackBtn_Click);
            // 
            // actionDoneLbl
            // 
            this.actionDoneLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.actionDoneLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.actionDoneLbl.Location = new System.Drawing.Point(11, 120);
            this.actionDoneLbl.Name = "actionDoneLbl";
            this.actionDoneLbl.Size = new System.Drawing.Size(974, 120);
            this.actionDoneLbl.TabIndex = 8;
            this.actionDoneLbl.Text = "actionDoneLbl";
            this.actionDoneLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // installBtn
            // 
            this.installBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.installBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.installBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.installBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.installBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.installBtn.Location = new System.Drawing.Point(829, 485);
            this.installBtn.Name = "installBtn";
            this.installBtn.Size = new System.Drawing.Size(145, 42);
            this.installBtn.TabIndex = 7;
            this.installBtn.Text = "installBtn";
            this.installBtn.UseVisualStyleBackColor = true;
            this.installBtn.Click += new System.EventHandler(this.InstallBtn_Click);
            // 
            // installProgressBar
            // 
            this.installProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.installProgressBar.Location = new System.Drawing.Point(120, 260);
            this.installProgressBar.Name = "installProgressBar";
            this.installProgressBar.Size = new System.Drawing.Size(756, 23);
            this.installProgressBar.TabIndex = 6;
            this.installProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.installProgressBar.Visible = false;
            // 
            // lcServMacTab
            // 
            this.lcServMacTab.BackColor = System.Drawing.Color.White;
            this.lcServMacTab.Controls.Add(this.custMacAddressBtn);
            this.lcServMacTab.Controls.Add(this.macLbl);
            this.lcServMacTab.Controls.Add(this.macTable);
            this.lcServMacTab.Controls.Add(this.macNextBtn);
            this.lcServMacTab.Controls.Add(this.macBackBtn);
            this.lcServMacTab.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lcServMacTab.Location = new System.Drawing.Point(4, 20);
            this.lcServMacTab.Name = "lcServMacTab";
            this.lcServMacTab.Size = new System.Drawing.Size(1000, 536);
            this.lcServMacTab.TabIndex = 4;
            this.lcServMacTab.Text = "lcServMacTab";
            // 
            // custMacAddressBtn
            // 
            this.custMacAddressBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.custMacAddressBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.custMacAddressBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.custMacAddressBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.custMacAddressBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.custMacAddressBtn.Location = new System.Drawing.Point(423, 485);
            this.custMacAddressBtn.Name = "custMacAddressBtn";
            this.custMacAddressBtn.Size = new System.Drawing.Size(145, 42);
            this.custMacAddressBtn.TabIndex = 12;
            this.custMacAddressBtn.Text = "custMacAddressBtn";
            this.custMacAddressBtn.UseVisualStyleBackColor = true;
            this.custMacAddressBtn.Click += new System.EventHandler(this.CustMacAddressBtn_Click);
            // 
            // macLbl
            // 
            this.macLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.macLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.macLbl.Location = new System.Drawing.Point(11, 103);
            this.macLbl.Name = "macLbl";
            this.macLbl.Size = new System.Drawing.Size(974, 66);
            this.macLbl.TabIndex = 11;
            this.macLbl.Text = "macLbl";
            this.macLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // macTable
            // 
            this.macTable.AllowUserToAddRows = false;
            this.macTable.AllowUserToDeleteRows = false;
            this.macTable.AllowUserToResizeColumns = false;
            this.macTable.AllowUserToResizeRows = false;
            this.macTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.macTable.BackgroundColor = System.Drawing.Color.White;
            this.macTable.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.macTable.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Verdana", 8.25F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.macTable.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.macTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.macTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.desc,
            this.macAddress});
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Verdana", 8.25F);
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.macTable.DefaultCellStyle = dataGridViewCellStyle5;
            this.macTable.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.macTable.GridColor = System.Drawing.Color.White;
            this.macTable.Location = new System.Drawing.Point(120, 180);
            this.macTable.MultiSelect = false;
            this.macTable.Name = "macTable";
            this.macTable.ReadOnly = true;
            this.macTable.RowHeadersVisible = false;
            this.macTable.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.macTable.RowsDefaultCellStyle = dataGridViewCellStyle6;
            this.macTable.RowTemplate.ReadOnly = true;
            this.macTable.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.macTable.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.macTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.macTable.ShowCellErrors = false;
            this.macTable.ShowEditingIcon = false;
            this.macTable.ShowRowErrors = false;
            this.macTable.Size = new System.Drawing.Size(756, 244);
            this.macTable.TabIndex = 10;
            this.macTable.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.MacTable_CellClick);
            // 
            // desc
            // 
            this.desc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.desc.FillWeight = 70F;
            this.desc.HeaderText = "Netzwerkadapter";
            this.desc.Name = "desc";
            this.desc.ReadOnly = true;
            this.desc.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // macAddress
            // 
            this.macAddress.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.macAddress.FillWeight = 30F;
            this.macAddress.HeaderText = "MAC-Adresse";
            this.macAddress.Name = "macAddress";
            this.macAddress.ReadOnly = true;
            this.macAddress.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // macNextBtn
            // 
            this.macNextBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.macNextBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.macNextBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.macNextBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.macNextBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.macNextBtn.Location = new System.Drawing.Point(829, 485);
            this.macNextBtn.Name = "macNextBtn";
            this.macNextBtn.Size = new System.Drawing.Size(145, 42);
            this.macNextBtn.TabIndex = 9;
            this.macNextBtn.Text = "macNextBtn";
            this.macNextBtn.UseVisualStyleBackColor = true;
            this.macNextBtn.Click += new System.EventHandler(this.NextBtnClick);
            // 
            // macBackBtn
            // 
            this.macBackBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.macBackBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.macBackBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.macBackBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.macBackBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.macBackBtn.Location = new System.Drawing.Point(30, 485);
            this.macBackBtn.Name = "macBackBtn";
            this.macBackBtn.Size = new System.Drawing.Size(145, 42);
            this.macBackBtn.TabIndex = 8;
            this.macBackBtn.Text = "macBackBtn";
            this.macBackBtn.UseVisualStyleBackColor = true;
            this.macBackBtn.Click += new System.EventHandler(this.BackBtn_Click);
            // 
            // lcServPathTab
            // 
            this.lcServPathTab.BackColor = System.Drawing.Color.White;
            this.lcServPathTab.Controls.Add(this.changePathBtn);
            this.lcServPathTab.Controls.Add(this.choosePathLbl);
            this.lcServPathTab.Controls.Add(this.choosePathNextBtn);
            this.lcServPathTab.Controls.Add(this.choosePathBackBtn);
            this.lcServPathTab.Controls.Add(this.choosePathTxtBox);
            this.lcServPathTab.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lcServPathTab.Location = new System.Drawing.Point(4, 20);
            this.lcServPathTab.Name = "lcServPathTab";
            this.lcServPathTab.Size = new System.Drawing.Size(1000, 536);
            this.lcServPathTab.TabIndex = 3;
            this.lcServPathTab.Text = "lcServPathTab";
            // 
            // changePathBtn
            // 
            this.changePathBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.changePathBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.changePathBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.changePathBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.changePathBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.changePathBtn.Location = new System.Drawing.Point(737, 258);
            this.changePathBtn.Name = "changePathBtn";
            this.changePathBtn.Size = new System.Drawing.Size(65, 23);
            this.changePathBtn.TabIndex = 11;
            this.changePathBtn.Text = "changePathBtn";
            this.changePathBtn.UseVisualStyleBackColor = true;
            this.changePathBtn.Click += new System.EventHandler(this.ChangePathBtn_Click);
            // 
            // choosePathLbl
            // 
            this.choosePathLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.choosePathLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.choosePathLbl.Location = new System.Drawing.Point(11, 150);
            this.choosePathLbl.Name = "choosePathLbl";
            this.choosePathLbl.Size = new System.Drawing.Size(974, 66);
            this.choosePathLbl.TabIndex = 10;
            this.choosePathLbl.Text = "choosePathLbl";
            this.choosePathLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // choosePathNextBtn
            // 
            this.choosePathNextBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.choosePathNextBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.choosePathNextBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.choosePathNextBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.choosePathNextBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.choosePathNextBtn.Location = new System.Drawing.Point(829, 485);
            this.choosePathNextBtn.Name = "choosePathNextBtn";
            this.choosePathNextBtn.Size = new System.Drawing.Size(145, 42);
            this.choosePathNextBtn.TabIndex = 9;
            this.choosePathNextBtn.Text = "choosePathNextBtn";
            this.choosePathNextBtn.UseVisualStyleBackColor = true;
            this.choosePathNextBtn.Click += new System.EventHandler(this.NextBtnClick);
            // 
            // choosePathBackBtn
            // 
            this.choosePathBackBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.choosePathBackBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.choosePathBackBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.choosePathBackBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.choosePathBackBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.choosePathBackBtn.Location = new System.Drawing.Point(30, 485);
            this.choosePathBackBtn.Name = "choosePathBackBtn";
            this.choosePathBackBtn.Size = new System.Drawing.Size(145, 42);
            this.choosePathBackBtn.TabIndex = 8;
            this.choosePathBackBtn.Text = "choosePathBackBtn";
            this.choosePathBackBtn.UseVisualStyleBackColor = true;
            this.choosePathBackBtn.Click += new System.EventHandler(this.ChoosePathBackBtn_Click);
            // 
            // choosePathTxtBox
            // 
            this.choosePathTxtBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.choosePathTxtBox.BackColor = System.Drawing.Color.White;
            this.choosePathTxtBox.Font = new System.Drawing.Font("Verdana", 8.75F);
            this.choosePathTxtBox.Location = new System.Drawing.Point(202, 258);
            this.choosePathTxtBox.Name = "choosePathTxtBox";
            this.choosePathTxtBox.Size = new System.Drawing.Size(529, 22);
            this.choosePathTxtBox.TabIndex = 7;
            this.choosePathTxtBox.Text = "choosePathTxtBox";
            this.choosePathTxtBox.WordWrap = false;
            this.choosePathTxtBox.TextChanged += new System.EventHandler(this.ChoosePathTxtBox_TextChanged);
            this.choosePathTxtBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ChoosePathTxtBox_KeyDown);
            // 
            // installChoiceTab
            // 
            this.installChoiceTab.BackColor = System.Drawing.Color.White;
            this.installChoiceTab.Controls.Add(this.titleLbl);
            this.installChoiceTab.Controls.Add(this.progListBox);
            this.installChoiceTab.Controls.Add(this.chooseProgLbl);
            this.installChoiceTab.Controls.Add(this.progNextBtn);
            this.installChoiceTab.Controls.Add(this.progBackBtn);
            this.installChoiceTab.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.installChoiceTab.Location = new System.Drawing.Point(4, 20);
            this.installChoiceTab.Name = "installChoiceTab";
            this.installChoiceTab.Size = new System.Drawing.Size(1000, 536);
            this.installChoiceTab.TabIndex = 1;
            this.installChoiceTab.Text = "installChoiceTab";
            this.installChoiceTab.Enter += new System.EventHandler(this.InstallChoiceTab_Enter);
            // 
            // titleLbl
            // 
            this.titleLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.titleLbl.Font = new System.Drawing.Font("Verdana", 15F);
            this.titleLbl.Location = new System.Drawing.Point(11, 20);
            this.titleLbl.Name = "titleLbl";
            this.titleLbl.Size = new System.Drawing.Size(974, 60);
            this.titleLbl.TabIndex = 12;
            this.titleLbl.Text = "titleLbl";
            this.titleLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // progListBox
            // 
            this.progListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.progListBox.Font = new System.Drawing.Font("Verdana", 11F);
            this.progListBox.FormattingEnabled = true;
            this.progListBox.ItemHeight = 18;
            this.progListBox.Location = new System.Drawing.Point(207, 180);
            this.progListBox.Name = "progListBox";
            this.progListBox.Size = new System.Drawing.Size(616, 270);
            this.progListBox.TabIndex = 11;
            this.progListBox.Visible = false;
            this.progListBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ProgListBox_KeyDown);
            // 
            // chooseProgLbl
            // 
            this.chooseProgLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.chooseProgLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.chooseProgLbl.Location = new System.Drawing.Point(11, 112);
            this.chooseProgLbl.Name = "chooseProgLbl";
            this.chooseProgLbl.Size = new System.Drawing.Size(974, 66);
            this.chooseProgLbl.TabIndex = 10;
            this.chooseProgLbl.Text = "chooseProgLbl";
            this.chooseProgLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // progNextBtn
            // 
            this.progNextBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.progNextBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.progNextBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.progNextBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.progNextBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.progNextBtn.Location = new System.Drawing.Point(829, 485);
            this.progNextBtn.Name = "progNextBtn";
            this.progNextBtn.Size = new System.Drawing.Size(145, 42);
            this.progNextBtn.TabIndex = 9;
            this.progNextBtn.Text = "progNextBtn";
            this.progNextBtn.UseVisualStyleBackColor = true;
            this.progNextBtn.Click += new System.EventHandler(this.ChooseProgNextClick);
            // 
            // progBackBtn
            // 
            this.progBackBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.progBackBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.progBackBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.progBackBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.progBackBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.progBackBtn.Location = new System.Drawing.Point(30, 485);
            this.progBackBtn.Name = "progBackBtn";
            this.progBackBtn.Size = new System.Drawing.Size(145, 42);
            this.progBackBtn.TabIndex = 8;
            this.progBackBtn.Text = "progBackBtn";
            this.progBackBtn.UseVisualStyleBackColor = true;
            this.progBackBtn.Click += new System.EventHandler(this.BackBtn_Click);
            // 
            // languageTab
            // 
            this.languageTab.BackColor = System.Drawing.Color.White;
            this.languageTab.Controls.Add(this.instProgramVersionLbl);
            this.languageTab.Controls.Add(this.copyrightLbl);
            this.languageTab.Controls.Add(this.captionLbl);
            this.languageTab.Controls.Add(this.abortBtn);
            this.languageTab.Controls.Add(this.welcomeLbl);
            this.languageTab.Controls.Add(this.langNextBtn);
            this.languageTab.Controls.Add(this.logoPictureBox);
            this.languageTab.Controls.Add(this.langComboBox);
            this.languageTab.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.languageTab.Location = new System.Drawing.Point(4, 20);
            this.languageTab.Name = "languageTab";
            this.languageTab.Size = new System.Drawing.Size(1000, 536);
            this.languageTab.TabIndex = 0;
            this.languageTab.Text = "languageTab";
            this.languageTab.Enter += new System.EventHandler(this.LanguageTab_Enter);
            // 
            // instProgramVersionLbl
            // 
            this.instProgramVersionLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.instProgramVersionLbl.AutoSize = true;
            this.instProgramVersionLbl.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.instProgramVersionLbl.Location = new System.Drawing.Point(12, 12);
            this.instProgramVersionLbl.Name = "instProgramVersionLbl";
            this.instProgramVersionLbl.Size = new System.Drawing.Size(200, 14);
            this.instProgramVersionLbl.TabIndex = 15;
            this.instProgramVersionLbl.Text = "instProgramVersionLbl";
            // 
            // copyrightLbl
            // 
            this.copyrightLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.copyrightLbl.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.copyrightLbl.Location = new System.Drawing.Point(11, 460);
            this.copyrightLbl.Name = "copyrightLbl";
            this.copyrightLbl.Size = new System.Drawing.Size(974, 20);
            this.copyrightLbl.TabIndex = 14;
            this.copyrightLbl.Text = "copyrightLbl";
            this.copyrightLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // captionLbl
            // 
            this.captionLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.captionLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.captionLbl.Location = new System.Drawing.Point(11, 250);
            this.captionLbl.Name = "captionLbl";
            this.captionLbl.Size = new System.Drawing.Size(974, 40);
            this.captionLbl.TabIndex = 13;
            this.captionLbl.Text = "captionLbl";
            this.captionLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // abortBtn
            // 
            this.abortBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.abortBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.abortBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.abortBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.abortBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.abortBtn.Location = new System.Drawing.Point(30, 485);
            this.abortBtn.Name = "abortBtn";
            this.abortBtn.Size = new System.Drawing.Size(145, 42);
            this.abortBtn.TabIndex = 12;
            this.abortBtn.Text = "abortBtn";
            this.abortBtn.UseVisualStyleBackColor = true;
            this.abortBtn.Click += new System.EventHandler(this.AbortBtn_Click);
            // 
            // welcomeLbl
            // 
            this.welcomeLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.welcomeLbl.Font = new System.Drawing.Font("Verdana", 15F);
            this.welcomeLbl.Location = new System.Drawing.Point(11, 180);
            this.welcomeLbl.Name = "welcomeLbl";
            this.welcomeLbl.Size = new System.Drawing.Size(974, 66);
            this.welcomeLbl.TabIndex = 11;
            this.welcomeLbl.Text = "welcomeLbl";
            this.welcomeLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // langNextBtn
            // 
            this.langNextBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.langNextBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.langNextBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.langNextBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.langNextBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.langNextBtn.Location = new System.Drawing.Point(829, 485);
            this.langNextBtn.Name = "langNextBtn";
            this.langNextBtn.Size = new System.Drawing.Size(145, 42);
            this.langNextBtn.TabIndex = 10;
            this.langNextBtn.Text = "langNextBtn";
            this.langNextBtn.UseVisualStyleBackColor = true;
            this.langNextBtn.Click += new System.EventHandler(this.NextBtnClick);
            // 
            // logoPictureBox
            // 
            this.logoPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.logoPictureBox.Image = global::VeltaRio.Properties.Resources.logo;
            this.logoPictureBox.Location = new System.Drawing.Point(400, 30);
            this.logoPictureBox.Name = "logoPictureBox";
            this.logoPictureBox.Size = new System.Drawing.Size(200, 120);
            this.logoPictureBox.TabIndex = 9;
            this.logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.logoPictureBox.TabStop = false;
            // 
            // langComboBox
            // 
            this.langComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.langComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.langComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.langComboBox.Font = new System.Drawing.Font("Verdana", 11F);
            this.langComboBox.FormattingEnabled = true;
            this.langComboBox.Location = new System.Drawing.Point(364, 300);
            this.langComboBox.Name = "langComboBox";
            this.langComboBox.Size = new System.Drawing.Size(265, 26);
            this.langComboBox.TabIndex = 8;
            this.langComboBox.SelectedIndexChanged += new System.EventHandler(this.LangComboBox_SelectedIndexChanged);
        }
    }
}
