/*
 * Collects two sets of profile beams from two selection boxes: the beams to cut and the beams to
 * cut against. Every beam in one set is paired with every beam in the other. For each pair,
 * ButtCutSituation supplies a cut plane and beam end; pairs without a plane are skipped, and the
 * rest are stored as CutBeamData in cuts, which Execute turns into butt cuts. The three sets exist
 * only between AfterActivation and AfterClose. The newSelection flag links an accepted submission
 * to the list-changed event that follows it.
 */
using Zenledex.Core.Sw;
using Zenledex.Core.Sw.Pmps;
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Alu;
using Zenledex.Core.Numerics;
using Zenledex.Core.ModelObjects;


namespace Zenledex.AluFrame
{
    internal partial class CutBeamsHandler : Handler
    {
        private readonly CutBeamsPmp pmp;
        private readonly Addin addin;

        /// <summary>
        /// These hold the beams chosen in each box and the cuts derived from them; every entry in
        /// cuts references one beam from each set.
        /// </summary>
        private HashSet<AluBeam> selectedCutBeams;
        private HashSet<AluBeam> selectedCrossBeams;
        private HashSet<CutBeamData> cuts;
        /// <summary>
        /// Set when a submission is accepted, so the next list-changed event is treated as that
        /// addition rather than as a removal.
        /// </summary>
        private bool newSelection;

        internal CutBeamsHandler(CutBeamsPmp pmp, Addin addin)
        {
            this.pmp = pmp ?? throw new ArgumentNullException(nameof(pmp));
            this.addin = addin ?? throw new ArgumentNullException(nameof(addin));
        }
        /// <summary>
        /// Executes ButtCut for all cut data.
        /// </summary>
        /// <seealso cref="Handler.Execute(bool)"/>
        public override void Execute(bool isPinned)
        {
            // Cuts are created in HashSet order, one ButtCutData per stored pair.
            foreach (CutBeamData cutData in cuts)
            {
                var c = new ButtCutData(cutData.cutBeam, cutData.crossBeam, cutData.beamEnd, cutData.plane);
                c.Create();
            }
        }

        /// <summary>
        /// Initializes cut data.
        /// </summary>
        /// <seealso cref="Handler.AfterActivation(bool)"/>
        public override void AfterActivation(bool wasPinned)
        {
            // The selection callbacks need these sets to be non-null, so they work only after this
            // runs.
            selectedCutBeams = new HashSet<AluBeam>();
            selectedCrossBeams = new HashSet<AluBeam>();
            cuts = new HashSet<CutBeamData>();
        }
        /// <summary>
        /// Clears selection boxes.
        /// </summary>
        /// <seealso cref="Handler.BeforeClose(bool)"/>
        public override void BeforeClose(bool willExecute)
        {
            // Clears the model selection on every close, whether or not the page will execute.
            addin.SldWorks.GetActiveModel().ClearSelections();
        }
        /// <summary>
        /// Clears cut data.
        /// </summary>
        /// <seealso cref="Handler.AfterClose"/>
        public override void AfterClose()
        {
            selectedCutBeams = null;
            selectedCrossBeams = null;
            cuts = null;
        }
        /// <summary>
        /// Adds a new <see cref="AluBeam"/> to cut and/or a new <c>AluBeam</c> to cut against depending on the selection box <paramref name="id"/> and checks all combinations of cuts for conflicts.
        /// If any combination of new cut is in conflict with an existing cut, the new beam will not be selected.
        /// </summary>
        /// <seealso cref="Handler.OnSubmitSelection(int, ModelObject)"/>
        public override bool OnSubmitSelection(int id, ModelObject selection)
        {
            switch (id)
            {
                case CutBeamsPmp.SelectCutBeamsId:
                    // An ArgumentException from the AluBeam constructor is caught below and shown
                    // as an error tooltip.
                    var beamToCut = (Component)selection;
                    try
                    {
                        var cutBeam = new AluBeam(beamToCut, addin.BeamDb);
                        // New cuts are gathered separately and committed only after every pairing
                        // passes, so a rejected selection leaves selectedCutBeams and cuts
                        // unchanged.
                        var newCuts = new HashSet<CutBeamData>();
                        foreach (AluBeam crossBeam in selectedCrossBeams)
                        {
                            var butt = new ButtCutSituation(cutBeam, crossBeam);
                            var plane = butt.GetCutPlane(out var beamEnd);
                            // A null plane means this pair gives no butt cut, so it is skipped
                            // without rejecting the selection.
                            if (plane == null)
                                continue;
                            var cutData = new CutBeamData(cutBeam, crossBeam, beamEnd, (Plane)plane);
                            // A cut equal to one already stored, or to one this selection already
                            // produced, rejects the whole selection; the check relies on
                            // CutBeamData equality.
                            if (cuts.Contains(cutData) || newCuts.Contains(cutData))
                            {
                                pmp.SelectCutBeams.ShowBubbleTooltip(Strings.InvalidSelection, Strings.AmbiguousBeamCut, addin.ErrorBitmapFile);
                                return false;
                            }
                            newCuts.Add(cutData);
                        }
                        selectedCutBeams.Add(cutBeam);
                        foreach (CutBeamData cutData in newCuts)
                            cuts.Add(cutData);
                        newSelection = true;
                        // With no cross beams selected yet, no cuts are made and the beam is only
                        // recorded; newSelection marks the coming list change as this addition.
                        return true;
                    }
                    catch (ArgumentException)
                    {
                        pmp.SelectCutBeams.ShowBubbleTooltip(Strings.InvalidSelection, Strings.ComponentNotProfileOrRoot, addin.ErrorBitmapFile);
                        return false;
                    }
                // Mirrors the cut-beam case with the roles swapped: the new cross beam is paired
                // with each selected cut beam.
                case CutBeamsPmp.SelectCrossBeamsId:
                    var beamSelected = (Component)selection;
                    try
                    {
                        var crossBeam = new AluBeam(beamSelected, addin.BeamDb);
                        var newCuts = new HashSet<CutBeamData>();
                        foreach (AluBeam cutBeam in selectedCutBeams)
                        {
                            var butt = new ButtCutSituation(cutBeam, crossBeam);
                            var plane = butt.GetCutPlane(out var beamEnd);
                            if (plane == null)
                                continue;
                            var cutData = new CutBeamData(cutBeam, crossBeam, beamEnd, (Plane)plane);
                            if (cuts.Contains(cutData) || newCuts.Contains(cutData))
                            {
                                pmp.SelectCrossBeams.ShowBubbleTooltip(Strings.InvalidSelection, Strings.AmbiguousBeamCut, addin.ErrorBitmapFile);
                                return false;
                            }
                            newCuts.Add(cutData);
                        }
                        selectedCrossBeams.Add(crossBeam);
                        foreach (CutBeamData cutData in newCuts)
                            cuts.Add(cutData);
                        newSelection = true;
                        return true;
                    }
                    catch (ArgumentException)
                    {
                        pmp.SelectCrossBeams.ShowBubbleTooltip(Strings.InvalidSelection, Strings.ComponentNotProfileOrRoot, addin.ErrorBitmapFile);
                        return false;
                    }
            }
            // Selections for any other box ID are accepted without processing.
            return true;
        }

