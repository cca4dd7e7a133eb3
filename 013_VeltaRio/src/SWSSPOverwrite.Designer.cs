namespace VeltaRio
{
    partial class SWSSPOverwrite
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SWSSPOverwrite));
            this.swSSPOverwVersionTable = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sspPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.swSSPOverwVersBtn = new System.Windows.Forms.Button();
            this.swSSPOverwVersCapLbl = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.swSSPOverwVersionTable)).BeginInit();
            this.SuspendLayout();
            // 
            // swSSPOverwVersionTable
            // 
            this.swSSPOverwVersionTable.AllowUserToAddRows = false;
            this.swSSPOverwVersionTable.AllowUserToDeleteRows = false;
            this.swSSPOverwVersionTable.AllowUserToResizeRows = false;
            this.swSSPOverwVersionTable.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.swSSPOverwVersionTable.BackgroundColor = System.Drawing.Color.White;
            this.swSSPOverwVersionTable.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.swSSPOverwVersionTable.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            headerStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = System.Drawing.Color.White;
            headerStyle.Font = new System.Drawing.Font("Verdana", 8.25F);
            headerStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            headerStyle.SelectionBackColor = System.Drawing.Color.LightGray;
            headerStyle.SelectionForeColor = System.Drawing.Color.Black;
            headerStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.swSSPOverwVersionTable.ColumnHeadersDefaultCellStyle = headerStyle;
            this.swSSPOverwVersionTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.swSSPOverwVersionTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.sspPath});
            cellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = System.Drawing.SystemColors.Window;
            cellStyle.Font = new System.Drawing.Font("Verdana", 8.25F);
            cellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle.SelectionBackColor = System.Drawing.Color.LightGray;
            cellStyle.SelectionForeColor = System.Drawing.Color.Black;
            cellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.swSSPOverwVersionTable.DefaultCellStyle = cellStyle;
            this.swSSPOverwVersionTable.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.swSSPOverwVersionTable.GridColor = System.Drawing.Color.White;
            this.swSSPOverwVersionTable.Location = new System.Drawing.Point(29, 85);
            this.swSSPOverwVersionTable.MultiSelect = false;
            this.swSSPOverwVersionTable.Name = "swSSPOverwVersionTable";
            this.swSSPOverwVersionTable.ReadOnly = true;
            this.swSSPOverwVersionTable.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.swSSPOverwVersionTable.RowHeadersVisible = false;
            this.swSSPOverwVersionTable.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.swSSPOverwVersionTable.RowTemplate.ReadOnly = true;
            this.swSSPOverwVersionTable.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.swSSPOverwVersionTable.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.swSSPOverwVersionTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.swSSPOverwVersionTable.ShowCellErrors = false;
            this.swSSPOverwVersionTable.ShowEditingIcon = false;
            this.swSSPOverwVersionTable.ShowRowErrors = false;
            this.swSSPOverwVersionTable.Size = new System.Drawing.Size(490, 180);
            this.swSSPOverwVersionTable.TabIndex = 16;
            this.swSSPOverwVersionTable.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.SSPOverwVersionTable_CellClick);
            this.swSSPOverwVersionTable.DoubleClick += new System.EventHandler(this.SSPOverwVersionTable_DoubleClick);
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
            this.sspPath.FillWeight = 85F;
            this.sspPath.HeaderText = "Pfad";
            this.sspPath.Name = "sspPath";
            this.sspPath.ReadOnly = true;
            // 
            // swSSPOverwVersBtn
            // 
            this.swSSPOverwVersBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.swSSPOverwVersBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.swSSPOverwVersBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.swSSPOverwVersBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.swSSPOverwVersBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.swSSPOverwVersBtn.Location = new System.Drawing.Point(178, 300);
            this.swSSPOverwVersBtn.Name = "swSSPOverwVersBtn";
            this.swSSPOverwVersBtn.Size = new System.Drawing.Size(169, 42);
            this.swSSPOverwVersBtn.TabIndex = 17;
            this.swSSPOverwVersBtn.Text = "swSSPOverwVersBtn";
            this.swSSPOverwVersBtn.UseVisualStyleBackColor = true;
            this.swSSPOverwVersBtn.Click += new System.EventHandler(this.SWSSPOverwVersBtn_Click);
            // 
            // swSSPOverwVersCapLbl
            // 
            this.swSSPOverwVersCapLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.swSSPOverwVersCapLbl.Location = new System.Drawing.Point(1, 1);
            this.swSSPOverwVersCapLbl.Name = "swSSPOverwVersCapLbl";
            this.swSSPOverwVersCapLbl.Size = new System.Drawing.Size(550, 66);
            this.swSSPOverwVersCapLbl.TabIndex = 21;
            this.swSSPOverwVersCapLbl.Text = "swSSPOverwVersCapLbl";
            this.swSSPOverwVersCapLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // SWSSPOverwrite
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(552, 361);
            this.Controls.Add(this.swSSPOverwVersCapLbl);
            this.Controls.Add(this.swSSPOverwVersBtn);
            this.Controls.Add(this.swSSPOverwVersionTable);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SWSSPOverwrite";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "swSSPOverwrite";
            this.Load += new System.EventHandler(this.SWSSPOverwrite_Load);
            ((System.ComponentModel.ISupportInitialize)(this.swSSPOverwVersionTable)).EndInit();
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.DataGridView swSSPOverwVersionTable;
        private System.Windows.Forms.Button swSSPOverwVersBtn;
        private System.Windows.Forms.Label swSSPOverwVersCapLbl;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn sspPath;
    }
}
