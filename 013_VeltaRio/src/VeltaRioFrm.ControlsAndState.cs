/*
 * Declares the wizard form's designer controls and its runtime state, builds the form for its
 * command-line switch, and handles several pages. The reuse page lists the site and group reuse
 * library files as owner-drawn GListBoxItem rows. Each row's Text holds a name and its Line2 holds
 * a path, which the drawing, context-menu and open-folder handlers all read. On the SSP for
 * SOLIDWORKS management page, one version per SOLIDWORKS release is kept active by writing its
 * folder to the release's activePath value. That grid uses columns 0 for release, 1 for version, 2
 * for path and 3 for the active flag. The two path pages share ShowPathValidity, and the two
 * version grids share one changelog handler.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using static VeltaRio.VeltaRio;

namespace VeltaRio
{
    public partial class VeltaRioFrm : Form
    {
        #region Designer controls

        /// <summary>
        /// Container for the components the designer adds. Dispose releases it together with the
        /// form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabPage sspChangePathTab;
        private System.Windows.Forms.SplitContainer sspCustomProfilePathSplitContainer;
        private System.Windows.Forms.Button sspCustomProfilePathExpandBtn;
        private System.Windows.Forms.Label sspChoosePathLbl;
        private System.Windows.Forms.Button sspChangePathBtn;
        /// <summary>
        /// Its TextChanged event runs ShowPathValidity, which turns the box light coral while the
        /// path is invalid.
        /// </summary>
        private System.Windows.Forms.TextBox sspChoosePathTxtBox;
        private System.Windows.Forms.Label sspCustomProfilePathCapLbl;
        private System.Windows.Forms.Button sspCustomProfilePathBtn;
        private System.Windows.Forms.TextBox sspCustomProfilePathTxtBox;
        /// <summary>
        /// ShowPathValidity enables this button only while sspChoosePathTxtBox holds a valid path.
        /// </summary>
        private System.Windows.Forms.Button sspChoosePathNextBtn;
        private System.Windows.Forms.Button sspChoosePathBackBtn;
        private System.Windows.Forms.TabPage uninstallTab;
        private System.Windows.Forms.Button uninstallAbortBtn;
        private System.Windows.Forms.Button uninstallNextBtn;
        private System.Windows.Forms.ComboBox uninstallComboBox;
        private System.Windows.Forms.Label uninstallCaptionLbl;
        private System.Windows.Forms.Label uninstallWelcomeLbl;
        private System.Windows.Forms.TabPage abortTab;
        private System.Windows.Forms.Button abortNoBtn;
        private System.Windows.Forms.Button abortYesBtn;
        private System.Windows.Forms.Label abortMsgLbl;
        private System.Windows.Forms.TabPage verwaltTab;
        private System.Windows.Forms.Panel verwaltPnl;
        private System.Windows.Forms.Label curMacAddressLbl;
        private System.Windows.Forms.Label curMacAddressCapLbl;
        private System.Windows.Forms.Button macToClipBtn;
        private System.Windows.Forms.Button srvStatusPageBtn;
        private System.Windows.Forms.Label srvStatusCapLbl;
        private System.Windows.Forms.Label srvStatusLbl;
        private System.Windows.Forms.Button changeMacBtn;
        private System.Windows.Forms.Button reqLicenseBtn;
        private System.Windows.Forms.Button serviceDeInstBtn;
        private System.Windows.Forms.Button editLcFileBtn;
        private System.Windows.Forms.Button serviceInstBtn;
        private System.Windows.Forms.Button serviceStartBtn;
        private System.Windows.Forms.Button serviceStopBtn;
        private System.Windows.Forms.Label verwaltLbl;
        private System.Windows.Forms.TabPage sspVers;
        private System.Windows.Forms.Label sspVersLbl;
        private System.Windows.Forms.Label nxVersLbl;
        private System.Windows.Forms.Label sspVersCapLbl;
        private System.Windows.Forms.Button SSPVersNextBtn;
        private System.Windows.Forms.Button SSPVersBackBtn;
        private System.Windows.Forms.RadioButton neuInstRadioBtn;
        private System.Windows.Forms.RadioButton updateInstRadioBtn;
        /// <summary>
        /// When this grid raises the shared changelog handler, the NX changelog is used. Any other
        /// grid gets the SOLIDWORKS changelog.
        /// </summary>
        private System.Windows.Forms.DataGridView sspVersionTable;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewButtonColumn sspChangelogBtnColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.TabPage NXVersion;
        private System.Windows.Forms.Button NXVersBackBtn;
        private System.Windows.Forms.Button NXVersNextBtn;
        private System.Windows.Forms.ListBox NXVersionsListBox;
        private System.Windows.Forms.Label nxVersCaptionLbl;
        private System.Windows.Forms.TabPage nxInstChoiceTab;
        private System.Windows.Forms.LinkLabel nxInstallChoiceLbl;
        private System.Windows.Forms.Button instChoiceBackBtn;
        private System.Windows.Forms.Button instChoiceNextBtn;
        private System.Windows.Forms.Label customInstLbl;
        private System.Windows.Forms.Label standardInstLbl;
        private System.Windows.Forms.RadioButton customInstRadio;
        private System.Windows.Forms.RadioButton standardInstRadio;
        private System.Windows.Forms.TabPage nxConfigFileTab;
        private System.Windows.Forms.Label nxConfigFileCaptionLbl;
        private System.Windows.Forms.Button nxConfigFileCopyBtn;
        private System.Windows.Forms.TextBox nxConfigFilePathTxtBox;
        private System.Windows.Forms.Button nxConfigFileNextBtn;
        private System.Windows.Forms.Button nxConfigFileBackBtn;
        private System.Windows.Forms.TabPage lcServInstTab;
        private System.Windows.Forms.Button installBackBtn;
        private System.Windows.Forms.Label actionDoneLbl;
        private System.Windows.Forms.Button installBtn;
        private System.Windows.Forms.ProgressBar installProgressBar;
        private System.Windows.Forms.TabPage lcServMacTab;
        private System.Windows.Forms.Button custMacAddressBtn;
        private System.Windows.Forms.Label macLbl;
        private System.Windows.Forms.DataGridView macTable;
        private System.Windows.Forms.DataGridViewTextBoxColumn desc;
        private System.Windows.Forms.DataGridViewTextBoxColumn macAddress;
        private System.Windows.Forms.Button macNextBtn;
        private System.Windows.Forms.Button macBackBtn;
        private System.Windows.Forms.TabPage lcServPathTab;
        private System.Windows.Forms.Button changePathBtn;
        private System.Windows.Forms.Label choosePathLbl;
        private System.Windows.Forms.Button choosePathNextBtn;
        private System.Windows.Forms.Button choosePathBackBtn;
        private System.Windows.Forms.TextBox choosePathTxtBox;
        private System.Windows.Forms.TabPage installChoiceTab;
        /// <summary>
        /// Hidden when the SSP for SOLIDWORKS management page is entered.
        /// </summary>
        private System.Windows.Forms.Label titleLbl;
        private System.Windows.Forms.ListBox progListBox;
        private System.Windows.Forms.Label chooseProgLbl;
        private System.Windows.Forms.Button progNextBtn;
        private System.Windows.Forms.Button progBackBtn;
        private System.Windows.Forms.TabPage languageTab;
        private System.Windows.Forms.Label instProgramVersionLbl;
        private System.Windows.Forms.Label copyrightLbl;
        private System.Windows.Forms.Label captionLbl;
        private System.Windows.Forms.Button abortBtn;
        private System.Windows.Forms.Label welcomeLbl;
        private System.Windows.Forms.Button langNextBtn;
        private System.Windows.Forms.PictureBox logoPictureBox;
        private System.Windows.Forms.ComboBox langComboBox;
        /// <summary>
        /// The wizard moves between pages by setting SelectedTab, as the reuse page's Back and Next
        /// buttons do.
        /// </summary>
        private System.Windows.Forms.TabControl installTabCtrl;
        private System.Windows.Forms.TabPage nxReuseTab;
        private System.Windows.Forms.Button refreshReuseBtn;
        private System.Windows.Forms.Label reuseTabDefaultLbl;
        /// <summary>
        /// AddReuseItem uses image indexes 0 (not writable), 1 (writable), 2 (not found) and 4
        /// (default in use). ReusePathLstBox_DrawItem draws them at 40 by 40 pixels.
        /// </summary>
        private System.Windows.Forms.ImageList legendeImageList;
        private System.Windows.Forms.Label reuseTabNotFoundLbl;
        private System.Windows.Forms.Label reuseTabWriteYesLbl;
        private System.Windows.Forms.Label reuseTabWriteNoLbl;
        /// <summary>
        /// InitializeReuseListBox makes this list owner-drawn. It holds only GListBoxItem rows,
        /// which the drawing and menu handlers cast to.
        /// </summary>
        private System.Windows.Forms.ListBox reusePathLstBox;
        private System.Windows.Forms.Label nxReuseTabLbl;
        private System.Windows.Forms.Button nxReuseTabNextBtn;
        private System.Windows.Forms.Button nxReuseTabBackBtn;
        private System.Windows.Forms.TabPage downloadSSPVersionTab;
        internal System.Windows.Forms.Button sspPackZIPFileBtn;
        internal System.Windows.Forms.Label downloadSSPProgressLbl;
        internal System.Windows.Forms.Button downloadSSPCancelBtn;
        internal System.Windows.Forms.Label downloadSSPActionDoneLbl;
        internal System.Windows.Forms.Button downloadSSPStartBtn;
        internal System.Windows.Forms.ProgressBar downloadSSPProgressBar;
        private System.Windows.Forms.TabPage NXOptionsTab;
        private System.Windows.Forms.Button batchFileInfoBtn;
        private System.Windows.Forms.Button teamCenterOptionsExpandBtn;
        private System.Windows.Forms.SplitContainer teamCenterOptionsSplitContainer;
        private System.Windows.Forms.Button writableReuseLibInfoBtn;
        private System.Windows.Forms.CheckBox writableReuseLibCheckBox;
        /// <summary>
        /// Entries have the form "name | 'path'". Choosing one sets NXReuse.PathToReuseLibFile to
        /// the quoted path.
        /// </summary>
        private System.Windows.Forms.ComboBox writableReuseLibComboBox;
        private System.Windows.Forms.Label writableReuseLibLbl;
        private System.Windows.Forms.CheckBox inchTemplateCheckBox;
        private System.Windows.Forms.Button inchTemplateInfoBtn;
        private System.Windows.Forms.TextBox inchTemplateTxtBox;
        private System.Windows.Forms.Label inchTemplateLbl;
        private System.Windows.Forms.CheckBox asmTemplateCheckBox;
        private System.Windows.Forms.Button asmTemplateInfoBtn;
        private System.Windows.Forms.TextBox asmTemplateTxtBox;
        private System.Windows.Forms.Label asmTemplateLbl;
        private System.Windows.Forms.Label referenceSetLbl;
        private System.Windows.Forms.CheckBox referenceSetCheckBox;
        private System.Windows.Forms.CheckBox metricTemplateCheckBox;
        private System.Windows.Forms.Button sspLanguageInfoBtn;
        private System.Windows.Forms.CheckBox langCheckBox;
        private System.Windows.Forms.Button metricTemplateInfoBtn;
        private System.Windows.Forms.ComboBox sspLangComboBox;
        private System.Windows.Forms.Button referenceSetInfoBtn;
        private System.Windows.Forms.TextBox referenceSetTxtBox;
        private System.Windows.Forms.TextBox metricTemplateTxtBox;
        private System.Windows.Forms.Label metricTemplateLbl;
        private System.Windows.Forms.Label sspLanguageLbl;
        private System.Windows.Forms.Label teamCentNodeLbl;
        private System.Windows.Forms.Button teamCentItemTypeInfoBtn;
        private System.Windows.Forms.CheckBox teamCentItemTypeCheckBox;
        private System.Windows.Forms.Button teamCentNodeInfoBtn;
        private System.Windows.Forms.CheckBox teamCentNodeCheckBox;
        private System.Windows.Forms.TextBox teamCentNodeTxtBox;
        private System.Windows.Forms.TextBox teamCentItemTypeTxtBox;
        private System.Windows.Forms.Label teamCentItemTypeLbl;
        private System.Windows.Forms.Button nxOptionsBackBtn;
        private System.Windows.Forms.Button nxOptionsNextBtn;
        private System.Windows.Forms.CheckBox batchFileCheckBox;
        private System.Windows.Forms.TabPage sspLicServerTab;
        private System.Windows.Forms.Button licServConnTestBtn;
        private System.Windows.Forms.Label licServConnLbl;
        private System.Windows.Forms.Button licServConnBackBtn;
        private System.Windows.Forms.Button licServConnNextBtn;
        private System.Windows.Forms.Label portLbl;
        private System.Windows.Forms.Label srvLbl;
        private System.Windows.Forms.ComboBox netPCComboBox;
        private System.Windows.Forms.TextBox portLicServTxtBox;
        private System.Windows.Forms.TabPage sspInstTab;
        private System.Windows.Forms.Button sspShowInstallLogBtn;
        private System.Windows.Forms.Button sspInstBackBtn;
        private System.Windows.Forms.Label sspActionDoneLbl;
        private System.Windows.Forms.Button sspInstBtn;
        private System.Windows.Forms.ProgressBar sspProgressBar;
        private System.Windows.Forms.TabPage sspVerwaltTab;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label changeActiveSSPVersionLbl;
        private System.Windows.Forms.DataGridView sspVersionVerwaltTable;
        private System.Windows.Forms.DataGridViewTextBoxColumn nxVers;
        private System.Windows.Forms.DataGridViewTextBoxColumn sspVersionRow;
        private System.Windows.Forms.DataGridViewTextBoxColumn sspPathRow;
        private System.Windows.Forms.DataGridViewCheckBoxColumn sspVersionActivated;
        private System.Windows.Forms.Button changeNXOptionsBtn;
        private System.Windows.Forms.Button changeLicServBtn;
        private System.Windows.Forms.Label sspVerwaltLbl;
        private System.Windows.Forms.TabPage instFailedTab;
        private System.Windows.Forms.Label failedCapLbl;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label failedLbl;
        private System.Windows.Forms.TabPage uninstallDoItTab;
        private System.Windows.Forms.Label uninstallActionDoneLbl;
        private System.Windows.Forms.Button uninstallBackBtn;
        private System.Windows.Forms.Label uninstallActionCaptionLbl;
        private System.Windows.Forms.Button uninstallDoItBtn;
        private System.Windows.Forms.ProgressBar uninstallProgressBar;
        private System.Windows.Forms.TabPage uninstallSSPTab;
        private System.Windows.Forms.Button uninstallSSPAbortBtn;
        private System.Windows.Forms.Button uninstallSSPNextBtn;
        private System.Windows.Forms.ComboBox uninstallSSPComboBox;
        private System.Windows.Forms.Label uninstallSSPCaptionLbl;
        private System.Windows.Forms.Label uninstallSSPWelcomeLbl;
        private System.Windows.Forms.TabPage uninstallSSPVersTab;
        private System.Windows.Forms.Label uninstallNXVersLbl;
        private System.Windows.Forms.Label uninstallSSPVersLbl;
        private System.Windows.Forms.Label uninstallSSPVersCaptionLbl;
        private System.Windows.Forms.Button uninstallSSPVersNextBtn;
        private System.Windows.Forms.Button uninstallSSPVersBackBtn;
        private System.Windows.Forms.DataGridView uninstallSSPVersTable;
        private System.Windows.Forms.DataGridViewTextBoxColumn uninstallSSPNXVers;
        private System.Windows.Forms.DataGridViewTextBoxColumn uninstallSSPVers;
        private System.Windows.Forms.DataGridViewTextBoxColumn uninstallSSPPath;
        private System.Windows.Forms.TabPage uninstallSSPDoItTab;
        private System.Windows.Forms.Label uninstallSSPActionDoneLbl;
        private System.Windows.Forms.Button uninstallSSPBackBtn;
        private System.Windows.Forms.Label uninstallSSPActionCaptionLbl;
        private System.Windows.Forms.Button uninstallSSPDoItBtn;
        private System.Windows.Forms.ProgressBar uninstallSSPProgressBar;
        private System.Windows.Forms.TabPage swOrNX;
        private System.Windows.Forms.Label swOrNxTitleLbl;
        private System.Windows.Forms.ListBox swOrNxLBox;
        private System.Windows.Forms.Label swOrNxCaptionLbl;
        private System.Windows.Forms.Button swOrNxNextBtn;
        private System.Windows.Forms.Button swOrNxBackBtn;
        private System.Windows.Forms.TabPage swSSPSWVersionsTab;
        private System.Windows.Forms.Label swSSPSWVersionsCapLbl;
        private System.Windows.Forms.ComboBox swVersionsComboBox;
        private System.Windows.Forms.Label swVersionLbl;
        private System.Windows.Forms.Button swSSPSWVersionsBackBtn;
        private System.Windows.Forms.Button swSSPSWVersionsNextBtn;
        private System.Windows.Forms.TabPage swSSPVers;
        private System.Windows.Forms.Label swSWVersLbl;
        private System.Windows.Forms.Label swSSPVersLbl;
        private System.Windows.Forms.Label swSSPVersCapLbl;
        private System.Windows.Forms.Button swSSPVersNextBtn;
        private System.Windows.Forms.Button swSSPVersBackBtn;
        private System.Windows.Forms.RadioButton swNeuInstRadioBtn;
        private System.Windows.Forms.RadioButton swUpdateInstRadioBtn;
        /// <summary>
        /// Column 0 holds the version. Its button column opens the SOLIDWORKS changelog of the
        /// row's version through swSSPVersionTable_CellContentClick.
        /// </summary>
        private System.Windows.Forms.DataGridView swSSPVersionTable;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewButtonColumn changelogBtnColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.TabPage downloadSWSSPVersionTab;
        internal System.Windows.Forms.Button swSSPPackZIPFileBtn;
        internal System.Windows.Forms.Label downloadSWSSPProgressLbl;
        internal System.Windows.Forms.Button downloadSWSSPCancelBtn;
        internal System.Windows.Forms.Label downloadSWSSPActionDoneLbl;
        internal System.Windows.Forms.Button downloadSWSSPStartBtn;
        internal System.Windows.Forms.ProgressBar downloadSWSSPProgressBar;
        private System.Windows.Forms.TabPage swSSPChangePathTab;
        private System.Windows.Forms.SplitContainer swSSPManProfilePathSplitContainer;
        private System.Windows.Forms.Button swSSPManProfilePathExpandBtn;
        private System.Windows.Forms.Label swSSPChoosePathLbl;
        /// <summary>
        /// Its TextChanged event runs ShowPathValidity, which turns the box light coral while the
        /// path is invalid.
        /// </summary>
        private System.Windows.Forms.TextBox swSSPChoosePathTxtBox;
        private System.Windows.Forms.Button swSSPChangePathBtn;
        private System.Windows.Forms.Label swSSPManProfilePathCaptionLbl;
        private System.Windows.Forms.TextBox swSSPManProfilePathTxtBox;
        private System.Windows.Forms.Button swSSPManProfilePathBtn;
        /// <summary>
        /// Enabled only while swSSPChoosePathTxtBox holds a valid path.
        /// </summary>
        private System.Windows.Forms.Button swSSPChoosePathNextBtn;
        private System.Windows.Forms.Button swSSPChoosePathBackBtn;
        private System.Windows.Forms.TabPage swSSPLicServerTab;
        private System.Windows.Forms.Button swLicServConnTestBtn;
        private System.Windows.Forms.Label swLicServConnLbl;
        private System.Windows.Forms.Button swLicServConnBackBtn;
        private System.Windows.Forms.Button swLicServConnNextBtn;
        private System.Windows.Forms.Label swPortLbl;
        private System.Windows.Forms.Label swSrvLbl;
        private System.Windows.Forms.ComboBox swNetPCComboBox;
        private System.Windows.Forms.TextBox swPortLicServTxtBox;
        private System.Windows.Forms.TabPage swSSPInstTab;
        private System.Windows.Forms.Button swSSPShowInstallLogBtn;
        private System.Windows.Forms.Button swSSPInstBackBtn;
        private System.Windows.Forms.Label swSSPActionDoneLbl;
        private System.Windows.Forms.Button swSSPInstBtn;
        private System.Windows.Forms.ProgressBar swSSPProgressBar;
        private System.Windows.Forms.TabPage uninstallSWSSPTab;
        private System.Windows.Forms.Button uninstallSWSSPAbortBtn;
        private System.Windows.Forms.Button uninstallSWSSPNextBtn;
        private System.Windows.Forms.ComboBox uninstallSWSSPComboBox;
        private System.Windows.Forms.Label uninstallSWSSPCaptionLbl;
        private System.Windows.Forms.Label uninstallSWSSPWelcomeLbl;
        private System.Windows.Forms.TabPage uninstallSWSSPVersTab;
        private System.Windows.Forms.Label uninstallSWSSPVersLbl;
        /// <summary>
        /// Shows "SOLIDWORKS: {release}" when the uninstall version page is entered with a release
        /// chosen.
        /// </summary>
        private System.Windows.Forms.Label uninstallSWVersionLbl;
        private System.Windows.Forms.Label uninstallSWSSPVersCaptionLbl;
        private System.Windows.Forms.Button uninstallSWSSPVersNextBtn;
        private System.Windows.Forms.Button uninstallSWSSPVersBackBtn;
        private System.Windows.Forms.DataGridView uninstallSWSSPVersTable;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private System.Windows.Forms.TabPage uninstallSWSSPDoItTab;
        private System.Windows.Forms.Label uninstallSWSSPActionDoneLbl;
        private System.Windows.Forms.Button uninstallSWSSPBackBtn;
        private System.Windows.Forms.Label uninstallSWSSPActionCaptionLbl;
        private System.Windows.Forms.Button uninstallSWSSPDoItBtn;
        private System.Windows.Forms.ProgressBar uninstallSWSSPProgressBar;
        private System.Windows.Forms.TabPage swSSPVerwaltTab;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label changeActiveSWSSPVersionLbl;
        /// <summary>
        /// Rebuilt on every entry to the management page. Cells 0 to 3 hold the release, the
        /// version, the install path without a trailing backslash, and "true" or "false" for the
        /// active flag.
        /// </summary>
        private System.Windows.Forms.DataGridView swSSPVersionVerwaltTable;
        private System.Windows.Forms.DataGridViewTextBoxColumn swVersionColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private System.Windows.Forms.Button changeSWSSPLicServBtn;
        private System.Windows.Forms.Label swSSPVerwaltLbl;
        private System.Windows.Forms.TabPage swSSPRentLicense;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn swRentLicDescColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn swRentExpireColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn swRentCountColumn;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.TabPage swAluFrameVers;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label swAluFrameVersCapLbl;
        private System.Windows.Forms.Button swAluFrameVersNextBtn;
        private System.Windows.Forms.Button swAluFrameVersBackBtn;
        private System.Windows.Forms.RadioButton swAluFrameNeuInstRadioBtn;
        private System.Windows.Forms.RadioButton swAluFrameUpdateInstRadioBtn;
        private System.Windows.Forms.DataGridView swAluFrameVersionTable;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        /// <summary>
        /// Opened with a right click on a reuse row that has a path. listBoxContextMenu_Opening
        /// cancels it for rows without one.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip listBoxContextMenu;
        private System.Windows.Forms.ToolStripMenuItem pfadInZwischenablageKopierenToolStripMenuItem;
        /// <summary>
        /// Opens Explorer at the selected reuse row's file or folder.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem ordnerOeffnenToolStripMenuItem;
        /// <summary>
        /// Clears the active version of every release listed in the management grid.
        /// </summary>
        private System.Windows.Forms.Button deactivateAllVersionsBtn;

        #endregion

        #region state

        /// <summary>
        /// False when the update servers cannot be reached or a management/uninstall mode was started;
        /// all online work (updaters, downloaders) is skipped then.
        /// </summary>
        public static bool ValidInternetConnection { get; set; } = true;

        /// <summary>
        /// Set to the Name of the selected tab when the management page is entered.
        /// </summary>
        string prevTab = "";
        /// <summary>
        /// Built in code rather than by the designer, so the constructor subscribes its KeyUp event
        /// by hand.
        /// </summary>
        GListBox progListBoxImg = new GListBox();
        GListBox swOrNXListBox = new GListBox();
        internal bool directClose;
        List<string> availableSSPVersions = new List<string>();
        List<string> onlineAvailableSSPVersions = new List<string>();
        List<string> installedSSPVersions = new List<string>();
        List<string> availableSWSSPVersions = new List<string>();
        List<string> installedSWSSPVersions = new List<string>();
        List<string> availableSWDstvVersions = new List<string>();
        List<string> installedSWDstvVersions = new List<string>();
        List<string> installedNXVersions = new List<string>();
        /// <summary>
        /// Filled in the constructor from LangStuff.ReadLangTxt.
        /// </summary>
        List<string> langlist;
        string sspDefaultPath = "";
        string swSSPDefaultPath = "";
        ToolTip reuseToolTip = new ToolTip();
        ToolTip infoBtnToolTip = new ToolTip();
        bool sspLicServInstallNextClicked;
        Point teamCenterOptionsExpandBtnLoc;
        Point swSSPManProfilePathExpandBtnLoc;
        Point sspCustomProfilePathExpandBtnLoc;
        /// <summary>
        /// Empty when the program starts without arguments. Only the first argument is kept.
        /// </summary>
        string cmdLineArg;
        bool caseUninstall;
        bool caseSSPUninstall;
        bool caseSWSSPUninstall;
        string activatedSSPVersion = "";
        bool abortCancel;
        bool envOptionsChanged;
        bool SWXVersLblWasVisible;
        bool SWSSPVersLblWasVisible;
        bool SSPVersLblWasVisible;
        bool NXVersLblWasVisible;
        string tempSWPortLicServTxtBoxText = "";
        string tempPortLicServTxtBoxText = "";
        int saveTabAbortIndex;
        bool closeFromSSPVerwalt;
        bool closeFromLCVerwalt;
        string abortMsgTitle = "";
        string abortMsg = "";
        WebBrowser wb;

        #endregion

        /// <summary>
        /// Creates the wizard for the one command line switch it is started with (or none).
        /// </summary>
        public VeltaRioFrm(string[] args)
        {
            // sets the log and the libs\ assembly lookup before anything reads the language file
            new VeltaRio();
            // the switch without its leading '/': Load compares "/" + switch with the switch names of the vars table
            cmdLineArg = args != null && args.Length > 0 ? args[0].TrimStart('/') : "";
            // Read after the VeltaRio setup above, which the existing comment notes must come
            // before the language file is read.
            langlist = LangStuff.ReadLangTxt();
            // Builds the designer controls. Handlers below that touch controls depend on this
            // having run.
            InitializeComponent();
            // progListBoxImg is created in a field initializer, so its KeyUp event has to be
            // subscribed here by hand.
            progListBoxImg.KeyUp += ProgListBoxImg_KeyUp;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components stays null when the designer added no components, so the check avoids a
            // null dereference.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows the reuse library paths of the NX installation with their write permission image.
        /// </summary>
        private void InitializeReuseListBox()
        {
            // OwnerDrawFixed leaves the painting of every row to ReusePathLstBox_DrawItem.
            reusePathLstBox.DrawMode = DrawMode.OwnerDrawFixed;
            // 50 pixels fit the 40-pixel image and the two text lines drawn at offsets 2 and 20.
            reusePathLstBox.ItemHeight = 50;
            reusePathLstBox.DrawItem += ReusePathLstBox_DrawItem;
            reusePathLstBox.MouseDown += ReusePathLstBox_MouseDown;
        }

        private void ReusePathLstBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The background is drawn first, even for an invalid index, so the selection colour is
            // always painted.
            e.DrawBackground();
            // Index is -1 when an empty list is painted. The upper bound guards against an index
            // that no longer exists after the items changed.
            if (e.Index < 0 || e.Index >= reusePathLstBox.Items.Count) return;
            // Every item must be a GListBoxItem, as AddReuseItem adds them; any other type would
            // make this cast throw.
            var item = (GListBoxItem)reusePathLstBox.Items[e.Index];
            // An image index outside the list draws no image, but the text is still drawn. For
            // example, index 4 needs at least five images.
            if (item.ImageIndex >= 0 && item.ImageIndex < legendeImageList.Images.Count)
                legendeImageList.Draw(e.Graphics, e.Bounds.Left, e.Bounds.Top, 40, 40, item.ImageIndex);
            using (var brush = new SolidBrush(e.ForeColor))
            {
                // The name goes at 45 pixels, to the right of the 40-pixel image, and the path
                // goes 18 pixels lower on a second line.
                e.Graphics.DrawString(item.Text, e.Font, brush, e.Bounds.Left + 45, e.Bounds.Top + 2);
                e.Graphics.DrawString(item.Line2, e.Font, brush, e.Bounds.Left + 45, e.Bounds.Top + 20);
            }
        }

        private void ReusePathLstBox_MouseDown(object sender, MouseEventArgs e)
        {
            // The row is selected on any mouse button, so the context menu and the open-folder
            // handler act on the clicked row. A click outside the rows gives -1 and clears the
            // selection.
            reusePathLstBox.SelectedIndex = reusePathLstBox.IndexFromPoint(e.Location);
            // The menu opens only for a right click on a row.
            if (e.Button == MouseButtons.Right && reusePathLstBox.SelectedIndex > -1)
                listBoxContextMenu.Show(reusePathLstBox, e.Location);
        }

        /// <summary>
        /// Fills the reuse page: site and group reuse library files with their write permission
        /// (image indexes of legendeImageList: 0 not writable, 1 writable, 2 not found, 4 default in use).
        /// </summary>
        private void FillReusePathListBox()
        {
            // Cleared first, so a refresh does not add duplicate rows.
            reusePathLstBox.Items.Clear();
            // The rows always come in this order: Reuse Site, then Reuse Group.
            AddReuseItem("Reuse Site", NXReuse.GetReuseSiteDirPath(true));
            AddReuseItem("Reuse Group", NXReuse.GetReuseGroupDirPath(true));
            // The writable-library choice is rebuilt together with the list, so both show the same
            // state.
            FillWritableReuseComboBox();
        }

        private void AddReuseItem(string name, string path)
        {
            int image;
            // A missing path gets image 2. A path equal to NXReuse.PathToReuseLibFile gets image
            // 4, before any permission check. Otherwise image 1 is used only when
            // CheckWritePermReuse returns 1, and every other result gives 0.
            if (string.IsNullOrEmpty(path)) image = 2;
            else if (path.Equals(NXReuse.PathToReuseLibFile)) image = 4;
            else image = CheckFilePermissions.CheckWritePermReuse(path) == 1 ? 1 : 0;
            // A null path is stored as "", so Line2 is never null. The context menu is then
            // cancelled for that row.
            reusePathLstBox.Items.Add(new GListBoxItem(name, path ?? "", image, "", ""));
        }

        #region designer-wired handlers

        private void writableReuseLibComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            // entries read "name | 'path'" (FillWritableReuseComboBox)
            string item = writableReuseLibComboBox.SelectedItem?.ToString();
            // Nothing is selected, or the entry is empty: the library path stays unchanged.
            if (string.IsNullOrEmpty(item)) return;
            // Entries without the " | '" separator are ignored.
            int start = item.IndexOf(" | '", StringComparison.Ordinal);
            if (start < 0) return;
            // " | '" is four characters long, so start + 4 is the first character of the path, and
            // TrimEnd removes the closing quote. For example, "Site | 'C:\lib.xml'" gives
            // "C:\lib.xml".
            NXReuse.PathToReuseLibFile = item.Substring(start + 4).TrimEnd('\'');
        }

        private void uninstallSWSSPVersTab_Enter(object sender, EventArgs e)
        {
            // -1 means no release was chosen. The label then keeps its previous text and
            // visibility.
            if (SWX.SWVersionToInstallFor != -1)
            {
                uninstallSWVersionLbl.Text = "SOLIDWORKS: " + SWX.SWVersionToInstallFor;
                uninstallSWVersionLbl.Show();
            }
        }

        private void uninstallSWSSPAbortBtn_Click(object sender, EventArgs e)
        {
            // Runs the same abort flow as the main abort button.
            AbortBtn_Click(sender, e);
        }

        /// <summary>
        /// The button column (index 1) shows the changelog of the row's version (the NX table's too).
        /// </summary>
        private void swSSPVersionTable_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            var senderGrid = (DataGridView)sender;
            // Clicks on the header row (index -1) and on non-button columns are ignored.
            if (e.RowIndex < 0 || !(senderGrid.Columns[e.ColumnIndex] is DataGridViewButtonColumn)) return;
            // Column 0 holds the version. An empty cell passes null on to the changelog lookup.
            string version = senderGrid[0, e.RowIndex].Value?.ToString();
            try
            {
                string text = "";
                // The grid that raised the event decides between the NX changelog and the
                // SOLIDWORKS changelog.
                foreach (ChangelogTuple entry in senderGrid == sspVersionTable ? NXUpdater.GetChangelogForVersion(version) : SWUpdater.GetChangelogForVersion(version))
                {
                    // Each entry adds its version, its German text when the language is "de" or
                    // its English text otherwise, and a blank line.
                    text += entry.Version + Environment.NewLine + (LangStuff.Language == "de" ? entry.TextDE : entry.TextEN) + Environment.NewLine + Environment.NewLine;
                }
                // The box is shown even when no entries were found, with an empty text.
                MessageBox.Show(text, "Changelog " + version, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // Lookup failures are only logged, and no box is shown.
                Log.SWError(ex);
            }
        }

        /// <summary>
        /// Both path pages share ShowPathValidity, so they behave the same.
        /// </summary>
        private void swSSPChoosePathTxtBox_TextChanged(object sender, EventArgs e) =>
            ShowPathValidity(swSSPChoosePathTxtBox, swSSPChoosePathNextBtn);

        private void sspChoosePathTxtBox_TextChanged(object sender, EventArgs e) =>
            ShowPathValidity(sspChoosePathTxtBox, sspChoosePathNextBtn);

        /// <summary>As ChoosePathTxtBox_TextChanged: Next only for a valid path, a red box otherwise.</summary>
        private static void ShowPathValidity(TextBox pathBox, Button nextBtn)
        {
            // The result drives both the Next button and the box colour, so the user cannot leave
            // the page with an invalid path.
            bool valid = CheckIfPathIsValid(pathBox.Text);
            nextBtn.Enabled = valid;
            pathBox.BackColor = valid ? Color.White : Color.LightCoral;
        }

        private void nxReuseTabNextBtn_Click(object sender, EventArgs e)
        {
            // The reuse page sits between the config-file page and the install-choice page.
            installTabCtrl.SelectedTab = nxInstChoiceTab;
        }

        private void nxReuseTabBackBtn_Click(object sender, EventArgs e)
        {
            installTabCtrl.SelectedTab = nxConfigFileTab;
        }

        /// <summary>
        /// Lists every installed SSP for SOLIDWORKS version per SOLIDWORKS release, the active one checked.
        /// </summary>
        private void SWSSPVerwaltTab_Enter(object sender, EventArgs e)
        {
            // The title is hidden while this page is shown.
            titleLbl.Hide();
            // Records the Name of the currently selected tab.
            prevTab = installTabCtrl.SelectedTab.Name;
            // The grid is rebuilt on every entry, so it reflects installs and deletions made since
            // the last visit.
            swSSPVersionVerwaltTable.Rows.Clear();
            // A null release list is treated as empty, which leaves the grid empty.
            foreach (int swVersion in (SWX.InstalledSWVersions ?? new List<Tuple<int, string>>()).Select(x => x.Item1))
            {
                // The active folder is read once per release and compared with each version's
                // folder below.
                string active = SWXRegistry.GetActiveVersionPath(swVersion);
                // DstvMode decides whether DStV or SSP versions, and their install paths, are
                // listed.
                foreach (string version in Dstv.DstvMode ? Dstv.GetInstalledVersions(swVersion) : SWX.GetInstalledVersions(swVersion, false))
                {
                    // The trailing backslash is removed so the path can equal the activePath that
                    // ActivateSWSSPVersionRow writes from this same column. The comparison is
                    // case-sensitive, so "C:\SSP\3.2\" matches a stored "C:\SSP\3.2" but
                    // "c:\ssp\3.2" does not.
                    string path = (Dstv.DstvMode ? Dstv.GetInstallPathForVersion(swVersion, version) : SWX.GetInstallPathForVersion(swVersion, version)).TrimEnd('\\');
                    // The active flag is stored as the string "true" or "false".
                    swSSPVersionVerwaltTable.Rows.Add(swVersion.ToString(CultureInfo.InvariantCulture), version, path,
                        path.Equals(active) ? "true" : "false");
                }
            }
        }

        private void SWSSPVersionVerwaltTable_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double click on any cell activates the selected row.
            ActivateSWSSPVersionRow((DataGridView)sender);
        }

        private void SWSSPVersionVerwaltTable_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only clicks in column 3, the active check box, activate the row. The column is taken
            // from CurrentCell.
            if (((DataGridView)sender).CurrentCell.ColumnIndex == 3)
                ActivateSWSSPVersionRow((DataGridView)sender);
        }

        /// <summary>
        /// Makes the selected row the active version of its SOLIDWORKS release (one per release).
        /// Nothing changes while SOLIDWORKS runs.
        /// </summary>
        private void ActivateSWSSPVersionRow(DataGridView senderGrid)
        {
            try
            {
                // Nothing changes while SOLIDWORKS is running. Message texts 70 and 76 are shown
                // instead.
                if (SWX.SWProcessRunning())
                {
                    MessageBox.Show(LangStuff.GetText(70), LangStuff.GetText(76), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // A selected row is required. Without one, indexing SelectedRows throws and the
                // catch logs it.
                DataGridViewRow selectedRow = senderGrid.SelectedRows[0];
                string swVersion = selectedRow.Cells[0].Value.ToString();
                // Every row of the same release is unchecked first, so each release keeps at most
                // one active version. For example, selecting 3.2 under release 2021 unchecks 3.1
                // under 2021 but leaves the rows of 2022 alone.
                foreach (DataGridViewRow row in senderGrid.Rows)
                {
                    if (row.Cells[0].Value.ToString().Equals(swVersion))
                        row.Cells[3].Value = "false";
                }
                selectedRow.Cells[3].Value = "true";
                // The release text from column 0 is parsed with the invariant culture, and the
                // row's path from column 2 becomes that release's activePath.
                SWXRegistry.SetActiveVersionPath(int.Parse(swVersion, CultureInfo.InvariantCulture), selectedRow.Cells[2].Value.ToString());
            }
            catch (Exception ex)
            {
                // Parse and registry errors are only logged.
                Log.SWError(ex);
            }
        }

        private void deactivateAllVersionsBtn_Click(object sender, EventArgs e)
        {
            // The same guard as for activating: nothing changes while SOLIDWORKS runs.
            if (SWX.SWProcessRunning())
            {
                MessageBox.Show(LangStuff.GetText(70), LangStuff.GetText(76), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Every row is unchecked and its release's activePath is set to "". A release with
            // several rows is cleared once per row, and writing "" again each time has the same
            // outcome.
            foreach (DataGridViewRow row in swSSPVersionVerwaltTable.Rows)
            {
                row.Cells[3].Value = "false";
                SWXRegistry.SetActiveVersionPath(int.Parse(row.Cells[0].Value.ToString(), CultureInfo.InvariantCulture), "");
            }
        }

        /// <summary>
        /// Opens the folder of the reuse path the context menu was opened on.
        /// </summary>
        private void ordnerOeffnenToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            // Without a selected row there is nothing to open.
            if (reusePathLstBox.SelectedIndex < 0) return;
            var item = (GListBoxItem)reusePathLstBox.Items[reusePathLstBox.SelectedIndex];
            // GetFullPath turns a relative Line2 into an absolute path against the current
            // directory.
            string path = Path.GetFullPath(item.Line2);
            // An existing file opens its folder in Explorer with the file selected. Anything else
            // opens the parent folder, which for a folder path is the folder above it.
            if (File.Exists(path))
                System.Diagnostics.Process.Start("explorer.exe", $"/select,\"{path}\"");
            else
                System.Diagnostics.Process.Start("explorer.exe", $"{Path.GetDirectoryName(path)}");
        }

        /// <summary>
        /// Cancelling here keeps the menu closed, so its items never act on a row without a path.
        /// </summary>
        private void listBoxContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // no row under the mouse or a row without a path: no menu
            if (reusePathLstBox.SelectedIndex < 0 || string.IsNullOrEmpty(((GListBoxItem)reusePathLstBox.Items[reusePathLstBox.SelectedIndex]).Line2))
                e.Cancel = true;
        }

        #endregion
    }
}
