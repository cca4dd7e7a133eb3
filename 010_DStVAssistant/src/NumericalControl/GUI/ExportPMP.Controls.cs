/*
 * Declares the export page's modes, its control ids and fields, and the input it exports. ItemId
 * is the single source of the numeric ids, and the private constants are casts of its members.
 * There are 22 ids and 22 control fields, one field for each ItemId member. Callers set PMPMode
 * together with either NcBeams or AnalyzedAssembly.
 */
using System.Collections.Generic;
using DStVAssistant.NumericalControl.Preparation;
using Zenledex.Core.PmpClasses;
using Zenledex.Core.Wrapper;
using Zenledex.NumericalControl.DSTV.BeamHandling;

namespace DStVAssistant.NumericalControl.GUI
{
    public partial class ExportPMP
    {
        /// <summary>
        /// What the page exports: the beams passed in (with or without costing), or the analysed active assembly.
        /// </summary>
        public enum ExportPMPMode
        {
            /// <summary>
            /// Default numbering makes Export 0 and ExportWithCost 1. The aliases below share these
            /// values, so BeamWiseExport equals Export, and one switch cannot list both as cases.
            /// </summary>
            Export,
            ExportWithCost,
            /// <summary>
            /// QuickExport is 2 and has no alias.
            /// </summary>
            QuickExport,
            /// <summary>The beams passed in, without costing (ShowPMP).</summary>
            BeamWiseExport = Export,
            /// <summary>The beams passed in, with costing (ShowPMP).</summary>
            PlacementAnalysis = ExportWithCost
        }

        /// <summary>
        /// Each member's value is its control id, counting up by one from 1, so ExportPath is 21
        /// and Browse is 22. Inserting a member shifts every id after it.
        /// </summary>
        public enum ItemId
        {
            CategorySelectionGroup = 1,
            SelectionInformationGroup,
            SettingsGroup,
            ExportGroup,
            AllaRelCheckBox,
            UserInformationCheckBox,
            IdentifiedBodiesCheckBox,
            SelectionInformationTextBox,
            OrderNumberLabel,
            OrderNumberTextBox,
            FileExtensionLabel,
            FileExtensionComboBox,
            ExportBlocksLabel,
            ExportBoreHolesCheckBox,
            ExportSignaturesCheckBox,
            ExportOuterContoursCheckBox,
            ExportInnerContoursCheckBox,
            ExportPulverCheckBox,
            ExportMarkingsCheckBox,
            ExportCutsCheckBox,
            ExportPath,
            Browse
        }

        /// <summary>
        /// Being casts of ItemId, these constants follow any renumbering of the enum and always
        /// equal its values.
        /// </summary>
        private const int CategorySelectionGroupID = (int)ItemId.CategorySelectionGroup;
        private const int SelectionInformationGroupID = (int)ItemId.SelectionInformationGroup;
        private const int SettingsGroupID = (int)ItemId.SettingsGroup;
        private const int ExportGroupID = (int)ItemId.ExportGroup;
        private const int AllaRelCheckBoxID = (int)ItemId.AllaRelCheckBox;
        private const int UserInformationCheckBoxID = (int)ItemId.UserInformationCheckBox;
        private const int IdentifiedBodiesCheckBoxID = (int)ItemId.IdentifiedBodiesCheckBox;
        private const int SelectionInformationTextBoxID = (int)ItemId.SelectionInformationTextBox;
        private const int OrderNumberLabelID = (int)ItemId.OrderNumberLabel;
        private const int OrderNumberTextBoxID = (int)ItemId.OrderNumberTextBox;
        private const int FileExtensionLabelID = (int)ItemId.FileExtensionLabel;
        private const int FileExtensionComboBoxID = (int)ItemId.FileExtensionComboBox;
        private const int ExportBlocksLabelID = (int)ItemId.ExportBlocksLabel;
        private const int ExportBoreHolesCheckBoxID = (int)ItemId.ExportBoreHolesCheckBox;
        private const int ExportSignaturesCheckBoxID = (int)ItemId.ExportSignaturesCheckBox;
        private const int ExportOuterContoursCheckBoxID = (int)ItemId.ExportOuterContoursCheckBox;
        private const int ExportInnerContoursCheckBoxID = (int)ItemId.ExportInnerContoursCheckBox;
        private const int ExportPulverCheckBoxID = (int)ItemId.ExportPulverCheckBox;
        private const int ExportMarkingsCheckBoxID = (int)ItemId.ExportMarkingsCheckBox;
        private const int ExportCutsCheckBoxID = (int)ItemId.ExportCutsCheckBox;
        private const int ExportPathTextBoxID = (int)ItemId.ExportPath;
        private const int ExportPathBrowseButtonID = (int)ItemId.Browse;

        private readonly Group categorySelectionGroup;
        private readonly Group selectionInformationGroup;
        private readonly Group settingsGroup;
        private readonly Group exportGroup;
        private readonly Checkbox allaRelCheckBox;
        private readonly Checkbox userInformationCheckBox;
        private readonly Checkbox identifiedCheckBox;
        private readonly TextBox selectionInformationTextBox;
        private readonly Label orderNumberLabel;
        private readonly TextBox orderNumberTextBox;
        private readonly Label fileExtensionLabel;
        private readonly Combobox fileExtensionComboBox;
        private readonly Label exportBlocksLabel;
        private readonly Checkbox exportBoreHolesCheckBox;
        private readonly Checkbox exportSignaturesCheckBox;
        private readonly Checkbox exportOuterContoursCheckBox;
        private readonly Checkbox exportInnerContoursCheckBox;
        private readonly Checkbox exportPulverCheckBox;
        private readonly Checkbox exportMarkingsCheckBox;
        private readonly Checkbox exportCutsCheckBox;
        private readonly TextBox exportPathTextBox;
        private readonly Button exportPathBrowseButton;

        /// <summary>
        /// The aliases share values, so after PlacementAnalysis is set this reads back equal to
        /// ExportWithCost, and ToString may give either name.
        /// </summary>
        public ExportPMPMode PMPMode { get; set; }

        /// <summary>
        /// The beams passed to ShowPMP; null in quick export.
        /// </summary>
        public List<(Component, INcBeam)> NcBeams { get; set; }

        /// <summary>
        /// The active assembly analysed for quick export; null otherwise.
        /// </summary>
        public AnalyzedEntities AnalyzedAssembly { get; set; }
    }
}
