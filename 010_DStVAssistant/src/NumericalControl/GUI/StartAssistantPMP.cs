/*
 * Builds the property page where the user picks what to analyse: the whole active assembly,
 * selected assembly components or selected solid bodies, plus a resolution and a part-level flag.
 * The constructor creates three groups for mode options, the selection box and the settings. It
 * hands a new StartAssistantPMPHandler to the page, and the handler later reads Mode, Resolution
 * and PartLevel back. ModeChange clears the selection and shows, enables and filters the selection
 * box to fit the checked option. It runs at construction, on every Show after the mode is reset,
 * and from the handler when an option is checked.
 */
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.CompatibilityLayer.Geometry;
using Zenledex.Core.PmpClasses;
using Zenledex.Core.Wrapper;
using Zenledex.NumericalControl;
using Zenledex.NumericalControl.DSTV;
using DStVAssistant.AddinClasses;
using DStVAssistant.NumericalControl.GUI.Resources;
using DStVAssistant.NumericalControl.GUI.Report;
using DStVAssistant.NumericalControl.Preparation;
using DStVAssistant.ProfileDatabase;
using DStVAssistant.Settings;
using log4net;
using SolidWorks.Interop.swconst;
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Component = Zenledex.Core.Wrapper.Component;
using MessageBox = System.Windows.MessageBox;

namespace DStVAssistant.NumericalControl.GUI
{
    public partial class StartAssistantPMP : PmpBase
    {
        #region constructor
        /// <summary>
        /// Runs once, before the first page is built or any static member is used, so the shared
        /// numerical-control Settings hold a geometry provider before any page opens.
        /// </summary>
        static StartAssistantPMP() //register GeometryProvider
        {
            Zenledex.NumericalControl.Settings.GeometryProvider = new GeometryProvider();
        }

        #endregion
        #region properties
        //interface to Form
        internal ModeOption Mode
        {
            // Checks the option boxes in a fixed order and reports the first checked one; None
            // comes back only when no option box is checked.
            get
            {
                if (analyzeAllOptionBox.Checked)
                    return ModeOption.AnalyzeAll;
                else if (analyzeSelectAssembliesOptionBox.Checked)
                    return ModeOption.AnalyzeAssemblies;
                else if (analyzeSelectBodiesOptionBox.Checked)
                    return ModeOption.AnalyzeBodies;
                else return ModeOption.None;
            }
            set
            {
                // Only the matching box is set to true and the others are not touched here; None
                // throws ArgumentException, and a value outside the enum leaves the page
                // unchanged.
                switch (value)
                {
                    case ModeOption.AnalyzeAll: analyzeAllOptionBox.Checked = true; break;
                    case ModeOption.AnalyzeAssemblies: analyzeSelectAssembliesOptionBox.Checked = true; break;
                    case ModeOption.AnalyzeBodies: analyzeSelectBodiesOptionBox.Checked = true; break;
                    case ModeOption.None: throw new ArgumentException("Can not set mode to none");
                    default: return;
                }
            }
        }

        /// <summary>
        /// Passes straight through to the integer box, whose range the constructor fixes to 1 to
        /// 100.
        /// </summary>
        internal int Resolution
        {
            get => resolutionNumberBox.Value;
            set => resolutionNumberBox.Value = value;
        }

