/*
 * Builds the face cut page in two groups. The first group holds a selection box that accepts a
 * face or a plane, shown in rainbow colour, and a checkbox that reverses the cut. The second group
 * holds a selection box for profile components, shown in orange. The two boxes use different
 * marks, 1 and 2, so their selections stay apart. The handler hides the second group until a face
 * or plane is chosen.
 */
using System.Collections.Generic;

using Zenledex.Core;
using Zenledex.Core.Sw;
using Zenledex.Core.Sw.Pmps;

namespace Zenledex.AluFrame {
    internal class FaceCutPmp : Pmp {
        private readonly Addin addin;

        internal const int GroupFaceId = 100;
        internal const int SelectFaceId = 101;
        internal const int ToggleReverseCutId = 102;

        internal const int GroupSelectBeamsId = 200;
        internal const int SelectBeamsId = 201;

        /// <summary>
        /// The two values differ so that selections made in each box carry their own mark.
        /// </summary>
        internal const int SelectFaceMark = 1;
        internal const int SelectBeamsMark = 2;

        internal Group GroupFace { get; private set; }
        internal Selectionbox SelectFace { get; private set; }
        internal Checkbox ToggleReverseCut { get; private set; }

        internal Group GroupSelectBeams { get; private set; }
        internal Selectionbox SelectBeams { get; private set; }

        internal FaceCutPmp(Addin addin): base(Strings.FaceCut, true, false, addin.SldWorks) {
            this.addin = addin;
        }

        public override void Build() {
            // Face selection
            GroupFace = AddGroup(Strings.SelectPlaneOrFace, GroupFaceId);

            var selectFaceParams = new ControlParams();
            selectFaceParams.Id = SelectFaceId;
            SelectFace = GroupFace.AddSelectionbox(selectFaceParams, Strings.SelectPlaneOrFaceHint, SelectFaceMark, true);
            SelectFace.SetColor(SelectionColor.Rainbow);

            // Both planar faces and reference planes are accepted as the cut source; the handler
            // builds FaceCutParams for either type.
            var allowedFilters = new HashSet<SelectionBoxType>() { SelectionBoxType.Face, SelectionBoxType.Plane };
            SelectFace.SetFilter(allowedFilters);
            SelectFace.SetIcon(ControlIcon.Face);

            var toggleReverseCutParams = new ControlParams();
            toggleReverseCutParams.Id = ToggleReverseCutId;
            ToggleReverseCut = GroupFace.AddCheckbox(toggleReverseCutParams, Strings.ReverseFaceCut, Strings.ReverseFaceCutHint);


            // Profiles selection.
            GroupSelectBeams = AddGroup(Strings.SelectFaceCutProfiles, GroupSelectBeamsId);

            var selectBeamsParams = new ControlParams();   
            selectBeamsParams.Id = SelectBeamsId;
            SelectBeams = GroupSelectBeams.AddSelectionbox(selectBeamsParams, Strings.SelectFaceCutProfilesHint, SelectBeamsMark, false);
            SelectBeams.SetColor(SelectionColor.Orange);
            // The filter admits any component; the handler then refuses components that lack the
            // profile attribute.
            SelectBeams.SetFilter(new HashSet<SelectionBoxType>() { SelectionBoxType.Component });
            SelectBeams.SetIcon(ControlIcon.BeamCuts);
        }

        public override Handler GetHandler() => new FaceCutPmpHandler(addin, this);
    }
}
