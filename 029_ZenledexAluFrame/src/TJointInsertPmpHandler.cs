/*
 * Drives a property-manager page that inserts T-joints between a chosen end beam and cross beam in
 * the active assembly. The selection callbacks check both picks and store their axis
 * intersections. Changes to the selection boxes, filter options and angle checkbox all lead to
 * UpdateJoints, which rebuilds a label-sorted joint array and resets both lists. Joints are always
 * referred to by their index into that array: availableJoints and chosenJoints split the indices
 * between them, and previews are kept per index. AfterActivation must run first because it creates
 * the collections the other methods dereference with `!`; Execute inserts each chosen joint, and
 * AfterClose drops the session state.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using Zenledex.Core.Sw.Pmps;

namespace Zenledex.AluFrame
{
    public class TJointInsertPmpHandler : Handler
    {
        private readonly TJointInsertPmp pmp;
        private readonly Addin addin;
        private Core.IAssemblyModel? model;
        private Alu.AluBeam? endBeam;
        private Alu.AluBeam? crossBeam;
        /// <summary>
        /// Non-empty result of TIntersectionsWith for the current beam pair, or null once either
        /// selection box is emptied; UpdateJoints treats null as no joints at all.
        /// </summary>
        private System.Collections.Generic.IEnumerable<Alu.ITIntersection>? intersections;
        private Alu.BeamIdFilter beamIdFilter;
        private bool ignoreAngle;
        /// <summary>
        /// Sorted by label and replaced on every UpdateJoints, so indices held in the sets, the
        /// preview dictionary and the selected fields are only meaningful for the current array.
        /// </summary>
        private JointSituation[]? joints;
        /// <summary>
        /// Joint indices into joints, not list positions.
        /// </summary>
        private int? selectedAvailableJoint;
        private int? selectedChosenJoint;
        /// <summary>
        /// SortedSet keeps ascending index order, which is label order because joints is sorted by
        /// label, so list position p maps to ElementAt(p).
        /// </summary>
        private System.Collections.Generic.SortedSet<int>? availableJoints;
        private System.Collections.Generic.SortedSet<int>? chosenJoints;
        /// <summary>
        /// Bodies shown for each chosen joint, LightGreen normally and OrangeRed while highlighted.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<PreviewBody>>? chosenJointPreviews;
        /// <summary>
        /// Component the preview bodies are displayed against; when null, previews are skipped and
        /// a tooltip is shown instead.
        /// </summary>
        private Core.ModelObjects.IComponent? previewBinding;
        private System.Collections.Generic.List<PreviewBody>? selectedJointPreview;
        /// <summary>
        /// Chosen joint whose previews are currently recoloured OrangeRed, kept so
        /// ClearSelectionPreviews can turn them back to LightGreen.
        /// </summary>
        private int? highlightedChosenJoint;
        /// <summary>
        /// Set while the code itself rewrites list items or selections, so any
        /// OnListboxSelectionChanged call arriving meanwhile returns at once.
        /// </summary>
        private bool blockListTriggers;

        internal TJointInsertPmpHandler(TJointInsertPmp pmp, Addin addin)
        {
            this.pmp = pmp ?? throw new ArgumentNullException(nameof(pmp));
            this.addin = addin ?? throw new ArgumentNullException(nameof(addin));
        }

        public override void AfterActivation(bool wasPinned)
        {
            // The cast assumes the active document is an assembly.
            model = (Core.IAssemblyModel)addin.SldWorks.GetActiveModel();

            // Restores the filter saved by Execute; a missing or unparsable value falls back to
            // slot.
            if (!Enum.TryParse(addin.AluDatabase.LoadUserInput("InsertTJointPmp", "BeamIdFilter", string.Empty), out beamIdFilter))
            {
                beamIdFilter = Alu.BeamIdFilter.slot;
            }
            switch (beamIdFilter)
            {
                case Alu.BeamIdFilter.none:
                    pmp.OptionFilterNone.SetChecked(true);
                    break;

                case Alu.BeamIdFilter.slot:
                    pmp.OptionFilterSlot.SetChecked(true);
                    break;

                case Alu.BeamIdFilter.grid:
                    pmp.OptionFilterGrid.SetChecked(true);
                    break;

                case Alu.BeamIdFilter.exact:
                    pmp.OptionFilterExact.SetChecked(true);
                    break;

                default:
                    throw new Exception("Invalid enum value.");
            }
            // An unsaved or unparsable value leaves the angle check active.
            if (!bool.TryParse(addin.AluDatabase.LoadUserInput("InsertTJointPmp", "IgnoreAngle", string.Empty), out ignoreAngle))
            {
                ignoreAngle = false;
            }
            pmp.ToggleAngleOverride.SetChecked(ignoreAngle);
            // Fresh collections for each activation; every later callback relies on them existing.
            availableJoints = new System.Collections.Generic.SortedSet<int>();
            chosenJoints = new System.Collections.Generic.SortedSet<int>();
            selectedJointPreview = new System.Collections.Generic.List<PreviewBody>();
            chosenJointPreviews = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<PreviewBody>>();
            // May be null, in which case the preview methods show an error tooltip rather than
            // drawing.
            previewBinding = PreviewBody.FindPreviewBinding(model);

            // Nothing is selected yet, so neither button has an index to act on.
            pmp.ButtonAddJoint.SetEnabled(false);
            pmp.ButtonRemoveJoint.SetEnabled(false);
        }

        public override void BeforeClose(bool willExecute)
        {
            // Hides every preview body whether the page is executing or being cancelled.
            ClearAllPreviews();
            previewBinding = null;
        }

        public override void Execute(bool isPinned)
        {
            // The recent-documents list is locked and auto-normal-to-sketch is switched off during
            // insertion; the previous auto-normal value is put back in finally even if insertion
            // throws.
            addin.SldWorks.LockRecentDocumentsList(true);
            bool legacyNormalToSketch = addin.SldWorks.AutoNormalToSketch(false);
            // Becomes true if any InsertTJoint reports didWrite, which leads to a single
            // JointCutFaceMissing warning after all insertions.
            bool written = false;
            try
            {
                var component = new Alu.AluAssembly(model!);
                // Joints are inserted in ascending index, i.e. label order. A file-name or version
                // exception ends the loop with earlier joints already inserted; the error is shown
                // and the inputs are still saved below.
                foreach (int index in chosenJoints!)
                {
                    component.InsertTJoint(joints![index].situation, joints[index].data, addin.Settings.ConnectionSubAssemblies, out bool didWrite);
                    if (didWrite) written = true;
                }
            }
            catch (Core.Exceptions.ModelFileNameException)
            {
                addin.SldWorks.ShowErrorMessage(Strings.InsertPartFileNameError);
            }
            catch (Core.Exceptions.ModelFileVersionException)
            {
                addin.SldWorks.ShowErrorMessage(Strings.InsertPartFileVersionError);
            }
            finally
            {
                addin.SldWorks.LockRecentDocumentsList(false);
                addin.SldWorks.AutoNormalToSketch(legacyNormalToSketch);
            }
            // Saved under the same keys AfterActivation reads, so the next session starts with
            // these choices.
            addin.AluDatabase.SaveUserInput("InsertTJointPmp", "BeamIdFilter", string.Empty, beamIdFilter.ToString());
            addin.AluDatabase.SaveUserInput("InsertTJointPmp", "IgnoreAngle", string.Empty, ignoreAngle.ToString());
            if (written)
            {
                addin.SldWorks.ShowWarningMessage(Strings.JointCutFaceMissing);
            }
        }

        public override void AfterClose()
        {
            // previewBinding was already cleared in BeforeClose.
            endBeam = null;
            crossBeam = null;
            intersections = null;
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
        /// Returning false rejects the pick. A pick must carry the KlAluBeam attribute, and when
        /// the other beam is already set the pair must have at least one T intersection, always
        /// computed as endBeam.TIntersectionsWith(crossBeam). The joint lists are rebuilt later, in
        /// OnSelectionboxListChanged.
        /// </summary>
        public override bool OnSubmitSelection(int id, Core.Sw.ModelObject selection)
        {
            switch (id)
            {
                case TJointInsertPmp.SelectEndBeamId:
                    var endSelection = (Core.ModelObjects.IComponent)selection;
                    if (endSelection.GetAttributeByName("KlAluBeam") == null)
                    {
                        pmp.SelectEndBeam.ShowBubbleTooltip(Strings.InvalidSelection, Strings.ComponentNotProfileMessage, addin.ErrorBitmapFile);
                        return false;
                    }
                    var newEndBeam = new Alu.AluBeam(endSelection, addin.BeamDb);
                    // With no cross beam yet there is nothing to intersect, so intersections is
                    // left as it is.
                    if (crossBeam == null)
                    {
                        endBeam = newEndBeam;
                        return true;
                    }

                    var newIntersections = newEndBeam.TIntersectionsWith(crossBeam);
                    if (!newIntersections.Any())
                    {
                        pmp.SelectEndBeam.ShowBubbleTooltip(Strings.InvalidSelection, Strings.ProfilesNoAxisIntersectionMessage, addin.ErrorBitmapFile);
                        return false;
                    }
                    // The beam and intersections are stored only after the check passes, so a
                    // rejected pick keeps the previous state.
                    intersections = newIntersections;
                    endBeam = newEndBeam;
                    return true;

                case TJointInsertPmp.SelectCrossBeamId:
                    var crossSelection = (Core.ModelObjects.IComponent)selection;
                    if (crossSelection.GetAttributeByName("KlAluBeam") == null)
                    {
                        pmp.SelectCrossBeam.ShowBubbleTooltip(Strings.InvalidSelection, Strings.ComponentNotProfileMessage, addin.ErrorBitmapFile);
                        return false;
                    }
                    var newCrossBeam = new Alu.AluBeam(crossSelection, addin.BeamDb);
                    if (endBeam == null)
                    {
                        crossBeam = newCrossBeam;
                        return true;
                    }

                    var newIntersections2 = endBeam.TIntersectionsWith(newCrossBeam);
                    if (!newIntersections2.Any())
                    {
                        pmp.SelectCrossBeam.ShowBubbleTooltip(Strings.InvalidSelection, Strings.ProfilesNoAxisIntersectionMessage, addin.ErrorBitmapFile);
                        return false;
                    }
                    intersections = newIntersections2;
                    crossBeam = newCrossBeam;
                    return true;

                // Any other selection box is accepted without checks.
                default:
                    return true;
            }
        }

        /// <summary>
        /// Emptying a box drops that beam and the intersections, which leaves both lists empty;
        /// filling the end-beam box moves focus on to the cross-beam box. Both boxes then rebuild
        /// the joints.
        /// </summary>
        public override void OnSelectionboxListChanged(int id, int count)
        {
            switch (id)
            {
                case TJointInsertPmp.SelectEndBeamId:
                    if (count == 0)
                    {
                        endBeam = null;
                        intersections = null;
                    }
                    else
                    {
                        pmp.SetFocus(TJointInsertPmp.SelectCrossBeamId);
                    }
                    UpdateJoints();
                    break;

                case TJointInsertPmp.SelectCrossBeamId:
                    if (count == 0)
                    {
                        crossBeam = null;
                        intersections = null;
                    }
                    UpdateJoints();
                    break;
            }
        }

        /// <summary>
        /// Each filter choice rebuilds the joints, which also discards any joints already chosen.
        /// </summary>
        public override void OnOptionCheck(int id)
        {
            switch (id)
            {
                case TJointInsertPmp.OptionFilterNoneId:
                    beamIdFilter = Alu.BeamIdFilter.none;
                    UpdateJoints();
                    break;

                case TJointInsertPmp.OptionFilterSlotId:
                    beamIdFilter = Alu.BeamIdFilter.slot;
                    UpdateJoints();
                    break;

                case TJointInsertPmp.OptionFilterGridId:
                    beamIdFilter = Alu.BeamIdFilter.grid;
                    UpdateJoints();
                    break;

                case TJointInsertPmp.OptionFilterExactId:
                    beamIdFilter = Alu.BeamIdFilter.exact;
                    UpdateJoints();
                    break;
            }
        }

        public override void OnCheckboxCheck(int id, bool check)
        {
            if (id == TJointInsertPmp.ToggleAngleOverrideId)
            {
                // Rebuilds like a filter change, so chosen joints are discarded here as well.
                ignoreAngle = check;
                UpdateJoints();
            }
        }

        /// <summary>
        /// The two lists behave as one selection: picking in one clears the other's selection under
        /// blockListTriggers and then previews the new pick. Only the first selected item counts.
        /// Example: availableJoints {0, 2, 5} and list position 1 gives joint 2.
        /// </summary>
        public override void OnListboxSelectionChanged(int id)
        {
            if (blockListTriggers) return;

            switch (id)
            {
                case TJointInsertPmp.ListAvailableJointsId:
                    // Removes the OrangeRed preview of an earlier pick and turns any highlighted
                    // chosen joint back to LightGreen.
                    ClearSelectionPreviews();
                    blockListTriggers = true;
                    pmp.ListChosenJoints.SetSelectedItems(new System.Collections.Generic.HashSet<int>());
                    selectedChosenJoint = null;
                    blockListTriggers = false;

                    var selected = pmp.ListAvailableJoints.GetSelectedItems();
                    if (selected.Count == 0)
                    {
                        selectedAvailableJoint = null;
                        pmp.ButtonAddJoint.SetEnabled(false);
                    }
                    else
                    {
                        int newIndex = availableJoints!.ElementAt(selected.First());
                        selectedAvailableJoint = newIndex;
                        AddSelectedJointPreview(newIndex);
                        pmp.ButtonAddJoint.SetEnabled(true);
                    }
                    break;

                case TJointInsertPmp.ListChosenJointsId:
                    ClearSelectionPreviews();
                    blockListTriggers = true;
                    pmp.ListAvailableJoints.SetSelectedItems(new System.Collections.Generic.HashSet<int>());
                    selectedAvailableJoint = null;
                    blockListTriggers = false;

                    var chosenSelected = pmp.ListChosenJoints.GetSelectedItems();
                    if (chosenSelected.Count == 0)
                    {
                        selectedChosenJoint = null;
                        pmp.ButtonRemoveJoint.SetEnabled(false);
                    }
                    else
                    {
                        // A chosen joint gets no new bodies; its existing previews are recoloured
                        // and remembered for later reset.
                        int newIndex = chosenJoints!.ElementAt(chosenSelected.First());
                        selectedChosenJoint = newIndex;
                        SetChosenJointHighlight(newIndex, true);
                        highlightedChosenJoint = newIndex;
                        pmp.ButtonRemoveJoint.SetEnabled(true);
                    }
                    break;
            }
        }

        /// <summary>
        /// The `!` relies on each button being enabled only while its list has a selection.
        /// Example: available {0, 1, 3} and chosen {2}; adding 1 gives available {0, 3} and chosen
        /// {1, 2}, after which both lists and the previews are refreshed.
        /// </summary>
        public override void OnButtonPress(int id)
        {
            switch (id)
            {
                case TJointInsertPmp.ButtonAddJointId:
                    int addIndex = selectedAvailableJoint!.Value;
                    availableJoints!.Remove(addIndex);
                    chosenJoints!.Add(addIndex);
                    UpdateChosenJoints();
                    break;

                case TJointInsertPmp.ButtonRemoveJointId:
                    int removeIndex = selectedChosenJoint!.Value;
                    availableJoints!.Add(removeIndex);
                    chosenJoints!.Remove(removeIndex);
                    UpdateChosenJoints();
                    break;
            }
        }

        /// <summary>
        /// Rebuilds from scratch and clears chosenJoints, so any change of beams, filter or angle
        /// throws away the user's choices.
        /// </summary>
        private void UpdateJoints()
        {
            ClearAllPreviews();
            chosenJoints!.Clear();
            if (intersections == null)
            {
                joints = null;
                availableJoints!.Clear();
            }
            else
            {
                var jointList = new System.Collections.Generic.List<JointSituation>();
                // Each intersection expands into all its situations, and each situation into every
                // database T-joint matching the current filter and angle setting, giving one entry
                // per situation and joint pair.
                foreach (var intersection in intersections)
                {
                    foreach (var situation in intersection.AllSituations())
                    {
                        foreach (var data in addin.JointDb.MatchingTJoints(situation, beamIdFilter, ignoreAngle))
                        {
                            jointList.Add(new JointSituation
                            {
                                label = $"{data.Name()} {situation.Key}",
                                situation = situation,
                                data = data
                            });
                        }
                    }
                }

                joints = jointList.OrderBy(j => j.label).ToArray();
                // Every index starts out available.
                availableJoints = new System.Collections.Generic.SortedSet<int>(System.Linq.Enumerable.Range(0, joints.Length));
            }
            UpdateChosenJoints();
        }

        /// <summary>
        /// Rewrites both lists from the index sets with triggers blocked. The selections are reset,
        /// so both buttons are disabled at the end.
        /// </summary>
        private void UpdateChosenJoints()
        {
            blockListTriggers = true;

            var availableLabels = availableJoints!.Select(i => joints![i]).Select(j => j.label).ToArray();
            pmp.ListAvailableJoints.SetItems(availableLabels);
            selectedAvailableJoint = null;

            var chosenLabels = chosenJoints!.Select(i => joints![i]).Select(j => j.label).ToArray();
            pmp.ListChosenJoints.SetItems(chosenLabels);
            selectedChosenJoint = null;

            blockListTriggers = false;

            ClearSelectionPreviews();
            // Brings the green previews in line with the new chosenJoints.
            UpdateChosenJointPreviews();

            pmp.ButtonAddJoint.SetEnabled(false);
            pmp.ButtonRemoveJoint.SetEnabled(false);
        }

        /// <summary>
        /// Unlike ClearSelectionPreviews, this also hides and forgets the previews of the chosen
        /// joints.
        /// </summary>
        private void ClearAllPreviews()
        {
            ClearSelectedJointPreview();
            foreach (var previewList in chosenJointPreviews!.Values)
            {
                foreach (var body in previewList)
                {
                    body.Hide();
                }
            }
            chosenJointPreviews.Clear();
            highlightedChosenJoint = null;
        }

        private void ClearSelectionPreviews()
        {
            ClearSelectedJointPreview();
            if (highlightedChosenJoint != null)
            {
                SetChosenJointHighlight(highlightedChosenJoint.Value, false);
                highlightedChosenJoint = null;
            }
        }

        private void ClearSelectedJointPreview()
        {
            foreach (var body in selectedJointPreview!)
            {
                body.Hide();
            }
            selectedJointPreview!.Clear();
        }

        /// <summary>
        /// false restores LightGreen, the normal colour for chosen joints. An index with no
        /// previews, for example when previewBinding was null, is skipped.
        /// </summary>
        private void SetChosenJointHighlight(int index, bool highlight)
        {
            var color = highlight ? System.Drawing.KnownColor.OrangeRed : System.Drawing.KnownColor.LightGreen;
            if (!chosenJointPreviews!.TryGetValue(index, out var bodies)) return;
            foreach (var body in bodies)
            {
                body.SetColor(System.Drawing.Color.FromKnownColor(color));
            }
        }

        /// <summary>
        /// Works by difference. Example: previews exist for {1, 4} and chosenJoints is {4, 6};
        /// joint 1's bodies are hidden, 6 gets new bodies, and 4 is left alone. Without a binding,
        /// the removal still happens but creation is skipped, so the missing indices are retried on
        /// the next call.
        /// </summary>
        private void UpdateChosenJointPreviews()
        {
            // Clean up previews that are no longer chosen
            foreach (int index in chosenJointPreviews!.Keys.Except(chosenJoints!).ToHashSet())
            {
                foreach (var body in chosenJointPreviews[index])
                {
                    body.Hide();
                }
                chosenJointPreviews.Remove(index);
            }

            if (previewBinding == null)
            {
                pmp.ButtonAddJoint.ShowBubbleTooltip(Strings.PreviewError, Strings.PreviewErrorMsg);
                return;
            }

            PartPreview drawer = new(addin);
            // One body per part of the joint data, placed at the situation's coordinates.
            foreach (int index in chosenJoints!.Except(chosenJointPreviews!.Keys).ToHashSet())
            {
                var join = joints![index];
                var bodies = new System.Collections.Generic.List<PreviewBody>();
                foreach (var part in join.data.Parts().Values)
                {
                    var body = drawer.CreatePreview(part, join.situation.Coords);
                    body.Color = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.LightGreen);
                    body.Display(previewBinding);
                    bodies.Add(body);
                }
                chosenJointPreviews[index] = bodies;
            }
        }

        /// <summary>
        /// Draws the selected available joint in OrangeRed and collects its bodies so
        /// ClearSelectedJointPreview can hide them.
        /// </summary>
        private void AddSelectedJointPreview(int index)
        {
            if (previewBinding == null)
            {
                pmp.ListAvailableJoints.ShowBubbleTooltip(Strings.PreviewError, Strings.PreviewErrorMsg);
                return;
            }

            var join = joints![index];
            PartPreview drawer = new(addin);
            foreach (var part in join.data.Parts().Values)
            {
                var body = drawer.CreatePreview(part, join.situation.Coords);
                body.Color = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.OrangeRed);
                body.Display(previewBinding);
                selectedJointPreview!.Add(body);
            }
        }

        /// <summary>
        /// Pairs a list label with the geometric situation and the matched joint data used to
        /// insert it and draw its preview.
        /// </summary>
        private struct JointSituation
        {
            internal string label;
            internal Alu.TSituation situation;
            internal Alu.TJointData data;
        }
    }
}
