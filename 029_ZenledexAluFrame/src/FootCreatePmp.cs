using Zenledex.Core.Sw.Pmps;
using System;
using System.Collections.Generic;

namespace Zenledex.AluFrame
{
    /// <summary>Property manager page for end cap creation.</summary>
    internal class FootCreatePmp : Pmp
    {
        /// <summary>The ID of the component selection group.</summary>
        internal const int SelectBeamGroupId = 100;

        /// <summary>The ID of the component selection box.</summary>
        internal const int SelectBeamId = 101;

        /// <summary>The ID of the part selection group.</summary>
        internal const int SelectPartsGroupId = 200;

        /// <summary>The ID of the part selection box.</summary>
        internal const int SelectPartsId = 201;

        /// <summary>The ID of the settings group.</summary>
        internal const int SettingsGroupId = 300;

        /// <summary>The ID of the name label widget.</summary>
        internal const int NameLabelId = 305;

        /// <summary>The ID of the name text widget.</summary>
        internal const int NameTextId = 301;

        /// <summary>The ID of the front end option widget.</summary>
        internal const int BeamFrontOptionId = 302;

        /// <summary>The ID of the back end option widget.</summary>
        internal const int BeamBackOptionId = 303;

        /// <summary>The ID of the cycle button widget.</summary>
        internal const int CycleButtonId = 304;

        /// <summary>The ID of the share joint toggle.</summary>
        internal const int ShareJointToggleId = 306;

        /// <summary>The ID of the feature selection group.</summary>
        internal const int SelectFeaturesGroupId = 400;

        /// <summary>The ID of the feature selection box.</summary>
        internal const int SelectFeaturesId = 401;

        /// <summary>The mark for component selection.</summary>
        internal const int SelectBeamMark = 0b0_001;

        /// <summary>The mark for part selection.</summary>
        internal const int SelectPartsMark = 0b0_010;

        /// <summary>The mark for feature selection.</summary>
        internal const int SelectFeaturesMark = 0b0_100;

        /// <summary>The add-in.</summary>
        private readonly Addin Addin;

        /// <summary>
        /// The selection widget group for the component to edit.
        /// </summary>
        internal Group SelectBeamGroup { get; private set; } = null!;

        /// <summary>
        /// The selection widget for the component to edit.
        /// </summary>
        internal Selectionbox SelectBeam { get; private set; } = null!;

        /// <summary>
        /// The selection widget group for the parts.
        /// </summary>
        internal Group SelectPartsGroup { get; private set; } = null!;

        /// <summary>
        /// The selection widget for the parts.
        /// </summary>
        internal Selectionbox SelectParts { get; private set; } = null!;

        /// <summary>
        /// The user options group.
        /// </summary>
        internal Group SettingsGroup { get; private set; } = null!;

        /// <summary>
        /// The label for the name widget.
        /// </summary>
        internal Label NameLabel { get; private set; } = null!;

        /// <summary>
        /// The name widget.
        /// </summary>
        internal Textbox NameText { get; private set; } = null!;

        /// <summary>
        /// The front end option widget.
        /// </summary>
        internal Option BeamFrontOption { get; private set; } = null!;

        /// <summary>
        /// The back end option widget.
        /// </summary>
        internal Option BeamBackOption { get; private set; } = null!;

        /// <summary>
        /// The cycle button widget.
        /// </summary>
        internal Button CycleButton { get; private set; } = null!;

        /// <summary>
        /// The share joint toggle.
        /// </summary>
        internal Checkbox ShareJointToggle { get; private set; } = null!;

        /// <summary>
        /// The selection widget group for the features.
        /// </summary>
        internal Group SelectFeaturesGroup { get; private set; } = null!;

        /// <summary>
        /// The selection widget for the features.
        /// </summary>
        internal Selectionbox SelectFeatures { get; private set; } = null!;

        /// <summary>
        /// Initializes a new instance of the <see cref="FootCreatePmp"/> class.
        /// </summary>
        /// <param name="addin">The add-in.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="addin"/> is <see langword="null"/>.</exception>
        internal FootCreatePmp(Addin addin) : base(Strings.CreateEndCap, hasPin: true, handleKeyboardInput: false, addin.SldWorks)
        {
            Addin = addin ?? throw new ArgumentNullException(nameof(addin));
        }