        /// <summary>
        /// Removes <c>AluBeams</c> from the list of cut beams or beams to cut against and removes cuts depending on the selection box <paramref name="id"/>.
        /// </summary>
        /// <seealso cref="Handler.OnSelectionboxListChanged(int, int)"/>
        public override void OnSelectionboxListChanged(int id, int count)
        {
            switch (id)
            {
                case CutBeamsPmp.SelectCutBeamsId:
                    // Emptying the box clears every cut, because each cut needs a beam from this
                    // box.
                    if (count == 0)
                    {
                        selectedCutBeams.Clear();
                        cuts.Clear();
                        break;
                    }
                    // The change came from the selection just accepted, so only the flag is reset
                    // and the cursor set; nothing is removed.
                    if (newSelection)
                    {
                        newSelection = false;
                        pmp.SetCursorState(CursorState.Arrow);
                        break;
                    }
                    // Otherwise an item was removed: AluBeams are rebuilt from the components
                    // still in the box, and beams and cuts not among them are dropped, relying on
                    // AluBeam equality.
                    var remainingCutBeams = pmp.SelectCutBeams.GetSelectedObjects().Select(o => ((Component)o)).Select(c => new AluBeam(c, addin.BeamDb));
                    selectedCutBeams.RemoveWhere(b => !remainingCutBeams.Contains(b));
                    cuts.RemoveWhere(c => !remainingCutBeams.Contains(c.cutBeam));
                    break;
                case CutBeamsPmp.SelectCrossBeamsId:
                    if (count == 0)
                    {
                        selectedCrossBeams.Clear();
                        cuts.Clear();
                        break;
                    }
                    if (newSelection)
                    {
                        newSelection = false;
                        // After a cross beam is added, the cursor shows the decision point state
                        // instead of the arrow used after a cut beam.
                        pmp.SetCursorState(CursorState.DecisionPoint);
                        break;
                    }
                    var remainingCrossBeams = pmp.SelectCrossBeams.GetSelectedObjects().Select(o => ((Component)o)).Select(c => new AluBeam(c, addin.BeamDb));
                    selectedCrossBeams.RemoveWhere(b => !remainingCrossBeams.Contains(b));
                    cuts.RemoveWhere(c => !remainingCrossBeams.Contains(c.crossBeam));
                    break;
            }
        }
        private partial class CutBeamData : IEquatable<CutBeamData>
        {
            /// <summary>
            /// Each instance is one planned butt cut: the beam to cut, the beam it is cut against,
            /// which end is cut, and the plane from ButtCutSituation. Both beams must be non-null.
            /// </summary>
            internal readonly AluBeam cutBeam;
            internal readonly AluBeam crossBeam;
            internal readonly BeamEnd beamEnd;
            internal readonly Plane plane;

            public CutBeamData(AluBeam cutBeam, AluBeam crossBeam, BeamEnd beamEnd, Plane plane)
            {
                this.cutBeam = cutBeam ?? throw new ArgumentNullException(nameof(cutBeam));
                this.crossBeam = crossBeam ?? throw new ArgumentNullException(nameof(crossBeam));
                this.beamEnd = beamEnd;
                this.plane = plane;
            }
            /// <summary>
            /// The untyped Equals delegates to the typed one, which is the comparison the handler's
            /// HashSets use.
            /// </summary>
            public override bool Equals(Object obj) => Equals(obj as CutBeamData);
        }
    }
}
