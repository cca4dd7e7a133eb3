/*
 * Handles the face cut page. A face or plane chosen in the first box becomes a FaceCutParams
 * wrapped in a FaceCutPreviews. Each profile added in the second box is added to those previews,
 * or refused with a tooltip when AddBeam throws a CutParamsException. The beams set mirrors the
 * accepted profiles so that profiles removed from the list can also be removed from the previews.
 * Toggling reverse rebuilds the parameters and previews and clears the profile selection. Execute
 * creates one FaceCut for each beam held in previews.CutParams.Beams.
 */
using System.Collections.Generic;
using System.Linq;

using Zenledex.Alu;
using Zenledex.Core;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Sw;
using Zenledex.AluFrame.Classes;
using System;

namespace Zenledex.AluFrame {
    internal class FaceCutPmpHandler : Core.Sw.Pmps.Handler {
        private readonly Addin addin;
        private readonly FaceCutPmp pmp;

        private IAssemblyModel model;
        private FaceCutPreviews previews;
        /// <summary>
        /// Not reset in BeforeClose or AfterClose, and AfterActivation copies it into the checkbox.
        /// </summary>
        private bool reverse;
		private HashSet<AluBeam> beams;
		/// <summary>
		/// Set when a profile has just been accepted, so the following list change event is known
		/// to be an addition.
		/// </summary>
		private bool newBeam;
        private IComponent previewBinding;

        internal FaceCutPmpHandler(Addin addin, FaceCutPmp pmp) {
            this.addin = addin;
            this.pmp = pmp;
        }

        public override void AfterActivation(bool wasPinned) {
            model = (IAssemblyModel)addin.SldWorks.GetActiveModel();

            // We don't necessarily have a preview binding though.
            previewBinding = PreviewBody.FindPreviewBinding(model);

            pmp.ToggleReverseCut.SetChecked(reverse);
            pmp.GroupSelectBeams.SetVisible(false);
        }

        public override void AfterClose() {
            previews = null;
            beams = null;
            model = null;
        }

        public override void BeforeClose(bool willExecute) {
            // Preview geometry is cleared on every close, whether or not the command executes; the
            // previews object itself is released only in AfterClose.
            previews?.Clear();
            previewBinding = null;
		}

        public override void Execute(bool isPinned) {
            // Chooses the FaceCut constructor that matches the source type, passing the per-beam
            // value stored in CutParams.Beams.
            FaceCut Connection(AluBeam beam) {
                switch (previews.CutParams.SrcType) {
                    case Core.Enums.ObjectType.PlaneFace:
                        return new FaceCut((IPlaneFace)previews.CutParams.SrcObject, reverse, beam, previews.CutParams.Beams[beam], addin.BeamDb);
                    case Core.Enums.ObjectType.Plane:
                        return new FaceCut((IPlane)previews.CutParams.SrcObject, reverse, beam, previews.CutParams.Beams[beam], addin.BeamDb);
                    default:
                        throw new System.Exception("Invalid model object type.");
                }
            }

            // Without a chosen face or plane there are no previews, and nothing is created.
            if (previews == null) {
                return;
            }
            
            foreach (var beam in previews.CutParams.Beams.Keys)
                Connection(beam).Create();
        }

