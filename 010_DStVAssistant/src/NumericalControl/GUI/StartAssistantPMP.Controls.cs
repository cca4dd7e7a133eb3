/*
 * Declares the start page's analysis modes, control ids and control fields. Ids 1 to 9 are
 * distinct: three groups, three mode option boxes, the selection box, the resolution box and the
 * part-level checkbox.
 */
using Zenledex.Core.PmpClasses;

namespace DStVAssistant.NumericalControl.GUI
{
    public partial class StartAssistantPMP
    {
        /// <summary>
        /// None is 0, so a ModeOption field holds None until an option is chosen.
        /// </summary>
        internal enum ModeOption
        {
            None,
            AnalyzeAll,
            AnalyzeAssemblies,
            AnalyzeBodies
        }

        internal const int ModeOptionGroupID = 1;
        internal const int SelectionGroupID = 2;
        internal const int SettingsGroupID = 3;
        /// <summary>
        /// Each option id is its mode's value plus 3, e.g. AnalyzeAll 1 gives id 4.
        /// </summary>
        internal const int AnalyzeAllOptionID = 4;
        internal const int AnalyzeSelectAssembliesOptionID = 5;
        internal const int AnalyzeSelectBodiesOptionID = 6;
        internal const int SelectionBoxID = 7;
        internal const int ResolutionNumberBoxID = 8;
        internal const int PartLevelCheckBoxID = 9;
        /// <summary>
        /// The handler reads the selection with this mark.
        /// </summary>
        internal const int SelectionBoxMark = 32;

        private readonly Group modeOptionGroup;
        private readonly Group selectionGroup;
        private readonly Group settingsGroup;
        private readonly OptionBox analyzeAllOptionBox;
        private readonly OptionBox analyzeSelectAssembliesOptionBox;
        private readonly OptionBox analyzeSelectBodiesOptionBox;
        private readonly Selectionbox selectionBox;
        private readonly UnitlessIntBox resolutionNumberBox;
        private readonly Checkbox partLevelCheckBox;
    }
}
