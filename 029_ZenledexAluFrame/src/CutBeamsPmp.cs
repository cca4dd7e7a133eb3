/*
 * Builds a page with two single-mode selection boxes for bodies, each in its own group with its
 * own mark: red for beams to cut and green for beams to cut against. Their IDs, 101 and 202, are
 * the values CutBeamsHandler switches on, and GetHandler creates that handler bound to this page.
 */
using Zenledex.Core.Sw;
using Zenledex.Core.Sw.Pmps;
using System;
using System.Collections.Generic;

namespace Zenledex.AluFrame
{
    internal class CutBeamsPmp : Pmp
    {
        internal const int SelectCutBeamsGroupId = 100;
        internal const int SelectCutBeamsId = 101;

        internal const int SelectCrossBeamsGroupId = 200;
        /// <summary>
        /// The cross-beam box ID is 202, not 201, and this is the value CutBeamsHandler matches.
        /// </summary>
        internal const int SelectCrossBeamsId = 202;

        internal const int SelectCutBeamsMark = 1;
        internal const int SelectCrossBeamsMark = 2;

        private readonly Addin addin;

        internal Group SelectCutBeamsGroup { get; private set; }
        internal Selectionbox SelectCutBeams { get; private set; }

        internal Group SelectCrossBeamsGroup { get; private set; }
        internal Selectionbox SelectCrossBeams { get; private set; }
        internal CutBeamsPmp(Addin addin) : base(Strings.CutProfiles, hasPin: false, handleKeyboardInput: false, addin.SldWorks)
        {
            this.addin = addin ?? throw new ArgumentNullException(nameof(addin));
        }

        /// <summary>
        /// Adds all tabs, groups, and controls to the <c>PMP</c>.
        /// </summary>
        /// <seealso cref="Pmp.Build"/>
        public override void Build()
        {
            // One filter set is shared by both boxes, so both accept only bodies.
            var nonConnectableBeamFilter = new HashSet<SelectionBoxType> { SelectionBoxType.Bodies };
            SelectCutBeamsGroup = AddGroup(Strings.SelectProfiles, SelectCutBeamsGroupId);
            var SelectCutBeamsParams = new ControlParams
            {
                Id = SelectCutBeamsId
            };
            // Created with single set to true and mark 1; the cross-beam box uses mark 2.
            SelectCutBeams = SelectCutBeamsGroup.AddSelectionbox(SelectCutBeamsParams, Strings.SelectCutProfilesHint, mark: SelectCutBeamsMark, single: true);
            SelectCutBeams.SetColor(SelectionColor.Red);
            SelectCutBeams.SetFilter(nonConnectableBeamFilter);
            SelectCutBeams.SetIcon(ControlIcon.SelectlineComponent);

            SelectCrossBeamsGroup = AddGroup(Strings.SelectCutAgainstProfiles, SelectCrossBeamsGroupId);
            // The same ControlParams object is reused for the second box, with only its Id changed
            // to the cross-beam ID.
            SelectCutBeamsParams.Id = SelectCrossBeamsId;
            SelectCrossBeams = SelectCrossBeamsGroup.AddSelectionbox(SelectCutBeamsParams, Strings.SelectCutAgainstProfilesHint, mark: SelectCrossBeamsMark, single: true);
            SelectCrossBeams.SetColor(SelectionColor.Green);
            SelectCrossBeams.SetFilter(nonConnectableBeamFilter);
            SelectCrossBeams.SetIcon(ControlIcon.SelectlineComponent);
        }

        /// <summary>
        /// Gets a <see cref="CutBeamsHandler"/> for this <c>PMP</c>.
        /// </summary>
        /// <returns>The <c>CutBeamsHandler</c>.</returns>
        /// <seealso cref="Pmp.GetHandler"/>
        public override Handler GetHandler()
        {
            // Each call creates a new handler sharing this page and the addin.
            return new CutBeamsHandler(this, addin);
        }
    }
}
