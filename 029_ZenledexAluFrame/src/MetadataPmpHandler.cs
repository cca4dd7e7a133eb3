/*
 * Runs the metadata page. Activation lists the XML template names found in the BOM folder,
 * preselects the template last stored for the export-BOM page and restores both checkboxes from
 * stored input. Execute builds a position-numbered BOM of the active assembly and writes either
 * default custom properties or properties driven by the chosen template file, then stores the
 * choices. UpdateControlStates ties the template combobox and the OK button to the use-defaults
 * choice.
 */
using Zenledex.AluBom;
using Zenledex.Core.Sw;
using Zenledex.Core.Sw.Pmps;
using System.Collections.Generic;
using System.IO;

namespace Zenledex.AluFrame {
    internal class MetadataPmpHandler : Handler {
        private readonly MetadataPmp Pmp;
        private readonly Addin Addin;
        /// <summary>
        /// The configured template folder when that option is on and a folder is set, otherwise a
        /// "BOM" folder under the add-in data folder.
        /// </summary>
        private string BomFolder;
        private List<string> BomTemplates;
        /// <summary>
        /// Index into BomTemplates. It stays null when no templates exist, which keeps OK disabled
        /// unless defaults are used.
        /// </summary>
        private int? ChosenBomTemplate;
        private bool SetConfNames;
        private bool UseDefaults;

        internal MetadataPmpHandler(MetadataPmp pmp, Addin addin) {
            this.Pmp = pmp;
            this.Addin = addin;
        }

        public override void AfterActivation(bool wasPinned) {
            var useTemplateFolder = Addin.Settings.UseBomTemplateFolder && Addin.Settings.BomTemplateFolder != null;
            BomFolder = useTemplateFolder ? Addin.Settings.BomTemplateFolder.FullName : Path.Combine(Addin.DataFolder.FullName, "BOM");

            BomTemplates = new List<string>();

            // A missing folder leaves the list empty instead of throwing.
            if (Directory.Exists(BomFolder)) {
                var files = Directory.GetFiles(BomFolder, "*.xml", SearchOption.TopDirectoryOnly);
                foreach (var file in files) {
                    // Only the bare name is kept, so a file Frame.xml becomes Frame. Execute
                    // rebuilds the path from it.
                    var filecontent = Path.GetFileNameWithoutExtension(Path.GetFileName(file));
                    BomTemplates.Add(filecontent);
                }
            }

            // Sorted before filling the combobox so combobox indices and list indices agree.
            BomTemplates.Sort();

            if( BomTemplates.Count > 0 )
            {
                Pmp.ChooseTemplate.SetItems(items: BomTemplates);
                // Read under the export-BOM page's key, so both pages remember one shared template
                // choice.
                var lastBomTemplate = Addin.AluDatabase.LoadUserInput(
                    context: nameof( ExportBomPmp ),
                    control: "BomTemplate",
                    precondition: ""
                );
                if (lastBomTemplate != null) {
                    for (int index = 0; index != BomTemplates.Count; ++index) {
                        // Matched case-insensitively; when nothing matches, the first template is
                        // chosen.
                        if (BomTemplates[index].Equals(lastBomTemplate, System.StringComparison.OrdinalIgnoreCase)) {
                            ChosenBomTemplate = index;
                            break;
                        }
                    }
                }
                if (!ChosenBomTemplate.HasValue) {
                    ChosenBomTemplate = 0;
                }
                Pmp.ChooseTemplate.SetCurrentSelection(index: ChosenBomTemplate.Value);
            }

            // A missing or unparsable stored value leaves the checkbox unchecked.
            if (bool.TryParse(
                        value: Addin.AluDatabase.LoadUserInput(
                            context: nameof( MetadataPmp ),
                            control: nameof( SetConfNames ),
                            ""
                        ),
                        result: out SetConfNames
            ) == false) {
                SetConfNames = false;
            }
            Pmp.ToggleConfNames.SetChecked(Checked: SetConfNames);

            if (bool.TryParse(
                        value: Addin.AluDatabase.LoadUserInput(
                            context: nameof( MetadataPmp ),
                            control: nameof( UseDefaults ),
                            ""
                        ),
                        result: out UseDefaults
            ) == false) {
                UseDefaults = false;
            }
            Pmp.ToggleUseDefaults.SetChecked(Checked: UseDefaults);
            // Runs after both flags are restored so the combobox and OK button reflect them.
            UpdateControlStates();
        }

        /// <summary>
        /// The template path is used only when defaults are off. In that case OK was enabled only
        /// while ChosenBomTemplate held a value. The template choice is stored only when a template
        /// was actually used.
        /// </summary>
        public override void Execute(bool isPinned) {
            var bom = new AluAssemblyBom(
                new AluPosNumbers(
                    model: (Core.IAssemblyModel)Addin.SldWorks.GetActiveModel(),
                    assemblyEqDetection: new Zenledex.Types.Equivalence.Sw.SwAluAssemblyEqDetection(),
                    beamDb: this.Addin.BeamDb
                )
            );
            if (UseDefaults) {
                bom.WriteDefaultCustomProperties(setConfigurationNames: SetConfNames);
            } else {
                var bomName = BomTemplates[ChosenBomTemplate.Value];
                var filename = $"{bomName}.xml";
                var filepath = Path.Combine(BomFolder, filename);
                bom.WriteCustomProperties(filepathTemplate: filepath, setConfigurationNames: SetConfNames);

                Addin.AluDatabase.SaveUserInput(
                    context: nameof( ExportBomPmp ),
                    control: "BomTemplate",
                    precondition: "",
                    value: bomName
                );
            }
            Addin.AluDatabase.SaveUserInput(
                context: nameof( MetadataPmp ),
                control: nameof( SetConfNames ),
                precondition: "",
                value: SetConfNames.ToString()
            );
            Addin.AluDatabase.SaveUserInput(
                context: nameof( MetadataPmp ),
                control: nameof( UseDefaults ),
                precondition: "",
                value: UseDefaults.ToString()
            );
        }

        /// <summary>
        /// The checkbox flags are not cleared because AfterActivation reloads them.
        /// </summary>
        public override void AfterClose() {
            BomFolder = null;
            BomTemplates = null;
            ChosenBomTemplate = null;
        }

        public override void OnComboboxSelectionChanged(int id, int item) {
            switch (id) {
                case MetadataPmp.ChooseTemplateId: {
                    // With no templates there is no valid index to record.
                    if (BomTemplates.Count > 0) {
                        ChosenBomTemplate = item;
                    }
                    return;
                }
            }
        }

        public override void OnCheckboxCheck(int id, bool check) {
            switch (id) {
                case MetadataPmp.ToggleConfNamesId: {
                    SetConfNames = check;
                    return;
                }
                case MetadataPmp.ToggleUseDefaultsId: {
                    UseDefaults = check;
                    UpdateControlStates();
                    return;
                }
            }
        }

        /// <summary>
        /// With defaults on, no template is needed, so the combobox is disabled and OK is enabled.
        /// Otherwise OK requires a chosen template.
        /// </summary>
        private void UpdateControlStates()
        {
            if (UseDefaults) {
                Pmp.ChooseTemplate.SetEnabled(false);
                Pmp.SetButtonState(builtInButton: BuiltInButton.Ok, enable: true);
            } else {
                Pmp.ChooseTemplate.SetEnabled(true);
                Pmp.SetButtonState(builtInButton: BuiltInButton.Ok, enable: ChosenBomTemplate.HasValue);
            }
        }
    }
}
