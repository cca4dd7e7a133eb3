/*
 * Builds the property manager page for deleting connections. It has one group with a selection box
 * that accepts only components, and a second group with a list box that allows several selections.
 * The id constants let the handler match events to their controls. The control properties stay
 * null until Build runs. GetHandler gives the page and the add-in to a new DeleteConnHandler.
 */
using System;
using System.Linq;

using Zenledex.Core;
using Zenledex.Core.Sw;
using Zenledex.Core.Sw.Pmps;

namespace Zenledex.AluFrame {
    internal class DeleteConnPmp : Pmp {
        internal const int SelectBeamGroupId = 100;
        internal const int SelectBeamId = 101;

        internal const int ConnListGroupId = 200;
        internal const int ConnListId = 201;

        /// <summary>
        /// Passed as the mark argument when the selection box is created, and stored here so the
        /// handler can refer to the same value.
        /// </summary>
        internal const int SelectBeamMark = 1;

        private readonly Addin addin;

        internal Group SelectBeamGroup { get; private set; }
        internal Selectionbox SelectBeam { get; private set; }


        internal Group ConnListGroup { get; private set; }
        internal Listbox ConnList { get; private set; }

        internal DeleteConnPmp(Addin addin): base(Strings.DeleteConnections, true, false, addin.SldWorks) {
            this.addin = addin ?? throw new ArgumentNullException(nameof(addin));
        }

        public override void Build() {
            // The group is registered with SelectBeamGroupId, so its id differs from the
            // selection box added to it.
            SelectBeamGroup = AddGroup(Strings.SelectProfiles, SelectBeamGroupId);

            var selectBeamParams = new ControlParams() { Id = SelectBeamId };
            SelectBeam = SelectBeamGroup.AddSelectionbox(selectBeamParams, Strings.SelectRemoveConnectionsProfileHint, SelectBeamMark, true);
            SelectBeam.SetColor(SelectionColor.Rainbow);
            // Only components can be picked as profiles; faces, planes and other entities are
            // filtered out.
            SelectBeam.SetFilter(new [] { SelectionBoxType.Component }.ToHashSet());
            SelectBeam.SetIcon(ControlIcon.BeamCuts);

            ConnListGroup = AddGroup(Strings.ChooseConnections, ConnListGroupId);

            var listBoxParams = new ControlParams() { Id = ConnListId };
            // multiSelect lets the user mark several connections in the list at once.
            ConnList = ConnListGroup.AddListbox(listBoxParams, multiSelect: true);
        }

        public override Handler GetHandler() => new DeleteConnHandler(this, addin);
    }
}
