namespace VeltaRio
{
    partial class SSPOverwrite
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
            System.Windows.Forms.DataGridViewCellStyle headerStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle cellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle versionStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SSPOverwrite));
            this.sspOverwVersionTable = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sspPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SSPOverwVersBtn = new System.Windows.Forms.Button();
            this.sspOverwVersCapLbl = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.sspOverwVersionTable)).BeginInit();
            this.SuspendLayout();
            // 
            // sspOverwVersionTable
            // 
            this.sspOverwVersionTable.AllowUserToAddRows = false;
            this.sspOverwVersionTable.AllowUserToDeleteRows = false;
            this.sspOverwVersionTable.AllowUserToResizeRows = false;
            this.sspOverwVersionTable.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.sspOverwVersionTable.BackgroundColor = System.Drawing.Color.White;
            this.sspOverwVersionTable.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.sspOverwVersionTable.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            headerStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = System.Drawing.Color.White;
            headerStyle.Font = new System.Drawing.Font("Verdana", 8.25F);
            headerStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            headerStyle.SelectionBackColor = System.Drawing.Color.LightGray;
            headerStyle.SelectionForeColor = System.Drawing.Color.Black;
            headerStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.sspOverwVersionTable.ColumnHeadersDefaultCellStyle = headerStyle;
            this.sspOverwVersionTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.sspOverwVersionTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.sspPath,
            this.Column1});
            cellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = System.Drawing.SystemColors.Window;
            cellStyle.Font = new System.Drawing.Font("Verdana", 8.25F);
            cellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle.SelectionBackColor = System.Drawing.Color.LightGray;
            cellStyle.SelectionForeColor = System.Drawing.Color.Black;
            cellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.sspOverwVersionTable.DefaultCellStyle = cellStyle;
            this.sspOverwVersionTable.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.sspOverwVersionTable.GridColor = System.Drawing.Color.White;
            this.sspOverwVersionTable.Location = new System.Drawing.Point(29, 75);
            this.sspOverwVersionTable.MultiSelect = false;
            this.sspOverwVersionTable.Name = "sspOverwVersionTable";
            this.sspOverwVersionTable.ReadOnly = true;
            this.sspOverwVersionTable.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.sspOverwVersionTable.RowHeadersVisible = false;
            this.sspOverwVersionTable.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.sspOverwVersionTable.RowTemplate.ReadOnly = true;
            this.sspOverwVersionTable.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.sspOverwVersionTable.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.sspOverwVersionTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.sspOverwVersionTable.ShowCellErrors = false;
            this.sspOverwVersionTable.ShowEditingIcon = false;
            this.sspOverwVersionTable.ShowRowErrors = false;
            this.sspOverwVersionTable.Size = new System.Drawing.Size(592, 180);
            this.sspOverwVersionTable.TabIndex = 16;
            this.sspOverwVersionTable.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.SSPOverwVersionTable_CellClick);
            this.sspOverwVersionTable.DoubleClick += new System.EventHandler(this.SSPOverwVersionTable_DoubleClick);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            versionStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = versionStyle;
            this.dataGridViewTextBoxColumn1.FillWeight = 15F;
            this.dataGridViewTextBoxColumn1.HeaderText = "Version";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // sspPath
            // 
            this.sspPath.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.sspPath.FillWeight = 55F;
            this.sspPath.HeaderText = "Pfad";
            this.sspPath.Name = "sspPath";
            this.sspPath.ReadOnly = true;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column1.FillWeight = 30F;
            this.Column1.HeaderText = "Profilpfad";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // SSPOverwVersBtn
            // 
            this.SSPOverwVersBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.SSPOverwVersBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.SSPOverwVersBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.SSPOverwVersBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.SSPOverwVersBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SSPOverwVersBtn.Location = new System.Drawing.Point(250, 280);
            this.SSPOverwVersBtn.Name = "SSPOverwVersBtn";
            this.SSPOverwVersBtn.Size = new System.Drawing.Size(169, 42);
            this.SSPOverwVersBtn.TabIndex = 17;
            this.SSPOverwVersBtn.Text = "SSPOverwVersBtn";
            this.SSPOverwVersBtn.UseVisualStyleBackColor = true;
            this.SSPOverwVersBtn.Click += new System.EventHandler(this.SSPOverwVersBtn_Click);
            // 
            // sspOverwVersCapLbl
            // 
            this.sspOverwVersCapLbl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.sspOverwVersCapLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.sspOverwVersCapLbl.Location = new System.Drawing.Point(1, 1);
            this.sspOverwVersCapLbl.Name = "sspOverwVersCapLbl";
            this.sspOverwVersCapLbl.Size = new System.Drawing.Size(652, 66);
            this.sspOverwVersCapLbl.TabIndex = 21;
            this.sspOverwVersCapLbl.Text = "sspOverwVersCapLbl";
            this.sspOverwVersCapLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // SSPOverwrite
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(654, 341);
            this.Controls.Add(this.sspOverwVersCapLbl);
            this.Controls.Add(this.SSPOverwVersBtn);
            this.Controls.Add(this.sspOverwVersionTable);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(1920, 380);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(670, 380);
            this.Name = "SSPOverwrite";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SSPOverwrite";
            this.Load += new System.EventHandler(this.SSPOverwrite_Load);
            ((System.ComponentModel.ISupportInitialize)(this.sspOverwVersionTable)).EndInit();
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.DataGridView sspOverwVersionTable;
        private System.Windows.Forms.Button SSPOverwVersBtn;
        private System.Windows.Forms.Label sspOverwVersCapLbl;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn sspPath;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
    }
}
