/*
 * Lays out several tab pages of the form (version management, install failure, uninstall steps, a
 * tool-choice list and version tables) and attaches their click and enter handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices.ComTypes;
using System.Net.Http;
using System.IO.Compression;
using VeltaRio.Properties;
using System.ServiceProcess;
using System.Management;

namespace VeltaRio
{
    /// <summary>
    /// Summary desription for VeltaRioFrm.
    /// </summary>
    public partial class VeltaRioFrm : System.Windows.Forms.Form
    {
        /// <summary>
        /// The cell style objects are all created first because the grids' header, row and column
        /// settings below each take one as their value.
        /// </summary>
        private void InitializeComponentPart4()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle19 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle20 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle21 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle22 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle23 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle24 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle25 = new System.Windows.Forms.DataGridViewCellStyle();
            this.sspInstBtn.Text = "sspInstBtn";
            this.sspInstBtn.UseVisualStyleBackColor = true;
            this.sspInstBtn.Click += new System.EventHandler(this.SSPInstBtn_Click);
            // 
            // sspProgressBar
            // 
            this.sspProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.sspProgressBar.Location = new System.Drawing.Point(132, 237);
            this.sspProgressBar.Name = "sspProgressBar";
            this.sspProgressBar.Size = new System.Drawing.Size(756, 23);
            this.sspProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.sspProgressBar.TabIndex = 8;
            // 
            // sspVerwaltTab
            // 
            this.sspVerwaltTab.BackColor = System.Drawing.Color.White;
            this.sspVerwaltTab.Controls.Add(this.panel1);
            this.sspVerwaltTab.Controls.Add(this.sspVerwaltLbl);
            this.sspVerwaltTab.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.sspVerwaltTab.Location = new System.Drawing.Point(4, 20);
            this.sspVerwaltTab.Name = "sspVerwaltTab";
            this.sspVerwaltTab.Size = new System.Drawing.Size(1000, 536);
            this.sspVerwaltTab.TabIndex = 17;
            this.sspVerwaltTab.Text = "sspVerwaltTab";
            this.sspVerwaltTab.Enter += new System.EventHandler(this.SSPVerwaltTab_Enter);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.changeActiveSSPVersionLbl);
            this.panel1.Controls.Add(this.sspVersionVerwaltTable);
            this.panel1.Controls.Add(this.changeNXOptionsBtn);
            this.panel1.Controls.Add(this.changeLicServBtn);
            this.panel1.Location = new System.Drawing.Point(60, 200);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(884, 310);
            this.panel1.TabIndex = 24;
            // 
            // changeActiveSSPVersionLbl
            // 
            this.changeActiveSSPVersionLbl.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold);
            this.changeActiveSSPVersionLbl.Location = new System.Drawing.Point(30, 15);
            this.changeActiveSSPVersionLbl.Name = "changeActiveSSPVersionLbl";
            this.changeActiveSSPVersionLbl.Size = new System.Drawing.Size(505, 36);
            this.changeActiveSSPVersionLbl.TabIndex = 20;
            this.changeActiveSSPVersionLbl.Text = "changeActiveSSPVersionLbl";
            this.changeActiveSSPVersionLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // sspVersionVerwaltTable
            // 
            this.sspVersionVerwaltTable.AllowUserToAddRows = false;
            this.sspVersionVerwaltTable.AllowUserToDeleteRows = false;
            this.sspVersionVerwaltTable.AllowUserToResizeRows = false;
            this.sspVersionVerwaltTable.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.sspVersionVerwaltTable.BackgroundColor = System.Drawing.Color.White;
            this.sspVersionVerwaltTable.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.sspVersionVerwaltTable.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle13.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle13.Font = new System.Drawing.Font("Verdana", 8.25F);
            dataGridViewCellStyle13.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle13.SelectionBackColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle13.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle13.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.sspVersionVerwaltTable.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle13;
            this.sspVersionVerwaltTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.sspVersionVerwaltTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nxVers,
            this.sspVersionRow,
            this.sspPathRow,
            this.sspVersionActivated});
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle14.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle14.Font = new System.Drawing.Font("Verdana", 8.25F);
            dataGridViewCellStyle14.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle14.SelectionBackColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle14.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle14.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.sspVersionVerwaltTable.DefaultCellStyle = dataGridViewCellStyle14;
            this.sspVersionVerwaltTable.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.sspVersionVerwaltTable.GridColor = System.Drawing.Color.White;
            this.sspVersionVerwaltTable.Location = new System.Drawing.Point(30, 55);
            this.sspVersionVerwaltTable.MultiSelect = false;
            this.sspVersionVerwaltTable.Name = "sspVersionVerwaltTable";
            this.sspVersionVerwaltTable.ReadOnly = true;
            this.sspVersionVerwaltTable.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.sspVersionVerwaltTable.RowHeadersVisible = false;
            this.sspVersionVerwaltTable.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.sspVersionVerwaltTable.RowTemplate.ReadOnly = true;
            this.sspVersionVerwaltTable.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.sspVersionVerwaltTable.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.sspVersionVerwaltTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.sspVersionVerwaltTable.ShowCellErrors = false;
            this.sspVersionVerwaltTable.ShowEditingIcon = false;
            this.sspVersionVerwaltTable.ShowRowErrors = false;
            this.sspVersionVerwaltTable.Size = new System.Drawing.Size(677, 230);
            this.sspVersionVerwaltTable.TabIndex = 19;
            this.sspVersionVerwaltTable.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.SSPVersionVerwaltTable_CellClick);
            this.sspVersionVerwaltTable.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.SSPVersionVerwaltTable_CellContentClick);
            this.sspVersionVerwaltTable.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.SSPVersionVerwaltTable_CellDoubleClick);
            // 
            // nxVers
            // 
            this.nxVers.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.nxVers.DefaultCellStyle = dataGridViewCellStyle15;
            this.nxVers.FillWeight = 12F;
            this.nxVers.HeaderText = "NX Version";
            this.nxVers.Name = "nxVers";
            this.nxVers.ReadOnly = true;
            // 
            // sspVersionRow
            // 
            this.sspVersionRow.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle16.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.sspVersionRow.DefaultCellStyle = dataGridViewCellStyle16;
            this.sspVersionRow.FillWeight = 12F;
            this.sspVersionRow.HeaderText = "Version";
            this.sspVersionRow.Name = "sspVersionRow";
            this.sspVersionRow.ReadOnly = true;
            this.sspVersionRow.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // sspPathRow
            // 
            this.sspPathRow.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.sspPathRow.FillWeight = 65F;
            this.sspPathRow.HeaderText = "Pfad";
            this.sspPathRow.Name = "sspPathRow";
            this.sspPathRow.ReadOnly = true;
            // 
            // sspVersionActivated
            // 
            this.sspVersionActivated.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.sspVersionActivated.FalseValue = "false";
            this.sspVersionActivated.FillWeight = 11F;
            this.sspVersionActivated.HeaderText = "activated";
            this.sspVersionActivated.Name = "sspVersionActivated";
            this.sspVersionActivated.ReadOnly = true;
            this.sspVersionActivated.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.sspVersionActivated.TrueValue = "true";
            // 
            // changeNXOptionsBtn
            // 
            this.changeNXOptionsBtn.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.changeNXOptionsBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.changeNXOptionsBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.changeNXOptionsBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.changeNXOptionsBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.changeNXOptionsBtn.Location = new System.Drawing.Point(724, 128);
            this.changeNXOptionsBtn.Name = "changeNXOptionsBtn";
            this.changeNXOptionsBtn.Size = new System.Drawing.Size(145, 42);
            this.changeNXOptionsBtn.TabIndex = 17;
            this.changeNXOptionsBtn.Text = "changeNXOptionsBtn";
            this.changeNXOptionsBtn.UseVisualStyleBackColor = true;
            this.changeNXOptionsBtn.Click += new System.EventHandler(this.ChangeNXOptionsBtn_Click);
            // 
            // changeLicServBtn
            // 
            this.changeLicServBtn.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.changeLicServBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.changeLicServBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.changeLicServBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.changeLicServBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.changeLicServBtn.Location = new System.Drawing.Point(724, 176);
            this.changeLicServBtn.Name = "changeLicServBtn";
            this.changeLicServBtn.Size = new System.Drawing.Size(145, 42);
            this.changeLicServBtn.TabIndex = 18;
            this.changeLicServBtn.Text = "changeLicServBtn";
            this.changeLicServBtn.UseVisualStyleBackColor = true;
            this.changeLicServBtn.Click += new System.EventHandler(this.ChangeLicServBtn_Click);
            // 
            // sspVerwaltLbl
            // 
            this.sspVerwaltLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sspVerwaltLbl.Font = new System.Drawing.Font("Verdana", 14F);
            this.sspVerwaltLbl.Location = new System.Drawing.Point(11, 112);
            this.sspVerwaltLbl.Name = "sspVerwaltLbl";
            this.sspVerwaltLbl.Size = new System.Drawing.Size(974, 66);
            this.sspVerwaltLbl.TabIndex = 17;
            this.sspVerwaltLbl.Text = "sspVerwaltLbl";
            this.sspVerwaltLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // instFailedTab
            // 
            this.instFailedTab.BackColor = System.Drawing.Color.White;
            this.instFailedTab.Controls.Add(this.failedCapLbl);
            this.instFailedTab.Controls.Add(this.button1);
            this.instFailedTab.Controls.Add(this.button2);
            this.instFailedTab.Controls.Add(this.failedLbl);
            this.instFailedTab.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.instFailedTab.Location = new System.Drawing.Point(4, 20);
            this.instFailedTab.Name = "instFailedTab";
            this.instFailedTab.Size = new System.Drawing.Size(1000, 536);
            this.instFailedTab.TabIndex = 32;
            this.instFailedTab.Text = "instFailedTab";
            // 
            // failedCapLbl
            // 
            this.failedCapLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.failedCapLbl.Font = new System.Drawing.Font("Verdana", 14F);
            this.failedCapLbl.Location = new System.Drawing.Point(13, 105);
            this.failedCapLbl.Name = "failedCapLbl";
            this.failedCapLbl.Size = new System.Drawing.Size(974, 66);
            this.failedCapLbl.TabIndex = 18;
            this.failedCapLbl.Text = "failedCapLbl";
            this.failedCapLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button1.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.button1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.button1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Location = new System.Drawing.Point(30, 485);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(145, 42);
            this.button1.TabIndex = 9;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.button2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.button2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button2.Location = new System.Drawing.Point(829, 485);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(145, 42);
            this.button2.TabIndex = 8;
            this.button2.Text = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // failedLbl
            // 
            this.failedLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.failedLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.failedLbl.Location = new System.Drawing.Point(11, 205);
            this.failedLbl.Name = "failedLbl";
            this.failedLbl.Size = new System.Drawing.Size(974, 66);
            this.failedLbl.TabIndex = 7;
            this.failedLbl.Text = "failedLbl";
            this.failedLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // uninstallDoItTab
            // 
            this.uninstallDoItTab.BackColor = System.Drawing.Color.White;
            this.uninstallDoItTab.Controls.Add(this.uninstallActionDoneLbl);
            this.uninstallDoItTab.Controls.Add(this.uninstallBackBtn);
            this.uninstallDoItTab.Controls.Add(this.uninstallActionCaptionLbl);
            this.uninstallDoItTab.Controls.Add(this.uninstallDoItBtn);
            this.uninstallDoItTab.Controls.Add(this.uninstallProgressBar);
            this.uninstallDoItTab.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.uninstallDoItTab.Location = new System.Drawing.Point(4, 20);
            this.uninstallDoItTab.Name = "uninstallDoItTab";
            this.uninstallDoItTab.Size = new System.Drawing.Size(1000, 536);
            this.uninstallDoItTab.TabIndex = 21;
            this.uninstallDoItTab.Text = "uninstallDoItTab";
            this.uninstallDoItTab.Enter += new System.EventHandler(this.UninstallDoItTab_Enter);
            // 
            // uninstallActionDoneLbl
            // 
            this.uninstallActionDoneLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uninstallActionDoneLbl.Font = new System.Drawing.Font("Verdana", 10F);
            this.uninstallActionDoneLbl.Location = new System.Drawing.Point(11, 190);
            this.uninstallActionDoneLbl.Name = "uninstallActionDoneLbl";
            this.uninstallActionDoneLbl.Size = new System.Drawing.Size(974, 46);
            this.uninstallActionDoneLbl.TabIndex = 18;
            this.uninstallActionDoneLbl.Text = "uninstallActionDoneLbl";
            this.uninstallActionDoneLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // uninstallBackBtn
            // 
            this.uninstallBackBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.uninstallBackBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.uninstallBackBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.uninstallBackBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.uninstallBackBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.uninstallBackBtn.Location = new System.Drawing.Point(30, 485);
            this.uninstallBackBtn.Name = "uninstallBackBtn";
            this.uninstallBackBtn.Size = new System.Drawing.Size(145, 42);
            this.uninstallBackBtn.TabIndex = 16;
            this.uninstallBackBtn.Text = "uninstallBackBtn";
            this.uninstallBackBtn.UseVisualStyleBackColor = true;
            this.uninstallBackBtn.Click += new System.EventHandler(this.BackBtn_Click);
            // 
            // uninstallActionCaptionLbl
            // 
            this.uninstallActionCaptionLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uninstallActionCaptionLbl.Font = new System.Drawing.Font("Verdana", 10F);
            this.uninstallActionCaptionLbl.Location = new System.Drawing.Point(11, 120);
            this.uninstallActionCaptionLbl.Name = "uninstallActionCaptionLbl";
            this.uninstallActionCaptionLbl.Size = new System.Drawing.Size(974, 66);
            this.uninstallActionCaptionLbl.TabIndex = 15;
            this.uninstallActionCaptionLbl.Text = "uninstallActionCaptionLbl";
            this.uninstallActionCaptionLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // uninstallDoItBtn
            // 
            this.uninstallDoItBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.uninstallDoItBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.uninstallDoItBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.uninstallDoItBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.uninstallDoItBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.uninstallDoItBtn.Location = new System.Drawing.Point(829, 485);
            this.uninstallDoItBtn.Name = "uninstallDoItBtn";
            this.uninstallDoItBtn.Size = new System.Drawing.Size(145, 42);
            this.uninstallDoItBtn.TabIndex = 14;
            this.uninstallDoItBtn.Text = "uninstallDoItBtn";
            this.uninstallDoItBtn.UseVisualStyleBackColor = true;
            this.uninstallDoItBtn.Click += new System.EventHandler(this.UninstallDoItBtn_Click);
            // 
            // uninstallProgressBar
            // 
            this.uninstallProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uninstallProgressBar.Location = new System.Drawing.Point(132, 257);
            this.uninstallProgressBar.Name = "uninstallProgressBar";
            this.uninstallProgressBar.Size = new System.Drawing.Size(756, 23);
            this.uninstallProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.uninstallProgressBar.TabIndex = 8;
            // 
            // uninstallSSPTab
            // 
            this.uninstallSSPTab.BackColor = System.Drawing.Color.White;
            this.uninstallSSPTab.Controls.Add(this.uninstallSSPAbortBtn);
            this.uninstallSSPTab.Controls.Add(this.uninstallSSPNextBtn);
            this.uninstallSSPTab.Controls.Add(this.uninstallSSPComboBox);
            this.uninstallSSPTab.Controls.Add(this.uninstallSSPCaptionLbl);
            this.uninstallSSPTab.Controls.Add(this.uninstallSSPWelcomeLbl);
            this.uninstallSSPTab.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.uninstallSSPTab.Location = new System.Drawing.Point(4, 20);
            this.uninstallSSPTab.Name = "uninstallSSPTab";
            this.uninstallSSPTab.Size = new System.Drawing.Size(1000, 536);
            this.uninstallSSPTab.TabIndex = 18;
            this.uninstallSSPTab.Text = "uninstallSSPTab";
            this.uninstallSSPTab.Enter += new System.EventHandler(this.UninstallSSPTab_Enter);
            // 
            // uninstallSSPAbortBtn
            // 
            this.uninstallSSPAbortBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.uninstallSSPAbortBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.uninstallSSPAbortBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.uninstallSSPAbortBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.uninstallSSPAbortBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.uninstallSSPAbortBtn.Location = new System.Drawing.Point(30, 485);
            this.uninstallSSPAbortBtn.Name = "uninstallSSPAbortBtn";
            this.uninstallSSPAbortBtn.Size = new System.Drawing.Size(145, 42);
            this.uninstallSSPAbortBtn.TabIndex = 20;
            this.uninstallSSPAbortBtn.Text = "uninstallSSPAbortBtn";
            this.uninstallSSPAbortBtn.UseVisualStyleBackColor = true;
            this.uninstallSSPAbortBtn.Click += new System.EventHandler(this.AbortBtn_Click);
            // 
            // uninstallSSPNextBtn
            // 
            this.uninstallSSPNextBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.uninstallSSPNextBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.uninstallSSPNextBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.uninstallSSPNextBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.uninstallSSPNextBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.uninstallSSPNextBtn.Location = new System.Drawing.Point(829, 485);
            this.uninstallSSPNextBtn.Name = "uninstallSSPNextBtn";
            this.uninstallSSPNextBtn.Size = new System.Drawing.Size(145, 42);
            this.uninstallSSPNextBtn.TabIndex = 19;
            this.uninstallSSPNextBtn.Text = "uninstallSSPNextBtn";
            this.uninstallSSPNextBtn.UseVisualStyleBackColor = true;
            this.uninstallSSPNextBtn.Click += new System.EventHandler(this.UninstallSSPNextBtn_Click);
            // 
            // uninstallSSPComboBox
            // 
            this.uninstallSSPComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uninstallSSPComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uninstallSSPComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.uninstallSSPComboBox.Font = new System.Drawing.Font("Verdana", 11F);
            this.uninstallSSPComboBox.FormattingEnabled = true;
            this.uninstallSSPComboBox.Location = new System.Drawing.Point(364, 300);
            this.uninstallSSPComboBox.Name = "uninstallSSPComboBox";
            this.uninstallSSPComboBox.Size = new System.Drawing.Size(265, 26);
            this.uninstallSSPComboBox.TabIndex = 18;
            this.uninstallSSPComboBox.SelectedIndexChanged += new System.EventHandler(this.UninstallSSPComboBox_SelectedIndexChanged);
            // 
            // uninstallSSPCaptionLbl
            // 
            this.uninstallSSPCaptionLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uninstallSSPCaptionLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.uninstallSSPCaptionLbl.Location = new System.Drawing.Point(11, 195);
            this.uninstallSSPCaptionLbl.Name = "uninstallSSPCaptionLbl";
            this.uninstallSSPCaptionLbl.Size = new System.Drawing.Size(974, 99);
            this.uninstallSSPCaptionLbl.TabIndex = 17;
            this.uninstallSSPCaptionLbl.Text = "uninstallSSPCaptionLbl";
            this.uninstallSSPCaptionLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // uninstallSSPWelcomeLbl
            // 
            this.uninstallSSPWelcomeLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uninstallSSPWelcomeLbl.Font = new System.Drawing.Font("Verdana", 15F);
            this.uninstallSSPWelcomeLbl.Location = new System.Drawing.Point(11, 112);
            this.uninstallSSPWelcomeLbl.Name = "uninstallSSPWelcomeLbl";
            this.uninstallSSPWelcomeLbl.Size = new System.Drawing.Size(974, 66);
            this.uninstallSSPWelcomeLbl.TabIndex = 16;
            this.uninstallSSPWelcomeLbl.Text = "uninstallSSPWelcomeLbl";
            this.uninstallSSPWelcomeLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // uninstallSSPVersTab
            // 
            this.uninstallSSPVersTab.BackColor = System.Drawing.Color.White;
            this.uninstallSSPVersTab.Controls.Add(this.uninstallNXVersLbl);
            this.uninstallSSPVersTab.Controls.Add(this.uninstallSSPVersLbl);
            this.uninstallSSPVersTab.Controls.Add(this.uninstallSSPVersCaptionLbl);
            this.uninstallSSPVersTab.Controls.Add(this.uninstallSSPVersNextBtn);
            this.uninstallSSPVersTab.Controls.Add(this.uninstallSSPVersBackBtn);
            this.uninstallSSPVersTab.Controls.Add(this.uninstallSSPVersTable);
            this.uninstallSSPVersTab.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.uninstallSSPVersTab.Location = new System.Drawing.Point(4, 20);
            this.uninstallSSPVersTab.Name = "uninstallSSPVersTab";
            this.uninstallSSPVersTab.Size = new System.Drawing.Size(1000, 536);
            this.uninstallSSPVersTab.TabIndex = 19;
            this.uninstallSSPVersTab.Text = "uninstallSSPVersTab";
            // 
            // uninstallNXVersLbl
            // 
            this.uninstallNXVersLbl.AutoSize = true;
            this.uninstallNXVersLbl.Font = new System.Drawing.Font("Verdana", 9F);
            this.uninstallNXVersLbl.Location = new System.Drawing.Point(12, 108);
            this.uninstallNXVersLbl.Name = "uninstallNXVersLbl";
            this.uninstallNXVersLbl.Size = new System.Drawing.Size(122, 14);
            this.uninstallNXVersLbl.TabIndex = 24;
            this.uninstallNXVersLbl.Text = "uninstallNXVersLbl";
            this.uninstallNXVersLbl.Visible = false;
            // 
            // uninstallSSPVersLbl
            // 
            this.uninstallSSPVersLbl.AutoSize = true;
            this.uninstallSSPVersLbl.Font = new System.Drawing.Font("Verdana", 9F);
            this.uninstallSSPVersLbl.Location = new System.Drawing.Point(12, 125);
            this.uninstallSSPVersLbl.Name = "uninstallSSPVersLbl";
            this.uninstallSSPVersLbl.Size = new System.Drawing.Size(129, 14);
            this.uninstallSSPVersLbl.TabIndex = 21;
            this.uninstallSSPVersLbl.Text = "uninstallSSPVersLbl";
            this.uninstallSSPVersLbl.Visible = false;
            // 
            // uninstallSSPVersCaptionLbl
            // 
            this.uninstallSSPVersCaptionLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uninstallSSPVersCaptionLbl.Font = new System.Drawing.Font("Verdana", 10F);
            this.uninstallSSPVersCaptionLbl.Location = new System.Drawing.Point(11, 103);
            this.uninstallSSPVersCaptionLbl.Name = "uninstallSSPVersCaptionLbl";
            this.uninstallSSPVersCaptionLbl.Size = new System.Drawing.Size(974, 66);
            this.uninstallSSPVersCaptionLbl.TabIndex = 20;
            this.uninstallSSPVersCaptionLbl.Text = "uninstallSSPVersCaptionLbl";
            this.uninstallSSPVersCaptionLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // uninstallSSPVersNextBtn
            // 
            this.uninstallSSPVersNextBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.uninstallSSPVersNextBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.uninstallSSPVersNextBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.uninstallSSPVersNextBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.uninstallSSPVersNextBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.uninstallSSPVersNextBtn.Location = new System.Drawing.Point(829, 485);
            this.uninstallSSPVersNextBtn.Name = "uninstallSSPVersNextBtn";
            this.uninstallSSPVersNextBtn.Size = new System.Drawing.Size(145, 42);
            this.uninstallSSPVersNextBtn.TabIndex = 10;
            this.uninstallSSPVersNextBtn.Text = "uninstallSSPVersNextBtn";
            this.uninstallSSPVersNextBtn.UseVisualStyleBackColor = true;
            this.uninstallSSPVersNextBtn.Click += new System.EventHandler(this.UninstallSSPVersNextBtn_Click);
            // 
            // uninstallSSPVersBackBtn
            // 
            this.uninstallSSPVersBackBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.uninstallSSPVersBackBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.uninstallSSPVersBackBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.uninstallSSPVersBackBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.uninstallSSPVersBackBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.uninstallSSPVersBackBtn.Location = new System.Drawing.Point(30, 485);
            this.uninstallSSPVersBackBtn.Name = "uninstallSSPVersBackBtn";
            this.uninstallSSPVersBackBtn.Size = new System.Drawing.Size(145, 42);
            this.uninstallSSPVersBackBtn.TabIndex = 18;
            this.uninstallSSPVersBackBtn.Text = "uninstallSSPVersBackBtn";
            this.uninstallSSPVersBackBtn.UseVisualStyleBackColor = true;
            this.uninstallSSPVersBackBtn.Click += new System.EventHandler(this.UninstallSSPVersBackBtn_Click);
            // 
            // uninstallSSPVersTable
            // 
            this.uninstallSSPVersTable.AllowUserToAddRows = false;
            this.uninstallSSPVersTable.AllowUserToDeleteRows = false;
            this.uninstallSSPVersTable.AllowUserToResizeColumns = false;
            this.uninstallSSPVersTable.AllowUserToResizeRows = false;
            this.uninstallSSPVersTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uninstallSSPVersTable.BackgroundColor = System.Drawing.Color.White;
            this.uninstallSSPVersTable.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.uninstallSSPVersTable.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle19.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle19.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle19.Font = new System.Drawing.Font("Verdana", 8.25F);
            dataGridViewCellStyle19.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle19.SelectionBackColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle19.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle19.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.uninstallSSPVersTable.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle19;
            this.uninstallSSPVersTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.uninstallSSPVersTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.uninstallSSPNXVers,
            this.uninstallSSPVers,
            this.uninstallSSPPath});
            dataGridViewCellStyle20.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle20.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle20.Font = new System.Drawing.Font("Verdana", 8.25F);
            dataGridViewCellStyle20.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle20.SelectionBackColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle20.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle20.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.uninstallSSPVersTable.DefaultCellStyle = dataGridViewCellStyle20;
            this.uninstallSSPVersTable.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.uninstallSSPVersTable.GridColor = System.Drawing.Color.White;
            this.uninstallSSPVersTable.Location = new System.Drawing.Point(120, 180);
            this.uninstallSSPVersTable.Name = "uninstallSSPVersTable";
            this.uninstallSSPVersTable.ReadOnly = true;
            this.uninstallSSPVersTable.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.uninstallSSPVersTable.RowHeadersVisible = false;
            this.uninstallSSPVersTable.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.uninstallSSPVersTable.RowTemplate.ReadOnly = true;
            this.uninstallSSPVersTable.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.uninstallSSPVersTable.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.uninstallSSPVersTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.uninstallSSPVersTable.ShowCellErrors = false;
            this.uninstallSSPVersTable.ShowEditingIcon = false;
            this.uninstallSSPVersTable.ShowRowErrors = false;
            this.uninstallSSPVersTable.Size = new System.Drawing.Size(756, 244);
            this.uninstallSSPVersTable.TabIndex = 15;
            this.uninstallSSPVersTable.DoubleClick += new System.EventHandler(this.UninstallSSPVersTable_DoubleClick);
            // 
            // uninstallSSPNXVers
            // 
            this.uninstallSSPNXVers.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.uninstallSSPNXVers.FillWeight = 15F;
            this.uninstallSSPNXVers.HeaderText = "NX Version";
            this.uninstallSSPNXVers.Name = "uninstallSSPNXVers";
            this.uninstallSSPNXVers.ReadOnly = true;
            this.uninstallSSPNXVers.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // uninstallSSPVers
            // 
            this.uninstallSSPVers.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.uninstallSSPVers.FillWeight = 15F;
            this.uninstallSSPVers.HeaderText = "SSP Version";
            this.uninstallSSPVers.Name = "uninstallSSPVers";
            this.uninstallSSPVers.ReadOnly = true;
            this.uninstallSSPVers.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // uninstallSSPPath
            // 
            this.uninstallSSPPath.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.uninstallSSPPath.FillWeight = 70F;
            this.uninstallSSPPath.HeaderText = "Pfad";
            this.uninstallSSPPath.Name = "uninstallSSPPath";
            this.uninstallSSPPath.ReadOnly = true;
            // 
            // uninstallSSPDoItTab
            // 
            this.uninstallSSPDoItTab.BackColor = System.Drawing.Color.White;
            this.uninstallSSPDoItTab.Controls.Add(this.uninstallSSPActionDoneLbl);
            this.uninstallSSPDoItTab.Controls.Add(this.uninstallSSPBackBtn);
            this.uninstallSSPDoItTab.Controls.Add(this.uninstallSSPActionCaptionLbl);
            this.uninstallSSPDoItTab.Controls.Add(this.uninstallSSPDoItBtn);
            this.uninstallSSPDoItTab.Controls.Add(this.uninstallSSPProgressBar);
            this.uninstallSSPDoItTab.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.uninstallSSPDoItTab.Location = new System.Drawing.Point(4, 20);
            this.uninstallSSPDoItTab.Name = "uninstallSSPDoItTab";
            this.uninstallSSPDoItTab.Size = new System.Drawing.Size(1000, 536);
            this.uninstallSSPDoItTab.TabIndex = 20;
            this.uninstallSSPDoItTab.Text = "uninstallSSPDoItTab";
            this.uninstallSSPDoItTab.Enter += new System.EventHandler(this.UninstallSSPDoItTab_Enter);
            // 
            // uninstallSSPActionDoneLbl
            // 
            this.uninstallSSPActionDoneLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uninstallSSPActionDoneLbl.Font = new System.Drawing.Font("Verdana", 10F);
            this.uninstallSSPActionDoneLbl.Location = new System.Drawing.Point(11, 190);
            this.uninstallSSPActionDoneLbl.Name = "uninstallSSPActionDoneLbl";
            this.uninstallSSPActionDoneLbl.Size = new System.Drawing.Size(974, 46);
            this.uninstallSSPActionDoneLbl.TabIndex = 18;
            this.uninstallSSPActionDoneLbl.Text = "uninstallSSPActionDoneLbl";
            this.uninstallSSPActionDoneLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // uninstallSSPBackBtn
            // 
            this.uninstallSSPBackBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.uninstallSSPBackBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.uninstallSSPBackBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.uninstallSSPBackBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.uninstallSSPBackBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.uninstallSSPBackBtn.Location = new System.Drawing.Point(30, 485);
            this.uninstallSSPBackBtn.Name = "uninstallSSPBackBtn";
            this.uninstallSSPBackBtn.Size = new System.Drawing.Size(145, 42);
            this.uninstallSSPBackBtn.TabIndex = 16;
            this.uninstallSSPBackBtn.Text = "uninstallSSPBackBtn";
            this.uninstallSSPBackBtn.UseVisualStyleBackColor = true;
            this.uninstallSSPBackBtn.Click += new System.EventHandler(this.UninstallSSPBackBtn_Click);
            // 
            // uninstallSSPActionCaptionLbl
            // 
            this.uninstallSSPActionCaptionLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uninstallSSPActionCaptionLbl.Font = new System.Drawing.Font("Verdana", 10F);
            this.uninstallSSPActionCaptionLbl.Location = new System.Drawing.Point(11, 120);
            this.uninstallSSPActionCaptionLbl.Name = "uninstallSSPActionCaptionLbl";
            this.uninstallSSPActionCaptionLbl.Size = new System.Drawing.Size(974, 66);
            this.uninstallSSPActionCaptionLbl.TabIndex = 15;
            this.uninstallSSPActionCaptionLbl.Text = "uninstallSSPActionCaptionLbl";
            this.uninstallSSPActionCaptionLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // uninstallSSPDoItBtn
            // 
            this.uninstallSSPDoItBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.uninstallSSPDoItBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.uninstallSSPDoItBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.uninstallSSPDoItBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.uninstallSSPDoItBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.uninstallSSPDoItBtn.Location = new System.Drawing.Point(829, 485);
            this.uninstallSSPDoItBtn.Name = "uninstallSSPDoItBtn";
            this.uninstallSSPDoItBtn.Size = new System.Drawing.Size(145, 42);
            this.uninstallSSPDoItBtn.TabIndex = 14;
            this.uninstallSSPDoItBtn.Text = "uninstallSSPDoItBtn";
            this.uninstallSSPDoItBtn.UseVisualStyleBackColor = true;
            this.uninstallSSPDoItBtn.Click += new System.EventHandler(this.UninstallSSPDoItBtn_Click);
            // 
            // uninstallSSPProgressBar
            // 
            this.uninstallSSPProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uninstallSSPProgressBar.Location = new System.Drawing.Point(132, 257);
            this.uninstallSSPProgressBar.Name = "uninstallSSPProgressBar";
            this.uninstallSSPProgressBar.Size = new System.Drawing.Size(756, 23);
            this.uninstallSSPProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.uninstallSSPProgressBar.TabIndex = 8;
            // 
            // swOrNX
            // 
            this.swOrNX.AutoScroll = true;
            this.swOrNX.BackColor = System.Drawing.Color.White;
            this.swOrNX.Controls.Add(this.swOrNxTitleLbl);
            this.swOrNX.Controls.Add(this.swOrNxLBox);
            this.swOrNX.Controls.Add(this.swOrNxCaptionLbl);
            this.swOrNX.Controls.Add(this.swOrNxNextBtn);
            this.swOrNX.Controls.Add(this.swOrNxBackBtn);
            this.swOrNX.Location = new System.Drawing.Point(4, 20);
            this.swOrNX.Name = "swOrNX";
            this.swOrNX.Padding = new System.Windows.Forms.Padding(3);
            this.swOrNX.Size = new System.Drawing.Size(1000, 536);
            this.swOrNX.TabIndex = 22;
            this.swOrNX.Text = "solidWorksOrNX";
            this.swOrNX.Enter += new System.EventHandler(this.SWOrNX_Enter);
            // 
            // swOrNxTitleLbl
            // 
            this.swOrNxTitleLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.swOrNxTitleLbl.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.swOrNxTitleLbl.Location = new System.Drawing.Point(219, 18);
            this.swOrNxTitleLbl.Name = "swOrNxTitleLbl";
            this.swOrNxTitleLbl.Size = new System.Drawing.Size(589, 66);
            this.swOrNxTitleLbl.TabIndex = 13;
            this.swOrNxTitleLbl.Text = "swOrNxTitleLbl";
            this.swOrNxTitleLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.swOrNxTitleLbl.Visible = false;
            // 
            // swOrNxLBox
            // 
            this.swOrNxLBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.swOrNxLBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.swOrNxLBox.Font = new System.Drawing.Font("Verdana", 11.75F);
            this.swOrNxLBox.FormattingEnabled = true;
            this.swOrNxLBox.Location = new System.Drawing.Point(241, 220);
            this.swOrNxLBox.Name = "swOrNxLBox";
            this.swOrNxLBox.Size = new System.Drawing.Size(514, 230);
            this.swOrNxLBox.TabIndex = 8;
            // 
            // swOrNxCaptionLbl
            // 
            this.swOrNxCaptionLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.swOrNxCaptionLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.swOrNxCaptionLbl.Location = new System.Drawing.Point(1, 140);
            this.swOrNxCaptionLbl.Name = "swOrNxCaptionLbl";
            this.swOrNxCaptionLbl.Size = new System.Drawing.Size(994, 66);
            this.swOrNxCaptionLbl.TabIndex = 11;
            this.swOrNxCaptionLbl.Text = "swOrNxCaptionLbl";
            this.swOrNxCaptionLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // swOrNxNextBtn
            // 
            this.swOrNxNextBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.swOrNxNextBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.swOrNxNextBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.swOrNxNextBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.swOrNxNextBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.swOrNxNextBtn.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.swOrNxNextBtn.Location = new System.Drawing.Point(829, 485);
            this.swOrNxNextBtn.Name = "swOrNxNextBtn";
            this.swOrNxNextBtn.Size = new System.Drawing.Size(145, 42);
            this.swOrNxNextBtn.TabIndex = 10;
            this.swOrNxNextBtn.Text = "swOrNxNextBtn";
            this.swOrNxNextBtn.UseVisualStyleBackColor = true;
            this.swOrNxNextBtn.Click += new System.EventHandler(this.SWOrNxNextBtn_Click);
            // 
            // swOrNxBackBtn
            // 
            this.swOrNxBackBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.swOrNxBackBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.swOrNxBackBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.swOrNxBackBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.swOrNxBackBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.swOrNxBackBtn.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.swOrNxBackBtn.Location = new System.Drawing.Point(30, 485);
            this.swOrNxBackBtn.Name = "swOrNxBackBtn";
            this.swOrNxBackBtn.Size = new System.Drawing.Size(145, 42);
            this.swOrNxBackBtn.TabIndex = 12;
            this.swOrNxBackBtn.Text = "swOrNxBackBtn";
            this.swOrNxBackBtn.UseVisualStyleBackColor = true;
            this.swOrNxBackBtn.Click += new System.EventHandler(this.BackBtn_Click);
            // 
            // swSSPSWVersionsTab
            // 
            this.swSSPSWVersionsTab.BackColor = System.Drawing.Color.White;
            this.swSSPSWVersionsTab.Controls.Add(this.swSSPSWVersionsCapLbl);
            this.swSSPSWVersionsTab.Controls.Add(this.swVersionsComboBox);
            this.swSSPSWVersionsTab.Controls.Add(this.swVersionLbl);
            this.swSSPSWVersionsTab.Controls.Add(this.swSSPSWVersionsBackBtn);
            this.swSSPSWVersionsTab.Controls.Add(this.swSSPSWVersionsNextBtn);
            this.swSSPSWVersionsTab.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.swSSPSWVersionsTab.Location = new System.Drawing.Point(4, 20);
            this.swSSPSWVersionsTab.Name = "swSSPSWVersionsTab";
            this.swSSPSWVersionsTab.Size = new System.Drawing.Size(1000, 536);
            this.swSSPSWVersionsTab.TabIndex = 31;
            this.swSSPSWVersionsTab.Text = "swSSPSWVersionsTab";
            // 
            // swSSPSWVersionsCapLbl
            // 
            this.swSSPSWVersionsCapLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.swSSPSWVersionsCapLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.swSSPSWVersionsCapLbl.Location = new System.Drawing.Point(6, 120);
            this.swSSPSWVersionsCapLbl.Name = "swSSPSWVersionsCapLbl";
            this.swSSPSWVersionsCapLbl.Size = new System.Drawing.Size(989, 64);
            this.swSSPSWVersionsCapLbl.TabIndex = 46;
            this.swSSPSWVersionsCapLbl.Text = "swSSPSWVersionsCapLbl";
            this.swSSPSWVersionsCapLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // swVersionsComboBox
            // 
            this.swVersionsComboBox.Font = new System.Drawing.Font("Verdana", 9F);
            this.swVersionsComboBox.FormattingEnabled = true;
            this.swVersionsComboBox.Location = new System.Drawing.Point(503, 293);
            this.swVersionsComboBox.Name = "swVersionsComboBox";
            this.swVersionsComboBox.Size = new System.Drawing.Size(138, 22);
            this.swVersionsComboBox.TabIndex = 33;
            // 
            // swVersionLbl
            // 
            this.swVersionLbl.AutoSize = true;
            this.swVersionLbl.Font = new System.Drawing.Font("Verdana", 9F);
            this.swVersionLbl.Location = new System.Drawing.Point(354, 296);
            this.swVersionLbl.Name = "swVersionLbl";
            this.swVersionLbl.Size = new System.Drawing.Size(89, 14);
            this.swVersionLbl.TabIndex = 38;
            this.swVersionLbl.Text = "swVersionLbl";
            // 
            // swSSPSWVersionsBackBtn
            // 
            this.swSSPSWVersionsBackBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.swSSPSWVersionsBackBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.swSSPSWVersionsBackBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.swSSPSWVersionsBackBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.swSSPSWVersionsBackBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.swSSPSWVersionsBackBtn.Location = new System.Drawing.Point(30, 485);
            this.swSSPSWVersionsBackBtn.Name = "swSSPSWVersionsBackBtn";
            this.swSSPSWVersionsBackBtn.Size = new System.Drawing.Size(145, 42);
            this.swSSPSWVersionsBackBtn.TabIndex = 22;
            this.swSSPSWVersionsBackBtn.Text = "swSSPSWVersionsBackBtn";
            this.swSSPSWVersionsBackBtn.UseVisualStyleBackColor = true;
            this.swSSPSWVersionsBackBtn.Click += new System.EventHandler(this.SWSSPOptionsBackBtn_Click);
            // 
            // swSSPSWVersionsNextBtn
            // 
            this.swSSPSWVersionsNextBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.swSSPSWVersionsNextBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.swSSPSWVersionsNextBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.swSSPSWVersionsNextBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.swSSPSWVersionsNextBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.swSSPSWVersionsNextBtn.Location = new System.Drawing.Point(829, 485);
            this.swSSPSWVersionsNextBtn.Name = "swSSPSWVersionsNextBtn";
            this.swSSPSWVersionsNextBtn.Size = new System.Drawing.Size(145, 42);
            this.swSSPSWVersionsNextBtn.TabIndex = 21;
            this.swSSPSWVersionsNextBtn.Text = "swSSPSWVersionsNextBtn";
            this.swSSPSWVersionsNextBtn.UseVisualStyleBackColor = true;
            this.swSSPSWVersionsNextBtn.Click += new System.EventHandler(this.SWSSPSWVersionsNextBtn_Click);
            // 
            // swSSPVers
            // 
            this.swSSPVers.BackColor = System.Drawing.Color.White;
            this.swSSPVers.Controls.Add(this.swSWVersLbl);
            this.swSSPVers.Controls.Add(this.swSSPVersLbl);
            this.swSSPVers.Controls.Add(this.swSSPVersCapLbl);
            this.swSSPVers.Controls.Add(this.swSSPVersNextBtn);
            this.swSSPVers.Controls.Add(this.swSSPVersBackBtn);
            this.swSSPVers.Controls.Add(this.swNeuInstRadioBtn);
            this.swSSPVers.Controls.Add(this.swUpdateInstRadioBtn);
            this.swSSPVers.Controls.Add(this.swSSPVersionTable);
            this.swSSPVers.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.swSSPVers.Location = new System.Drawing.Point(4, 20);
            this.swSSPVers.Name = "swSSPVers";
            this.swSSPVers.Size = new System.Drawing.Size(1000, 536);
            this.swSSPVers.TabIndex = 23;
            this.swSSPVers.Text = "swSSPVers";
            this.swSSPVers.Enter += new System.EventHandler(this.SWSSPVers_Enter);
            // 
            // swSWVersLbl
            // 
            this.swSWVersLbl.AutoSize = true;
            this.swSWVersLbl.Font = new System.Drawing.Font("Verdana", 9F);
            this.swSWVersLbl.Location = new System.Drawing.Point(12, 125);
            this.swSWVersLbl.Name = "swSWVersLbl";
            this.swSWVersLbl.Size = new System.Drawing.Size(91, 14);
            this.swSWVersLbl.TabIndex = 22;
            this.swSWVersLbl.Text = "swSWVersLbl";
            this.swSWVersLbl.Visible = false;
            // 
            // swSSPVersLbl
            // 
            this.swSSPVersLbl.AutoSize = true;
            this.swSSPVersLbl.Font = new System.Drawing.Font("Verdana", 9F);
            this.swSSPVersLbl.Location = new System.Drawing.Point(12, 108);
            this.swSSPVersLbl.Name = "swSSPVersLbl";
            this.swSSPVersLbl.Size = new System.Drawing.Size(94, 14);
            this.swSSPVersLbl.TabIndex = 21;
            this.swSSPVersLbl.Text = "swSSPVersLbl";
            this.swSSPVersLbl.Visible = false;
            // 
            // swSSPVersCapLbl
            // 
            this.swSSPVersCapLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.swSSPVersCapLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.swSSPVersCapLbl.Location = new System.Drawing.Point(11, 103);
            this.swSSPVersCapLbl.Name = "swSSPVersCapLbl";
            this.swSSPVersCapLbl.Size = new System.Drawing.Size(974, 66);
            this.swSSPVersCapLbl.TabIndex = 20;
            this.swSSPVersCapLbl.Text = "swSSPVersCapLbl";
            this.swSSPVersCapLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // swSSPVersNextBtn
            // 
            this.swSSPVersNextBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.swSSPVersNextBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.swSSPVersNextBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.swSSPVersNextBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.swSSPVersNextBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.swSSPVersNextBtn.Location = new System.Drawing.Point(829, 485);
            this.swSSPVersNextBtn.Name = "swSSPVersNextBtn";
            this.swSSPVersNextBtn.Size = new System.Drawing.Size(145, 42);
            this.swSSPVersNextBtn.TabIndex = 10;
            this.swSSPVersNextBtn.Text = "swSSPVersNextBtn";
            this.swSSPVersNextBtn.UseVisualStyleBackColor = true;
            this.swSSPVersNextBtn.Click += new System.EventHandler(this.SWSSPVersNextBtn_Click);
            // 
            // swSSPVersBackBtn
            // 
            this.swSSPVersBackBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.swSSPVersBackBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.swSSPVersBackBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.swSSPVersBackBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.swSSPVersBackBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.swSSPVersBackBtn.Location = new System.Drawing.Point(30, 485);
            this.swSSPVersBackBtn.Name = "swSSPVersBackBtn";
            this.swSSPVersBackBtn.Size = new System.Drawing.Size(145, 42);
            this.swSSPVersBackBtn.TabIndex = 18;
            this.swSSPVersBackBtn.Text = "swSSPVersBackBtn";
            this.swSSPVersBackBtn.UseVisualStyleBackColor = true;
            this.swSSPVersBackBtn.Click += new System.EventHandler(this.SWSSPVersBackBtn_Click);
            // 
            // swNeuInstRadioBtn
            // 
            this.swNeuInstRadioBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.swNeuInstRadioBtn.AutoSize = true;
            this.swNeuInstRadioBtn.Location = new System.Drawing.Point(374, 440);
            this.swNeuInstRadioBtn.Name = "swNeuInstRadioBtn";
            this.swNeuInstRadioBtn.Size = new System.Drawing.Size(135, 17);
            this.swNeuInstRadioBtn.TabIndex = 17;
            this.swNeuInstRadioBtn.TabStop = true;
            this.swNeuInstRadioBtn.Text = "swNeuInstRadioBtn";
            this.swNeuInstRadioBtn.UseVisualStyleBackColor = true;
            // 
            // swUpdateInstRadioBtn
            // 
            this.swUpdateInstRadioBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.swUpdateInstRadioBtn.AutoSize = true;
            this.swUpdateInstRadioBtn.Location = new System.Drawing.Point(374, 463);
            this.swUpdateInstRadioBtn.Name = "swUpdateInstRadioBtn";
            this.swUpdateInstRadioBtn.Size = new System.Drawing.Size(153, 17);
            this.swUpdateInstRadioBtn.TabIndex = 16;
            this.swUpdateInstRadioBtn.TabStop = true;
            this.swUpdateInstRadioBtn.Text = "swUpdateInstRadioBtn";
            this.swUpdateInstRadioBtn.UseVisualStyleBackColor = true;
            // 
            // swSSPVersionTable
            // 
            this.swSSPVersionTable.AllowUserToAddRows = false;
            this.swSSPVersionTable.AllowUserToDeleteRows = false;
            this.swSSPVersionTable.AllowUserToResizeColumns = false;
            this.swSSPVersionTable.AllowUserToResizeRows = false;
            dataGridViewCellStyle21.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.swSSPVersionTable.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle21;
            this.swSSPVersionTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.swSSPVersionTable.BackgroundColor = System.Drawing.Color.White;
            this.swSSPVersionTable.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.swSSPVersionTable.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle22.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle22.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle22.Font = new System.Drawing.Font("Verdana", 8.25F);
            dataGridViewCellStyle22.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle22.SelectionBackColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle22.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle22.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.swSSPVersionTable.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle22;
            this.swSSPVersionTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.swSSPVersionTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn3,
            this.changelogBtnColumn,
            this.dataGridViewTextBoxColumn4});
            dataGridViewCellStyle23.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle23.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle23.Font = new System.Drawing.Font("Verdana", 8.25F);
            dataGridViewCellStyle23.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle23.SelectionBackColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle23.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle23.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.swSSPVersionTable.DefaultCellStyle = dataGridViewCellStyle23;
            this.swSSPVersionTable.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.swSSPVersionTable.GridColor = System.Drawing.Color.White;
            this.swSSPVersionTable.Location = new System.Drawing.Point(120, 180);
            this.swSSPVersionTable.MultiSelect = false;
            this.swSSPVersionTable.Name = "swSSPVersionTable";
            this.swSSPVersionTable.ReadOnly = true;
            this.swSSPVersionTable.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.swSSPVersionTable.RowHeadersVisible = false;
            this.swSSPVersionTable.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle24.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.swSSPVersionTable.RowsDefaultCellStyle = dataGridViewCellStyle24;
            this.swSSPVersionTable.RowTemplate.ReadOnly = true;
            this.swSSPVersionTable.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.swSSPVersionTable.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.swSSPVersionTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.swSSPVersionTable.ShowCellErrors = false;
            this.swSSPVersionTable.ShowEditingIcon = false;
            this.swSSPVersionTable.ShowRowErrors = false;
            this.swSSPVersionTable.Size = new System.Drawing.Size(756, 244);
            this.swSSPVersionTable.TabIndex = 16;
            this.swSSPVersionTable.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.SWSSPVersionTable_CellClick);
            this.swSSPVersionTable.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.swSSPVersionTable_CellContentClick);
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn3.HeaderText = "Verfügbare SSP Versionen";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // changelogBtnColumn
            // 
            this.changelogBtnColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle25.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle25.Padding = new System.Windows.Forms.Padding(15, 0, 15, 0);
            this.changelogBtnColumn.DefaultCellStyle = dataGridViewCellStyle25;
            this.changelogBtnColumn.FillWeight = 30F;
            this.changelogBtnColumn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.changelogBtnColumn.HeaderText = "Changelog";
            this.changelogBtnColumn.Name = "changelogBtnColumn";
            this.changelogBtnColumn.ReadOnly = true;
        }
    }
}
