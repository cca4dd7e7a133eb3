/*
 * Lays out several wizard pages of the form's tab control, setting control positions, styles and
 * event handlers implemented elsewhere in the form.
 */
using System;
using System.Drawing;
using System.Management;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Security.Principal;
using System.Data.SQLite;
using MaxMind.Db;
using System.IO.Compression;
using System.Net.Http;
using System.Collections.Generic;
using static MaxMind.Db.Reader;

namespace VeltaRio
{
    public partial class VeltaRioFrm : Form
    {
        /// <summary>
        /// Assumes every control it touches already exists; the legend labels pick legendeImageList
        /// images by index, so the image order set here matters.
        /// </summary>
        private void InitializeComponentPart3()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VeltaRioFrm));

            this.installTabCtrl.Controls.Add(this.uninstallSWSSPDoItTab);
            this.installTabCtrl.Controls.Add(this.swSSPVerwaltTab);
            this.installTabCtrl.Controls.Add(this.swSSPRentLicense);
            this.installTabCtrl.Controls.Add(this.tabPage1);
            this.installTabCtrl.Controls.Add(this.swAluFrameVers);

            this.installTabCtrl.ItemSize = new System.Drawing.Size(58, 16);
            this.installTabCtrl.Location = new System.Drawing.Point(0, 0);
            this.installTabCtrl.Name = "installTabCtrl";
            this.installTabCtrl.SelectedIndex = 0;
            this.installTabCtrl.Size = new System.Drawing.Size(1008, 560);
            this.installTabCtrl.TabIndex = 4;
            this.installTabCtrl.TabStop = false;
            this.installTabCtrl.Click += new System.EventHandler(this.BackBtn_Click);
            //
            // nxReuseTab
            //
            this.nxReuseTab.BackColor = System.Drawing.Color.White;
            this.nxReuseTab.Controls.Add(this.refreshReuseBtn);
            this.nxReuseTab.Controls.Add(this.reuseTabDefaultLbl);
            this.nxReuseTab.Controls.Add(this.reuseTabNotFoundLbl);
            this.nxReuseTab.Controls.Add(this.reuseTabWriteYesLbl);
            this.nxReuseTab.Controls.Add(this.reuseTabWriteNoLbl);
            this.nxReuseTab.Controls.Add(this.reusePathLstBox);
            this.nxReuseTab.Controls.Add(this.nxReuseTabLbl);
            this.nxReuseTab.Controls.Add(this.nxReuseTabNextBtn);
            this.nxReuseTab.Controls.Add(this.nxReuseTabBackBtn);
            this.nxReuseTab.Location = new System.Drawing.Point(4, 20);
            this.nxReuseTab.Name = "nxReuseTab";
            this.nxReuseTab.Size = new System.Drawing.Size(1000, 536);
            this.nxReuseTab.TabIndex = 33;
            this.nxReuseTab.Text = "nxReuseTab";

            this.refreshReuseBtn.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.refreshReuseBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.refreshReuseBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.refreshReuseBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.refreshReuseBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.refreshReuseBtn.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.refreshReuseBtn.Location = new System.Drawing.Point(829, 152);
            this.refreshReuseBtn.Name = "refreshReuseBtn";
            this.refreshReuseBtn.Size = new System.Drawing.Size(145, 42);
            this.refreshReuseBtn.TabIndex = 30;
            this.refreshReuseBtn.Text = "refreshReuseBtn";
            this.refreshReuseBtn.UseVisualStyleBackColor = true;
            this.refreshReuseBtn.Click += new System.EventHandler(this.refreshReuseBtn_Click);

            this.reuseTabDefaultLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.reuseTabDefaultLbl.Font = new System.Drawing.Font("Verdana", 9F);
            this.reuseTabDefaultLbl.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.reuseTabDefaultLbl.ImageIndex = 4;
            this.reuseTabDefaultLbl.ImageList = this.legendeImageList;
            this.reuseTabDefaultLbl.Location = new System.Drawing.Point(664, 431);
            this.reuseTabDefaultLbl.Name = "reuseTabDefaultLbl";
            this.reuseTabDefaultLbl.Size = new System.Drawing.Size(153, 50);
            this.reuseTabDefaultLbl.TabIndex = 29;
            this.reuseTabDefaultLbl.Text = "defaultLbl";
            this.reuseTabDefaultLbl.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.legendeImageList.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("legendeImageList.ImageStream");
            this.legendeImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.legendeImageList.Images.SetKeyName(0, "writeno.png");
            this.legendeImageList.Images.SetKeyName(1, "writeyes.png");
            this.legendeImageList.Images.SetKeyName(2, "question.png");
            this.legendeImageList.Images.SetKeyName(3, "nouse.png");
            this.legendeImageList.Images.SetKeyName(4, "checkedbox.png");

            this.reuseTabNotFoundLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.reuseTabNotFoundLbl.Font = new System.Drawing.Font("Verdana", 8F);
            this.reuseTabNotFoundLbl.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.reuseTabNotFoundLbl.ImageIndex = 2;
            this.reuseTabNotFoundLbl.ImageList = this.legendeImageList;
            this.reuseTabNotFoundLbl.Location = new System.Drawing.Point(505, 431);
            this.reuseTabNotFoundLbl.Name = "reuseTabNotFoundLbl";
            this.reuseTabNotFoundLbl.Size = new System.Drawing.Size(153, 50);
            this.reuseTabNotFoundLbl.TabIndex = 27;
            this.reuseTabNotFoundLbl.Text = "notFoundLbl";
            this.reuseTabNotFoundLbl.TextAlign = System.Drawing.ContentAlignment.BottomCenter;

            this.reuseTabWriteYesLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.reuseTabWriteYesLbl.Font = new System.Drawing.Font("Verdana", 8F);
            this.reuseTabWriteYesLbl.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.reuseTabWriteYesLbl.ImageIndex = 1;
            this.reuseTabWriteYesLbl.ImageList = this.legendeImageList;
            this.reuseTabWriteYesLbl.Location = new System.Drawing.Point(187, 431);
            this.reuseTabWriteYesLbl.Name = "reuseTabWriteYesLbl";
            this.reuseTabWriteYesLbl.Size = new System.Drawing.Size(153, 50);
            this.reuseTabWriteYesLbl.TabIndex = 26;
            this.reuseTabWriteYesLbl.Text = "writeYesLbl";
            this.reuseTabWriteYesLbl.TextAlign = System.Drawing.ContentAlignment.BottomCenter;

            this.reuseTabWriteNoLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.reuseTabWriteNoLbl.Font = new System.Drawing.Font("Verdana", 8F);
            this.reuseTabWriteNoLbl.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.reuseTabWriteNoLbl.ImageIndex = 0;
            this.reuseTabWriteNoLbl.ImageList = this.legendeImageList;
            this.reuseTabWriteNoLbl.Location = new System.Drawing.Point(346, 431);
            this.reuseTabWriteNoLbl.Name = "reuseTabWriteNoLbl";
            this.reuseTabWriteNoLbl.Size = new System.Drawing.Size(153, 50);
            this.reuseTabWriteNoLbl.TabIndex = 25;
            this.reuseTabWriteNoLbl.Text = "writeNoLbl";
            this.reuseTabWriteNoLbl.TextAlign = System.Drawing.ContentAlignment.BottomCenter;

            this.reusePathLstBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.reusePathLstBox.FormattingEnabled = true;
            this.reusePathLstBox.Location = new System.Drawing.Point(207, 152);
            this.reusePathLstBox.Name = "reusePathLstBox";
            this.reusePathLstBox.Size = new System.Drawing.Size(616, 273);
            this.reusePathLstBox.TabIndex = 24;

            this.nxReuseTabLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.nxReuseTabLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.nxReuseTabLbl.Location = new System.Drawing.Point(1, 76);
            this.nxReuseTabLbl.Name = "nxReuseTabLbl";
            this.nxReuseTabLbl.Size = new System.Drawing.Size(998, 67);
            this.nxReuseTabLbl.TabIndex = 23;
            this.nxReuseTabLbl.Text = "nxReuseTabLbl";
            this.nxReuseTabLbl.TextAlign = System.Drawing.ContentAlignment.TopCenter;

            this.nxReuseTabNextBtn.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.nxReuseTabNextBtn.Enabled = false;
            this.nxReuseTabNextBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.nxReuseTabNextBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.nxReuseTabNextBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.nxReuseTabNextBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.nxReuseTabNextBtn.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.nxReuseTabNextBtn.Location = new System.Drawing.Point(829, 485);
            this.nxReuseTabNextBtn.Name = "nxReuseTabNextBtn";
            this.nxReuseTabNextBtn.Size = new System.Drawing.Size(145, 42);
            this.nxReuseTabNextBtn.TabIndex = 20;
            this.nxReuseTabNextBtn.Text = "nxReuseTabNextBtn";
            this.nxReuseTabNextBtn.UseVisualStyleBackColor = true;
            this.nxReuseTabNextBtn.Click += new System.EventHandler(this.nxReuseTabNextBtn_Click);

            this.nxReuseTabBackBtn.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.nxReuseTabBackBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.nxReuseTabBackBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.nxReuseTabBackBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.nxReuseTabBackBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.nxReuseTabBackBtn.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.nxReuseTabBackBtn.Location = new System.Drawing.Point(30, 485);
            this.nxReuseTabBackBtn.Name = "nxReuseTabBackBtn";
            this.nxReuseTabBackBtn.Size = new System.Drawing.Size(145, 42);
            this.nxReuseTabBackBtn.TabIndex = 19;
            this.nxReuseTabBackBtn.Text = "nxReuseTabBackBtn";
            this.nxReuseTabBackBtn.UseVisualStyleBackColor = true;
            this.nxReuseTabBackBtn.Click += new System.EventHandler(this.nxReuseTabBackBtn_Click);
            //
            // downloadSSPVersionTab
            //
            this.downloadSSPVersionTab.BackColor = System.Drawing.Color.White;
            this.downloadSSPVersionTab.Controls.Add(this.sspPackZIPFileBtn);
            this.downloadSSPVersionTab.Controls.Add(this.downloadSSPProgressLbl);
            this.downloadSSPVersionTab.Controls.Add(this.downloadSSPCancelBtn);
            this.downloadSSPVersionTab.Controls.Add(this.downloadSSPActionDoneLbl);
            this.downloadSSPVersionTab.Controls.Add(this.downloadSSPStartBtn);
            this.downloadSSPVersionTab.Controls.Add(this.downloadSSPProgressBar);
            this.downloadSSPVersionTab.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.downloadSSPVersionTab.Location = new System.Drawing.Point(4, 20);
            this.downloadSSPVersionTab.Name = "downloadSSPVersionTab";
            this.downloadSSPVersionTab.Size = new System.Drawing.Size(1000, 536);
            this.downloadSSPVersionTab.TabIndex = 36;
            this.downloadSSPVersionTab.Text = "downloadSSPVersionTab";

            this.sspPackZIPFileBtn.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.sspPackZIPFileBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.sspPackZIPFileBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.sspPackZIPFileBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.sspPackZIPFileBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sspPackZIPFileBtn.Location = new System.Drawing.Point(428, 392);
            this.sspPackZIPFileBtn.Name = "sspPackZIPFileBtn";
            this.sspPackZIPFileBtn.Size = new System.Drawing.Size(145, 42);
            this.sspPackZIPFileBtn.TabIndex = 19;
            this.sspPackZIPFileBtn.Text = "sspPackZIPFileBtn";
            this.sspPackZIPFileBtn.UseVisualStyleBackColor = true;

            this.downloadSSPProgressLbl.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.downloadSSPProgressLbl.Font = new System.Drawing.Font("Verdana", 9F,
                System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.downloadSSPProgressLbl.Location = new System.Drawing.Point(13, 290);
            this.downloadSSPProgressLbl.Name = "downloadSSPProgressLbl";
            this.downloadSSPProgressLbl.Size = new System.Drawing.Size(974, 66);
            this.downloadSSPProgressLbl.TabIndex = 18;
            this.downloadSSPProgressLbl.Text = "downloadSSPProgressLbl";
            this.downloadSSPProgressLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            this.downloadSSPCancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.downloadSSPCancelBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.downloadSSPCancelBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.downloadSSPCancelBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.downloadSSPCancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.downloadSSPCancelBtn.Location = new System.Drawing.Point(30, 485);
            this.downloadSSPCancelBtn.Name = "downloadSSPCancelBtn";
            this.downloadSSPCancelBtn.Size = new System.Drawing.Size(145, 42);
            this.downloadSSPCancelBtn.TabIndex = 16;
            this.downloadSSPCancelBtn.Text = "downloadSSPCancelBtn";
            this.downloadSSPCancelBtn.UseVisualStyleBackColor = true;
            this.downloadSSPCancelBtn.Click += new System.EventHandler(this.downloadSSPCancelBtn_Click);

            this.downloadSSPActionDoneLbl.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.downloadSSPActionDoneLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.downloadSSPActionDoneLbl.Location = new System.Drawing.Point(11, 120);
            this.downloadSSPActionDoneLbl.Name = "downloadSSPActionDoneLbl";
            this.downloadSSPActionDoneLbl.Size = new System.Drawing.Size(974, 66);
            this.downloadSSPActionDoneLbl.TabIndex = 15;
            this.downloadSSPActionDoneLbl.Text = "downloadSSPActionDoneLbl";
            this.downloadSSPActionDoneLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            this.downloadSSPStartBtn.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.downloadSSPStartBtn.Enabled = false;
            this.downloadSSPStartBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.downloadSSPStartBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.downloadSSPStartBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.downloadSSPStartBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.downloadSSPStartBtn.Location = new System.Drawing.Point(829, 485);
            this.downloadSSPStartBtn.Name = "downloadSSPStartBtn";
            this.downloadSSPStartBtn.Size = new System.Drawing.Size(145, 42);
            this.downloadSSPStartBtn.TabIndex = 14;
            this.downloadSSPStartBtn.Text = "downloadSSPStartBtn";
            this.downloadSSPStartBtn.UseVisualStyleBackColor = true;
            this.downloadSSPStartBtn.Click += new System.EventHandler(this.downloadSSPStartBtn_Click);

            this.downloadSSPProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.downloadSSPProgressBar.Location = new System.Drawing.Point(132, 237);
            this.downloadSSPProgressBar.Name = "downloadSSPProgressBar";
            this.downloadSSPProgressBar.Size = new System.Drawing.Size(756, 23);
            this.downloadSSPProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.downloadSSPProgressBar.TabIndex = 8;
            //
            // NXOptionsTab
            //
            this.NXOptionsTab.BackColor = System.Drawing.Color.White;
            this.NXOptionsTab.Controls.Add(this.batchFileInfoBtn);
            this.NXOptionsTab.Controls.Add(this.teamCenterOptionsExpandBtn);
            this.NXOptionsTab.Controls.Add(this.teamCenterOptionsSplitContainer);
            this.NXOptionsTab.Controls.Add(this.nxOptionsBackBtn);
            this.NXOptionsTab.Controls.Add(this.nxOptionsNextBtn);
            this.NXOptionsTab.Controls.Add(this.batchFileCheckBox);
            this.NXOptionsTab.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.NXOptionsTab.Location = new System.Drawing.Point(4, 20);
            this.NXOptionsTab.Name = "NXOptionsTab";
            this.NXOptionsTab.Size = new System.Drawing.Size(1000, 536);
            this.NXOptionsTab.TabIndex = 14;
            this.NXOptionsTab.Text = "NXOptionsTab";
            this.NXOptionsTab.Enter += new System.EventHandler(this.NXOptionsTab_Enter);

            this.batchFileInfoBtn.BackgroundImage = Properties.Resources.info24;
            this.batchFileInfoBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.batchFileInfoBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.batchFileInfoBtn.FlatAppearance.BorderSize = 0;
            this.batchFileInfoBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.batchFileInfoBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.batchFileInfoBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.batchFileInfoBtn.Location = new System.Drawing.Point(580, 466);
            this.batchFileInfoBtn.Name = "batchFileInfoBtn";
            this.batchFileInfoBtn.Size = new System.Drawing.Size(24, 24);
            this.batchFileInfoBtn.TabIndex = 26;
            this.batchFileInfoBtn.TabStop = false;
            this.batchFileInfoBtn.UseVisualStyleBackColor = true;
            this.batchFileInfoBtn.Visible = false;
            this.batchFileInfoBtn.Click += new System.EventHandler(this.InfoButton_MouseEnter);
            this.batchFileInfoBtn.MouseEnter += new System.EventHandler(this.InfoButton_MouseEnter);
            this.batchFileInfoBtn.MouseLeave += new System.EventHandler(this.InfoButton_MouseLeave);

            this.teamCenterOptionsExpandBtn.AutoSize = true;
            this.teamCenterOptionsExpandBtn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.teamCenterOptionsExpandBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.teamCenterOptionsExpandBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.teamCenterOptionsExpandBtn.FlatAppearance.BorderSize = 0;
            this.teamCenterOptionsExpandBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gainsboro;
            this.teamCenterOptionsExpandBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.teamCenterOptionsExpandBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.teamCenterOptionsExpandBtn.Font = new System.Drawing.Font("Verdana", 9F);
            this.teamCenterOptionsExpandBtn.Image = Properties.Resources.Expand;
            this.teamCenterOptionsExpandBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.teamCenterOptionsExpandBtn.Location = new System.Drawing.Point(420, 348);
            this.teamCenterOptionsExpandBtn.Name = "teamCenterOptionsExpandBtn";
            this.teamCenterOptionsExpandBtn.Size = new System.Drawing.Size(221, 24);
            this.teamCenterOptionsExpandBtn.TabIndex = 30;
            this.teamCenterOptionsExpandBtn.Text = "teamCenterOptionsExbandBtn";
            this.teamCenterOptionsExpandBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.teamCenterOptionsExpandBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.teamCenterOptionsExpandBtn.UseVisualStyleBackColor = true;
            this.teamCenterOptionsExpandBtn.Click += new System.EventHandler(this.TeamCenterOptionsExbandBtn_Click);

            this.teamCenterOptionsSplitContainer.Location = new System.Drawing.Point(0, 110);
            this.teamCenterOptionsSplitContainer.Name = "teamCenterOptionsSplitContainer";
            this.teamCenterOptionsSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            //
            // teamCenterOptionsSplitContainer.Panel1
            //
            this.teamCenterOptionsSplitContainer.Panel1.Controls.Add(this.writableReuseLibInfoBtn);
            this.teamCenterOptionsSplitContainer.Panel1.Controls.Add(this.writableReuseLibCheckBox);
            this.teamCenterOptionsSplitContainer.Panel1.Controls.Add(this.writableReuseLibComboBox);
            this.teamCenterOptionsSplitContainer.Panel1.Controls.Add(this.writableReuseLibLbl);
            this.teamCenterOptionsSplitContainer.Panel1.Controls.Add(this.inchTemplateCheckBox);
            this.teamCenterOptionsSplitContainer.Panel1.Controls.Add(this.inchTemplateInfoBtn);
            this.teamCenterOptionsSplitContainer.Panel1.Controls.Add(this.inchTemplateTxtBox);
            this.teamCenterOptionsSplitContainer.Panel1.Controls.Add(this.inchTemplateLbl);
            this.teamCenterOptionsSplitContainer.Panel1.Controls.Add(this.asmTemplateCheckBox);
            this.teamCenterOptionsSplitContainer.Panel1.Controls.Add(this.asmTemplateInfoBtn);
            this.teamCenterOptionsSplitContainer.Panel1.Controls.Add(this.asmTemplateTxtBox);
            this.teamCenterOptionsSplitContainer.Panel1.Controls.Add(this.asmTemplateLbl);
            this.teamCenterOptionsSplitContainer.Panel1.Controls.Add(this.referenceSetLbl);
            this.teamCenterOptionsSplitContainer.Panel1.Controls.Add(this.referenceSetCheckBox);
            this.teamCenterOptionsSplitContainer.Panel1.Controls.Add(this.metricTemplateCheckBox);
            this.teamCenterOptionsSplitContainer.Panel1.Controls.Add(this.sspLanguageInfoBtn);
            this.teamCenterOptionsSplitContainer.Panel1.Controls.Add(this.langCheckBox);
            this.teamCenterOptionsSplitContainer.Panel1.Controls.Add(this.metricTemplateInfoBtn);
            this.teamCenterOptionsSplitContainer.Panel1.Controls.Add(this.sspLangComboBox);
            this.teamCenterOptionsSplitContainer.Panel1.Controls.Add(this.referenceSetInfoBtn);
            this.teamCenterOptionsSplitContainer.Panel1.Controls.Add(this.referenceSetTxtBox);
            this.teamCenterOptionsSplitContainer.Panel1.Controls.Add(this.metricTemplateTxtBox);
            this.teamCenterOptionsSplitContainer.Panel1.Controls.Add(this.metricTemplateLbl);
            this.teamCenterOptionsSplitContainer.Panel1.Controls.Add(this.sspLanguageLbl);
            this.teamCenterOptionsSplitContainer.Panel2.Controls.Add(this.teamCentNodeLbl);
            this.teamCenterOptionsSplitContainer.Panel2.Controls.Add(this.teamCentItemTypeInfoBtn);
            this.teamCenterOptionsSplitContainer.Panel2.Controls.Add(this.teamCentItemTypeCheckBox);
            this.teamCenterOptionsSplitContainer.Panel2.Controls.Add(this.teamCentNodeInfoBtn);
            this.teamCenterOptionsSplitContainer.Panel2.Controls.Add(this.teamCentNodeCheckBox);
            this.teamCenterOptionsSplitContainer.Panel2.Controls.Add(this.teamCentNodeTxtBox);
            this.teamCenterOptionsSplitContainer.Panel2.Controls.Add(this.teamCentItemTypeTxtBox);
            this.teamCenterOptionsSplitContainer.Panel2.Controls.Add(this.teamCentItemTypeLbl);
            this.teamCenterOptionsSplitContainer.Size = new System.Drawing.Size(1000, 348);
            this.teamCenterOptionsSplitContainer.SplitterDistance = 212;
            this.teamCenterOptionsSplitContainer.TabIndex = 28;
            this.teamCenterOptionsSplitContainer.TabStop = false;

            this.writableReuseLibInfoBtn.BackgroundImage = Properties.Resources.info24;
            this.writableReuseLibInfoBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.writableReuseLibInfoBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.writableReuseLibInfoBtn.FlatAppearance.BorderSize = 0;
            this.writableReuseLibInfoBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.writableReuseLibInfoBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.writableReuseLibInfoBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.writableReuseLibInfoBtn.Location = new System.Drawing.Point(838, 50);
            this.writableReuseLibInfoBtn.Name = "writableReuseLibInfoBtn";
            this.writableReuseLibInfoBtn.Size = new System.Drawing.Size(24, 24);
            this.writableReuseLibInfoBtn.TabIndex = 37;
            this.writableReuseLibInfoBtn.TabStop = false;
            this.writableReuseLibInfoBtn.UseVisualStyleBackColor = true;
            this.writableReuseLibInfoBtn.Click += new System.EventHandler(this.ReuseInfoBtn_MouseEnter);
            this.writableReuseLibInfoBtn.MouseEnter += new System.EventHandler(this.ReuseInfoBtn_MouseEnter);
            this.writableReuseLibInfoBtn.MouseLeave += new System.EventHandler(this.ReuseInfoBtn_MouseLeave);

            this.writableReuseLibCheckBox.AutoSize = true;
            this.writableReuseLibCheckBox.Font = new System.Drawing.Font("Calibri", 10F);
            this.writableReuseLibCheckBox.Location = new System.Drawing.Point(374, 56);
            this.writableReuseLibCheckBox.Name = "writableReuseLibCheckBox";
            this.writableReuseLibCheckBox.Size = new System.Drawing.Size(15, 14);
            this.writableReuseLibCheckBox.TabIndex = 34;
            this.writableReuseLibCheckBox.UseVisualStyleBackColor = true;
            this.writableReuseLibCheckBox.CheckedChanged += new System.EventHandler(this.writableReuseLibCheckBox_CheckedChanged);

            this.writableReuseLibComboBox.Enabled = false;
            this.writableReuseLibComboBox.Font = new System.Drawing.Font("Verdana", 9F);
            this.writableReuseLibComboBox.FormattingEnabled = true;
            this.writableReuseLibComboBox.Location = new System.Drawing.Point(395, 51);
            this.writableReuseLibComboBox.Name = "writableReuseLibComboBox";
            this.writableReuseLibComboBox.Size = new System.Drawing.Size(434, 22);
            this.writableReuseLibComboBox.TabIndex = 35;
            this.writableReuseLibComboBox.SelectedValueChanged += new System.EventHandler(this.writableReuseLibComboBox_SelectedValueChanged);

            this.writableReuseLibLbl.AutoSize = true;
            this.writableReuseLibLbl.Font = new System.Drawing.Font("Verdana", 9F);
            this.writableReuseLibLbl.Location = new System.Drawing.Point(224, 55);
            this.writableReuseLibLbl.Name = "writableReuseLibLbl";
            this.writableReuseLibLbl.Size = new System.Drawing.Size(133, 14);
            this.writableReuseLibLbl.TabIndex = 36;
            this.writableReuseLibLbl.Text = "writableReuseLibLbl";

            this.inchTemplateCheckBox.AutoSize = true;
            this.inchTemplateCheckBox.Font = new System.Drawing.Font("Calibri", 10F);
            this.inchTemplateCheckBox.Location = new System.Drawing.Point(374, 123);
            this.inchTemplateCheckBox.Name = "inchTemplateCheckBox";
            this.inchTemplateCheckBox.Size = new System.Drawing.Size(15, 14);
            this.inchTemplateCheckBox.TabIndex = 30;
            this.inchTemplateCheckBox.UseVisualStyleBackColor = true;
            this.inchTemplateCheckBox.CheckedChanged += new System.EventHandler(this.InchTemplateCheckBox_CheckedChanged);

            this.inchTemplateInfoBtn.BackgroundImage = Properties.Resources.info24;
            this.inchTemplateInfoBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.inchTemplateInfoBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.inchTemplateInfoBtn.FlatAppearance.BorderSize = 0;
            this.inchTemplateInfoBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.inchTemplateInfoBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.inchTemplateInfoBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.inchTemplateInfoBtn.Location = new System.Drawing.Point(838, 117);
            this.inchTemplateInfoBtn.Name = "inchTemplateInfoBtn";
            this.inchTemplateInfoBtn.Size = new System.Drawing.Size(24, 24);
            this.inchTemplateInfoBtn.TabIndex = 33;
            this.inchTemplateInfoBtn.TabStop = false;
            this.inchTemplateInfoBtn.UseVisualStyleBackColor = true;
            this.inchTemplateInfoBtn.Click += new System.EventHandler(this.InfoButton_MouseEnter);
            this.inchTemplateInfoBtn.MouseEnter += new System.EventHandler(this.InfoButton_MouseEnter);
            this.inchTemplateInfoBtn.MouseLeave += new System.EventHandler(this.InfoButton_MouseLeave);

            this.inchTemplateTxtBox.Enabled = false;
            this.inchTemplateTxtBox.Font = new System.Drawing.Font("Verdana", 9F);
            this.inchTemplateTxtBox.Location = new System.Drawing.Point(395, 118);
            this.inchTemplateTxtBox.Name = "inchTemplateTxtBox";
            this.inchTemplateTxtBox.Size = new System.Drawing.Size(434, 22);
            this.inchTemplateTxtBox.TabIndex = 31;
            this.inchTemplateTxtBox.TextChanged += new System.EventHandler(this.InchTemplateTxtBox_TextChanged);

            this.inchTemplateLbl.AutoSize = true;
            this.inchTemplateLbl.Font = new System.Drawing.Font("Verdana", 9F);
            this.inchTemplateLbl.Location = new System.Drawing.Point(224, 122);
            this.inchTemplateLbl.Name = "inchTemplateLbl";
            this.inchTemplateLbl.Size = new System.Drawing.Size(107, 14);
            this.inchTemplateLbl.TabIndex = 32;
            this.inchTemplateLbl.Text = "inchTemplateLbl";

            this.asmTemplateCheckBox.AutoSize = true;
            this.asmTemplateCheckBox.Font = new System.Drawing.Font("Calibri", 10F);
            this.asmTemplateCheckBox.Location = new System.Drawing.Point(374, 157);
            this.asmTemplateCheckBox.Name = "asmTemplateCheckBox";
            this.asmTemplateCheckBox.Size = new System.Drawing.Size(15, 14);
            this.asmTemplateCheckBox.TabIndex = 26;
            this.asmTemplateCheckBox.UseVisualStyleBackColor = true;
            this.asmTemplateCheckBox.CheckedChanged += new System.EventHandler(this.AsmTemplateCheckBox_CheckedChanged);

            this.asmTemplateInfoBtn.BackgroundImage = Properties.Resources.info24;
            this.asmTemplateInfoBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.asmTemplateInfoBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.asmTemplateInfoBtn.FlatAppearance.BorderSize = 0;
            this.asmTemplateInfoBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.asmTemplateInfoBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.asmTemplateInfoBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.asmTemplateInfoBtn.Location = new System.Drawing.Point(838, 151);
            this.asmTemplateInfoBtn.Name = "asmTemplateInfoBtn";
            this.asmTemplateInfoBtn.Size = new System.Drawing.Size(24, 24);
            this.asmTemplateInfoBtn.TabIndex = 29;
            this.asmTemplateInfoBtn.TabStop = false;
            this.asmTemplateInfoBtn.UseVisualStyleBackColor = true;
            this.asmTemplateInfoBtn.Click += new System.EventHandler(this.InfoButton_MouseEnter);
            this.asmTemplateInfoBtn.MouseEnter += new System.EventHandler(this.InfoButton_MouseEnter);
            this.asmTemplateInfoBtn.MouseLeave += new System.EventHandler(this.InfoButton_MouseLeave);

            this.asmTemplateTxtBox.Enabled = false;
            this.asmTemplateTxtBox.Font = new System.Drawing.Font("Verdana", 9F);
            this.asmTemplateTxtBox.Location = new System.Drawing.Point(395, 152);
            this.asmTemplateTxtBox.Name = "asmTemplateTxtBox";
            this.asmTemplateTxtBox.Size = new System.Drawing.Size(434, 22);
            this.asmTemplateTxtBox.TabIndex = 27;
            this.asmTemplateTxtBox.TextChanged += new System.EventHandler(this.AsmTemplateTxtBox_TextChanged);

            this.asmTemplateLbl.AutoSize = true;
            this.asmTemplateLbl.Font = new System.Drawing.Font("Verdana", 9F);
            this.asmTemplateLbl.Location = new System.Drawing.Point(224, 156);
            this.asmTemplateLbl.Name = "asmTemplateLbl";
            this.asmTemplateLbl.Size = new System.Drawing.Size(108, 14);
            this.asmTemplateLbl.TabIndex = 28;
            this.asmTemplateLbl.Text = "asmTemplateLbl";

            this.referenceSetLbl.AutoSize = true;
            this.referenceSetLbl.Font = new System.Drawing.Font("Verdana", 9F);
            this.referenceSetLbl.Location = new System.Drawing.Point(224, 190);
            this.referenceSetLbl.Name = "referenceSetLbl";
            this.referenceSetLbl.Size = new System.Drawing.Size(106, 14);
            this.referenceSetLbl.TabIndex = 16;
            this.referenceSetLbl.Text = "referenceSetLbl";

            this.referenceSetCheckBox.AutoSize = true;
            this.referenceSetCheckBox.Font = new System.Drawing.Font("Calibri", 10F);
            this.referenceSetCheckBox.Location = new System.Drawing.Point(374, 191);
            this.referenceSetCheckBox.Name = "referenceSetCheckBox";
            this.referenceSetCheckBox.Size = new System.Drawing.Size(15, 14);
            this.referenceSetCheckBox.TabIndex = 6;
            this.referenceSetCheckBox.UseVisualStyleBackColor = true;
            this.referenceSetCheckBox.CheckedChanged += new System.EventHandler(this.ReferenceSetCheckBox_CheckedChanged);

            this.metricTemplateCheckBox.AutoSize = true;
            this.metricTemplateCheckBox.Font = new System.Drawing.Font("Calibri", 10F);
            this.metricTemplateCheckBox.Location = new System.Drawing.Point(374, 89);
            this.metricTemplateCheckBox.Name = "metricTemplateCheckBox";
            this.metricTemplateCheckBox.Size = new System.Drawing.Size(15, 14);
            this.metricTemplateCheckBox.TabIndex = 7;
            this.metricTemplateCheckBox.UseVisualStyleBackColor = true;
            this.metricTemplateCheckBox.CheckedChanged += new System.EventHandler(this.MetricTemplateCheckBox_CheckedChanged);

            this.sspLanguageInfoBtn.BackgroundImage = Properties.Resources.info24;
            this.sspLanguageInfoBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.sspLanguageInfoBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.sspLanguageInfoBtn.FlatAppearance.BorderSize = 0;
            this.sspLanguageInfoBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.sspLanguageInfoBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.sspLanguageInfoBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sspLanguageInfoBtn.Location = new System.Drawing.Point(838, 15);
            this.sspLanguageInfoBtn.Name = "sspLanguageInfoBtn";
            this.sspLanguageInfoBtn.Size = new System.Drawing.Size(24, 24);
            this.sspLanguageInfoBtn.TabIndex = 25;
            this.sspLanguageInfoBtn.TabStop = false;
            this.sspLanguageInfoBtn.UseVisualStyleBackColor = true;
            this.sspLanguageInfoBtn.Click += new System.EventHandler(this.InfoButton_MouseEnter);
            this.sspLanguageInfoBtn.MouseEnter += new System.EventHandler(this.InfoButton_MouseEnter);
            this.sspLanguageInfoBtn.MouseLeave += new System.EventHandler(this.InfoButton_MouseLeave);

            this.langCheckBox.AutoSize = true;
            this.langCheckBox.Font = new System.Drawing.Font("Calibri", 10F);
            this.langCheckBox.Location = new System.Drawing.Point(374, 21);
            this.langCheckBox.Name = "langCheckBox";
            this.langCheckBox.Size = new System.Drawing.Size(15, 14);
            this.langCheckBox.TabIndex = 8;
            this.langCheckBox.UseVisualStyleBackColor = true;
            this.langCheckBox.CheckedChanged += new System.EventHandler(this.LangCheckBox_CheckedChanged);

            this.metricTemplateInfoBtn.BackgroundImage = Properties.Resources.info24;
            this.metricTemplateInfoBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.metricTemplateInfoBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.metricTemplateInfoBtn.FlatAppearance.BorderSize = 0;
            this.metricTemplateInfoBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.metricTemplateInfoBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.metricTemplateInfoBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.metricTemplateInfoBtn.Location = new System.Drawing.Point(838, 83);
            this.metricTemplateInfoBtn.Name = "metricTemplateInfoBtn";
            this.metricTemplateInfoBtn.Size = new System.Drawing.Size(24, 24);
            this.metricTemplateInfoBtn.TabIndex = 24;
            this.metricTemplateInfoBtn.TabStop = false;
            this.metricTemplateInfoBtn.UseVisualStyleBackColor = true;
            this.metricTemplateInfoBtn.Click += new System.EventHandler(this.InfoButton_MouseEnter);
            this.metricTemplateInfoBtn.MouseEnter += new System.EventHandler(this.InfoButton_MouseEnter);
            this.metricTemplateInfoBtn.MouseLeave += new System.EventHandler(this.InfoButton_MouseLeave);

            this.sspLangComboBox.Enabled = false;
            this.sspLangComboBox.Font = new System.Drawing.Font("Verdana", 9F);
            this.sspLangComboBox.FormattingEnabled = true;
            this.sspLangComboBox.Location = new System.Drawing.Point(395, 16);
            this.sspLangComboBox.Name = "sspLangComboBox";
            this.sspLangComboBox.Size = new System.Drawing.Size(434, 22);
            this.sspLangComboBox.TabIndex = 11;

            this.referenceSetInfoBtn.BackgroundImage = Properties.Resources.info24;
            this.referenceSetInfoBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.referenceSetInfoBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.referenceSetInfoBtn.FlatAppearance.BorderSize = 0;
            this.referenceSetInfoBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.referenceSetInfoBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.referenceSetInfoBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.referenceSetInfoBtn.Location = new System.Drawing.Point(838, 185);
            this.referenceSetInfoBtn.Name = "referenceSetInfoBtn";
            this.referenceSetInfoBtn.Size = new System.Drawing.Size(24, 24);
            this.referenceSetInfoBtn.TabIndex = 23;
            this.referenceSetInfoBtn.TabStop = false;
            this.referenceSetInfoBtn.UseVisualStyleBackColor = true;
            this.referenceSetInfoBtn.Click += new System.EventHandler(this.InfoButton_MouseEnter);
            this.referenceSetInfoBtn.MouseEnter += new System.EventHandler(this.InfoButton_MouseEnter);
            this.referenceSetInfoBtn.MouseLeave += new System.EventHandler(this.InfoButton_MouseLeave);

            this.referenceSetTxtBox.Enabled = false;
            this.referenceSetTxtBox.Font = new System.Drawing.Font("Verdana", 9F);
            this.referenceSetTxtBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.referenceSetTxtBox.Location = new System.Drawing.Point(395, 186);
            this.referenceSetTxtBox.Name = "referenceSetTxtBox";
            this.referenceSetTxtBox.Size = new System.Drawing.Size(434, 22);
            this.referenceSetTxtBox.TabIndex = 12;

            this.metricTemplateTxtBox.Enabled = false;
            this.metricTemplateTxtBox.Font = new System.Drawing.Font("Verdana", 9F);
            this.metricTemplateTxtBox.Location = new System.Drawing.Point(395, 84);
            this.metricTemplateTxtBox.Name = "metricTemplateTxtBox";
            this.metricTemplateTxtBox.Size = new System.Drawing.Size(434, 22);
            this.metricTemplateTxtBox.TabIndex = 13;
            this.metricTemplateTxtBox.TextChanged += new System.EventHandler(this.MetricTemplateTxtBox_TextChanged);

            this.metricTemplateLbl.AutoSize = true;
            this.metricTemplateLbl.Font = new System.Drawing.Font("Verdana", 9F);
            this.metricTemplateLbl.Location = new System.Drawing.Point(224, 88);
            this.metricTemplateLbl.Name = "metricTemplateLbl";
            this.metricTemplateLbl.Size = new System.Drawing.Size(120, 14);
            this.metricTemplateLbl.TabIndex = 17;
            this.metricTemplateLbl.Text = "metricTemplateLbl";

            this.sspLanguageLbl.AutoSize = true;
            this.sspLanguageLbl.Font = new System.Drawing.Font("Verdana", 9F);
            this.sspLanguageLbl.Location = new System.Drawing.Point(224, 20);
            this.sspLanguageLbl.Name = "sspLanguageLbl";
            this.sspLanguageLbl.Size = new System.Drawing.Size(110, 14);
            this.sspLanguageLbl.TabIndex = 18;
            this.sspLanguageLbl.Text = "sspLanguageLbl";

            this.teamCentNodeLbl.AutoSize = true;
            this.teamCentNodeLbl.Font = new System.Drawing.Font("Verdana", 9F);
            this.teamCentNodeLbl.Location = new System.Drawing.Point(224, 9);
            this.teamCentNodeLbl.Name = "teamCentNodeLbl";
            this.teamCentNodeLbl.Size = new System.Drawing.Size(120, 14);
            this.teamCentNodeLbl.TabIndex = 19;
            this.teamCentNodeLbl.Text = "teamCentNodeLbl";

            this.teamCentItemTypeInfoBtn.BackgroundImage = Properties.Resources.info24;
            this.teamCentItemTypeInfoBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.teamCentItemTypeInfoBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.teamCentItemTypeInfoBtn.FlatAppearance.BorderSize = 0;
            this.teamCentItemTypeInfoBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.teamCentItemTypeInfoBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.teamCentItemTypeInfoBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.teamCentItemTypeInfoBtn.Location = new System.Drawing.Point(838, 38);
            this.teamCentItemTypeInfoBtn.Name = "teamCentItemTypeInfoBtn";
            this.teamCentItemTypeInfoBtn.Size = new System.Drawing.Size(24, 24);
            this.teamCentItemTypeInfoBtn.TabIndex = 27;
            this.teamCentItemTypeInfoBtn.TabStop = false;
            this.teamCentItemTypeInfoBtn.UseVisualStyleBackColor = true;
            this.teamCentItemTypeInfoBtn.Click += new System.EventHandler(this.InfoButton_MouseEnter);
            this.teamCentItemTypeInfoBtn.MouseEnter += new System.EventHandler(this.InfoButton_MouseEnter);
            this.teamCentItemTypeInfoBtn.MouseLeave += new System.EventHandler(this.InfoButton_MouseLeave);

            this.teamCentItemTypeCheckBox.AutoSize = true;
            this.teamCentItemTypeCheckBox.Font = new System.Drawing.Font("Calibri", 10F);
            this.teamCentItemTypeCheckBox.Location = new System.Drawing.Point(374, 45);
            this.teamCentItemTypeCheckBox.Name = "teamCentItemTypeCheckBox";
            this.teamCentItemTypeCheckBox.Size = new System.Drawing.Size(15, 14);
            this.teamCentItemTypeCheckBox.TabIndex = 9;
            this.teamCentItemTypeCheckBox.UseVisualStyleBackColor = true;
            this.teamCentItemTypeCheckBox.CheckedChanged += new System.EventHandler(this.TeileTypCheckBox_CheckedChanged);

            this.teamCentNodeInfoBtn.BackgroundImage = Properties.Resources.info24;
            this.teamCentNodeInfoBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.teamCentNodeInfoBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.teamCentNodeInfoBtn.FlatAppearance.BorderSize = 0;
            this.teamCentNodeInfoBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.teamCentNodeInfoBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.teamCentNodeInfoBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.teamCentNodeInfoBtn.Location = new System.Drawing.Point(838, 4);
            this.teamCentNodeInfoBtn.Name = "teamCentNodeInfoBtn";
            this.teamCentNodeInfoBtn.Size = new System.Drawing.Size(24, 24);
            this.teamCentNodeInfoBtn.TabIndex = 26;
            this.teamCentNodeInfoBtn.TabStop = false;
            this.teamCentNodeInfoBtn.UseVisualStyleBackColor = true;
            this.teamCentNodeInfoBtn.Click += new System.EventHandler(this.InfoButton_MouseEnter);
            this.teamCentNodeInfoBtn.MouseEnter += new System.EventHandler(this.InfoButton_MouseEnter);
            this.teamCentNodeInfoBtn.MouseLeave += new System.EventHandler(this.InfoButton_MouseLeave);

            this.teamCentNodeCheckBox.AutoSize = true;
            this.teamCentNodeCheckBox.Font = new System.Drawing.Font("Calibri", 10F);
            this.teamCentNodeCheckBox.Location = new System.Drawing.Point(374, 11);
            this.teamCentNodeCheckBox.Name = "teamCentNodeCheckBox";
            this.teamCentNodeCheckBox.Size = new System.Drawing.Size(15, 14);
            this.teamCentNodeCheckBox.TabIndex = 10;
            this.teamCentNodeCheckBox.UseVisualStyleBackColor = true;
            this.teamCentNodeCheckBox.CheckedChanged += new System.EventHandler(this.TeamCentNodeCheckBox_CheckedChanged);

            this.teamCentNodeTxtBox.Enabled = false;
            this.teamCentNodeTxtBox.Font = new System.Drawing.Font("Verdana", 9F);
            this.teamCentNodeTxtBox.Location = new System.Drawing.Point(395, 5);
            this.teamCentNodeTxtBox.Name = "teamCentNodeTxtBox";
            this.teamCentNodeTxtBox.Size = new System.Drawing.Size(434, 22);
            this.teamCentNodeTxtBox.TabIndex = 14;

            this.teamCentItemTypeTxtBox.Enabled = false;
            this.teamCentItemTypeTxtBox.Font = new System.Drawing.Font("Verdana", 9F);
            this.teamCentItemTypeTxtBox.Location = new System.Drawing.Point(395, 39);
            this.teamCentItemTypeTxtBox.Name = "teamCentItemTypeTxtBox";
            this.teamCentItemTypeTxtBox.Size = new System.Drawing.Size(434, 22);
            this.teamCentItemTypeTxtBox.TabIndex = 15;

            this.teamCentItemTypeLbl.AutoSize = true;
            this.teamCentItemTypeLbl.Font = new System.Drawing.Font("Verdana", 9F);
            this.teamCentItemTypeLbl.Location = new System.Drawing.Point(224, 43);
            this.teamCentItemTypeLbl.Name = "teamCentItemTypeLbl";
            this.teamCentItemTypeLbl.Size = new System.Drawing.Size(145, 14);
            this.teamCentItemTypeLbl.TabIndex = 20;
            this.teamCentItemTypeLbl.Text = "teamCentItemTypeLbl";

            this.nxOptionsBackBtn.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.nxOptionsBackBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.nxOptionsBackBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.nxOptionsBackBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.nxOptionsBackBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.nxOptionsBackBtn.Location = new System.Drawing.Point(30, 485);
            this.nxOptionsBackBtn.Name = "nxOptionsBackBtn";
            this.nxOptionsBackBtn.Size = new System.Drawing.Size(145, 42);
            this.nxOptionsBackBtn.TabIndex = 22;
            this.nxOptionsBackBtn.Text = "nxOptionsBackBtn";
            this.nxOptionsBackBtn.UseVisualStyleBackColor = true;
            this.nxOptionsBackBtn.Click += new System.EventHandler(this.BackBtn_Click);

            this.nxOptionsNextBtn.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.nxOptionsNextBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.nxOptionsNextBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.nxOptionsNextBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.nxOptionsNextBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.nxOptionsNextBtn.Location = new System.Drawing.Point(829, 485);
            this.nxOptionsNextBtn.Name = "nxOptionsNextBtn";
            this.nxOptionsNextBtn.Size = new System.Drawing.Size(145, 42);
            this.nxOptionsNextBtn.TabIndex = 21;
            this.nxOptionsNextBtn.Text = "nxOptionsNextBtn";
            this.nxOptionsNextBtn.UseVisualStyleBackColor = true;
            this.nxOptionsNextBtn.Click += new System.EventHandler(this.NXOptionsNextBtn_Click);

            this.batchFileCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.batchFileCheckBox.AutoSize = true;
            this.batchFileCheckBox.Font = new System.Drawing.Font("Verdana", 9F);
            this.batchFileCheckBox.Location = new System.Drawing.Point(431, 470);
            this.batchFileCheckBox.Name = "batchFileCheckBox";
            this.batchFileCheckBox.Size = new System.Drawing.Size(143, 18);
            this.batchFileCheckBox.TabIndex = 5;
            this.batchFileCheckBox.Text = "batchFileCheckBox";
            this.batchFileCheckBox.UseVisualStyleBackColor = true;
            this.batchFileCheckBox.Visible = false;
            this.batchFileCheckBox.CheckedChanged += new System.EventHandler(this.BatchFileCheckBox_CheckedChanged);
            //
            // sspLicServerTab
            //
            this.sspLicServerTab.BackColor = System.Drawing.Color.White;
            this.sspLicServerTab.Controls.Add(this.licServConnTestBtn);
            this.sspLicServerTab.Controls.Add(this.licServConnLbl);
            this.sspLicServerTab.Controls.Add(this.licServConnBackBtn);
            this.sspLicServerTab.Controls.Add(this.licServConnNextBtn);
            this.sspLicServerTab.Controls.Add(this.portLbl);
            this.sspLicServerTab.Controls.Add(this.srvLbl);
            this.sspLicServerTab.Controls.Add(this.netPCComboBox);
            this.sspLicServerTab.Controls.Add(this.portLicServTxtBox);
            this.sspLicServerTab.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.sspLicServerTab.Location = new System.Drawing.Point(4, 20);
            this.sspLicServerTab.Name = "sspLicServerTab";
            this.sspLicServerTab.Size = new System.Drawing.Size(1000, 536);
            this.sspLicServerTab.TabIndex = 15;
            this.sspLicServerTab.Text = "sspLicServerTab";
            this.sspLicServerTab.Enter += new System.EventHandler(this.SSPLicServerTab_Enter);

            this.licServConnTestBtn.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.licServConnTestBtn.Enabled = false;
            this.licServConnTestBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.licServConnTestBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.licServConnTestBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.licServConnTestBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.licServConnTestBtn.Location = new System.Drawing.Point(678, 240);
            this.licServConnTestBtn.Name = "licServConnTestBtn";
            this.licServConnTestBtn.Size = new System.Drawing.Size(145, 42);
            this.licServConnTestBtn.TabIndex = 2;
            this.licServConnTestBtn.Text = "licServConnTestBtn";
            this.licServConnTestBtn.UseVisualStyleBackColor = true;
            this.licServConnTestBtn.Click += new System.EventHandler(this.LicServConnTestBtn_Click);

            this.licServConnLbl.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.licServConnLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.licServConnLbl.Location = new System.Drawing.Point(11, 120);
            this.licServConnLbl.Name = "licServConnLbl";
            this.licServConnLbl.Size = new System.Drawing.Size(974, 66);
            this.licServConnLbl.TabIndex = 24;
            this.licServConnLbl.Text = "licServConnLbl";
            this.licServConnLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            this.licServConnBackBtn.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.licServConnBackBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.licServConnBackBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.licServConnBackBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.licServConnBackBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.licServConnBackBtn.Location = new System.Drawing.Point(30, 485);
            this.licServConnBackBtn.Name = "licServConnBackBtn";
            this.licServConnBackBtn.Size = new System.Drawing.Size(145, 42);
            this.licServConnBackBtn.TabIndex = 4;
            this.licServConnBackBtn.Text = "licServConnBackBtn";
            this.licServConnBackBtn.UseVisualStyleBackColor = true;
            this.licServConnBackBtn.Click += new System.EventHandler(this.SSPStandardInstallBackBtn_Click);

            this.licServConnNextBtn.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.licServConnNextBtn.Enabled = false;
            this.licServConnNextBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.licServConnNextBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.licServConnNextBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.licServConnNextBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.licServConnNextBtn.Location = new System.Drawing.Point(829, 485);
            this.licServConnNextBtn.Name = "licServConnNextBtn";
            this.licServConnNextBtn.Size = new System.Drawing.Size(145, 42);
            this.licServConnNextBtn.TabIndex = 3;
            this.licServConnNextBtn.Text = "licServConnNextBtn";
            this.licServConnNextBtn.UseVisualStyleBackColor = true;
            this.licServConnNextBtn.Click += new System.EventHandler(this.LicServConnNextBtn_Click);

            this.portLbl.AutoSize = true;
            this.portLbl.Font = new System.Drawing.Font("Verdana", 9F);
            this.portLbl.Location = new System.Drawing.Point(296, 272);
            this.portLbl.Name = "portLbl";
            this.portLbl.Size = new System.Drawing.Size(38, 14);
            this.portLbl.TabIndex = 15;
            this.portLbl.Text = "Port:";

            this.srvLbl.AutoSize = true;
            this.srvLbl.Font = new System.Drawing.Font("Verdana", 9F);
            this.srvLbl.Location = new System.Drawing.Point(162, 241);
            this.srvLbl.Name = "srvLbl";
            this.srvLbl.Size = new System.Drawing.Size(181, 14);
            this.srvLbl.TabIndex = 14;
            this.srvLbl.Text = "Server (IP oder Hostname):";

            this.netPCComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.netPCComboBox.Font = new System.Drawing.Font("Verdana", 9F);
            this.netPCComboBox.FormattingEnabled = true;
            this.netPCComboBox.Location = new System.Drawing.Point(347, 238);
            this.netPCComboBox.Name = "netPCComboBox";
            this.netPCComboBox.Size = new System.Drawing.Size(315, 22);
            this.netPCComboBox.TabIndex = 0;
            this.netPCComboBox.DropDown += new System.EventHandler(this.NetPCComboBox_DropDown);
            this.netPCComboBox.SelectedValueChanged += new System.EventHandler(this.NetPCComboBox_SelectedValueChanged);
            this.netPCComboBox.TextChanged += new System.EventHandler(this.NetPCComboBox_TextChanged);
            this.netPCComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NetPCComboBox_KeyDown);

            this.portLicServTxtBox.AutoCompleteCustomSource.AddRange(new string[] { "15050" });
            this.portLicServTxtBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.portLicServTxtBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.portLicServTxtBox.Font = new System.Drawing.Font("Verdana", 9F);
            this.portLicServTxtBox.Location = new System.Drawing.Point(347, 269);
            this.portLicServTxtBox.Name = "portLicServTxtBox";
            this.portLicServTxtBox.Size = new System.Drawing.Size(67, 22);
            this.portLicServTxtBox.TabIndex = 1;
            this.portLicServTxtBox.Text = "15050";
            this.portLicServTxtBox.TextChanged += new System.EventHandler(this.PortLicServTxtBox_TextChanged);
            this.portLicServTxtBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PortLicServTxtBox_KeyDown);
            //
            // sspInstTab
            //
            this.sspInstTab.BackColor = System.Drawing.Color.White;
            this.sspInstTab.Controls.Add(this.sspShowInstallLogBtn);
            this.sspInstTab.Controls.Add(this.sspInstBackBtn);
            this.sspInstTab.Controls.Add(this.sspActionDoneLbl);
            this.sspInstTab.Controls.Add(this.sspInstBtn);
            this.sspInstTab.Controls.Add(this.sspProgressBar);
            this.sspInstTab.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.sspInstTab.Location = new System.Drawing.Point(4, 20);
            this.sspInstTab.Name = "sspInstTab";
            this.sspInstTab.Size = new System.Drawing.Size(1000, 536);
            this.sspInstTab.TabIndex = 16;
            this.sspInstTab.Text = "sspInstTab";

            this.sspShowInstallLogBtn.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.sspShowInstallLogBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.sspShowInstallLogBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.sspShowInstallLogBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.sspShowInstallLogBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sspShowInstallLogBtn.Location = new System.Drawing.Point(428, 305);
            this.sspShowInstallLogBtn.Name = "sspShowInstallLogBtn";
            this.sspShowInstallLogBtn.Size = new System.Drawing.Size(145, 42);
            this.sspShowInstallLogBtn.TabIndex = 17;
            this.sspShowInstallLogBtn.Text = "sspShowInstallLogBtn";
            this.sspShowInstallLogBtn.UseVisualStyleBackColor = true;
            this.sspShowInstallLogBtn.Visible = false;
            this.sspShowInstallLogBtn.Click += new System.EventHandler(this.SSPShowInstallLogBtn_Click);

            this.sspInstBackBtn.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.sspInstBackBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.sspInstBackBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.sspInstBackBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.sspInstBackBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sspInstBackBtn.Location = new System.Drawing.Point(30, 485);
            this.sspInstBackBtn.Name = "sspInstBackBtn";
            this.sspInstBackBtn.Size = new System.Drawing.Size(145, 42);
            this.sspInstBackBtn.TabIndex = 16;
            this.sspInstBackBtn.Text = "sspInstBackBtn";
            this.sspInstBackBtn.UseVisualStyleBackColor = true;
            this.sspInstBackBtn.Click += new System.EventHandler(this.SSPInstBackBtn_Click);

            this.sspActionDoneLbl.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.sspActionDoneLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.sspActionDoneLbl.Location = new System.Drawing.Point(11, 120);
            this.sspActionDoneLbl.Name = "sspActionDoneLbl";
            this.sspActionDoneLbl.Size = new System.Drawing.Size(974, 66);
            this.sspActionDoneLbl.TabIndex = 15;
            this.sspActionDoneLbl.Text = "sspActionDoneLbl";
            this.sspActionDoneLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            this.sspInstBtn.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.sspInstBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.sspInstBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.sspInstBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.sspInstBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sspInstBtn.Location = new System.Drawing.Point(829, 485);
            this.sspInstBtn.Name = "sspInstBtn";
            this.sspInstBtn.Size = new System.Drawing.Size(145, 42);
            this.sspInstBtn.TabIndex = 14;
        }
    }
}