        internal bool PartLevel
        {
            get => partLevelCheckBox.Checked;
            set => partLevelCheckBox.Checked = value;
        }
        #endregion
        #region constructor PMP
        public StartAssistantPMP() : base()
        {
            // Registers the page with a handler bound to this instance, so the handler's callbacks
            // can read the controls created below.
            CreatePage(
                ResStartAssistant.StartAssistantPMPTitle,
                new StartAssistantPMPHandler(this),
                false,
                true);
            modeOptionGroup = AddGroup(
                ModeOptionGroupID,
                ResStartAssistant.ModeOptionGroupCaption,
                false);
            selectionGroup = AddGroup(
                SelectionGroupID,
                ResStartAssistant.SelectionGroupCaption,
                false);
            settingsGroup = AddGroup(
                SettingsGroupID,
                ResStartAssistant.SettingGroupCaption,
                false);
            analyzeAllOptionBox = modeOptionGroup.AddOptionBox(
                AnalyzeAllOptionID,
                ResStartAssistant.AnalyzeAllOptionCaption,
                ResStartAssistant.AnalyzeAllOptionHint,
                Align.Left,
                true);
            analyzeSelectAssembliesOptionBox = modeOptionGroup.AddOptionBox(
                AnalyzeSelectAssembliesOptionID,
                ResStartAssistant.AnalyzeSelectAssembliesOptionCaption,
                ResStartAssistant.AnalyzeSelectAssembliesOptionHint,
                Align.Left,
                true);
            analyzeSelectBodiesOptionBox = modeOptionGroup.AddOptionBox(
                AnalyzeSelectBodiesOptionID,
                ResStartAssistant.AnalyzeSelectBodiesOptionCaption,
                ResStartAssistant.AnalyzeSelectBodiesOptionHint,
                Align.Left,
                true);
            // The selection box sits alone in its group, so ModeChange can hide the whole group in
            // AnalyzeAll mode.
            selectionBox = selectionGroup.AddSelectionbox(
                    SelectionBoxID,
                    ResStartAssistant.SelectionBoxHint, 
                    SelectionBoxMark,
                    Align.Left);

            selectionBox.Width = 70;

            resolutionNumberBox = settingsGroup.AddUnitlessIntBox(
                ResolutionNumberBoxID,
                ResStartAssistant.ResolutionNumberBoxHint,
                Align.Left);
            // Resolution is limited to 1 to 100 in steps of 1 and starts at 1.
            resolutionNumberBox.SetRange(1, 100, 1);
            resolutionNumberBox.Value = 1;
            partLevelCheckBox = settingsGroup.AddCheckbox(
                PartLevelCheckBoxID,
                ResStartAssistant.PartLevelCheckBoxCaption,
                ResStartAssistant.PartLevelCheckBoxHint);

            //default values
            analyzeAllOptionBox.Checked = true;
            partLevelCheckBox.Checked = false;
            // Must run after the defaults above so the selection group starts hidden and the
            // part-level box starts enabled, as AnalyzeAll requires.
            ModeChange();
        }
        #endregion

        #region functions/methods
        internal void ModeChange()
        {
            // Cleared first so entities picked under the previous filter (components or bodies) do
            // not stay in the box after the filter changes.
            SelectionManager.ClearSelection();
            switch (Mode)
            {
                case ModeOption.AnalyzeAll:
                    selectionGroup.Visible = false;
                    selectionBox.Enabled = false;
                    partLevelCheckBox.Enabled = true;
                    break;
                // Part level is disabled for bodies because the handler sets usePartLevel to false
                // in this mode whatever the checkbox says.
                case ModeOption.AnalyzeBodies:
                    selectionGroup.Visible = true;
                    selectionBox.Enabled = true;
                    partLevelCheckBox.Enabled = false;
                    selectionBox.SetSelectionFilter(swSelectType_e.swSelSOLIDBODIES);
                    break;
                case ModeOption.AnalyzeAssemblies:
                    selectionGroup.Visible = true;
                    selectionBox.Enabled = true;
                    partLevelCheckBox.Enabled = true;
                    selectionBox.SetSelectionFilter(swSelectType_e.swSelCOMPONENTS);
                    break;
                // For None only the selection clearing above takes effect.
                default:
                    return;
            }

        }

        /// <summary>
        /// Lets the handler show a tooltip on the selection box without reaching the control
        /// itself.
        /// </summary>
        internal void ShowTooltipOnSelectionBox(string title, string message)
        {
            selectionBox.ShowTooltip(title, message);
        }

        /// <summary>
        /// Every opening starts in AnalyzeAll whatever mode was used last; ModeChange is called
        /// explicitly because the Mode setter alone does not update the selection group or filter.
        /// </summary>
        public override void Show()
        {
            Mode = ModeOption.AnalyzeAll;
            ModeChange();
            base.Show();
        }
        #endregion
    }
}