        public override bool OnSubmitSelection(int id, Core.Sw.ModelObject selection) {
            switch (id) {
                // The first selection box.
                case FaceCutPmp.SelectFaceId:
                    var param = selection.GetObjectType() switch {
                        Core.Enums.ObjectType.PlaneFace => new FaceCutParams((IPlaneFace)(selection), reverse),
                        Core.Enums.ObjectType.Plane => new FaceCutParams((IPlane)(selection), reverse),
                        _ => (FaceCutParams)null
                    };
                    // Unsupported object types map to null, and returning false refuses the
                    // selection.
                    if (param == null) return false;

                    // A new face replaces the old previews, and their geometry is cleared first.
                    previews?.Clear();
                    previews = new FaceCutPreviews(param, addin, previewBinding);
                    return true;

                // The second selection box.
                case FaceCutPmp.SelectBeamsId:
                    var comp = (IComponent)selection;
                    if (comp.GetAttributeByName("KlAluBeam") == null) return false; // Not a profile.

                    var beam = new AluBeam((IComponent)selection, addin.BeamDb);
                    try {
                        previews.AddBeam(beam);
                    }
                    catch (CutParamsException ex) {
                        // Parallel and too-short profiles get a specific message; any other error
                        // shows an empty cause.
                        var cause = ex.Error switch {
                            BeamCutError.Parallel => Strings.FaceCutBeamParallel,
                            BeamCutError.TooShort => Strings.FaceCutBeamTooShort,
                            _ => ""
                        };

                        pmp.SelectBeams.ShowBubbleTooltip(Strings.InvalidSelection, cause);

                        return false;
                    }

                    // Need to remember this one for later deselection.
                    beams.Add(beam);

                    newBeam = true;

                    return true;
                default:
                    return true;
            }
        }

        public override void OnSelectionboxListChanged(int id, int count) {
            switch (id) {
                // The first selection box.
                case FaceCutPmp.SelectFaceId:
                    // Any change in the face box drops the selected profiles, so they are picked
                    // again against the new source.
                    model.ClearSelections(SelectionType.Component);

                    // Zero means the face was removed; the previews go away and the profile group
                    // is hidden again.
                    if (count == 0) {
                        previews.Clear();
                        previews = null;
                        beams = null;
                        pmp.GroupSelectBeams.SetVisible(false);
                    } else {
                        beams = new HashSet<AluBeam>();
                        pmp.GroupSelectBeams.SetVisible(true);
                        pmp.SetFocus(FaceCutPmp.SelectBeamsId);
                    }
                    break;

                // The second selection box.
                case FaceCutPmp.SelectBeamsId:
                    if (count == 0) {
                        // Empty selection
                        foreach (var beam in beams) {
                            previews.RemoveBeam(beam);
                        }
                        beams.Clear();
                    } else {
                        // After an accepted addition, only the cursor state changes. Otherwise an
                        // entry was removed, so the set is rebuilt from the box and any beam no
                        // longer present is taken out of the previews.
                        if (newBeam) {
                            newBeam = false;
                            pmp.SetCursorState(Core.Sw.Pmps.CursorState.OnSelectedEntity);
                        } else {
							// newSet holds newly built AluBeam objects, so Contains relies on
							// AluBeam's equality and hash code.
							var newSet = pmp.SelectBeams.GetSelectedObjects().Cast<IComponent>().Select(c => new AluBeam(c, addin.BeamDb)).ToHashSet();

							foreach (var beam in beams) {
                                if (!newSet.Contains(beam)) {
                                    previews.RemoveBeam(beam);
                                }
                            }

							beams = newSet;
                        }
                    } 
                    break;

                default:
                    break;
            }
        }

        public override void OnCheckboxCheck(int id, bool check) {
            if (id == FaceCutPmp.ToggleReverseCutId) {
                reverse = check;

                var selectedObject = pmp.SelectFace.GetSelectedObjects().FirstOrDefault();
                // With no face selected, only the flag changes.
                if (selectedObject == null) return;

                previews?.Clear();
                var param = selectedObject.GetObjectType() switch {
                    Core.Enums.ObjectType.PlaneFace => new FaceCutParams((IPlaneFace)selectedObject, reverse),
                    Core.Enums.ObjectType.Plane => new FaceCutParams((IPlane)selectedObject, reverse),
                    _ => throw new System.Exception("Invalid model object type.")
                };
                previews = new FaceCutPreviews(param, addin, previewBinding);
                // The new previews start without beams, so the profile selection and its mirror
                // set are emptied to match.
                model.ClearSelections(SelectionType.Component);
                beams.Clear(); // Clear out forgotten profiles.
            }
        }
    }
}
