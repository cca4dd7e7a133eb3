/*
 * Lays out the page for inserting stored joints: two beam selection boxes, a filter group with
 * four options and an angle override checkbox, and two list boxes with add and remove buttons for
 * available and chosen joints. Control ids and selection marks are public constants. GetHandler
 * pairs the page with a TJointInsertPmpHandler, which receives the page and the add-in.
 */
using Zenledex.Core.Sw.Pmps;
using System;
using System.Collections.Generic;

namespace Zenledex.AluFrame
{
    public class TJointInsertPmp : Pmp
    {
        private readonly Addin addin;

        /// <summary>
        /// Ids are grouped in hundreds per group, and each control id lies within the hundred of
        /// its group.
        /// </summary>
        public const int SelectEndBeamGroupId = 100;
        public const int SelectEndBeamId = 101;

        public const int SelectCrossBeamGroupId = 200;
        public const int SelectCrossBeamId = 201;

        public const int FilterGroupId = 300;
        public const int OptionFilterNoneId = 301;
        public const int OptionFilterSlotId = 302;
        public const int OptionFilterGridId = 303;
        public const int OptionFilterExactId = 304;
        public const int ToggleAngleOverrideId = 305;

        public const int AvailableJointsGroupId = 400;
        public const int ListAvailableJointsId = 401;
        public const int ButtonAddJointId = 402;

        public const int ChosenJointsGroupId = 500;
        public const int ListChosenJointsId = 501;
        public const int ButtonRemoveJointId = 502;

        /// <summary>
        /// The two marks are separate bits, one per beam selection box.
        /// </summary>
        public const int SelectEndBeamMark = 1 << 0;
        public const int SelectCrossBeamMark = 1 << 1;

        public Group SelectEndBeamGroup { get; private set; }

        public Selectionbox SelectEndBeam { get; private set; }

        public Group SelectCrossBeamGroup { get; private set; }

        public Selectionbox SelectCrossBeam { get; private set; }

        public Group FilterGroup { get; private set; }

        public Option OptionFilterNone { get; private set; }

        public Option OptionFilterSlot { get; private set; }

        public Option OptionFilterGrid { get; private set; }

        public Option OptionFilterExact { get; private set; }

        public Checkbox ToggleAngleOverride { get; private set; }

        public Group AvailableJointsGroup { get; private set; }

        public Listbox ListAvailableJoints { get; private set; }

        public Button ButtonAddJoint { get; private set; }

        public Group ChosenJointsGroup { get; private set; }

        public Listbox ListChosenJoints { get; private set; }

        public Button ButtonRemoveJoint { get; private set; }

        public TJointInsertPmp(Addin addin) : base(Strings.InsertJoint, true, false, addin.SldWorks)
        {
            this.addin = addin ?? throw new ArgumentNullException(nameof(addin));
        }

        public override void Build()
        {
            // Both beam boxes share one filter set limited to flat faces.
            var beamFilter = new HashSet<SelectionBoxType>() { SelectionBoxType.FLAT_FACES };

            SelectEndBeamGroup = AddGroup(Strings.SelectEndBeam, TJointInsertPmp.SelectEndBeamGroupId);
            // Unlike the creation page, nearly every control gets its own ControlParams here, so
            // no setting carries over from one control to the next.
            ControlParams p = new() { Id = TJointInsertPmp.SelectEndBeamId };
            SelectEndBeam = SelectEndBeamGroup.AddSelectionbox(p, Strings.SelectEndBeamHint, TJointInsertPmp.SelectEndBeamMark, true);
            SelectEndBeam.SetColor(SelectionColor.GREEN);
            SelectEndBeam.SetFilter(beamFilter);
            SelectEndBeam.SetIcon(ControlIcon.BEAM);

            SelectCrossBeamGroup = AddGroup(Strings.SelectCrossBeam, SelectCrossBeamGroupId);
            ControlParams cp = new() { Id = TJointInsertPmp.SelectCrossBeamId };
            SelectCrossBeam = SelectCrossBeamGroup.AddSelectionbox(cp, Strings.SelectCrossBeamHint, TJointInsertPmp.SelectCrossBeamMark, true);
            SelectCrossBeam.SetColor(SelectionColor.RED);
            SelectCrossBeam.SetFilter(beamFilter);
            SelectCrossBeam.SetIcon(ControlIcon.BEAM);

            FilterGroup = AddGroup(Strings.JointFilter, TJointInsertPmp.FilterGroupId);
            // The "none" option is added with true as its last argument and the other filter
            // options with false.
            ControlParams focus = new() { Id = TJointInsertPmp.OptionFilterNoneId };
            OptionFilterNone = FilterGroup.AddOption(focus, Strings.JointFilterNone, Strings.JointFilterNoneHint, true);
            // SmallGapAbove adds spacing above the slot, grid and exact options.
            ControlParams intentional = new() { Id = TJointInsertPmp.OptionFilterSlotId, SmallGapAbove = true };
            OptionFilterSlot = FilterGroup.AddOption(intentional, Strings.JointFilterSlot, Strings.JointFilterSlotHint, false);
            intentional = new() { Id = TJointInsertPmp.OptionFilterGridId, SmallGapAbove = true };
            OptionFilterGrid = FilterGroup.AddOption(intentional, Strings.JointFilterGrid, Strings.JointFilterGridHint, false);
            intentional = new() { Id = TJointInsertPmp.OptionFilterExactId, SmallGapAbove = true };
            OptionFilterExact = FilterGroup.AddOption(intentional, Strings.JointFilterExact, Strings.JointFilterExactHint, false);
            ControlParams behemoth = new() { Id = TJointInsertPmp.ToggleAngleOverrideId };
            ToggleAngleOverride = FilterGroup.AddCheckbox(behemoth, Strings.JointAngleOverride, Strings.JointAngleOverrideHint);

            AvailableJointsGroup = AddGroup(Strings.AvailableJoints, TJointInsertPmp.AvailableJointsGroupId);
            ControlParams idler = new() { Id = TJointInsertPmp.ListAvailableJointsId };
            ListAvailableJoints = AvailableJointsGroup.AddListbox(idler, false);
            // Both buttons use horizontal text alignment.
            ControlParams ergo = new() { Id = TJointInsertPmp.ButtonAddJointId, LeftAlign = LeftAlign.ALIGN_TEXT_HORIZONTAL };
            ButtonAddJoint = AvailableJointsGroup.AddButton(ergo, Strings.AddJoint, Strings.AddJointHint);

            ChosenJointsGroup = AddGroup(Strings.ChosenJoints, TJointInsertPmp.ChosenJointsGroupId);
            ControlParams comut = new() { Id = TJointInsertPmp.ListChosenJointsId };
            ListChosenJoints = ChosenJointsGroup.AddListbox(comut, false);
            ControlParams ritalin = new() { Id = TJointInsertPmp.ButtonRemoveJointId, LeftAlign = LeftAlign.ALIGN_TEXT_HORIZONTAL };
            ButtonRemoveJoint = ChosenJointsGroup.AddButton(ritalin, Strings.RemoveJoint, Strings.RemoveJointHint);
        }

        /// <summary>
        /// Each call creates a new handler bound to this page and the stored add-in.
        /// </summary>
        public override Handler GetHandler() => new TJointInsertPmpHandler(this, addin);
    }
}
