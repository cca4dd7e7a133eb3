using Zenledex.Core.Sw.Pmps;
using System;
using System.Collections.Generic;

namespace Zenledex.AluFrame
{
    /// <summary>Property manager page for end cap insertion.</summary>
    public class FootInsertPmp : Pmp
    {
        /// <summary>The add-in.</summary>
        private readonly Addin addin;

        /// <summary>The ID of the beam selection group.</summary>
        public const int GroupSelectBeamId = 100;

        /// <summary>The ID of the beam selection box.</summary>
        public const int SelectBeamId = 101;

        /// <summary>The ID of the beam end selection group.</summary>
        public const int GroupSetBeamEndId = 200;

        /// <summary>The ID of the front end option widget.</summary>
        public const int OptionBeamEndFrontId = 201;

        /// <summary>The ID of the back end option widget.</summary>
        public const int OptionBeamEndBackId = 202;

        /// <summary>The ID of the joint filter group.</summary>
        public const int GroupFilterId = 300;

        /// <summary>The ID of the "no filter" button.</summary>
        public const int OptionFilterNoneId = 301;

        /// <summary>The ID of the "filter by slot well" button.</summary>
        public const int OptionFilterSlotId = 302;

        /// <summary>The ID of the "filter by grid size" button.</summary>
        public const int OptionFilterGridId = 303;

        /// <summary>The ID of the "filter by exact sizes" button.</summary>
        public const int OptionFilterExactId = 304;

        /// <summary>The ID of the available joints selector group.</summary>
        public const int GroupAvailableJointsId = 400;

        /// <summary>The ID of the available joints list widget.</summary>
        public const int ListAvailableJointsId = 401;

        /// <summary>The ID of the "add joint" button.</summary>
        public const int ButtonAddJointId = 402;

        /// <summary>The ID of the chosen joints selector group.</summary>
        public const int GroupChosenJointsId = 500;

        /// <summary>The ID of the chosen joints list widget.</summary>
        public const int ListChosenJointsId = 501;

        /// <summary>The ID of the "remove joint" button.</summary>
        public const int ButtonRemoveJointId = 502;

        /// <summary>The mark for beam selection.</summary>
        public const int SelectBeamMark = 0b00_00_0_001;

        /// <summary>
        /// The selection widget group for the beam.
        /// </summary>
        public Group GroupSelectBeam { get; private set; } = null!;

        /// <summary>
        /// The selection widget for the beam.
        /// </summary>
        public Selectionbox SelectBeam { get; private set; } = null!;

        /// <summary>
        /// The beam end selection group.
        /// </summary>
        public Group GroupSetBeamEnd { get; private set; } = null!;

        /// <summary>
        /// The front end option button.
        /// </summary>
        public Option OptionBeamEndFront { get; private set; } = null!;

        /// <summary>
        /// The back end option button.
        /// </summary>
        public Option OptionBeamEndBack { get; private set; } = null!;

        /// <summary>
        /// The joint filter group.
        /// </summary>
        public Group GroupFilter { get; private set; } = null!;

        /// <summary>
        /// The "no filter" option button.
        /// </summary>
        public Option OptionFilterNone { get; private set; } = null!;

        /// <summary>
        /// The "filter by slot" option button.
        /// </summary>
        public Option OptionFilterSlot { get; private set; } = null!;

        /// <summary>
        /// The "filter by grid size" option button.
        /// </summary>
        public Option OptionFilterGrid { get; private set; } = null!;

        /// <summary>
        /// The "filter by exact sizes" option button.
        /// </summary>
        public Option OptionFilterExact { get; private set; } = null!;

        /// <summary>
        /// The available joints selection group.
        /// </summary>
        public Group GroupAvailableJoints { get; private set; } = null!;

        /// <summary>
        /// The available joints list widget.
        /// </summary>
        public Listbox ListAvailableJoints { get; private set; } = null!;

        /// <summary>
        /// The "add joint" button.
        /// </summary>
        public Button ButtonAddJoint { get; private set; } = null!;

        /// <summary>
        /// The chosen joints selection group.
        /// </summary>
        public Group GroupChosenJoints { get; private set; } = null!;

        /// <summary>
        /// The chosen joints list widget.
        /// </summary>
        public Listbox ListChosenJoints { get; private set; } = null!;

        /// <summary>
        /// The "remove joint" button.
        /// </summary>
        public Button ButtonRemoveJoint { get; private set; } = null!;

        /// <summary>
        /// Initializes a new instance of the <see cref="FootInsertPmp"/> class.
        /// </summary>
        /// <param name="addin">The add-in.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="addin"/> is <see langword="null"/>.</exception>
        public FootInsertPmp(Addin addin) : base(Strings.InsertEndCap, hasPin: true, handleKeyboardInput: false, addin.SldWorks)
        {
            this.addin = addin ?? throw new ArgumentNullException(nameof(addin));
        }

