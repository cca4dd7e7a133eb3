/*
 * Lays out the profile page. Build creates three tabs and then groups for picking sketch lines,
 * picking existing profile bodies, choosing a beam, setting a parallel offset, and setting
 * rotation and end lengths, and it stores each control in a property. Every tab, group and control
 * is registered under one of the integer ID constants declared here, so handler code can match
 * events by ID and read values through the properties. The properties stay null until Build runs.
 * GetHandler pairs the page with a new BeamPmpHandler that receives the same addin.
 */
using Zenledex.Core.Sw;
using Zenledex.Core.Sw.Pmps;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Zenledex.AluFrame
{
    internal class BeamPmp : Pmp
    {
        /// <summary>
        /// Tab IDs are independent of the group and control IDs below. Change is 3 and Remove is 2,
        /// so the numeric order differs from the order in which Build adds the tabs.
        /// </summary>
        internal const int InsertTabId = 1;
        internal const int ChangeTabId = 3;
        internal const int RemoveTabId = 2;

        /// <summary>
        /// Group IDs are multiples of 100, and each control ID declared here counts up from its
        /// group's ID. For example, group 500 holds controls 501 and 502, which keeps every ID on
        /// the page distinct.
        /// </summary>
        internal const int SelectLinesGroupId = 100;
        internal const int SelectLinesId = 101;

        internal const int SelectBeamsGroupId = 500;
        internal const int SelectBeamsId = 501;
        internal const int ConnectionWarningLabelId = 502;

        internal const int BeamChooserGroupId = 200;

        internal const int OffsetGroupId = 300;
        internal const int GeoOffsetOptionId = 301;
        internal const int GeoOffsetBoxXId = 302;
        internal const int GeoOffsetBoxYId = 303;
        internal const int SlotOffsetOptionId = 304;
        internal const int SlotBoxId = 305;
        internal const int ChannelOffsetOptionId = 306;
        internal const int ChannelBoxId = 307;

        internal const int SettingsGroupId = 400;
        internal const int RotationAngleId = 401;
        internal const int FrontOffsetId = 402;
        internal const int BackOffsetId = 403;

        /// <summary>
        /// SelectLines is created with mark 1 and SelectBeams with mark 2, so the two boxes never
        /// share a mark.
        /// </summary>
        internal const int SelectLinesMark = 1;
        internal const int SelectBeamsMark = 2;

        /// <summary>
        /// Kept only to pass to the handler in GetHandler; the constructor rejects null.
        /// </summary>
        private readonly Addin addin;
        internal Tab InsertTab { get; private set; }
        internal Tab ChangeTab { get; private set; }
        internal Tab RemoveTab { get; private set; }

        internal Group SelectLinesGroup { get; private set; }
        internal Selectionbox SelectLines { get; private set; }

        internal Group SelectBeamsGroup { get; private set; }
        internal Selectionbox SelectBeams { get; private set; }
        internal Label ConnectionWarningLabel { get; private set; }

        internal AluBeamChooserPmpGroup BeamChooserGroup { get; private set; }

        internal Group OffsetGroup { get; private set; }
        internal Option GeoOffsetOption { get; private set; }
        internal Combobox GeoOffsetBoxX { get; private set; }
        internal Combobox GeoOffsetBoxY { get; private set; }
        internal Option SlotOffsetOption { get; private set; }
        internal Combobox SlotOffsetBox { get; private set; }
        internal Option ChannelOffsetOption { get; private set; }
        internal Combobox ChannelOffsetBox { get; private set; }

        internal Group SettingsGroup { get; private set; }
        internal AngleNumberbox RotationAngle { get; private set; }
        internal LengthNumberbox FrontOffset { get; private set; }
        internal LengthNumberbox BackOffset { get; private set; }

        /// <summary>
        /// The page is created without a pin and without keyboard handling, and no controls exist
        /// until Build is called.
        /// </summary>
        internal BeamPmp(Addin addin) : base(Strings.Profiles, hasPin: false, handleKeyboardInput: false, addin.SldWorks)
        {
            this.addin = addin ?? throw new ArgumentNullException(nameof(addin));
        }

        /// <summary>
        /// Adds all tabs, groups, and controls to the <c>PMP</c>.
        /// </summary>
        /// <seealso cref="Pmp.Build"/>
        public override void Build()
        {
            InsertTab = AddTab(Strings.Insert, InsertTabId);
            ChangeTab = AddTab(Strings.Change, ChangeTabId);
            RemoveTab = AddTab(Strings.Remove, RemoveTabId);

            SelectLinesGroup = AddGroup(Strings.SelectLines, SelectLinesGroupId);
            var selectLinesParams = new ControlParams
            {
                Id = SelectLinesId
            };
            // Both selection boxes use single set to true but differ in mark, colour and filter:
            // this one accepts sketches and is drawn in red.
            SelectLines = SelectLinesGroup.AddSelectionbox(selectLinesParams, Strings.SelectLinesHint, mark: SelectLinesMark, single: true);
            SelectLines.SetColor(SelectionColor.Red);
            SelectLines.SetFilter(new HashSet<SelectionBoxType> { SelectionBoxType.Sketches });
            SelectLines.SetIcon(ControlIcon.SelectlineSketch);

            SelectBeamsGroup = AddGroup(Strings.SelectProfiles, SelectBeamsGroupId);
            var selectBeamsParams = new ControlParams
            {
                Id = SelectBeamsId,
                LeftAlign = LeftAlign.SpaceUnderLabel,
                SmallGapAbove = false
            };
            // The profile box accepts bodies, is drawn in green and uses the space-under-label
            // alignment with no small gap above, unlike the line box.
            SelectBeams = SelectBeamsGroup.AddSelectionbox(selectBeamsParams, Strings.SelectProfilesHint, mark: SelectBeamsMark, single: true);
            SelectBeams.SetColor(SelectionColor.Green);
            SelectBeams.SetFilter(new HashSet<SelectionBoxType> { SelectionBoxType.Bodies });
            SelectBeams.SetIcon(ControlIcon.SelectlineComponent);
            var connWarningParams = new ControlParams
            {
                Id = ConnectionWarningLabelId,
            };
            // The warning label is added to the profile selection group right after its selection
            // box and shows the delete-all-connections message.
            ConnectionWarningLabel = SelectBeamsGroup.AddLabel(connWarningParams);
            ConnectionWarningLabel.SetText(Strings.DeleteAllConnectionsMessage);
            ConnectionWarningLabel.SetBackgroundColor(System.Drawing.Color.FromArgb(0x00, 0xFF, 0xFF, 0x80));

            // The beam chooser is its own group class, constructed with this page and ID 200
            // rather than through AddGroup, and it is created between the profile group and the
            // offset group.
            BeamChooserGroup = new AluBeamChooserPmpGroup(this, BeamChooserGroupId);
            OffsetGroup = AddGroup(Strings.ParallelOffset, OffsetGroupId);
            var geoOffsetOptionParams = new ControlParams
            {
                Id = GeoOffsetOptionId
            };
            // Three options (geometric, slots, channels) each precede their own indented combobox
            // or boxes, and only the geometric option is added with first set to true.
            GeoOffsetOption = OffsetGroup.AddOption(geoOffsetOptionParams, Strings.Geometric, Strings.GeometricHint, first: true);
            var geoOffsetBoxXParams = new ControlParams
            {
                Id = GeoOffsetBoxXId,
                LeftAlign = LeftAlign.IndentedIcon,
                SmallGapAbove = true
            };
            GeoOffsetBoxX = OffsetGroup.AddCombobox(geoOffsetBoxXParams, Strings.HorizontalOffsetHint);
            // The item order fixes each index: 0 is center, 1 left and 2 right. The vertical box
            // below uses 0 center, 1 top and 2 bottom.
            string[] horizOffsetItems = new string[] { Strings.Center, Strings.Left, Strings.Right };
            GeoOffsetBoxX.SetItems(horizOffsetItems);
            var geoOffsetBoxYParams = new ControlParams
            {
                Id = GeoOffsetBoxYId,
                LeftAlign = LeftAlign.IndentedIcon,
                SmallGapAbove = true
            };
            GeoOffsetBoxY = OffsetGroup.AddCombobox(geoOffsetBoxYParams, Strings.VerticalOffsetHint);
            string[] vertOffsetItems = new string[] { Strings.Center, Strings.Top, Strings.Bottom };
            GeoOffsetBoxY.SetItems(vertOffsetItems);

            var slotOffsetOptionParams = new ControlParams
            {
                Id = SlotOffsetOptionId
            };
            SlotOffsetOption = OffsetGroup.AddOption(slotOffsetOptionParams, Strings.Slots, Strings.SlotOffsetHint, first: false);

            var slotOffsetBoxParams = new ControlParams
            {
                Id = SlotBoxId,
                LeftAlign = LeftAlign.IndentedIcon,
                SmallGapAbove = true
            };
            // No items are set on the slot and channel boxes here, so both start empty.
            SlotOffsetBox = OffsetGroup.AddCombobox(slotOffsetBoxParams, Strings.SelectSlotHint);

            var channelOffsetOptionParams = new ControlParams
            {
                Id = ChannelOffsetOptionId
            };
            ChannelOffsetOption = OffsetGroup.AddOption(channelOffsetOptionParams, Strings.Channels, Strings.ChannelOffsetHint, first: false);

            var channelOffsetBoxParams = new ControlParams
            {
                Id = ChannelBoxId,
                LeftAlign = LeftAlign.IndentedIcon,
                SmallGapAbove = true
            };
            ChannelOffsetBox = OffsetGroup.AddCombobox(channelOffsetBoxParams, Strings.SelectChannelHint);

            SettingsGroup = AddGroup(Strings.Parameters, SettingsGroupId);
            var rotationAngleParams = new ControlParams
            {
                Id = RotationAngleId
            };
            // Rotation uses an angle box, while the front and back offsets use length boxes, each
            // given only an ID and a hint.
            RotationAngle = SettingsGroup.AddAngleNumberbox(rotationAngleParams, Strings.RotateProfilesHint);
            var frontOffsetParams = new ControlParams
            {
                Id = FrontOffsetId
            };
            FrontOffset = SettingsGroup.AddLengthNumberbox(frontOffsetParams, Strings.FrontLengthHint);
            var backOffsetParams = new ControlParams
            {
                Id = BackOffsetId
            };
            BackOffset = SettingsGroup.AddLengthNumberbox(backOffsetParams, Strings.BackLengthHint);
        }

        /// <summary>
        /// Gets a <see cref="BeamPmpHandler"/> for this <c>PMP</c>.
        /// </summary>
        /// <returns>The <c>BeamPmpHandler</c>.</returns>
        /// <seealso cref="Pmp.GetHandler"/>
        public override Handler GetHandler()
        {
            // Each call creates a new handler bound to this page instance and the addin.
            return new BeamPmpHandler(this, addin);
        }
    }
}
