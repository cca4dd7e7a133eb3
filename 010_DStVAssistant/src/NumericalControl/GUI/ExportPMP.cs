/*
 * Builds a property manager page for NC-File export and exposes its controls as typed settings.
 * The page has four groups: category selection, selection information, settings and export path.
 * The properties read and write the controls directly, so the page keeps no separate copy of the
 * settings, and GetBlockExportSettings gathers the block checkboxes into one map. ShowPMP and
 * ShowInQuickExportmode pick a PMPMode and the visible groups. ShowPMP stores an explicit beam
 * list, while ShowInQuickExportmode analyzes the active assembly; both then show the page only if
 * no command is running and a document is active.
 */
using DStVAssistant.AddinClasses;
using DStVAssistant.NumericalControl.GUI;
using DStVAssistant.NumericalControl.GUI.Resources;
using DStVAssistant.NumericalControl.Preparation;
using DStVAssistant.Settings;
using Zenledex.Core;
using Zenledex.Core.PmpClasses;
using Zenledex.Core.Wrapper;
using Zenledex.NumericalControl.DSTV;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using Zenledex.NumericalControl.DSTV.Document;
using SolidWorks.Interop.swconst;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using static Zenledex.Core.Solidworks;

namespace DStVAssistant.NumericalControl.GUI
{
    public partial class ExportPMP : PmpBase
    {
        /// <summary>
        /// Information Wheter or not the user wants  Profiles to be exported
        /// </summary>
        public bool ExportAllaRelProfiles
        {
            // Reads and writes the checkbox itself, so the value always matches what the page
            // currently shows.
            get => allaRelCheckBox.Checked;
            set => allaRelCheckBox.Checked = value;
        }
        /// <summary>
        /// Information Wheter or not the user wants explicit beam information to be exported
        /// </summary>
        public bool ExportUserDefinedProfiles
        {
            get => userInformationCheckBox.Checked;
            set => userInformationCheckBox.Checked = value;
        }
        /// <summary>
        /// This checkbox sits in the category group, which only ShowInQuickExportmode makes
        /// visible; in ShowPMP modes it keeps its value but is hidden.
        /// </summary>
        public bool ExportIdentifiedProfiles
        {
            get => identifiedCheckBox.Checked;
            set => identifiedCheckBox.Checked = value;
        }

        /// <summary>
        /// The path to the folder in which the NC-Files should be saved
        /// </summary>
        public string ExportPath
        {
            // The getter returns the textbox text without checking it; only the setter validates.
            get => exportPathTextBox.Text;
            set
            {
                // Directory.Exists returns false for null, empty or missing folders, so those
                // throw before the textbox changes and the box keeps its previous path.
                if(!System.IO.Directory.Exists(value))
                    throw new ArgumentException("Invalid folder path", nameof(value));

                exportPathTextBox.Text = value;
            }
        }

        /// <summary>
        /// The order number to use for the NC-Files
        /// </summary>
        public string OrderNumber
        {
            get => orderNumberTextBox.Text;
            set => orderNumberTextBox.Text = value;
        }

        /// <summary>
        /// The file extension to use for the NC-Files
        /// </summary>
        public NcFileExtension FileExtension
        {
            // The combo index is cast straight to NcFileExtension. Items are added in
            // Enum.GetValues order in the constructor, so reordering or renumbering the enum
            // changes which extension an index maps to.
            get => (NcFileExtension)fileExtensionComboBox.CurrentSelection;
            set => fileExtensionComboBox.CurrentSelection = (int)value;
        }

        //Export settings for the output NC-Files
        public bool ExportBoreBlocks
        {
            get => exportBoreHolesCheckBox.Checked;
            set => exportBoreHolesCheckBox.Checked = value;
        }

        public bool ExportSignatures
        {
            get => exportSignaturesCheckBox.Checked;
            set => exportSignaturesCheckBox.Checked = value;
        }

        public bool ExportOuterContours
        {
            get => exportOuterContoursCheckBox.Checked;
            set => exportOuterContoursCheckBox.Checked = value;
        }

        public bool ExportInnerContours
        {
            get => exportInnerContoursCheckBox.Checked;
            set => exportInnerContoursCheckBox.Checked = value;
        }

        public bool ExportPulver
        {
            get => exportPulverCheckBox.Checked;
            set => exportPulverCheckBox.Checked = value;
        }

        public bool ExportMarkings
        {
            get => exportMarkingsCheckBox.Checked;
            set => exportMarkingsCheckBox.Checked = value;
        }

