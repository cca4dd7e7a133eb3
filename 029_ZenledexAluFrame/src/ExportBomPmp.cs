/*
 * Builds the BOM export page. A template group holds two combo boxes, one for the BOM
 * configuration and one for the Excel template. An output group holds a text box for the target
 * file and a browse button. The id constants are what ExportBomHandler switches on in its event
 * methods. The combo boxes are created empty, and the handler fills them and the text box on
 * activation.
 */
using System;

using Zenledex.Core;
using Zenledex.Core.Sw;
using Zenledex.Core.Sw.Pmps;

namespace Zenledex.AluFrame {
    public class ExportBomPmp : Pmp {
        internal const int TemplateGroupId = 100;
        internal const int BomFileBoxId = 101;
        internal const int XlTemplateBoxId = 102;

        internal const int OutputFileGroupId = 200;
        internal const int OutputFileTextId = 201;
        internal const int BrowseButtonId = 202;

        private readonly Addin addin;

        internal Group TemplateGroup { get; private set; }
        internal Combobox BomFileBox { get; private set; }
        internal Combobox XlTemplateBox { get; private set; }

        internal Group OutputFileGroup { get; private set; }
        internal Textbox OutputFileText { get; private set; }
        internal Button BrowseButton { get; private set; }

        /// <summary>
        /// The null-conditional access hands null to the base constructor instead of throwing
        /// there, so the check below can report a null add-in with an ArgumentNullException.
        /// </summary>
        internal ExportBomPmp(Addin addin): base(Strings.ExportBom, false, false, addin?.SldWorks) {
            this.addin = addin ?? throw new ArgumentNullException(nameof(addin));
        }

        public override void Build() {
            // Template group
            TemplateGroup = AddGroup(Strings.ChooseTemplates, TemplateGroupId);

            var bomTemplateBoxParams = new ControlParams() { Id = BomFileBoxId };
            BomFileBox = TemplateGroup.AddCombobox(bomTemplateBoxParams, Strings.SelectBomConfigHint);

            var xlTemplateBoxParams = new ControlParams() { Id = XlTemplateBoxId };
            XlTemplateBox = TemplateGroup.AddCombobox(xlTemplateBoxParams, Strings.SelectExcelTemplateHint);

            // Output file group
            OutputFileGroup = AddGroup(Strings.ExportTarget, OutputFileGroupId);

            var outputFileTextParams = new ControlParams() { Id = OutputFileTextId };
            OutputFileText = OutputFileGroup.AddTextbox(outputFileTextParams, Strings.BomTargetHint, false, false);

            // SmallGapAbove and the alignment place the button in relation to the text box added
            // just before it in the same group.
            var browseButtonParams = new ControlParams() { Id = BrowseButtonId, SmallGapAbove = true, LeftAlign = LeftAlign.UnderRightOfFirstItem };
            BrowseButton = OutputFileGroup.AddButton(browseButtonParams, Strings.BrowseCommand, Strings.ChooseBomTargetHint);
        }

        /// <summary>
        /// Each call creates a new handler bound to this page, which reaches the combo boxes, text
        /// box and button through the properties above.
        /// </summary>
        public override Handler GetHandler() => new ExportBomHandler(this, addin);
    }
}
