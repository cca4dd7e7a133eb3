using System;
using System.ServiceProcess;
using System.ComponentModel;
using System.Data.SQLite;
using System.Drawing;
using System.Security.Principal;
using System.Management;
using System.Net.Http;
using System.Windows.Forms;
using System.Diagnostics.Eventing.Reader;
using System.IO.Compression;

namespace VeltaRio
{
    public partial class VeltaRioFrm : Form
    {
        #region Windows Form-Designer generated code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.sspChangePathTab = new System.Windows.Forms.TabPage();
            this.sspCustomProfilePathSplitContainer = new System.Windows.Forms.SplitContainer();
            this.sspCustomProfilePathExpandBtn = new System.Windows.Forms.Button();
            this.sspChoosePathLbl = new System.Windows.Forms.Label();
            this.sspChangePathBtn = new System.Windows.Forms.Button();
            this.sspChoosePathTxtBox = new System.Windows.Forms.TextBox();
            this.sspCustomProfilePathCapLbl = new System.Windows.Forms.Label();
            this.sspCustomProfilePathBtn = new System.Windows.Forms.Button();
            this.sspCustomProfilePathTxtBox = new System.Windows.Forms.TextBox();
            this.sspChoosePathNextBtn = new System.Windows.Forms.Button();
            this.sspChoosePathBackBtn = new System.Windows.Forms.Button();
            this.uninstallTab = new System.Windows.Forms.TabPage();
            this.uninstallAbortBtn = new System.Windows.Forms.Button();
            this.uninstallNextBtn = new System.Windows.Forms.Button();
            this.uninstallComboBox = new System.Windows.Forms.ComboBox();
            this.uninstallCaptionLbl = new System.Windows.Forms.Label();
            this.uninstallWelcomeLbl = new System.Windows.Forms.Label();
            this.abortTab = new System.Windows.Forms.TabPage();
            this.abortNoBtn = new System.Windows.Forms.Button();
            this.abortYesBtn = new System.Windows.Forms.Button();
            this.abortMsgLbl = new System.Windows.Forms.Label();
            this.verwaltTab = new System.Windows.Forms.TabPage();
            this.verwaltPnl = new System.Windows.Forms.Panel();
            this.curMacAddressLbl = new System.Windows.Forms.Label();
            this.curMacAddressCapLbl = new System.Windows.Forms.Label();
            this.macToClipBtn = new System.Windows.Forms.Button();
            this.srvStatusPageBtn = new System.Windows.Forms.Button();
            this.srvStatusCapLbl = new System.Windows.Forms.Label();
            this.srvStatusLbl = new System.Windows.Forms.Label();
            this.changeMacBtn = new System.Windows.Forms.Button();
            this.reqLicenseBtn = new System.Windows.Forms.Button();
            this.serviceDeInstBtn = new System.Windows.Forms.Button();
            this.editLcFileBtn = new System.Windows.Forms.Button();
            this.serviceInstBtn = new System.Windows.Forms.Button();
            this.serviceStartBtn = new System.Windows.Forms.Button();
            this.serviceStopBtn = new System.Windows.Forms.Button();
            this.verwaltLbl = new System.Windows.Forms.Label();
            this.sspVers = new System.Windows.Forms.TabPage();
            this.sspVersLbl = new System.Windows.Forms.Label();
            this.nxVersLbl = new System.Windows.Forms.Label();
            this.sspVersCapLbl = new System.Windows.Forms.Label();
            this.SSPVersNextBtn = new System.Windows.Forms.Button();
            this.SSPVersBackBtn = new System.Windows.Forms.Button();
            this.neuInstRadioBtn = new System.Windows.Forms.RadioButton();
            this.updateInstRadioBtn = new System.Windows.Forms.RadioButton();
            this.sspVersionTable = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sspChangelogBtnColumn = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NXVersion = new System.Windows.Forms.TabPage();
            this.NXVersBackBtn = new System.Windows.Forms.Button();
            this.NXVersNextBtn = new System.Windows.Forms.Button();
            this.NXVersionsListBox = new System.Windows.Forms.ListBox();
            this.nxVersCaptionLbl = new System.Windows.Forms.Label();
            this.nxInstChoiceTab = new System.Windows.Forms.TabPage();
            this.nxInstallChoiceLbl = new System.Windows.Forms.LinkLabel();
            this.instChoiceBackBtn = new System.Windows.Forms.Button();
            this.instChoiceNextBtn = new System.Windows.Forms.Button();
            this.customInstLbl = new System.Windows.Forms.Label();
            this.standardInstLbl = new System.Windows.Forms.Label();
            this.customInstRadio = new System.Windows.Forms.RadioButton();
            this.standardInstRadio = new System.Windows.Forms.RadioButton();
            this.nxConfigFileTab = new System.Windows.Forms.TabPage();
            this.nxConfigFileCaptionLbl = new System.Windows.Forms.Label();
            this.nxConfigFileCopyBtn = new System.Windows.Forms.Button();
            this.nxConfigFilePathTxtBox = new System.Windows.Forms.TextBox();
            this.nxConfigFileNextBtn = new System.Windows.Forms.Button();
            this.nxConfigFileBackBtn = new System.Windows.Forms.Button();
            this.lcServInstTab = new System.Windows.Forms.TabPage();
            this.installBackBtn = new System.Windows.Forms.Button();
            this.actionDoneLbl = new System.Windows.Forms.Label();
            this.installBtn = new System.Windows.Forms.Button();
            this.installProgressBar = new System.Windows.Forms.ProgressBar();
            this.lcServMacTab = new System.Windows.Forms.TabPage();
            this.custMacAddressBtn = new System.Windows.Forms.Button();
            this.macLbl = new System.Windows.Forms.Label();
            this.macTable = new System.Windows.Forms.DataGridView();
            this.desc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.macAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.macNextBtn = new System.Windows.Forms.Button();
            this.macBackBtn = new System.Windows.Forms.Button();
            this.lcServPathTab = new System.Windows.Forms.TabPage();
            this.changePathBtn = new System.Windows.Forms.Button();
            this.choosePathLbl = new System.Windows.Forms.Label();
            this.choosePathNextBtn = new System.Windows.Forms.Button();
            this.choosePathBackBtn = new System.Windows.Forms.Button();
            this.choosePathTxtBox = new System.Windows.Forms.TextBox();
            this.installChoiceTab = new System.Windows.Forms.TabPage();
            this.titleLbl = new System.Windows.Forms.Label();
            this.progListBox = new System.Windows.Forms.ListBox();
            this.chooseProgLbl = new System.Windows.Forms.Label();
            this.progNextBtn = new System.Windows.Forms.Button();
            this.progBackBtn = new System.Windows.Forms.Button();
            this.languageTab = new System.Windows.Forms.TabPage();
            this.instProgramVersionLbl = new System.Windows.Forms.Label();
            this.copyrightLbl = new System.Windows.Forms.Label();
            this.captionLbl = new System.Windows.Forms.Label();
            this.abortBtn = new System.Windows.Forms.Button();
            this.welcomeLbl = new System.Windows.Forms.Label();
            this.langNextBtn = new System.Windows.Forms.Button();
            this.logoPictureBox = new System.Windows.Forms.PictureBox();
            this.langComboBox = new System.Windows.Forms.ComboBox();
            this.installTabCtrl = new System.Windows.Forms.TabControl();
            this.nxReuseTab = new System.Windows.Forms.TabPage();
            this.refreshReuseBtn = new System.Windows.Forms.Button();
            this.reuseTabDefaultLbl = new System.Windows.Forms.Label();
            this.legendeImageList = new System.Windows.Forms.ImageList(this.components);
            this.reuseTabNotFoundLbl = new System.Windows.Forms.Label();
            this.reuseTabWriteYesLbl = new System.Windows.Forms.Label();
            this.reuseTabWriteNoLbl = new System.Windows.Forms.Label();
            this.reusePathLstBox = new System.Windows.Forms.ListBox();
            this.nxReuseTabLbl = new System.Windows.Forms.Label();
            this.nxReuseTabNextBtn = new System.Windows.Forms.Button();
            this.nxReuseTabBackBtn = new System.Windows.Forms.Button();
            this.downloadSSPVersionTab = new System.Windows.Forms.TabPage();
            this.sspPackZIPFileBtn = new System.Windows.Forms.Button();
            this.downloadSSPProgressLbl = new System.Windows.Forms.Label();
            this.downloadSSPCancelBtn = new System.Windows.Forms.Button();
            this.downloadSSPActionDoneLbl = new System.Windows.Forms.Label();
            this.downloadSSPStartBtn = new System.Windows.Forms.Button();
            this.downloadSSPProgressBar = new System.Windows.Forms.ProgressBar();
            this.NXOptionsTab = new System.Windows.Forms.TabPage();
            this.batchFileInfoBtn = new System.Windows.Forms.Button();
            this.teamCenterOptionsExpandBtn = new System.Windows.Forms.Button();
            this.teamCenterOptionsSplitContainer = new System.Windows.Forms.SplitContainer();
            this.writableReuseLibInfoBtn = new System.Windows.Forms.Button();
            this.writableReuseLibCheckBox = new System.Windows.Forms.CheckBox();
            this.writableReuseLibComboBox = new System.Windows.Forms.ComboBox();
            this.writableReuseLibLbl = new System.Windows.Forms.Label();
            this.inchTemplateCheckBox = new System.Windows.Forms.CheckBox();
            this.inchTemplateInfoBtn = new System.Windows.Forms.Button();
            this.inchTemplateTxtBox = new System.Windows.Forms.TextBox();
            this.inchTemplateLbl = new System.Windows.Forms.Label();
            this.asmTemplateCheckBox = new System.Windows.Forms.CheckBox();
            this.asmTemplateInfoBtn = new System.Windows.Forms.Button();
            this.asmTemplateTxtBox = new System.Windows.Forms.TextBox();
            this.asmTemplateLbl = new System.Windows.Forms.Label();
            this.referenceSetLbl = new System.Windows.Forms.Label();
            this.referenceSetCheckBox = new System.Windows.Forms.CheckBox();
            this.metricTemplateCheckBox = new System.Windows.Forms.CheckBox();
            this.sspLanguageInfoBtn = new System.Windows.Forms.Button();
            this.langCheckBox = new System.Windows.Forms.CheckBox();
            this.metricTemplateInfoBtn = new System.Windows.Forms.Button();
            this.sspLangComboBox = new System.Windows.Forms.ComboBox();
            this.referenceSetInfoBtn = new System.Windows.Forms.Button();
            this.referenceSetTxtBox = new System.Windows.Forms.TextBox();
            this.metricTemplateTxtBox = new System.Windows.Forms.TextBox();
            this.metricTemplateLbl = new System.Windows.Forms.Label();
            this.sspLanguageLbl = new System.Windows.Forms.Label();
            this.teamCentNodeLbl = new System.Windows.Forms.Label();
            this.teamCentItemTypeInfoBtn = new System.Windows.Forms.Button();
            this.teamCentItemTypeCheckBox = new System.Windows.Forms.CheckBox();
            this.teamCentNodeInfoBtn = new System.Windows.Forms.Button();
            this.teamCentNodeCheckBox = new System.Windows.Forms.CheckBox();
            this.teamCentNodeTxtBox = new System.Windows.Forms.TextBox();
            this.teamCentItemTypeTxtBox = new System.Windows.Forms.TextBox();
            this.teamCentItemTypeLbl = new System.Windows.Forms.Label();
            this.nxOptionsBackBtn = new System.Windows.Forms.Button();
            this.nxOptionsNextBtn = new System.Windows.Forms.Button();
            this.batchFileCheckBox = new System.Windows.Forms.CheckBox();
            this.sspLicServerTab = new System.Windows.Forms.TabPage();
            this.licServConnTestBtn = new System.Windows.Forms.Button();
            this.licServConnLbl = new System.Windows.Forms.Label();
            this.licServConnBackBtn = new System.Windows.Forms.Button();
            this.licServConnNextBtn = new System.Windows.Forms.Button();
            this.portLbl = new System.Windows.Forms.Label();
            this.srvLbl = new System.Windows.Forms.Label();
            this.netPCComboBox = new System.Windows.Forms.ComboBox();
            this.portLicServTxtBox = new System.Windows.Forms.TextBox();
            this.sspInstTab = new System.Windows.Forms.TabPage();
            this.sspShowInstallLogBtn = new System.Windows.Forms.Button();
            this.sspInstBackBtn = new System.Windows.Forms.Button();
            this.sspActionDoneLbl = new System.Windows.Forms.Label();
            this.sspInstBtn = new System.Windows.Forms.Button();
            this.sspProgressBar = new System.Windows.Forms.ProgressBar();
            this.sspVerwaltTab = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.changeActiveSSPVersionLbl = new System.Windows.Forms.Label();
            this.sspVersionVerwaltTable = new System.Windows.Forms.DataGridView();
            this.nxVers = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sspVersionRow = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sspPathRow = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sspVersionActivated = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.changeNXOptionsBtn = new System.Windows.Forms.Button();
            this.changeLicServBtn = new System.Windows.Forms.Button();
            this.sspVerwaltLbl = new System.Windows.Forms.Label();
            this.instFailedTab = new System.Windows.Forms.TabPage();
            this.failedCapLbl = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.failedLbl = new System.Windows.Forms.Label();
            this.uninstallDoItTab = new System.Windows.Forms.TabPage();
            this.uninstallActionDoneLbl = new System.Windows.Forms.Label();
            this.uninstallBackBtn = new System.Windows.Forms.Button();
            this.uninstallActionCaptionLbl = new System.Windows.Forms.Label();
            this.uninstallDoItBtn = new System.Windows.Forms.Button();
            this.uninstallProgressBar = new System.Windows.Forms.ProgressBar();
            this.uninstallSSPTab = new System.Windows.Forms.TabPage();
            this.uninstallSSPAbortBtn = new System.Windows.Forms.Button();
            this.uninstallSSPNextBtn = new System.Windows.Forms.Button();
            this.uninstallSSPComboBox = new System.Windows.Forms.ComboBox();
            this.uninstallSSPCaptionLbl = new System.Windows.Forms.Label();
            this.uninstallSSPWelcomeLbl = new System.Windows.Forms.Label();
            this.uninstallSSPVersTab = new System.Windows.Forms.TabPage();
            this.uninstallNXVersLbl = new System.Windows.Forms.Label();
            this.uninstallSSPVersLbl = new System.Windows.Forms.Label();
            this.uninstallSSPVersCaptionLbl = new System.Windows.Forms.Label();
            this.uninstallSSPVersNextBtn = new System.Windows.Forms.Button();
            this.uninstallSSPVersBackBtn = new System.Windows.Forms.Button();
            this.uninstallSSPVersTable = new System.Windows.Forms.DataGridView();
            this.uninstallSSPNXVers = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.uninstallSSPVers = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.uninstallSSPPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.uninstallSSPDoItTab = new System.Windows.Forms.TabPage();
            this.uninstallSSPActionDoneLbl = new System.Windows.Forms.Label();
            this.uninstallSSPBackBtn = new System.Windows.Forms.Button();
            this.uninstallSSPActionCaptionLbl = new System.Windows.Forms.Label();
            this.uninstallSSPDoItBtn = new System.Windows.Forms.Button();
            this.uninstallSSPProgressBar = new System.Windows.Forms.ProgressBar();
            this.swOrNX = new System.Windows.Forms.TabPage();
            this.swOrNxTitleLbl = new System.Windows.Forms.Label();
            this.swOrNxLBox = new System.Windows.Forms.ListBox();
            this.swOrNxCaptionLbl = new System.Windows.Forms.Label();
            this.swOrNxNextBtn = new System.Windows.Forms.Button();
            this.swOrNxBackBtn = new System.Windows.Forms.Button();
            this.swSSPSWVersionsTab = new System.Windows.Forms.TabPage();
            this.swSSPSWVersionsCapLbl = new System.Windows.Forms.Label();
            this.swVersionsComboBox = new System.Windows.Forms.ComboBox();
            this.swVersionLbl = new System.Windows.Forms.Label();
            this.swSSPSWVersionsBackBtn = new System.Windows.Forms.Button();
            this.swSSPSWVersionsNextBtn = new System.Windows.Forms.Button();
            this.swSSPVers = new System.Windows.Forms.TabPage();
            this.swSWVersLbl = new System.Windows.Forms.Label();
            this.swSSPVersLbl = new System.Windows.Forms.Label();
            this.swSSPVersCapLbl = new System.Windows.Forms.Label();
            this.swSSPVersNextBtn = new System.Windows.Forms.Button();
            this.swSSPVersBackBtn = new System.Windows.Forms.Button();
            this.swNeuInstRadioBtn = new System.Windows.Forms.RadioButton();
            this.swUpdateInstRadioBtn = new System.Windows.Forms.RadioButton();
            this.swSSPVersionTable = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.changelogBtnColumn = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.downloadSWSSPVersionTab = new System.Windows.Forms.TabPage();
            this.swSSPPackZIPFileBtn = new System.Windows.Forms.Button();
            this.downloadSWSSPProgressLbl = new System.Windows.Forms.Label();
            this.downloadSWSSPCancelBtn = new System.Windows.Forms.Button();
            this.downloadSWSSPActionDoneLbl = new System.Windows.Forms.Label();
            this.downloadSWSSPStartBtn = new System.Windows.Forms.Button();
            this.downloadSWSSPProgressBar = new System.Windows.Forms.ProgressBar();
            this.swSSPChangePathTab = new System.Windows.Forms.TabPage();
            this.swSSPManProfilePathSplitContainer = new System.Windows.Forms.SplitContainer();
            this.swSSPManProfilePathExpandBtn = new System.Windows.Forms.Button();
            this.swSSPChoosePathLbl = new System.Windows.Forms.Label();
            this.swSSPChoosePathTxtBox = new System.Windows.Forms.TextBox();
            this.swSSPChangePathBtn = new System.Windows.Forms.Button();
            this.swSSPManProfilePathCaptionLbl = new System.Windows.Forms.Label();
            this.swSSPManProfilePathTxtBox = new System.Windows.Forms.TextBox();
            this.swSSPManProfilePathBtn = new System.Windows.Forms.Button();
            this.swSSPChoosePathNextBtn = new System.Windows.Forms.Button();
            this.swSSPChoosePathBackBtn = new System.Windows.Forms.Button();
            this.swSSPLicServerTab = new System.Windows.Forms.TabPage();
            this.swLicServConnTestBtn = new System.Windows.Forms.Button();
            this.swLicServConnLbl = new System.Windows.Forms.Label();
            this.swLicServConnBackBtn = new System.Windows.Forms.Button();
            this.swLicServConnNextBtn = new System.Windows.Forms.Button();
            this.swPortLbl = new System.Windows.Forms.Label();
            this.swSrvLbl = new System.Windows.Forms.Label();
            this.swNetPCComboBox = new System.Windows.Forms.ComboBox();
            this.swPortLicServTxtBox = new System.Windows.Forms.TextBox();
            this.swSSPInstTab = new System.Windows.Forms.TabPage();
            this.swSSPShowInstallLogBtn = new System.Windows.Forms.Button();
            this.swSSPInstBackBtn = new System.Windows.Forms.Button();
            this.swSSPActionDoneLbl = new System.Windows.Forms.Label();
            this.swSSPInstBtn = new System.Windows.Forms.Button();
            this.swSSPProgressBar = new System.Windows.Forms.ProgressBar();
            this.uninstallSWSSPTab = new System.Windows.Forms.TabPage();
            this.uninstallSWSSPAbortBtn = new System.Windows.Forms.Button();
            this.uninstallSWSSPNextBtn = new System.Windows.Forms.Button();
            this.uninstallSWSSPComboBox = new System.Windows.Forms.ComboBox();
            this.uninstallSWSSPCaptionLbl = new System.Windows.Forms.Label();
            this.uninstallSWSSPWelcomeLbl = new System.Windows.Forms.Label();
            this.uninstallSWSSPVersTab = new System.Windows.Forms.TabPage();
            this.uninstallSWSSPVersLbl = new System.Windows.Forms.Label();
            this.uninstallSWVersionLbl = new System.Windows.Forms.Label();
            this.uninstallSWSSPVersCaptionLbl = new System.Windows.Forms.Label();
            this.uninstallSWSSPVersNextBtn = new System.Windows.Forms.Button();
            this.uninstallSWSSPVersBackBtn = new System.Windows.Forms.Button();
            this.uninstallSWSSPVersTable = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.uninstallSWSSPDoItTab = new System.Windows.Forms.TabPage();
            this.uninstallSWSSPActionDoneLbl = new System.Windows.Forms.Label();
            this.uninstallSWSSPBackBtn = new System.Windows.Forms.Button();
            this.uninstallSWSSPActionCaptionLbl = new System.Windows.Forms.Label();
            this.uninstallSWSSPDoItBtn = new System.Windows.Forms.Button();
            this.uninstallSWSSPProgressBar = new System.Windows.Forms.ProgressBar();
            this.swSSPVerwaltTab = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.changeActiveSWSSPVersionLbl = new System.Windows.Forms.Label();
            this.swSSPVersionVerwaltTable = new System.Windows.Forms.DataGridView();
            this.swVersionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.changeSWSSPLicServBtn = new System.Windows.Forms.Button();
            this.swSSPVerwaltLbl = new System.Windows.Forms.Label();
            this.swSSPRentLicense = new System.Windows.Forms.TabPage();
            this.label3 = new System.Windows.Forms.Label();
            this.button3 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.swRentLicDescColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.swRentExpireColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.swRentCountColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.button6 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.swAluFrameVers = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.swAluFrameVersCapLbl = new System.Windows.Forms.Label();
            this.swAluFrameVersNextBtn = new System.Windows.Forms.Button();
            this.swAluFrameVersBackBtn = new System.Windows.Forms.Button();
            this.swAluFrameNeuInstRadioBtn = new System.Windows.Forms.RadioButton();
            this.swAluFrameUpdateInstRadioBtn = new System.Windows.Forms.RadioButton();
            this.swAluFrameVersionTable = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewButtonColumn1 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dataGridViewTextBoxColumn10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.listBoxContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.pfadInZwischenablageKopierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ordnerOeffnenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deactivateAllVersionsBtn = new System.Windows.Forms.Button();
            this.sspChangePathTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sspCustomProfilePathSplitContainer)).BeginInit();
            this.sspCustomProfilePathSplitContainer.Panel1.SuspendLayout();
            this.sspCustomProfilePathSplitContainer.Panel2.SuspendLayout();
            this.sspCustomProfilePathSplitContainer.SuspendLayout();
            this.uninstallTab.SuspendLayout();
            this.abortTab.SuspendLayout();
            this.verwaltTab.SuspendLayout();
            this.verwaltPnl.SuspendLayout();
            this.sspVers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sspVersionTable)).BeginInit();
            this.NXVersion.SuspendLayout();
            this.nxInstChoiceTab.SuspendLayout();
            this.nxConfigFileTab.SuspendLayout();
            this.lcServInstTab.SuspendLayout();
            this.lcServMacTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.macTable)).BeginInit();
            this.lcServPathTab.SuspendLayout();
            this.installChoiceTab.SuspendLayout();
            this.languageTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
            this.installTabCtrl.SuspendLayout();
            this.nxReuseTab.SuspendLayout();
            this.downloadSSPVersionTab.SuspendLayout();
            this.NXOptionsTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.teamCenterOptionsSplitContainer)).BeginInit();
            this.teamCenterOptionsSplitContainer.Panel1.SuspendLayout();
            this.teamCenterOptionsSplitContainer.Panel2.SuspendLayout();
            this.teamCenterOptionsSplitContainer.SuspendLayout();
            this.sspLicServerTab.SuspendLayout();
            this.sspInstTab.SuspendLayout();
            this.sspVerwaltTab.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sspVersionVerwaltTable)).BeginInit();
            this.instFailedTab.SuspendLayout();
            this.uninstallDoItTab.SuspendLayout();
            this.uninstallSSPTab.SuspendLayout();
            this.uninstallSSPVersTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uninstallSSPVersTable)).BeginInit();
            this.uninstallSSPDoItTab.SuspendLayout();
            this.swOrNX.SuspendLayout();
            this.swSSPSWVersionsTab.SuspendLayout();
            this.swSSPVers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.swSSPVersionTable)).BeginInit();
            this.downloadSWSSPVersionTab.SuspendLayout();
            this.swSSPChangePathTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.swSSPManProfilePathSplitContainer)).BeginInit();
            this.swSSPManProfilePathSplitContainer.Panel1.SuspendLayout();
            this.swSSPManProfilePathSplitContainer.Panel2.SuspendLayout();
            this.swSSPManProfilePathSplitContainer.SuspendLayout();
            this.swSSPLicServerTab.SuspendLayout();
            this.swSSPInstTab.SuspendLayout();
            this.uninstallSWSSPTab.SuspendLayout();
            this.uninstallSWSSPVersTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uninstallSWSSPVersTable)).BeginInit();
            this.uninstallSWSSPDoItTab.SuspendLayout();
            this.swSSPVerwaltTab.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.swSSPVersionVerwaltTable)).BeginInit();
            this.swSSPRentLicense.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.tabPage1.SuspendLayout();
            this.swAluFrameVers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.swAluFrameVersionTable)).BeginInit();
            this.listBoxContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // sspChangePathTab
            // 
            this.sspChangePathTab.BackColor = System.Drawing.Color.White;
            this.sspChangePathTab.Controls.Add(this.sspCustomProfilePathSplitContainer);
            this.sspChangePathTab.Controls.Add(this.sspChoosePathNextBtn);
            this.sspChangePathTab.Controls.Add(this.sspChoosePathBackBtn);
            this.sspChangePathTab.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.sspChangePathTab.Location = new System.Drawing.Point(4, 20);
            this.sspChangePathTab.Name = "sspChangePathTab";
            this.sspChangePathTab.Size = new System.Drawing.Size(1000, 536);
            this.sspChangePathTab.TabIndex = 13;
            this.sspChangePathTab.Text = "sspChangePathTab";
            this.sspChangePathTab.Enter += new System.EventHandler(this.SSPChangePathTab_Enter);
            // 
            // sspCustomProfilePathSplitContainer
            // 
            this.sspCustomProfilePathSplitContainer.Location = new System.Drawing.Point(0, 115);
            this.sspCustomProfilePathSplitContainer.Name = "sspCustomProfilePathSplitContainer";
            this.sspCustomProfilePathSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // sspCustomProfilePathSplitContainer.Panel1
            // 
            this.sspCustomProfilePathSplitContainer.Panel1.Controls.Add(this.sspCustomProfilePathExpandBtn);
            this.sspCustomProfilePathSplitContainer.Panel1.Controls.Add(this.sspChoosePathLbl);
            this.sspCustomProfilePathSplitContainer.Panel1.Controls.Add(this.sspChangePathBtn);
            this.sspCustomProfilePathSplitContainer.Panel1.Controls.Add(this.sspChoosePathTxtBox);
            // 
            // sspCustomProfilePathSplitContainer.Panel2
            // 
            this.sspCustomProfilePathSplitContainer.Panel2.Controls.Add(this.sspCustomProfilePathCapLbl);
            this.sspCustomProfilePathSplitContainer.Panel2.Controls.Add(this.sspCustomProfilePathBtn);
            this.sspCustomProfilePathSplitContainer.Panel2.Controls.Add(this.sspCustomProfilePathTxtBox);
            this.sspCustomProfilePathSplitContainer.Size = new System.Drawing.Size(1000, 268);
            this.sspCustomProfilePathSplitContainer.SplitterDistance = 149;
            this.sspCustomProfilePathSplitContainer.TabIndex = 29;
            this.sspCustomProfilePathSplitContainer.TabStop = false;
            // 
            // sspCustomProfilePathExpandBtn
            // 
            this.sspCustomProfilePathExpandBtn.AutoSize = true;
            this.sspCustomProfilePathExpandBtn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.sspCustomProfilePathExpandBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.sspCustomProfilePathExpandBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.sspCustomProfilePathExpandBtn.FlatAppearance.BorderSize = 0;
            this.sspCustomProfilePathExpandBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gainsboro;
            this.sspCustomProfilePathExpandBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.sspCustomProfilePathExpandBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sspCustomProfilePathExpandBtn.Font = new System.Drawing.Font("Verdana", 9F);
            this.sspCustomProfilePathExpandBtn.Image = global::VeltaRio.Properties.Resources.Expand;
            this.sspCustomProfilePathExpandBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.sspCustomProfilePathExpandBtn.Location = new System.Drawing.Point(381, 270);
            this.sspCustomProfilePathExpandBtn.Name = "sspCustomProfilePathExpandBtn";
            this.sspCustomProfilePathExpandBtn.Size = new System.Drawing.Size(233, 24);
            this.sspCustomProfilePathExpandBtn.TabIndex = 31;
            this.sspCustomProfilePathExpandBtn.Text = "swSSPManProfilePathExpandBtn";
            this.sspCustomProfilePathExpandBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.sspCustomProfilePathExpandBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.sspCustomProfilePathExpandBtn.UseVisualStyleBackColor = true;
            this.sspCustomProfilePathExpandBtn.Click += new System.EventHandler(this.SSPCustomProfilePathExpandBtn_Click);
            // 
            // sspChoosePathLbl
            // 
            this.sspChoosePathLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.sspChoosePathLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.sspChoosePathLbl.Location = new System.Drawing.Point(5, 5);
            this.sspChoosePathLbl.Name = "sspChoosePathLbl";
            this.sspChoosePathLbl.Size = new System.Drawing.Size(974, 66);
            this.sspChoosePathLbl.TabIndex = 13;
            this.sspChoosePathLbl.Text = "sspChoosePathLbl";
            this.sspChoosePathLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // sspChangePathBtn
            // 
            this.sspChangePathBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sspChangePathBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.sspChangePathBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.sspChangePathBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.sspChangePathBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sspChangePathBtn.Location = new System.Drawing.Point(737, 78);
            this.sspChangePathBtn.Name = "sspChangePathBtn";
            this.sspChangePathBtn.Size = new System.Drawing.Size(65, 23);
            this.sspChangePathBtn.TabIndex = 14;
            this.sspChangePathBtn.Text = "sspChangePathBtn";
            this.sspChangePathBtn.UseVisualStyleBackColor = true;
            this.sspChangePathBtn.Click += new System.EventHandler(this.SSPChangePathBtn_Click);
            // 
            // sspChoosePathTxtBox
            // 
            this.sspChoosePathTxtBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.sspChoosePathTxtBox.BackColor = System.Drawing.Color.White;
            this.sspChoosePathTxtBox.Font = new System.Drawing.Font("Verdana", 8.75F);
            this.sspChoosePathTxtBox.Location = new System.Drawing.Point(202, 78);
            this.sspChoosePathTxtBox.Name = "sspChoosePathTxtBox";
            this.sspChoosePathTxtBox.Size = new System.Drawing.Size(529, 22);
            this.sspChoosePathTxtBox.TabIndex = 6;
            this.sspChoosePathTxtBox.Text = "sspChoosePathTxtBox";
            this.sspChoosePathTxtBox.WordWrap = false;
            this.sspChoosePathTxtBox.TextChanged += new System.EventHandler(this.sspChoosePathTxtBox_TextChanged);
            this.sspChoosePathTxtBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SSPChoosePathTxtBox_KeyDown);
            // 
            // sspCustomProfilePathCapLbl
            // 
            this.sspCustomProfilePathCapLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.sspCustomProfilePathCapLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.sspCustomProfilePathCapLbl.Location = new System.Drawing.Point(6, 7);
            this.sspCustomProfilePathCapLbl.Name = "sspCustomProfilePathCapLbl";
            this.sspCustomProfilePathCapLbl.Size = new System.Drawing.Size(989, 37);
            this.sspCustomProfilePathCapLbl.TabIndex = 16;
            this.sspCustomProfilePathCapLbl.Text = "sspCustomProfilePathCapLbl";
            this.sspCustomProfilePathCapLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // sspCustomProfilePathBtn
            // 
            this.sspCustomProfilePathBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sspCustomProfilePathBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.sspCustomProfilePathBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.sspCustomProfilePathBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.sspCustomProfilePathBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sspCustomProfilePathBtn.Location = new System.Drawing.Point(737, 51);
            this.sspCustomProfilePathBtn.Name = "sspCustomProfilePathBtn";
            this.sspCustomProfilePathBtn.Size = new System.Drawing.Size(65, 23);
            this.sspCustomProfilePathBtn.TabIndex = 17;
            this.sspCustomProfilePathBtn.Text = "sspCustomProfilePathBtn";
            this.sspCustomProfilePathBtn.UseVisualStyleBackColor = true;
            this.sspCustomProfilePathBtn.Click += new System.EventHandler(this.SSPCustomProfilePathBtn_Click);
            // 
            // sspCustomProfilePathTxtBox
            // 
            this.sspCustomProfilePathTxtBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.sspCustomProfilePathTxtBox.BackColor = System.Drawing.Color.White;
            this.sspCustomProfilePathTxtBox.Font = new System.Drawing.Font("Verdana", 8.75F);
            this.sspCustomProfilePathTxtBox.Location = new System.Drawing.Point(202, 51);
            this.sspCustomProfilePathTxtBox.Name = "sspCustomProfilePathTxtBox";
            this.sspCustomProfilePathTxtBox.Size = new System.Drawing.Size(529, 22);
            this.sspCustomProfilePathTxtBox.TabIndex = 15;
            this.sspCustomProfilePathTxtBox.Text = "sspCustomProfilePathTxtBox";
            this.sspCustomProfilePathTxtBox.WordWrap = false;
            // 
            // sspChoosePathNextBtn
            // 
            this.sspChoosePathNextBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.sspChoosePathNextBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.sspChoosePathNextBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.sspChoosePathNextBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.sspChoosePathNextBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sspChoosePathNextBtn.Location = new System.Drawing.Point(829, 485);
            this.sspChoosePathNextBtn.Name = "sspChoosePathNextBtn";
            this.sspChoosePathNextBtn.Size = new System.Drawing.Size(145, 42);
            this.sspChoosePathNextBtn.TabIndex = 12;
            this.sspChoosePathNextBtn.Text = "sspChoosePathNextBtn";
            this.sspChoosePathNextBtn.UseVisualStyleBackColor = true;
            this.sspChoosePathNextBtn.Click += new System.EventHandler(this.SSPChoosePathNextBtn_Click);
            // 
            // sspChoosePathBackBtn
            // 
            this.sspChoosePathBackBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.sspChoosePathBackBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.sspChoosePathBackBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.sspChoosePathBackBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.sspChoosePathBackBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sspChoosePathBackBtn.Location = new System.Drawing.Point(30, 485);
            this.sspChoosePathBackBtn.Name = "sspChoosePathBackBtn";
            this.sspChoosePathBackBtn.Size = new System.Drawing.Size(145, 42);
            this.sspChoosePathBackBtn.TabIndex = 11;
            this.sspChoosePathBackBtn.Text = "sspChoosePathBackBtn";
            this.sspChoosePathBackBtn.UseVisualStyleBackColor = true;
            this.sspChoosePathBackBtn.Click += new System.EventHandler(this.BackBtn_Click);
            // 
            // uninstallTab
            // 
            this.uninstallTab.BackColor = System.Drawing.Color.White;
            this.uninstallTab.Controls.Add(this.uninstallAbortBtn);
            this.uninstallTab.Controls.Add(this.uninstallNextBtn);
            this.uninstallTab.Controls.Add(this.uninstallComboBox);
            this.uninstallTab.Controls.Add(this.uninstallCaptionLbl);
            this.uninstallTab.Controls.Add(this.uninstallWelcomeLbl);
            this.uninstallTab.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.uninstallTab.Location = new System.Drawing.Point(4, 20);
            this.uninstallTab.Name = "uninstallTab";
            this.uninstallTab.Size = new System.Drawing.Size(1000, 536);
            this.uninstallTab.TabIndex = 9;
            this.uninstallTab.Text = "uninstallTab";
            // 
            // uninstallAbortBtn
            // 
            this.uninstallAbortBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.uninstallAbortBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.uninstallAbortBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.uninstallAbortBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.uninstallAbortBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.uninstallAbortBtn.Location = new System.Drawing.Point(30, 485);
            this.uninstallAbortBtn.Name = "uninstallAbortBtn";
            this.uninstallAbortBtn.Size = new System.Drawing.Size(145, 42);
            this.uninstallAbortBtn.TabIndex = 20;
            this.uninstallAbortBtn.Text = "uninstallAbortBtn";
            this.uninstallAbortBtn.UseVisualStyleBackColor = true;
            this.uninstallAbortBtn.Click += new System.EventHandler(this.AbortBtn_Click);
            // 
            // uninstallNextBtn
            // 
            this.uninstallNextBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.uninstallNextBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.uninstallNextBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.uninstallNextBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.uninstallNextBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.uninstallNextBtn.Location = new System.Drawing.Point(829, 485);
            this.uninstallNextBtn.Name = "uninstallNextBtn";
            this.uninstallNextBtn.Size = new System.Drawing.Size(145, 42);
            this.uninstallNextBtn.TabIndex = 19;
            this.uninstallNextBtn.Text = "uninstallNextBtn";
            this.uninstallNextBtn.UseVisualStyleBackColor = true;
            this.uninstallNextBtn.Click += new System.EventHandler(this.UninstallNextBtn_Click);
            // 
            // uninstallComboBox
            // 
            this.uninstallComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.uninstallComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uninstallComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.uninstallComboBox.Font = new System.Drawing.Font("Verdana", 11F);
            this.uninstallComboBox.FormattingEnabled = true;
            this.uninstallComboBox.Location = new System.Drawing.Point(364, 300);
            this.uninstallComboBox.Name = "uninstallComboBox";
            this.uninstallComboBox.Size = new System.Drawing.Size(265, 26);
            this.uninstallComboBox.TabIndex = 18;
            this.uninstallComboBox.SelectedIndexChanged += new System.EventHandler(this.UninstallComboBox_SelectedIndexChanged);
            // 
            // uninstallCaptionLbl
            // 
            this.uninstallCaptionLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.uninstallCaptionLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.uninstallCaptionLbl.Location = new System.Drawing.Point(11, 195);
            this.uninstallCaptionLbl.Name = "uninstallCaptionLbl";
            this.uninstallCaptionLbl.Size = new System.Drawing.Size(974, 99);
            this.uninstallCaptionLbl.TabIndex = 17;
            this.uninstallCaptionLbl.Text = "uninstallCaptionLbl";
            this.uninstallCaptionLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // uninstallWelcomeLbl
            // 
            this.uninstallWelcomeLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.uninstallWelcomeLbl.Font = new System.Drawing.Font("Verdana", 15F);
            this.uninstallWelcomeLbl.Location = new System.Drawing.Point(11, 112);
            this.uninstallWelcomeLbl.Name = "uninstallWelcomeLbl";
            this.uninstallWelcomeLbl.Size = new System.Drawing.Size(974, 66);
            this.uninstallWelcomeLbl.TabIndex = 16;
            this.uninstallWelcomeLbl.Text = "uninstallWelcomeLbl";
            this.uninstallWelcomeLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // abortTab
            // 
            this.abortTab.BackColor = System.Drawing.Color.White;
            this.abortTab.Controls.Add(this.abortNoBtn);
            this.abortTab.Controls.Add(this.abortYesBtn);
            this.abortTab.Controls.Add(this.abortMsgLbl);
            this.abortTab.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.abortTab.Location = new System.Drawing.Point(4, 20);
            this.abortTab.Name = "abortTab";
            this.abortTab.Size = new System.Drawing.Size(1000, 536);
            this.abortTab.TabIndex = 2;
            this.abortTab.Text = "abortTab";
            this.abortTab.Enter += new System.EventHandler(this.AbortTab_Enter);
            // 
            // abortNoBtn
            // 
            this.abortNoBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.abortNoBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.abortNoBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.abortNoBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.abortNoBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.abortNoBtn.Location = new System.Drawing.Point(30, 485);
            this.abortNoBtn.Name = "abortNoBtn";
            this.abortNoBtn.Size = new System.Drawing.Size(145, 42);
            this.abortNoBtn.TabIndex = 9;
            this.abortNoBtn.Text = "abortNoBtn";
            this.abortNoBtn.UseVisualStyleBackColor = true;
            this.abortNoBtn.Click += new System.EventHandler(this.AbortNoBtn_Click);
            // 
            // abortYesBtn
            // 
            this.abortYesBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.abortYesBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.abortYesBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.abortYesBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.abortYesBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.abortYesBtn.Location = new System.Drawing.Point(829, 485);
            this.abortYesBtn.Name = "abortYesBtn";
            this.abortYesBtn.Size = new System.Drawing.Size(145, 42);
            this.abortYesBtn.TabIndex = 8;
            this.abortYesBtn.Text = "abortYesBtn";
            this.abortYesBtn.UseVisualStyleBackColor = true;
            this.abortYesBtn.Click += new System.EventHandler(this.AbortYesBtn_Click);
            // 
            // abortMsgLbl
            // 
            this.abortMsgLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.abortMsgLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.abortMsgLbl.Location = new System.Drawing.Point(11, 205);
            this.abortMsgLbl.Name = "abortMsgLbl";
            this.abortMsgLbl.Size = new System.Drawing.Size(974, 66);
            this.abortMsgLbl.TabIndex = 7;
            this.abortMsgLbl.Text = "abortMsgLbl";
            this.abortMsgLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // verwaltTab
            // 
            this.verwaltTab.BackColor = System.Drawing.Color.White;
            this.verwaltTab.Controls.Add(this.verwaltPnl);
            this.verwaltTab.Controls.Add(this.verwaltLbl);
            this.verwaltTab.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.verwaltTab.Location = new System.Drawing.Point(4, 20);
            this.verwaltTab.Name = "verwaltTab";
            this.verwaltTab.Size = new System.Drawing.Size(1000, 536);
            this.verwaltTab.TabIndex = 8;
            this.verwaltTab.Text = "verwaltTab";
            this.verwaltTab.Enter += new System.EventHandler(this.VerwaltTab_Enter);
            // 
            // verwaltPnl
            // 
            this.verwaltPnl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.verwaltPnl.Controls.Add(this.curMacAddressLbl);
            this.verwaltPnl.Controls.Add(this.curMacAddressCapLbl);
            this.verwaltPnl.Controls.Add(this.macToClipBtn);
            this.verwaltPnl.Controls.Add(this.srvStatusPageBtn);
            this.verwaltPnl.Controls.Add(this.srvStatusCapLbl);
            this.verwaltPnl.Controls.Add(this.srvStatusLbl);
            this.verwaltPnl.Controls.Add(this.changeMacBtn);
            this.verwaltPnl.Controls.Add(this.reqLicenseBtn);
            this.verwaltPnl.Controls.Add(this.serviceDeInstBtn);
            this.verwaltPnl.Controls.Add(this.editLcFileBtn);
            this.verwaltPnl.Controls.Add(this.serviceInstBtn);
            this.verwaltPnl.Controls.Add(this.serviceStartBtn);
            this.verwaltPnl.Controls.Add(this.serviceStopBtn);
            this.verwaltPnl.Location = new System.Drawing.Point(60, 200);
            this.verwaltPnl.Name = "verwaltPnl";
            this.verwaltPnl.Size = new System.Drawing.Size(884, 310);
            this.verwaltPnl.TabIndex = 24;
            this.verwaltPnl.Paint += new System.Windows.Forms.PaintEventHandler(this.VerwaltPnl_Paint);
            // 
            // curMacAddressLbl
            // 
            this.curMacAddressLbl.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.curMacAddressLbl.AutoSize = true;
            this.curMacAddressLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.curMacAddressLbl.Location = new System.Drawing.Point(468, 90);
            this.curMacAddressLbl.Name = "curMacAddressLbl";
            this.curMacAddressLbl.Size = new System.Drawing.Size(140, 18);
            this.curMacAddressLbl.TabIndex = 30;
            this.curMacAddressLbl.Text = "curMacAddressLbl";
            // 
            // curMacAddressCapLbl
            // 
            this.curMacAddressCapLbl.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.curMacAddressCapLbl.AutoSize = true;
            this.curMacAddressCapLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.curMacAddressCapLbl.Location = new System.Drawing.Point(272, 90);
            this.curMacAddressCapLbl.Name = "curMacAddressCapLbl";
            this.curMacAddressCapLbl.Size = new System.Drawing.Size(169, 18);
            this.curMacAddressCapLbl.TabIndex = 29;
            this.curMacAddressCapLbl.Text = "curMacAddressCapLbl";
            // 
            // macToClipBtn
            // 
            this.macToClipBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.macToClipBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.macToClipBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.macToClipBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.macToClipBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.macToClipBtn.Location = new System.Drawing.Point(688, 82);
            this.macToClipBtn.Name = "macToClipBtn";
            this.macToClipBtn.Size = new System.Drawing.Size(145, 42);
            this.macToClipBtn.TabIndex = 28;
            this.macToClipBtn.Text = "macToClipBtn";
            this.macToClipBtn.UseVisualStyleBackColor = true;
            this.macToClipBtn.Click += new System.EventHandler(this.MacToClipBtn_Click);
            // 
            // srvStatusPageBtn
            // 
            this.srvStatusPageBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.srvStatusPageBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.srvStatusPageBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.srvStatusPageBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.srvStatusPageBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.srvStatusPageBtn.Location = new System.Drawing.Point(688, 234);
            this.srvStatusPageBtn.Name = "srvStatusPageBtn";
            this.srvStatusPageBtn.Size = new System.Drawing.Size(145, 42);
            this.srvStatusPageBtn.TabIndex = 27;
            this.srvStatusPageBtn.Text = "srvStatusPageBtn";
            this.srvStatusPageBtn.UseVisualStyleBackColor = true;
            this.srvStatusPageBtn.Click += new System.EventHandler(this.SrvStatusPageBtn_Click);
            // 
            // srvStatusCapLbl
            // 
            this.srvStatusCapLbl.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.srvStatusCapLbl.AutoSize = true;
            this.srvStatusCapLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.srvStatusCapLbl.Location = new System.Drawing.Point(291, 41);
            this.srvStatusCapLbl.Name = "srvStatusCapLbl";
            this.srvStatusCapLbl.Size = new System.Drawing.Size(128, 18);
            this.srvStatusCapLbl.TabIndex = 26;
            this.srvStatusCapLbl.Text = "srvStatusCapLbl";
            // 
            // srvStatusLbl
            // 
            this.srvStatusLbl.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.srvStatusLbl.AutoSize = true;
            this.srvStatusLbl.Font = new System.Drawing.Font("Verdana", 11F);
            this.srvStatusLbl.Location = new System.Drawing.Point(484, 41);
            this.srvStatusLbl.Name = "srvStatusLbl";
            this.srvStatusLbl.Size = new System.Drawing.Size(99, 18);
            this.srvStatusLbl.TabIndex = 25;
            this.srvStatusLbl.Text = "srvStatusLbl";
            // 
            // changeMacBtn
            // 
            this.changeMacBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.changeMacBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.changeMacBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.changeMacBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.changeMacBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.changeMacBtn.Location = new System.Drawing.Point(688, 158);
            this.changeMacBtn.Name = "changeMacBtn";
            this.changeMacBtn.Size = new System.Drawing.Size(145, 42);
            this.changeMacBtn.TabIndex = 24;
            this.changeMacBtn.Text = "changeMacBtn";
            this.changeMacBtn.UseVisualStyleBackColor = true;
            this.changeMacBtn.Click += new System.EventHandler(this.ChangeMacBtn_Click);
            // 
            // reqLicenseBtn
            // 
            this.reqLicenseBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.reqLicenseBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.reqLicenseBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.reqLicenseBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.reqLicenseBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.reqLicenseBtn.Location = new System.Drawing.Point(464, 158);
            this.reqLicenseBtn.Name = "reqLicenseBtn";
            this.reqLicenseBtn.Size = new System.Drawing.Size(145, 42);
            this.reqLicenseBtn.TabIndex = 17;
            this.reqLicenseBtn.Text = "reqLicenseBtn";
            this.reqLicenseBtn.UseVisualStyleBackColor = true;
            this.reqLicenseBtn.Click += new System.EventHandler(this.ReqLicenseBtn_Click);
            // 
            // serviceDeInstBtn
            // 
            this.serviceDeInstBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.serviceDeInstBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.serviceDeInstBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.serviceDeInstBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.serviceDeInstBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.serviceDeInstBtn.Location = new System.Drawing.Point(258, 234);
            this.serviceDeInstBtn.Name = "serviceDeInstBtn";
            this.serviceDeInstBtn.Size = new System.Drawing.Size(145, 42);
            this.serviceDeInstBtn.TabIndex = 23;
            this.serviceDeInstBtn.Text = "serviceDeInstBtn";
            this.serviceDeInstBtn.UseVisualStyleBackColor = true;
            this.serviceDeInstBtn.Click += new System.EventHandler(this.ServiceDeInstBtn_Click);
            // 
            // editLcFileBtn
            // 
            this.editLcFileBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.editLcFileBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.editLcFileBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.editLcFileBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.editLcFileBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.editLcFileBtn.Location = new System.Drawing.Point(464, 234);
            this.editLcFileBtn.Name = "editLcFileBtn";
            this.editLcFileBtn.Size = new System.Drawing.Size(145, 42);
            this.editLcFileBtn.TabIndex = 18;
            this.editLcFileBtn.Text = "editLcFileBtn";
            this.editLcFileBtn.UseVisualStyleBackColor = true;
            this.editLcFileBtn.Click += new System.EventHandler(this.EditLcFileBtn_Click);
            // 
            // serviceInstBtn
            // 
            this.serviceInstBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.serviceInstBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.serviceInstBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.serviceInstBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.serviceInstBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.serviceInstBtn.Location = new System.Drawing.Point(258, 158);
            this.serviceInstBtn.Name = "serviceInstBtn";
            this.serviceInstBtn.Size = new System.Drawing.Size(145, 42);
            this.serviceInstBtn.TabIndex = 22;
            this.serviceInstBtn.Text = "serviceInstBtn";
            this.serviceInstBtn.UseVisualStyleBackColor = true;
            this.serviceInstBtn.Click += new System.EventHandler(this.ServiceInstBtn_Click);
            // 
            // serviceStartBtn
            // 
            this.serviceStartBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.serviceStartBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.serviceStartBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.serviceStartBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.serviceStartBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.serviceStartBtn.Location = new System.Drawing.Point(52, 158);
            this.serviceStartBtn.Name = "serviceStartBtn";
            this.serviceStartBtn.Size = new System.Drawing.Size(145, 42);
            this.serviceStartBtn.TabIndex = 20;
            this.serviceStartBtn.Text = "serviceStartBtn";
            this.serviceStartBtn.UseVisualStyleBackColor = true;
            this.serviceStartBtn.Click += new System.EventHandler(this.ServiceStartBtn_Click);
            // 
            // serviceStopBtn
            // 
            this.serviceStopBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.serviceStopBtn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.serviceStopBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightGray;
            this.serviceStopBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.serviceStopBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.serviceStopBtn.Location = new System.Drawing.Point(52, 234);
            this.serviceStopBtn.Name = "serviceStopBtn";
            this.serviceStopBtn.Size = new System.Drawing.Size(145, 42);
            this.serviceStopBtn.TabIndex = 21;
            this.serviceStopBtn.Text = "serviceStopBtn";
            this.serviceStopBtn.UseVisualStyleBackColor = true;
            this.serviceStopBtn.Click += new System.EventHandler(this.ServiceStopBtn_Click);
            // 
            // verwaltLbl
            // 
            this.verwaltLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.verwaltLbl.Font = new System.Drawing.Font("Verdana", 15F);
            this.verwaltLbl.Location = new System.Drawing.Point(11, 112);
            this.verwaltLbl.Name = "verwaltLbl";
            this.verwaltLbl.Size = new System.Drawing.Size(974, 66);
            this.verwaltLbl.TabIndex = 17;
            this.verwaltLbl.Text = "verwaltLbl";
            this.verwaltLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // sspVers
            // 
            this.sspVers.BackColor = System.Drawing.Color.White;
            this.sspVers.Controls.Add(this.sspVersLbl);
            this.sspVers.Controls.Add(this.nxVersLbl);
            this.sspVers.Controls.Add(this.sspVersCapLbl);
            this.sspVers.Controls.Add(this.SSPVersNextBtn);
            this.sspVers.Controls.Add(this.SSPVersBackBtn);
            this.sspVers.Controls.Add(this.neuInstRadioBtn);
            this.sspVers.Controls.Add(this.updateInstRadioBtn);
            this.sspVers.Controls.Add(this.sspVersionTable);
            this.sspVers.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.sspVers.Location = new System.Drawing.Point(4, 20);
            this.sspVers.Name = "sspVers";
            this.sspVers.Size = new System.Drawing.Size(1000, 536);
            this.sspVers.TabIndex = 7;
            this.sspVers.Text = "sspVers";
            this.sspVers.Enter += new System.EventHandler(this.SSPNXVers_Enter);
            // 
            // sspVersLbl
            // 
            this.sspVersLbl.AutoSize = true;
            this.sspVersLbl.Font = new System.Drawing.Font("Verdana", 9F);
            this.sspVersLbl.Location = new System.Drawing.Point(12, 125);
            this.sspVersLbl.Name = "sspVersLbl";
            this.sspVersLbl.Size = new System.Drawing.Size(74, 14);
            this.sspVersLbl.TabIndex = 22;
            this.sspVersLbl.Text = "sspVersLbl";
            this.sspVersLbl.Visible = false;
            this.InitializeComponentPart2();
            this.InitializeComponentPart3();
            this.InitializeComponentPart4();
            this.InitializeComponentPart5();
            this.InitializeComponentPart6();
        }

        #endregion
    }
}