        public bool ExportCuts
        {
            get => exportCutsCheckBox.Checked;
            set => exportCutsCheckBox.Checked = value;
        }

        /// <summary>
        /// Gets the export settings for each BlockType as a dictionary.
        /// </summary>
        public Dictionary<BlockType, bool> GetBlockExportSettings()
        {
            // A new dictionary is built on each call with one entry per block checkbox, seven in
            // total. It reflects the checkbox states at call time, and changing the returned map
            // does not touch the page.
            return new Dictionary<BlockType, bool>
            {
                { BlockType.BO, ExportBoreBlocks },
                { BlockType.SI, ExportSignatures },
                { BlockType.AK, ExportOuterContours },
                { BlockType.IK, ExportInnerContours },
                { BlockType.PU, ExportPulver},
                { BlockType.MK, ExportMarkings },
                { BlockType.SC, ExportCuts }
            };
        }

        public ExportPMP()
            : base()
        {
            // The page is created before any group is added to it, and the handler receives this
            // instance so it can reach the controls.
            CreatePage(ResExport.exportPMPTitle, new ExportPMPHandler(this), false, true);
            categorySelectionGroup = AddGroup(CategorySelectionGroupID, ResExport.categorySelectionGroup);
            selectionInformationGroup = AddGroup(SelectionInformationGroupID, ResExport.selectionInformationGroup);
            settingsGroup = AddGroup(SettingsGroupID, ResExport.settingsGroup);
            exportGroup = AddGroup(ExportGroupID, ResExport.exportGroup);
            allaRelCheckBox = categorySelectionGroup.AddCheckbox(AllaRelCheckBoxID, ResExport.allaRelCheckBoxCaption, ResExport.allaRelCheckBoxHint);
            userInformationCheckBox = categorySelectionGroup.AddCheckbox(UserInformationCheckBoxID, ResExport.userInformationCheckBoxCaption, ResExport.userInformationCheckBoxHint);
            identifiedCheckBox = categorySelectionGroup.AddCheckbox(IdentifiedBodiesCheckBoxID, ResExport.identifiedCheckBoxCaption, ResExport.identifiedCheckBoxHint);
            // Filled by ShowPMP with one component name per line; the fixed height of 140 leaves
            // room for a longer list.
            selectionInformationTextBox = selectionInformationGroup.AddReadOnlyTextBox(SelectionInformationTextBoxID, "", ResExport.selectionInformationTextBoxHint, Align.LeftEdge, false, true);
            selectionInformationTextBox.Height = 140;
            orderNumberLabel = settingsGroup.AddLabel(OrderNumberLabelID, ResExport.orderNumberLabelCaption);
            orderNumberTextBox = settingsGroup.AddTextbox(OrderNumberTextBoxID, "", ResExport.orderNumberTextBoxHint);
            fileExtensionLabel = settingsGroup.AddLabel(FileExtensionLabelID, ResExport.fileExtensionLabelCaption);
            fileExtensionComboBox = settingsGroup.AddCombobox(FileExtensionComboBoxID, ResExport.fileExtensionComboBoxHint, Align.LeftEdge, false, swPropMgrPageComboBoxStyle_e.swPropMgrPageComboBoxStyle_EditBoxReadOnly);
            exportBlocksLabel = settingsGroup.AddLabel(ExportBlocksLabelID, ResExport.exportBlocksLabelCaption);
            exportBoreHolesCheckBox = settingsGroup.AddCheckbox(ExportBoreHolesCheckBoxID, ResExport.exportBoreBlockCheckBoxCaption, ResExport.exportBoreBlockCheckBoxHint);
            exportSignaturesCheckBox = settingsGroup.AddCheckbox(ExportSignaturesCheckBoxID, ResExport.exportSignatureBlockCheckBoxCaption, ResExport.exportSignatureBlockCheckBoxHint);
            exportOuterContoursCheckBox = settingsGroup.AddCheckbox(ExportOuterContoursCheckBoxID, ResExport.exportOuterContourCheckBoxCaption, ResExport.exportOuterContourCheckBoxHint);
            exportInnerContoursCheckBox = settingsGroup.AddCheckbox(ExportInnerContoursCheckBoxID, ResExport.exportInnerContourCheckBoxCaption, ResExport.exportInnerContourCheckBoxHint);
            exportPulverCheckBox = settingsGroup.AddCheckbox(ExportPulverCheckBoxID, ResExport.exportPulverCheckBoxCaption, ResExport.exportPulverCheckBoxHint);
            exportMarkingsCheckBox = settingsGroup.AddCheckbox(ExportMarkingsCheckBoxID, ResExport.exportMarkingCheckBoxCaption, ResExport.exportMarkingCheckBoxHint);
            exportCutsCheckBox = settingsGroup.AddCheckbox(ExportCutsCheckBoxID, ResExport.exportCutsCheckBoxCaption, ResExport.exportCutsCheckBoxHint);

            // One display string per enum value, produced by ToExtension; selecting index 0 makes
            // the first enum value the default.
            fileExtensionComboBox.AddItems(Enum.GetValues(typeof(NcFileExtension)).Cast<NcFileExtension>().Select(extension => extension.ToExtension()));
            fileExtensionComboBox.CurrentSelection = 0;

            // Every block type is exported by default until the user clears its checkbox.
            exportBoreHolesCheckBox.Checked = true;
            exportSignaturesCheckBox.Checked = true;
            exportOuterContoursCheckBox.Checked = true;
            exportInnerContoursCheckBox.Checked = true;
            exportPulverCheckBox.Checked = true;
            exportMarkingsCheckBox.Checked = true;
            exportCutsCheckBox.Checked = true;

            // The initial path comes from PathSettings and is written to the control directly, so
            // the existence check in the ExportPath setter is not applied to it.
            exportPathTextBox = exportGroup.AddReadOnlyTextBox(ExportPathTextBoxID, PathSettings.Instance.NCFolderPath, ResExport.exportPathTextBoxHint, Align.LeftEdge, false, false);
            exportPathBrowseButton = exportGroup.AddButton(ExportPathBrowseButtonID, ResExport.exportPathBrowseButtonCaption, ResExport.exportPathBrowseButtonHint);
        }

