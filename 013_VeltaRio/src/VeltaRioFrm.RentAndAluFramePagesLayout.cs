/*
 * Sets fonts, positions, anchors and grid columns for several tab pages, a context menu and the
 * form, and wires their events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Compression;
using System.Management;
using System.Security.Cryptography;
using System.ServiceProcess;
using System.Windows.Forms;
using Microsoft.Win32;

namespace VeltaRio
{
    public partial class VeltaRioFrm : Form
    {
        #region Windows Form Designer generated code
        /// <summary>
        /// The closing EndInit and ResumeLayout calls come after every property is set, so each
        /// container lays out once with its final values.
        /// </summary>
        private void InitializeComponentPart6()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VeltaRioFrm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle19 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle20 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle21 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle22 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle23 = new System.Windows.Forms.DataGridViewCellStyle();
            swSSPVerwaltLbl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            swSSPVerwaltLbl.Font = new Font("Verdana", 14F);
            swSSPVerwaltLbl.Location = new Point(11, 112);
            swSSPVerwaltLbl.Name = "swSSPVerwaltLbl";
            swSSPVerwaltLbl.Size = new Size(974, 66);
            swSSPVerwaltLbl.TabIndex = 17;
            swSSPVerwaltLbl.Text = "swSSPVerwaltLbl";
            swSSPVerwaltLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // swSSPRentLicense
            // 
            swSSPRentLicense.BackColor = System.Drawing.Color.White;
            swSSPRentLicense.Controls.Add(label3);
            swSSPRentLicense.Controls.Add(button3);
            swSSPRentLicense.Controls.Add(button5);
            swSSPRentLicense.Controls.Add(dataGridView1);
            swSSPRentLicense.Font = new Font("Verdana", 8.25F);
            swSSPRentLicense.Location = new Point(4, 20);
            swSSPRentLicense.Name = "swSSPRentLicense";
            swSSPRentLicense.Size = new Size(1000, 536);
            swSSPRentLicense.TabIndex = 37;
            swSSPRentLicense.Text = "swSSPRentLicense";
            // 
            // label3
            // 
            label3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            label3.Font = new Font("Verdana", 11F);
            label3.Location = new Point(11, 103);
            label3.Name = "label3";
            label3.Size = new Size(974, 66);
            label3.TabIndex = 20;
            label3.Text = "label3";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // button3
            // 
            button3.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            button3.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            button3.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            button3.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            button3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            button3.Location = new Point(829, 485);
            button3.Name = "button3";
            button3.Size = new Size(145, 42);
            button3.TabIndex = 10;
            button3.Text = "button3";
            button3.UseVisualStyleBackColor = true;
            // 
            // button5
            // 
            button5.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            button5.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            button5.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            button5.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            button5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            button5.Location = new Point(30, 485);
            button5.Name = "button5";
            button5.Size = new Size(145, 42);
            button5.TabIndex = 18;
            button5.Text = "button5";
            button5.UseVisualStyleBackColor = true;
            // 
            // dataGridView1
            // 
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.AllowUserToResizeColumns = false;
            dataGridView1.AllowUserToResizeRows = false;
            dataGridViewCellStyle14.Font = new Font("Verdana", 8.25F);
            dataGridView1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle14;
            dataGridView1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dataGridView1.BackgroundColor = System.Drawing.Color.White;
            dataGridView1.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridView1.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle15.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle15.Font = new Font("Verdana", 8.25F);
            dataGridViewCellStyle15.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle15.SelectionBackColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle15.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle15.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle15;
            dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            swRentLicDescColumn,
            swRentExpireColumn,
            swRentCountColumn});
            dataGridViewCellStyle16.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle16.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle16.Font = new Font("Verdana", 8.25F);
            dataGridViewCellStyle16.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle16.SelectionBackColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle16.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle16.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            dataGridView1.DefaultCellStyle = dataGridViewCellStyle16;
            dataGridView1.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            dataGridView1.GridColor = System.Drawing.Color.White;
            dataGridView1.Location = new Point(120, 180);
            dataGridView1.MultiSelect = false;
            dataGridView1.Name = "dataGridView1";
            dataGridView1.ReadOnly = true;
            dataGridView1.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridView1.RowHeadersVisible = false;
            dataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle17.Font = new Font("Verdana", 8.25F);
            dataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle17;
            dataGridView1.RowTemplate.ReadOnly = true;
            dataGridView1.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            dataGridView1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dataGridView1.ShowCellErrors = false;
            dataGridView1.ShowEditingIcon = false;
            dataGridView1.ShowRowErrors = false;
            dataGridView1.Size = new Size(756, 244);
            dataGridView1.TabIndex = 16;
            // 
            // swRentLicDescColumn
            // 
            swRentLicDescColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            swRentLicDescColumn.HeaderText = "swRentLicDescColumn";
            swRentLicDescColumn.Name = "swRentLicDescColumn";
            swRentLicDescColumn.ReadOnly = true;
            swRentLicDescColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // swRentExpireColumn
            // 
            swRentExpireColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle18.Padding = new System.Windows.Forms.Padding(15, 0, 15, 0);
            swRentExpireColumn.DefaultCellStyle = dataGridViewCellStyle18;
            swRentExpireColumn.FillWeight = 30F;
            swRentExpireColumn.HeaderText = "swRentExpireColumn";
            swRentExpireColumn.Name = "swRentExpireColumn";
            swRentExpireColumn.ReadOnly = true;
            swRentExpireColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            swRentExpireColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // swRentCountColumn
            // 
            swRentCountColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            swRentCountColumn.FillWeight = 30F;
            swRentCountColumn.HeaderText = "swRentCountColumn";
            swRentCountColumn.Name = "swRentCountColumn";
            swRentCountColumn.ReadOnly = true;
            swRentCountColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(button6);
            tabPage1.Controls.Add(button4);
            tabPage1.Location = new Point(4, 20);
            tabPage1.Name = "tabPage1";
            tabPage1.Size = new Size(1000, 536);
            tabPage1.TabIndex = 35;
            tabPage1.Text = "tabPage1";
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // button6
            // 
            button6.Location = new Point(500, 293);
            button6.Name = "button6";
            button6.Size = new Size(75, 23);
            button6.TabIndex = 1;
            button6.Text = "button6";
            button6.UseVisualStyleBackColor = true;
            // 
            // button4
            // 
            button4.Location = new Point(500, 246);
            button4.Name = "button4";
            button4.Size = new Size(75, 23);
            button4.TabIndex = 0;
            button4.Text = "button4";
            button4.UseVisualStyleBackColor = true;
            // 
            // swAluFrameVers
            // 
            swAluFrameVers.BackColor = System.Drawing.Color.White;
            swAluFrameVers.Controls.Add(label1);
            swAluFrameVers.Controls.Add(label2);
            swAluFrameVers.Controls.Add(swAluFrameVersCapLbl);
            swAluFrameVers.Controls.Add(swAluFrameVersNextBtn);
            swAluFrameVers.Controls.Add(swAluFrameVersBackBtn);
            swAluFrameVers.Controls.Add(swAluFrameNeuInstRadioBtn);
            swAluFrameVers.Controls.Add(swAluFrameUpdateInstRadioBtn);
            swAluFrameVers.Controls.Add(swAluFrameVersionTable);
            swAluFrameVers.Font = new Font("Verdana", 8.25F);
            swAluFrameVers.Location = new Point(4, 20);
            swAluFrameVers.Name = "swAluFrameVers";
            swAluFrameVers.Size = new Size(1000, 536);
            swAluFrameVers.TabIndex = 38;
            swAluFrameVers.Text = "swAluFrameVers";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Verdana", 9F);
            label1.Location = new Point(12, 125);
            label1.Name = "label1";
            label1.Size = new Size(45, 14);
            label1.TabIndex = 22;
            label1.Text = "label1";
            label1.Visible = false;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new Font("Verdana", 9F);
            label2.Location = new Point(12, 108);
            label2.Name = "label2";
            label2.Size = new Size(45, 14);
            label2.TabIndex = 21;
            label2.Text = "label2";
            label2.Visible = false;
            // 
            // swAluFrameVersCapLbl
            // 
            swAluFrameVersCapLbl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            swAluFrameVersCapLbl.Font = new Font("Verdana", 11F);
            swAluFrameVersCapLbl.Location = new Point(11, 103);
            swAluFrameVersCapLbl.Name = "swAluFrameVersCapLbl";
            swAluFrameVersCapLbl.Size = new Size(974, 66);
            swAluFrameVersCapLbl.TabIndex = 20;
            swAluFrameVersCapLbl.Text = "swAluFrameVersCapLbl";
            swAluFrameVersCapLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // swAluFrameVersNextBtn
            // 
            swAluFrameVersNextBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            swAluFrameVersNextBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            swAluFrameVersNextBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            swAluFrameVersNextBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            swAluFrameVersNextBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            swAluFrameVersNextBtn.Location = new Point(829, 485);
            swAluFrameVersNextBtn.Name = "swAluFrameVersNextBtn";
            swAluFrameVersNextBtn.Size = new Size(145, 42);
            swAluFrameVersNextBtn.TabIndex = 10;
            swAluFrameVersNextBtn.Text = "swAluFrameVersNextBtn";
            swAluFrameVersNextBtn.UseVisualStyleBackColor = true;
            // 
            // swAluFrameVersBackBtn
            // 
            swAluFrameVersBackBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            swAluFrameVersBackBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            swAluFrameVersBackBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            swAluFrameVersBackBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            swAluFrameVersBackBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            swAluFrameVersBackBtn.Location = new Point(30, 485);
            swAluFrameVersBackBtn.Name = "swAluFrameVersBackBtn";
            swAluFrameVersBackBtn.Size = new Size(145, 42);
            swAluFrameVersBackBtn.TabIndex = 18;
            swAluFrameVersBackBtn.Text = "swAluFrameVersBackBtn";
            swAluFrameVersBackBtn.UseVisualStyleBackColor = true;
            // 
            // swAluFrameNeuInstRadioBtn
            // 
            swAluFrameNeuInstRadioBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            swAluFrameNeuInstRadioBtn.AutoSize = true;
            swAluFrameNeuInstRadioBtn.Location = new Point(374, 440);
            swAluFrameNeuInstRadioBtn.Name = "swAluFrameNeuInstRadioBtn";
            swAluFrameNeuInstRadioBtn.Size = new Size(189, 17);
            swAluFrameNeuInstRadioBtn.TabIndex = 17;
            swAluFrameNeuInstRadioBtn.TabStop = true;
            swAluFrameNeuInstRadioBtn.Text = "swAluFrameNeuInstRadioBtn";
            swAluFrameNeuInstRadioBtn.UseVisualStyleBackColor = true;
            // 
            // swAluFrameUpdateInstRadioBtn
            // 
            swAluFrameUpdateInstRadioBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            swAluFrameUpdateInstRadioBtn.AutoSize = true;
            swAluFrameUpdateInstRadioBtn.Location = new Point(374, 463);
            swAluFrameUpdateInstRadioBtn.Name = "swAluFrameUpdateInstRadioBtn";
            swAluFrameUpdateInstRadioBtn.Size = new Size(207, 17);
            swAluFrameUpdateInstRadioBtn.TabIndex = 16;
            swAluFrameUpdateInstRadioBtn.TabStop = true;
            swAluFrameUpdateInstRadioBtn.Text = "swAluFrameUpdateInstRadioBtn";
            swAluFrameUpdateInstRadioBtn.UseVisualStyleBackColor = true;
            // 
            // swAluFrameVersionTable
            // 
            swAluFrameVersionTable.AllowUserToAddRows = false;
            swAluFrameVersionTable.AllowUserToDeleteRows = false;
            swAluFrameVersionTable.AllowUserToResizeColumns = false;
            swAluFrameVersionTable.AllowUserToResizeRows = false;
            dataGridViewCellStyle19.Font = new Font("Verdana", 8.25F);
            swAluFrameVersionTable.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle19;
            swAluFrameVersionTable.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            swAluFrameVersionTable.BackgroundColor = System.Drawing.Color.White;
            swAluFrameVersionTable.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            swAluFrameVersionTable.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle20.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle20.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle20.Font = new Font("Verdana", 8.25F);
            dataGridViewCellStyle20.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle20.SelectionBackColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle20.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle20.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            swAluFrameVersionTable.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle20;
            swAluFrameVersionTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            swAluFrameVersionTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            dataGridViewTextBoxColumn5,
            dataGridViewButtonColumn1,
            dataGridViewTextBoxColumn10});
            dataGridViewCellStyle21.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle21.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle21.Font = new Font("Verdana", 8.25F);
            dataGridViewCellStyle21.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle21.SelectionBackColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle21.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle21.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            swAluFrameVersionTable.DefaultCellStyle = dataGridViewCellStyle21;
            swAluFrameVersionTable.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            swAluFrameVersionTable.GridColor = System.Drawing.Color.White;
            swAluFrameVersionTable.Location = new Point(120, 180);
            swAluFrameVersionTable.MultiSelect = false;
            swAluFrameVersionTable.Name = "swAluFrameVersionTable";
            swAluFrameVersionTable.ReadOnly = true;
            swAluFrameVersionTable.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            swAluFrameVersionTable.RowHeadersVisible = false;
            swAluFrameVersionTable.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle22.Font = new Font("Verdana", 8.25F);
            swAluFrameVersionTable.RowsDefaultCellStyle = dataGridViewCellStyle22;
            swAluFrameVersionTable.RowTemplate.ReadOnly = true;
            swAluFrameVersionTable.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            swAluFrameVersionTable.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            swAluFrameVersionTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            swAluFrameVersionTable.ShowCellErrors = false;
            swAluFrameVersionTable.ShowEditingIcon = false;
            swAluFrameVersionTable.ShowRowErrors = false;
            swAluFrameVersionTable.Size = new Size(756, 244);
            swAluFrameVersionTable.TabIndex = 16;
            // 
            // dataGridViewTextBoxColumn5
            // 
            dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewTextBoxColumn5.HeaderText = "Verfügbare SSP Versionen";
            dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            dataGridViewTextBoxColumn5.ReadOnly = true;
            dataGridViewTextBoxColumn5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // dataGridViewButtonColumn1
            // 
            dataGridViewButtonColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle23.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle23.Padding = new System.Windows.Forms.Padding(15, 0, 15, 0);
            dataGridViewButtonColumn1.DefaultCellStyle = dataGridViewCellStyle23;
            dataGridViewButtonColumn1.FillWeight = 30F;
            dataGridViewButtonColumn1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            dataGridViewButtonColumn1.HeaderText = "Changelog";
            dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            dataGridViewButtonColumn1.ReadOnly = true;
            dataGridViewButtonColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewTextBoxColumn10
            // 
            dataGridViewTextBoxColumn10.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewTextBoxColumn10.HeaderText = "verfügbar / installiert ";
            dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            dataGridViewTextBoxColumn10.ReadOnly = true;
            dataGridViewTextBoxColumn10.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // listBoxContextMenu
            // 
            listBoxContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            pfadInZwischenablageKopierenToolStripMenuItem,
            ordnerOeffnenToolStripMenuItem});
            listBoxContextMenu.Name = "contextMenuStrip1";
            listBoxContextMenu.Size = new Size(298, 48);
            listBoxContextMenu.Opening += listBoxContextMenu_Opening;
            // 
            // pfadInZwischenablageKopierenToolStripMenuItem
            // 
            pfadInZwischenablageKopierenToolStripMenuItem.Name = "pfadInZwischenablageKopierenToolStripMenuItem";
            pfadInZwischenablageKopierenToolStripMenuItem.Size = new Size(297, 22);
            pfadInZwischenablageKopierenToolStripMenuItem.Text = "Pfad zur Datei in Zwischenablage kopieren";
            // 
            // ordnerOeffnenToolStripMenuItem
            // 
            ordnerOeffnenToolStripMenuItem.Name = "ordnerOeffnenToolStripMenuItem";
            ordnerOeffnenToolStripMenuItem.Size = new Size(297, 22);
            ordnerOeffnenToolStripMenuItem.Text = "Ordner öffnen...";
            ordnerOeffnenToolStripMenuItem.Click += ordnerOeffnenToolStripMenuItem_Click_1;
            // 
            // deactivateAllVersionsBtn
            // 
            deactivateAllVersionsBtn.Anchor = System.Windows.Forms.AnchorStyles.Right;
            deactivateAllVersionsBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            deactivateAllVersionsBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            deactivateAllVersionsBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            deactivateAllVersionsBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            deactivateAllVersionsBtn.Location = new Point(724, 243);
            deactivateAllVersionsBtn.Name = "deactivateAllVersionsBtn";
            deactivateAllVersionsBtn.Size = new Size(145, 42);
            deactivateAllVersionsBtn.TabIndex = 21;
            deactivateAllVersionsBtn.Text = "deactivateAllVersionsBtn";
            deactivateAllVersionsBtn.UseVisualStyleBackColor = true;
            deactivateAllVersionsBtn.Click += deactivateAllVersionsBtn_Click;
            // 
            // VeltaRioFrm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            ClientSize = new Size(1008, 561);
            Controls.Add(installTabCtrl);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "VeltaRioFrm";
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Zenledex Installationsprogramm";
            Load += new System.EventHandler(VeltaRioFrm_Load);
            sspChangePathTab.ResumeLayout(false);
            sspCustomProfilePathSplitContainer.Panel1.ResumeLayout(false);
            sspCustomProfilePathSplitContainer.Panel1.PerformLayout();
            sspCustomProfilePathSplitContainer.Panel2.ResumeLayout(false);
            sspCustomProfilePathSplitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(sspCustomProfilePathSplitContainer)).EndInit();
            sspCustomProfilePathSplitContainer.ResumeLayout(false);
            uninstallTab.ResumeLayout(false);
            abortTab.ResumeLayout(false);
            verwaltTab.ResumeLayout(false);
            verwaltPnl.ResumeLayout(false);
            verwaltPnl.PerformLayout();
            sspVers.ResumeLayout(false);
            sspVers.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(sspVersionTable)).EndInit();
            NXVersion.ResumeLayout(false);
            nxInstChoiceTab.ResumeLayout(false);
            nxInstChoiceTab.PerformLayout();
            nxConfigFileTab.ResumeLayout(false);
            nxConfigFileTab.PerformLayout();
            lcServInstTab.ResumeLayout(false);
            lcServMacTab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(macTable)).EndInit();
            lcServPathTab.ResumeLayout(false);
            lcServPathTab.PerformLayout();
            installChoiceTab.ResumeLayout(false);
            languageTab.ResumeLayout(false);
            languageTab.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(logoPictureBox)).EndInit();
            installTabCtrl.ResumeLayout(false);
            nxReuseTab.ResumeLayout(false);
            downloadSSPVersionTab.ResumeLayout(false);
            NXOptionsTab.ResumeLayout(false);
            NXOptionsTab.PerformLayout();
            teamCenterOptionsSplitContainer.Panel1.ResumeLayout(false);
            teamCenterOptionsSplitContainer.Panel1.PerformLayout();
            teamCenterOptionsSplitContainer.Panel2.ResumeLayout(false);
            teamCenterOptionsSplitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(teamCenterOptionsSplitContainer)).EndInit();
            teamCenterOptionsSplitContainer.ResumeLayout(false);
            sspLicServerTab.ResumeLayout(false);
            sspLicServerTab.PerformLayout();
            sspInstTab.ResumeLayout(false);
            sspVerwaltTab.ResumeLayout(false);
            panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(sspVersionVerwaltTable)).EndInit();
            instFailedTab.ResumeLayout(false);
            uninstallDoItTab.ResumeLayout(false);
            uninstallSSPTab.ResumeLayout(false);
            uninstallSSPVersTab.ResumeLayout(false);
            uninstallSSPVersTab.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(uninstallSSPVersTable)).EndInit();
            uninstallSSPDoItTab.ResumeLayout(false);
            swOrNX.ResumeLayout(false);
            swSSPSWVersionsTab.ResumeLayout(false);
            swSSPSWVersionsTab.PerformLayout();
            swSSPVers.ResumeLayout(false);
            swSSPVers.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(swSSPVersionTable)).EndInit();
            downloadSWSSPVersionTab.ResumeLayout(false);
            swSSPChangePathTab.ResumeLayout(false);
            swSSPManProfilePathSplitContainer.Panel1.ResumeLayout(false);
            swSSPManProfilePathSplitContainer.Panel1.PerformLayout();
            swSSPManProfilePathSplitContainer.Panel2.ResumeLayout(false);
            swSSPManProfilePathSplitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(swSSPManProfilePathSplitContainer)).EndInit();
            swSSPManProfilePathSplitContainer.ResumeLayout(false);
            swSSPLicServerTab.ResumeLayout(false);
            swSSPLicServerTab.PerformLayout();
            swSSPInstTab.ResumeLayout(false);
            uninstallSWSSPTab.ResumeLayout(false);
            uninstallSWSSPVersTab.ResumeLayout(false);
            uninstallSWSSPVersTab.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(uninstallSWSSPVersTable)).EndInit();
            uninstallSWSSPDoItTab.ResumeLayout(false);
            swSSPVerwaltTab.ResumeLayout(false);
            panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(swSSPVersionVerwaltTable)).EndInit();
            swSSPRentLicense.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(dataGridView1)).EndInit();
            tabPage1.ResumeLayout(false);
            swAluFrameVers.ResumeLayout(false);
            swAluFrameVers.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(swAluFrameVersionTable)).EndInit();
            listBoxContextMenu.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}
