/*
 * Defines the beam-metadata property page with two groups: a template group holding a use-defaults
 * checkbox and a template combobox, and an options group holding a configuration-names checkbox.
 * Build creates the controls and stores them in properties that MetadataPmpHandler drives, and the
 * handler tells control events apart by the integer id constants. GetHandler gives every opening a
 * new handler bound to this page and the add-in.
 */
using Zenledex.Core.Sw;
using Zenledex.Core.Sw.Pmps;

namespace Zenledex.AluFrame {
    internal class MetadataPmp : Pmp {
        private readonly Addin Addin;
        /// <summary>
        /// Ids must be unique on the page because the handler switches on them. The template group
        /// uses ids in the 200s, the options group ids in the 100s.
        /// </summary>
        internal const int GroupTemplateId = 200;
        /// <summary>
        /// The control properties are null until Build runs.
        /// </summary>
        internal Group GroupTemplate { get; private set; }
        internal const int ToggleUseDefaultsId = 202;
        internal Checkbox ToggleUseDefaults { get; private set; }
        internal const int ChooseTemplateId = 201;
        internal Combobox ChooseTemplate { get; private set; }
        internal const int GroupOptionsId = 100;
        internal Group GroupOptions { get; private set; }
        internal const int ToggleConfNamesId = 101;
        internal Checkbox ToggleConfNames { get; private set; }

        internal MetadataPmp(Addin addin)
          : base(title: Strings.BeamMetadata, hasPin: false, handleKeyboardInput: false, swInstance: addin.SldWorks) {
            this.Addin = addin;
        }

        public override void Build() {
            GroupTemplate = AddGroup(title: Strings.ChooseTemplates, id: GroupTemplateId);
            ToggleUseDefaults = GroupTemplate.AddCheckbox(
                controlParams: new ControlParams() {
                    Id = ToggleUseDefaultsId
                },
                caption: Strings.UseDefaultMetadata,
                hint: Strings.UseDefaultMetadataHint
            );
            // The combobox starts empty; the handler fills it with template names on activation.
            ChooseTemplate = GroupTemplate.AddCombobox(
                controlParams: new ControlParams() {
                    Id = ChooseTemplateId
                },
                hint: Strings.SelectBomConfigHint
            );

            GroupOptions = AddGroup(title: Strings.Options, id: GroupOptionsId);
            ToggleConfNames = GroupOptions.AddCheckbox(
                controlParams: new ControlParams() {
                    Id = ToggleConfNamesId
                },
                caption: Strings.SetConfNames,
                hint: Strings.SetConfNamesHint
            );
        }

        public override Zenledex.Core.Sw.Pmps.Handler GetHandler() {
            return new MetadataPmpHandler(pmp: this, this.Addin);
        }
    }
}