        public void ShowPMP(List<(Component, INcBeam)> ncBeams, bool analyzeCost = false)
        {
            // analyzeCost chooses PlacementAnalysis, otherwise BeamWiseExport. The category group
            // is hidden because the beams are given by the caller.
            PMPMode = analyzeCost ? ExportPMPMode.PlacementAnalysis : ExportPMPMode.BeamWiseExport;
            categorySelectionGroup.Visible = false;
            selectionInformationGroup.Visible = true;
            settingsGroup.Visible = true;
            exportGroup.Visible = true;
            // The beam list is stored and AnalyzedAssembly is cleared; ShowInQuickExportmode does
            // the reverse, so each mode leaves one of the two set and the other null.
            this.NcBeams = ncBeams;
            AnalyzedAssembly = null;
            var textBuilder = new StringBuilder();
            // Names are sorted by ShortName and the INcBeam part is ignored here. For example,
            // components named "B2" and "A1" produce "A1" then "B2" on separate lines; duplicate
            // names appear once per pair.
            foreach(var (component, _) in ncBeams.OrderBy(pair => pair.Item1.ShortName))
                textBuilder.AppendLine(component.ShortName);

            selectionInformationTextBox.Text = textBuilder.ToString();
            // The page is shown only when the third item of the running-command tuple is false and
            // a document is active; otherwise the mode, groups and text are still updated but
            // nothing is displayed.
            if(!Solidworks.GetRunningCommandInfo().Item3 && ActiveDoc != null)
                PMPList.TryShowPMP(this);
        }

        /// <summary>
        /// Will show the PMP in quick export mode, with no settings-changing fields enabled
        /// </summary>
        public void ShowInQuickExportmode()
        {
            // Quick export shows the category checkboxes and hides the selection list, since no
            // explicit beams are passed.
            PMPMode = ExportPMPMode.QuickExport;
            categorySelectionGroup.Visible = true;
            selectionInformationGroup.Visible = false;
            settingsGroup.Visible = true;
            exportGroup.Visible = true;
            this.NcBeams = null;
            // The assembly is analyzed before the show check, so this analysis runs even when the
            // page ends up not being displayed.
            AnalyzedAssembly = AnalyzedEntities.AnalyzeAssemblies(false, 2, ActiveAssembly);
            if(!Solidworks.GetRunningCommandInfo().Item3 && ActiveDoc != null)
                PMPList.TryShowPMP(this);
        }

        internal void ShowPathTooltip(string title, string message)
        {
            // Lets other code attach a tooltip to the path box, for example to explain a path
            // problem next to the field.
            exportPathTextBox.ShowTooltip(title, message);
        }
    }
}
