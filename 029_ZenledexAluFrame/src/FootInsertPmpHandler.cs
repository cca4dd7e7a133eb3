/*
 * Drives a property page that inserts foot joints at one end of a selected profile beam. Selecting
 * a beam yields foot situations for the chosen end. Each situation is matched against the joint
 * database under the current beam-id filter, which builds a label-sorted joints array whose
 * indices move between an available set and a chosen set as the user adds or removes them. Chosen
 * joints are previewed as green bodies, and the joint selected in either list is shown or
 * recolored orange-red. Execute inserts every chosen joint into the assembly. The beam end and
 * filter are restored from stored user input on activation and saved after execution.
 */
using Zenledex.Alu;
using Zenledex.Core;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Sw;
using Zenledex.Core.Sw.Pmps;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Zenledex.AluFrame {
    public class FootInsertPmpHandler : Zenledex.Core.Sw.Pmps.Handler {
        private readonly FootInsertPmp pmp;
        private readonly Addin addin;

        /// <summary>
        /// Assembly taken from the active model on activation and released in AfterClose.
        /// </summary>
        private IAssemblyModel model;
        private AluBeam beam;
        private BeamEnd beamEnd;
        /// <summary>
        /// Null while no beam is selected; UpdateJoints treats null as no joints at all. It is set
        /// and cleared together with beam.
        /// </summary>
        private IEnumerable<FootSituation> situations;
        private BeamIdFilter beamIdFilter;
        /// <summary>
        /// Label-sorted candidates. availableJoints and chosenJoints hold indices into this array,
        /// and those indices only mean something until UpdateJoints rebuilds it, which is why that
        /// method empties chosenJoints first.
        /// </summary>
        private JointSituation[] joints;
        /// <summary>
        /// Joint index, not list position, of the item selected in each list. Selecting in one list
        /// clears the other, so at most one of the two holds a value.
        /// </summary>
        private int? selectedAvailableJoint;
        private int? selectedChosenJoint;
        /// <summary>
        /// Disjoint sets of joint indices. They are sorted so that enumerating them gives the same
        /// order as the list items, which lets ElementAt turn a list position back into a joint
        /// index.
        /// </summary>
        private SortedSet<int> availableJoints;
        private SortedSet<int> chosenJoints;
        /// <summary>
        /// Preview bodies for each chosen joint index, kept in step with chosenJoints by
        /// UpdateChosenJointPreviews.
        /// </summary>
        private Dictionary<int, List<PreviewBody>> chosenJointPreviews;
        /// <summary>
        /// Component that preview bodies are displayed against. While it is null, the preview
        /// methods show a tooltip instead of drawing.
        /// </summary>
        private IComponent previewBinding;
        /// <summary>
        /// Orange-red bodies for the joint currently selected in the available list.
        /// </summary>
        private List<PreviewBody> selectedJointPreview;
        /// <summary>
        /// Chosen joint whose previews are currently recolored orange-red, remembered so
        /// ClearSelectionPreviews can turn them green again.
        /// </summary>
        private int? highlightedChosenJoint;
        /// <summary>
        /// Set while the handler itself changes list items or selections, so
        /// OnListboxSelectionChanged ignores the events this causes.
        /// </summary>
        private bool blockListTriggers;

        internal FootInsertPmpHandler(FootInsertPmp pmp, Addin addin) {
            this.pmp = pmp ?? throw new ArgumentNullException(nameof(pmp));
            this.addin = addin ?? throw new ArgumentNullException(nameof(addin));
        }

        /// <summary>
        /// A missing or unparsable stored value falls back to Front and Slot. A stored value that
        /// parses to something outside the switch cases, such as a bare number, reaches the default
        /// case and throws.
        /// </summary>
        public override void AfterActivation(bool wasPinned) {
            model = (IAssemblyModel)addin.SldWorks.GetActiveModel();

            if (!Enum.TryParse(
                value: addin.AluDatabase.LoadUserInput("InsertFootPmp", "BeamEnd", string.Empty),
                result: out beamEnd
            )) {
                beamEnd = BeamEnd.Front;
            }
            switch (beamEnd) {
                case BeamEnd.Front: pmp.OptionBeamEndFront.SetChecked(true); break;
                case BeamEnd.Back: pmp.OptionBeamEndBack.SetChecked(true); break;
                default: throw new Exception("Invalid enum value.");
            }

            if (!Enum.TryParse(
                value: addin.AluDatabase.LoadUserInput("InsertFootPmp", "BeamIdFilter", string.Empty),
                result: out beamIdFilter
            )) {
                beamIdFilter = BeamIdFilter.Slot;
            }
            switch (beamIdFilter) {
                case BeamIdFilter.None:   pmp.OptionFilterNone.SetChecked(true); break;
                case BeamIdFilter.Slot:   pmp.OptionFilterSlot.SetChecked(true); break;
                case BeamIdFilter.Grid:   pmp.OptionFilterGrid.SetChecked(true); break;
                case BeamIdFilter.Exact:  pmp.OptionFilterExact.SetChecked(true); break;
                default: throw new Exception("Invalid enum value.");
            }

            // Created here rather than in the constructor because AfterClose nulls them. They must
            // exist before a selection event reaches UpdateJoints.
            availableJoints = new SortedSet<int>();
            chosenJoints = new SortedSet<int>();
            selectedJointPreview = new List<PreviewBody>();
            chosenJointPreviews = new Dictionary<int, List<PreviewBody>>();
            // Looked up once per activation; all previews of this session use this binding.
            previewBinding = PreviewBody.FindPreviewBinding(model);

            // Both buttons stay disabled until an item in the matching list is selected.
            pmp.ButtonAddJoint.SetEnabled(false);
            pmp.ButtonRemoveJoint.SetEnabled(false);
        }

        /// <summary>
        /// Hides every preview whether or not the page executes, so no preview bodies stay in the
        /// model after closing.
        /// </summary>
        public override void BeforeClose(bool willExecute) {
            ClearAllPreviews();
            previewBinding = null;
        }

        /// <summary>
        /// Inserts the chosen joints in ascending index order, which is label order. The
        /// recent-documents lock and auto-normal-to-sketch are restored in finally even when
        /// insertion throws. A file-name or file-version exception shows an error and skips the
        /// remaining joints, while any other exception propagates before the inputs are saved.
        /// </summary>
        public override void Execute(bool isPinned) {
            addin.SldWorks.LockRecentDocumentsList(value: true);
            var wasAutoNormalToSketch = addin.SldWorks.AutoNormalToSketch(value: false);
            bool someCutFacesMissing = false;
            try {
                var assembly_ = new AluAssembly(model);
                foreach(var index in chosenJoints ) {
                    assembly_.InsertFoot(
                        situation: joints[index].situation,
                        data: joints[index].data,
                        connectionSubAssemblies: addin.Settings.ConnectionSubAssemblies,
                        cutFaceNotFound: out bool cutFacesMissing
                    );
                    // Collected across all joints so the warning is shown once at the end rather
                    // than per insertion.
                    if( cutFacesMissing ) {
                        someCutFacesMissing = true;
                    }
                }
            } catch( ModelFileNameException ) {
                addin.SldWorks.ShowErrorMessage(message: Strings.InsertPartFileNameError);
            } catch( ModelFileVersionException ) {
                addin.SldWorks.ShowErrorMessage(message: Strings.InsertPartFileVersionError);
            } finally {
                addin.SldWorks.LockRecentDocumentsList(value: false);
                addin.SldWorks.AutoNormalToSketch(value: wasAutoNormalToSketch);
            }
            // Reached also after one of the two caught exceptions stopped the insertions, so the
            // end and filter are remembered anyway.
            addin.AluDatabase.SaveUserInput("InsertFootPmp", "BeamEnd", string.Empty, beamEnd.ToString());
            addin.AluDatabase.SaveUserInput("InsertFootPmp", "BeamIdFilter", string.Empty, beamIdFilter.ToString());
            if( someCutFacesMissing ) {
                addin.SldWorks.ShowWarningMessage(message: Strings.JointCutFaceMissing);
            }
        }

        /// <summary>
        /// Preview bodies were already hidden in BeforeClose. The collections stay null until the
        /// next AfterActivation recreates them.
        /// </summary>
        public override void AfterClose() {
            beam = null;
            situations = null;
            joints = null;
            selectedAvailableJoint = null;
            selectedChosenJoint = null;
            availableJoints = null;
            chosenJoints = null;
            chosenJointPreviews = null;
            selectedJointPreview = null;
            highlightedChosenJoint = null;
            model = null;
        }

        /// <summary>
        /// Refuses a component without the "KlAluBeam" attribute, or a beam with no foot situations
        /// at the current end, by returning false after a tooltip. Joints are not rebuilt here;
        /// OnSelectionboxListChanged does that.
        /// </summary>
        public override bool OnSubmitSelection(int id, ModelObject selection) {
            switch (id) {
                case FootInsertPmp.SelectBeamId: {
                    var beamSubAssembly_ = (IComponent)selection;
                    var beamAttr = beamSubAssembly_.GetAttributeByName(name: "KlAluBeam");
                    if (beamAttr == null) {
                        pmp.SelectBeam.ShowBubbleTooltip(
                            title: Strings.InvalidSelection,
                            text: Strings.ComponentNotProfileMessage,
                            bitmap: addin.ErrorBitmapFile
                        );
                        return false;
                    }
                    var beam_ = new AluBeam(component: beamSubAssembly_, storage: addin.BeamDb);
                    // Situations depend on the current beam end; ReloadSituations recomputes them
                    // when the end option changes.
                    var situations_ = beam_.FootSituations(beamEnd: beamEnd);
                    if (!situations_.Any()) {
                        pmp.SelectBeam.ShowBubbleTooltip(
                            title: Strings.InvalidSelection,
                            text: Strings.ProfileNoChannelsMessage,
                            bitmap: addin.ErrorBitmapFile
                        );
                        return false;
                    }
                    // Assigned only after both checks pass, so a refused selection leaves the
                    // previous beam and situations in place.
                    situations = situations_;
                    beam = beam_;
                    return true;
                }
                default: {
                    return true;
                }
            }
        }

        /// <summary>
        /// Any change of the beam box rebuilds the joints, which also discards every chosen joint.
        /// Beam and situations are dropped only when the box becomes empty.
        /// </summary>
        public override void OnSelectionboxListChanged(int id, int count) {
            switch( id ) {
                case FootInsertPmp.SelectBeamId: {
                    if (count == 0) {
                        beam = null;
                        situations = null;
                    }
                    UpdateJoints();
                    return;
                }
            }
        }

        /// <summary>
        /// Filter options only re-match the database against unchanged situations. The beam-end
        /// options first recompute the situations, since these depend on the end. Both paths
        /// discard the chosen joints.
        /// </summary>
        public override void OnOptionCheck(int id) {
            switch( id ) {
                case FootInsertPmp.OptionFilterNoneId: {
                    beamIdFilter = BeamIdFilter.None;
                    UpdateJoints();
                    return;
                }
                case FootInsertPmp.OptionFilterSlotId: {
                    beamIdFilter = BeamIdFilter.Slot;
                    UpdateJoints();
                    return;
                }
                case FootInsertPmp.OptionFilterGridId: {
                    beamIdFilter = BeamIdFilter.Grid;
                    UpdateJoints();
                    return;
                }
                case FootInsertPmp.OptionFilterExactId: {
                    beamIdFilter = BeamIdFilter.Exact;
                    UpdateJoints();
                    return;
                }
                case FootInsertPmp.OptionBeamEndFrontId: {
                    beamEnd = BeamEnd.Front;
                    ReloadSituations();
                    return;
                }
                case FootInsertPmp.OptionBeamEndBackId: {
                    beamEnd = BeamEnd.Back;
                    ReloadSituations();
                    return;
                }
            }
        }

        /// <summary>
        /// Only the first selected item is used. Selecting in one list first clears the other
        /// list's selection with triggers blocked, so that clearing does not re-enter this method
        /// and wipe out the new selection.
        /// </summary>
        public override void OnListboxSelectionChanged(int id) {
            if( blockListTriggers ) { return; }
            switch( id ) {
                case FootInsertPmp.ListAvailableJointsId: {
                    ClearSelectionPreviews();
                    blockListTriggers = true;
                    pmp.ListChosenJoints.SetSelectedItems(selectedItems: new HashSet<int>());
                    selectedChosenJoint = null;
                    blockListTriggers = false;
                    var selectionIndices_ = pmp.ListAvailableJoints.GetSelectedItems();
                    if( selectionIndices_.Count == 0 ) {
                        selectedAvailableJoint = null;
                        pmp.ButtonAddJoint.SetEnabled(false);
                        return;
                    }
                    // The list position maps to a joint index through the sorted set; for example,
                    // with available {1,4,6}, position 2 gives joint 6.
                    var index_ = availableJoints.ElementAt(selectionIndices_.First());
                    selectedAvailableJoint = index_;
                    // An available joint has no preview yet, so a new orange-red one is drawn. A
                    // chosen joint already has a green preview, which is only recolored below.
                    AddSelectedJointPreview(index: index_);
                    pmp.ButtonAddJoint.SetEnabled(true);
                    return;
                }
                case FootInsertPmp.ListChosenJointsId: {
                    ClearSelectionPreviews();
                    blockListTriggers = true;
                    pmp.ListAvailableJoints.SetSelectedItems(selectedItems: new HashSet<int>());
                    selectedAvailableJoint = null;
                    blockListTriggers = false;
                    var selectionIndices_ = pmp.ListChosenJoints.GetSelectedItems();
                    if( selectionIndices_.Count == 0 ) {
                        selectedChosenJoint = null;
                        pmp.ButtonRemoveJoint.SetEnabled(false);
                        return;
                    }
                    var index_ = chosenJoints.ElementAt(selectionIndices_.First());
                    selectedChosenJoint = index_;
                    SetChosenJointHighlight(index: index_, highlight: true);
                    // Remembered so the next ClearSelectionPreviews can recolor it back to green.
                    highlightedChosenJoint = index_;
                    pmp.ButtonRemoveJoint.SetEnabled(true);
                    return;
                }
            }
        }

        /// <summary>
        /// Moves the selected index between the two sets, then redraws both lists, which clears
        /// both selections and disables both buttons. The .Value reads depend on each button being
        /// enabled only while its matching selection holds a value.
        /// </summary>
        public override void OnButtonPress(int id) {
            switch( id ) {
                case FootInsertPmp.ButtonAddJointId: {
                    var index_ = selectedAvailableJoint.Value;
                    availableJoints.Remove(item: index_);
                    chosenJoints.Add(item: index_);
                    UpdateChosenJoints();
                    return;
                }
                case FootInsertPmp.ButtonRemoveJointId: {
                    var index_ = selectedChosenJoint.Value;
                    availableJoints.Add(item: index_);
                    chosenJoints.Remove(item: index_);
                    UpdateChosenJoints();
                    return;
                }
            }
        }

        /// <summary>
        /// With no beam, situations is already null, and UpdateJoints then empties the lists.
        /// </summary>
        private void ReloadSituations() {
            if (beam != null) {
                situations = beam.FootSituations(beamEnd);
            }
            UpdateJoints();
        }

        /// <summary>
        /// Previews and chosen joints are cleared first because the indices are about to be
        /// reassigned. One entry is made per pair of situation and matching foot, so the same foot
        /// can appear once per situation. For example, two situations matching three and one feet
        /// give four joints, all made available as {0,1,2,3}.
        /// </summary>
        private void UpdateJoints() {
            ClearAllPreviews();
            chosenJoints.Clear();
            if( situations == null ) {
                joints = null;
                availableJoints.Clear();
            } else {
                var joints_ = new List<JointSituation>();
                foreach( var situation_ in situations ) {
                    foreach( var data_ in addin.JointDb.MatchingFeet(situation: situation_, beamIdFilter: beamIdFilter) ) {
                        joints_.Add(new JointSituation() {
                            label = data_.Name(),
                            situation = situation_,
                            data = data_
                        });
                    }
                }
                // OrderBy is stable, so entries with equal labels keep their situation order.
                joints = joints_.OrderBy(j => j.label).ToArray();
                availableJoints = new SortedSet<int>(Enumerable.Range(0, joints.Length));
            }
            UpdateChosenJoints();
        }

        /// <summary>
        /// Rewrites both lists from the sets in ascending index order, and therefore in label
        /// order. Resetting the items drops any list selection, so both selected fields are cleared
        /// with triggers blocked. Then the selection visuals go, the chosen previews are synced and
        /// both buttons are disabled, since nothing is selected. When joints is null, both sets are
        /// empty and no index is read.
        /// </summary>
        private void UpdateChosenJoints() {
            blockListTriggers = true;
            // Each index yields exactly one item, its label.
            var availableLabels_ = from i in availableJoints
                from availableLabel_ in new [] { joints[i].label}
                select availableLabel_;
            pmp.ListAvailableJoints.SetItems(items: availableLabels_.ToArray());
            selectedAvailableJoint = null;
            var chosenLabels_ = from i in chosenJoints
                from chosenLabel_ in new [] { joints[i].label}
                select chosenLabel_;
            pmp.ListChosenJoints.SetItems(items: chosenLabels_.ToArray());
            selectedChosenJoint = null;
            blockListTriggers = false;

            ClearSelectionPreviews();
            UpdateChosenJointPreviews();

            pmp.ButtonAddJoint.SetEnabled(false);
            pmp.ButtonRemoveJoint.SetEnabled(false);
        }

        /// <summary>
        /// Hides and forgets every preview body. highlightedChosenJoint is reset because the bodies
        /// it referred to are gone.
        /// </summary>
        private void ClearAllPreviews() {
            ClearSelectedJointPreview();
            foreach( var jointPreview_ in chosenJointPreviews.Values ) {
                foreach( var body_ in jointPreview_ ) {
                    body_.Hide();
                }
            }
            chosenJointPreviews.Clear();
            highlightedChosenJoint = null;
        }

        /// <summary>
        /// Removes only the selection-level visuals: the orange-red preview of an available joint,
        /// and the highlight of a chosen joint, which turns green again. Chosen previews stay
        /// displayed.
        /// </summary>
        private void ClearSelectionPreviews() {
            ClearSelectedJointPreview();
            if (highlightedChosenJoint.HasValue) {
                SetChosenJointHighlight(index: highlightedChosenJoint.Value, highlight: false);
                highlightedChosenJoint = null;
            }
        }

        private void ClearSelectedJointPreview() {
            foreach( var body_ in selectedJointPreview ) {
                body_.Hide();
            }
            selectedJointPreview.Clear();
        }

        /// <summary>
        /// Recolors the preview for index; does nothing if previews could not be created because
        /// the binding was missing.
        /// </summary>
        private void SetChosenJointHighlight(int index, bool highlight) {
            // These are the same two colors used when the selection and chosen previews are
            // created.
            var color_ = highlight ? KnownColor.OrangeRed : KnownColor.LightGreen;
            if( !chosenJointPreviews.TryGetValue(index, out var jointPreview_) ) {
                return;
            }
            foreach( var body_ in jointPreview_ ) {
                body_.SetColor(color: Color.FromKnownColor(color: color_));
            }
        }

        /// <summary>
        /// Works by difference. Previews of indices no longer chosen are hidden, bodies are created
        /// only for newly chosen indices, and existing previews are left untouched. For example,
        /// previews {1,3} with chosen {3,5} hide 1 and create 5. ToHashSet materializes each
        /// difference before the dictionary is modified.
        /// </summary>
        private void UpdateChosenJointPreviews() {
            foreach( var index_ in chosenJointPreviews.Keys.Except(second: chosenJoints).ToHashSet() ) {
                var jointPreview_ = chosenJointPreviews[index_];
                foreach( var body_ in jointPreview_ ) {
                    body_.Hide();
                }
                chosenJointPreviews.Remove(index_);
            }
            // Removal runs before this check, so unchosen previews are hidden even when no new
            // ones can be drawn.
            if( previewBinding == null ) {
                pmp.ButtonAddJoint.ShowBubbleTooltip(
                    title: Strings.PreviewError,
                    text: Strings.PreviewErrorMsg,
                    bitmap: null
                );
                return;
            }
            var preview_ = new PartPreview(addin: addin);
            foreach( var index_ in chosenJoints.Except(second: chosenJointPreviews.Keys).ToHashSet() ) {
                var joint_ = joints[index_];
                var jointPreview_ = new List<PreviewBody>();
                foreach( var part_ in joint_.data.Parts().Values ) {
                    // Each part of the foot becomes a separate body placed with the situation's
                    // coordinates.
                    var body_ = preview_.CreatePreview(part: part_, transform: joint_.situation.Coords);
                    body_.Color = Color.FromKnownColor(color: KnownColor.LightGreen);
                    body_.Display(binding: previewBinding);
                    jointPreview_.Add(item: body_);
                }
                chosenJointPreviews[index_] = jointPreview_;
            }
        }

        /// <summary>
        /// Appends to selectedJointPreview. Callers clear it first through ClearSelectionPreviews,
        /// so only one joint's selection preview is shown at a time.
        /// </summary>
        private void AddSelectedJointPreview(int index) {
            if( previewBinding == null ) {
                pmp.ListAvailableJoints.ShowBubbleTooltip(
                    title: Strings.PreviewError,
                    text: Strings.PreviewErrorMsg,
                    bitmap: null
                );
                return;
            }
            var joint_ = joints[index];
            var preview_ = new PartPreview(addin: addin);
            foreach( var part_ in joint_.data.Parts().Values ) {
                var body_ = preview_.CreatePreview(part: part_, transform: joint_.situation.Coords);
                body_.Color = Color.FromKnownColor(color: KnownColor.OrangeRed);
                body_.Display(binding: previewBinding);
                selectedJointPreview.Add(item: body_);
            }
        }

        /// <summary>
        /// Pairs a foot with the situation it was matched for. The label is the foot's name, used
        /// both for sorting and as the list text.
        /// </summary>
        private struct JointSituation {
            internal string label;
            internal FootSituation situation;
            internal FootData data;
        }
    }
}