        public override void Build()
        {
            // The beam box and the parts box share this filter, so both accept components only.
            HashSet<SelectionBoxType> partTypes = new()
            {
                SelectionBoxType.Component
            };

            // Profile selection
            SelectBeamGroup = AddGroup(Strings.SelectProfile, SelectBeamGroupId);
            ControlParams SelectBeamParams = new()
            {
                Id = SelectBeamId
            };
            SelectBeam = SelectBeamGroup.AddSelectionbox(
                SelectBeamParams, Strings.SelectEndCapProfileHint, SelectBeamMark, single: true);
            SelectBeam.SetColor(SelectionColor.Yellow);
            // The filter only limits selection to components; whether it is a profile beam is
            // checked by the handler through the KlAluBeam attribute.
            SelectBeam.SetFilter(partTypes);
            SelectBeam.SetIcon(ControlIcon.Beam);

            // Parts selection
            SelectPartsGroup = AddGroup(Strings.SelectParts, SelectPartsGroupId);
            ControlParams SelectPartsParams = new()
            {
                Id = SelectPartsId
            };
            SelectParts = SelectPartsGroup.AddSelectionbox(
                SelectPartsParams, Strings.SelectEndCapPartsHint, SelectPartsMark, single: false);
            SelectParts.SetColor(SelectionColor.Red);
            SelectParts.SetFilter(partTypes);
            SelectParts.SetIcon(ControlIcon.Beam);

            // Settings
            SettingsGroup = AddGroup(Strings.Parameters, SettingsGroupId);
            ControlParams NameLabelParams = new()
            {
                Id = NameLabelId
            };
            NameLabel = SettingsGroup.AddLabel(NameLabelParams);
            NameLabel.SetText(Strings.ConnectionName);
            // Set name
            ControlParams NameTextParams = new()
            {
                Id = NameTextId,
                SmallGapAbove = true
            };
            // The handler only reacts to changes made through this id, NameTextId.
            NameText = SettingsGroup.AddTextbox(NameTextParams, Strings.EndCapNameHint, multiLine: false, readOnly: false);
            // Set beam end
            ControlParams BeamFrontOptionParams = new()
            {
                Id = BeamFrontOptionId
            };
            // Built with Front checked; the handler then checks the remembered end after
            // activation.
            BeamFrontOption = SettingsGroup.AddOption(BeamFrontOptionParams, Strings.FrontEnd, Strings.EndCapFrontEndHint, true);
            ControlParams BeamBackOptionParams = new()
            {
                Id = BeamBackOptionId,
                SmallGapAbove = true
            };
            BeamBackOption = SettingsGroup.AddOption(BeamBackOptionParams, Strings.BackEnd, Strings.EndCapBackEndHint, false);
            ControlParams CycleButtonParams = new()
            {
                Id = CycleButtonId,
                LeftAlign = LeftAlign.Medium
            };
            CycleButton = SettingsGroup.AddButton(CycleButtonParams, Strings.CycleChannels, Strings.CycleChannelsHint);
            // Share new connection
            ControlParams ShareJointToggleParams = new()
            {
                Id = ShareJointToggleId
            };
            // Starts unchecked; the handler sets its checked state and visibility on each
            // activation.
            ShareJointToggle = SettingsGroup.AddCheckbox(ShareJointToggleParams, Strings.ShareNewConnection, Strings.ShareNewConnectionHint);

            // Extruded cuts selection
            SelectFeaturesGroup = AddGroup(Strings.SelectExtrudedCuts, SelectFeaturesGroupId);
            ControlParams SelectFeaturesParams = new()
            {
                Id = SelectFeaturesId,
                LeftAlign = LeftAlign.Small
            };
            // The filter only limits selection to features; the handler accepts extruded cuts
            // only. The group starts hidden and is shown once a beam is chosen.
            SelectFeatures = SelectFeaturesGroup.AddSelectionbox(
                SelectFeaturesParams, Strings.SelectExtrudedCutsHint, SelectFeaturesMark, single: false);
            SelectFeatures.SetColor(SelectionColor.Green);
            SelectFeatures.SetFilter(new HashSet<SelectionBoxType>()
            {
                SelectionBoxType.Feature
            });
            SelectFeatures.SetIcon(ControlIcon.Cut);
        }

        /// <summary>
        /// Each call returns a fresh handler, so no selection state carries over between uses of
        /// the page.
        /// </summary>
        public override Handler GetHandler() => new FootCreatePmpHandler(this, Addin);
    }
}