        public override void Build()
        {
            // Beam selection
            GroupSelectBeam = AddGroup(Strings.SelectEndBeam, GroupSelectBeamId);
            ControlParams SelectBeamParams = new()
            {
                Id = SelectBeamId
            };
            // Only one beam can be selected, since insertion is for a single beam.
            SelectBeam = GroupSelectBeam.AddSelectionbox(
                SelectBeamParams, Strings.SelectEndBeamHint, SelectBeamMark, single: true);
            SelectBeam.SetColor(SelectionColor.Yellow);
            // The filter only limits selection to components; it does not ensure the component is
            // a profile beam.
            SelectBeam.SetFilter(new HashSet<SelectionBoxType>()
            {
                SelectionBoxType.Component,
            });
            SelectBeam.SetIcon(ControlIcon.Beam);

            // Beam end selection
            GroupSetBeamEnd = AddGroup(Strings.BeamEnd, GroupSetBeamEndId);
            ControlParams OptionBeamEndFrontParams = new()
            {
                Id = OptionBeamEndFrontId
            };
            // Front is checked by default; the two options form the front/back choice for the end
            // cap position.
            OptionBeamEndFront = GroupSetBeamEnd.AddOption(
                OptionBeamEndFrontParams, Strings.FrontEnd, Strings.EndCapFrontEndHint, first: true);
            ControlParams OptionBeamEndBackParams = new()
            {
                Id = OptionBeamEndBackId
            };
            OptionBeamEndBack = GroupSetBeamEnd.AddOption(
                OptionBeamEndBackParams, Strings.BackEnd, Strings.EndCapBackEndHint, first: false);

            // Joint filtering
            GroupFilter = AddGroup(Strings.JointFilter, GroupFilterId);
            ControlParams OptionFilterNoneParams = new()
            {
                Id = OptionFilterNoneId
            };
            // Starts with no filter, so all joints are listed.
            OptionFilterNone = GroupFilter.AddOption(
                OptionFilterNoneParams, Strings.JointFilterNone, Strings.JointFilterNoneHint, first: true);
            ControlParams OptionFilterSlotParams = new()
            {
                Id = OptionFilterSlotId,
                SmallGapAbove = true
            };
            // Each filter option adds a small gap above it to separate it visually from the one
            // before.
            OptionFilterSlot = GroupFilter.AddOption(
                OptionFilterSlotParams, Strings.JointFilterSlot, Strings.JointFilterSlotHint, first: false);
            ControlParams OptionFilterGridParams = new()
            {
                Id = OptionFilterGridId,
                SmallGapAbove = true
            };
            OptionFilterGrid = GroupFilter.AddOption(
                OptionFilterGridParams, Strings.JointFilterGrid, Strings.JointFilterGridHint, first: false);
            ControlParams OptionFilterExactParams = new()
            {
                Id = OptionFilterExactId,
                SmallGapAbove = true
            };
            OptionFilterExact = GroupFilter.AddOption(
                OptionFilterExactParams, Strings.JointFilterExact, Strings.JointFilterExactHint, first: false);

            // Available joints select
            GroupAvailableJoints = AddGroup(Strings.AvailableJoints, GroupAvailableJointsId);
            ControlParams ListAvailableJointsParams = new()
            {
                Id = ListAvailableJointsId
            };
            // Single selection, so the add button acts on one available joint at a time.
            ListAvailableJoints = GroupAvailableJoints.AddListbox(ListAvailableJointsParams, multiSelect: false);
            ControlParams ButtonAddJointParams = new()
            {
                Id = ButtonAddJointId,
                LeftAlign = LeftAlign.Medium
            };
            ButtonAddJoint = GroupAvailableJoints.AddButton(ButtonAddJointParams, Strings.AddJoint, Strings.AddJointHint);

            // Chosen joints selection
            GroupChosenJoints = AddGroup(Strings.ChosenJoints, GroupChosenJointsId);
            ControlParams ListChosenJointsParams = new()
            {
                Id = ListChosenJointsId
            };
            // Single selection, so the remove button acts on one chosen joint at a time.
            ListChosenJoints = GroupChosenJoints.AddListbox(ListChosenJointsParams, multiSelect: false);
            ControlParams ButtonRemoveJointParams = new()
            {
                Id = ButtonRemoveJointId,
                LeftAlign = LeftAlign.Medium
            };
            ButtonRemoveJoint = GroupChosenJoints.AddButton(ButtonRemoveJointParams, Strings.RemoveJoint, Strings.RemoveJointHint);
        }

        /// <summary>
        /// Each call returns a fresh handler bound to this page and the add-in.
        /// </summary>
        public override Handler GetHandler() => new FootInsertPmpHandler(this, addin);
    }
}
