/*
 * Implements a property-manager page that turns a hand-modelled T-joint into a stored joint: the
 * user picks an end beam, a cross beam, the parts that make up the joint, a name and optionally
 * extruded cuts. Selection callbacks check each pick and work out the axis T-intersections once
 * both beams are known. List-change callbacks then reset the state that depends on them (cuts,
 * feature map, preview) and refresh the OK button. Execute builds a TJointDraft from the chosen
 * intersection, adds it to the local joint database, deletes the used parts and cuts from the
 * assembly and, when sharing is on, uploads the joint and its situation to a remote database.
 * AfterActivation must run before any callback, because it creates the Parts and Features
 * collections the callbacks write to.
 */
using Zenledex.Alu;
using Zenledex.Alu.Sqlite;
using Zenledex.Core;
using Zenledex.Core.Enums;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Sw;
using Zenledex.Core.Sw.Pmps;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.AluFrame
{
    /// <summary>
    /// Holds the state of one page session; AfterActivation creates the collections and AfterClose
    /// sets them back to null.
    /// </summary>
    internal class TJointCreatePmpHandler : Handler
    {
        private readonly TJointCreatePmp Pmp;
        private readonly Addin Addin;

        /// <summary>
        /// Active assembly taken at activation; it is cast to ModelDoc to clear selections and to
        /// IModel to delete objects.
        /// </summary>
        private IAssemblyModel Model;

        /// <summary>
        /// Set only for a component carrying the beam attribute, and, when the cross beam is
        /// already set, only if the two beams have at least one T-intersection.
        /// </summary>
        private AluBeam EndBeam;

        private AluBeam CrossBeam;

        /// <summary>
        /// A set, so a component reported twice still counts once toward the OK check.
        /// </summary>
        private HashSet<IComponent> Parts;

        /// <summary>
        /// Maps the persist reference of each accepted cut feature to the feature, so a later list
        /// change can tell which cuts were deselected and remove them from Cuts.
        /// </summary>
        private Dictionary<string, IFeature> Features;
        // A Selectionbox may be indirectly connected twice when the user clicks quickly above it to reactivate it.
        // Use an extra flag in such cases.
        private bool NewPart;
        /// <summary>
        /// Same one-shot skip flag as NewPart, for the cut feature selection box.
        /// </summary>
        private bool NewFeature;

        /// <summary>
        /// Must contain a non-whitespace character before OK is enabled.
        /// </summary>
        private string Name;

        /// <summary>
        /// Created by UpdatePreview and hidden and set to null again by ClearPreview.
        /// </summary>
        private PreviewBody EndAxisPreview;
        private PreviewBody CrossAxisPreview;

        /// <summary>
        /// Looked up once per activation; while it is null, UpdatePreview shows no axes.
        /// </summary>
        private IComponent PreviewBinding;

        /// <summary>
        /// Non-null only after both beams were accepted with at least one intersection;
        /// CurrentIntersection indexes into it, is reset to 0 on every beam change and is advanced
        /// by the cycle button.
        /// </summary>
        private ITIntersection[] Intersections;
        private int CurrentIntersection;

        /// <summary>
        /// Bound to one intersection and replaced whenever the current intersection changes, so
        /// cuts gathered for one intersection never carry over to another.
        /// </summary>
        private TJointBlindCutDrafts Cuts;
        /// <summary>
        /// Starts from the settings at activation and follows the share checkbox afterwards.
        /// </summary>
        private bool ShareNewJoint;

        internal TJointCreatePmpHandler(TJointCreatePmp pmp, Addin addin)
        {
            Pmp = pmp ?? throw new ArgumentNullException(nameof(pmp));
            Addin = addin ?? throw new ArgumentNullException(nameof(addin));
        }

        /// <summary>
        /// Uses Intersections, Parts, Cuts and Name as left by the callbacks; CheckOkay enables OK
        /// only when a name, intersections and at least one part exist.
        /// </summary>
        public override void Execute(bool isPinned)
        {
            // Declared outside the try so the finally block can dispose it on every path.
            RemoteJointDb remote = null;
            try
            {
                var remoteStatus = RemoteJointDbStatus.Ok;
                // Maps the latest remoteStatus to a message, shows it and returns true for any
                // non-Ok value; an unknown value gets its enum name appended to the generic text.
                bool errorOccurred()
                {
                    var errorMsg = remoteStatus switch
                    {
                        RemoteJointDbStatus.Ok => null,
                        RemoteJointDbStatus.RemoteUnreachable => Strings.RemoteJointDbUnreachable,
                        RemoteJointDbStatus.WriteAccessDenied => Strings.RemoteJointDbShareWriteAccessDenied,
                        RemoteJointDbStatus.Locked => Strings.RemoteJointDbLocked,
                        RemoteJointDbStatus.FutureVersion => Strings.RemoteJointDbFutureVersion,
                        RemoteJointDbStatus.Broken => Strings.RemoteJointDbBroken,
                        RemoteJointDbStatus.IoError => Strings.RemoteJointDbIoError,
                        _ => $"{Strings.RemoteJointDbUnknownError} ({remoteStatus})",
                    };
                    if (errorMsg != null)
                    {
                        Addin.ShowMessage(errorMsg, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxButtons.OK);
                        return true;
                    }
                    return false;
                }

                // The remote is opened and synced before the local add, but a failure here is not
                // reported until the first errorOccurred check, so the joint is still added
                // locally and the parts deleted.
                if (ShareNewJoint)
                {
                    remoteStatus = Addin.GetRemoteForSharing(out remote);
                    if (remoteStatus == RemoteJointDbStatus.Ok)
                        remoteStatus = Addin.SyncRemoteSilent(remote);
                }

                // Uses the intersection the user selected with the cycle button.
                TJointDraft draft = new(Intersections[CurrentIntersection], Parts.ToList(), Cuts, Name);
                AddJointGuis guis = new(Addin.SldWorks.GetWindowHandle());
                // A null guid means the joint was not added; then nothing is deleted and nothing
                // is shared.
                var guid = Addin.JointDb.AddTJoint(draft, draft.Situation(), guis);

                if (guid is not null)
                {
                    // The parts and their cut features are deleted from the assembly, since the
                    // joint now holds them.
                    var deletables = Parts.Cast<INamedObject>().ToHashSet();
                    foreach (var cut in Cuts.AllCutFeatures())
                        deletables.Add((INamedObject)cut);
                    ((IModel)Model).DeleteObjects(deletables, true, true);

                    // The && means errorOccurred runs only when sharing; it reports a failed open
                    // or sync and then skips the upload.
                    if (ShareNewJoint && !errorOccurred())
                    {
                        // Joint data and situation are read back from the local database by uid,
                        // so the remote receives the stored form.
                        var data = Addin.JointDb.ZGetJointByUid(guid.Value);
                        var situation = Addin.JointDb.ZGetTJointSituation(guid.Value);
                        // Each remote step runs only if the one before it returned Ok; history
                        // created remotely is copied into the local database only after both the
                        // joint and its situation were added.
                        remoteStatus = remote!.AddJoint(data, out var createdHistory, out _);
                        if (!errorOccurred())
                        {
                            remoteStatus = remote.AddTJointSituation(guid.Value, situation);
                            if (!errorOccurred())
                            {
                                Addin.JointDb.AddHistoryEntries(createdHistory);
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs even when the add or an upload step throws.
                remote?.Dispose();
            }
        }

        /// <summary>
        /// Starts each session from empty collections and a blank name; when sharing is disabled in
        /// settings, the toggle is hidden and ShareNewJoint is false.
        /// </summary>
        public override void AfterActivation(bool wasPinned)
        {
            Model = (IAssemblyModel)Addin.SldWorks.GetActiveModel();
            Parts = [];
            Features = [];
            Name = string.Empty;
            PreviewBinding = PreviewBody.FindPreviewBinding(Model);

            // The cut feature group stays hidden until a beam pair with intersections exists.
            Pmp.SelectFeaturesGroup.SetExpanded(false);
            Pmp.SelectFeaturesGroup.SetVisible(false);

            var enableSharing = Addin.Settings.EnableJointSharing;
            ShareNewJoint = enableSharing && Addin.Settings.AlwaysShareNewJoints;
            Pmp.ShareJointToggle.SetChecked(ShareNewJoint);
            ((Control)Pmp.ShareJointToggle).SetVisible(enableSharing);
        }

        /// <summary>
        /// Removes the axis previews from the model whether or not the page executes.
        /// </summary>
        public override void BeforeClose(bool willExecute)
        {
            ClearPreview();
            PreviewBinding = null;
        }

        /// <summary>
        /// Drops all session references so the next activation starts fresh.
        /// </summary>
        public override void AfterClose()
        {
            EndBeam = null;
            CrossBeam = null;
            Parts = null;
            Features = null;
            Name = null;
            Intersections = null;
            Cuts = null;
            Model = null;
        }

        /// <summary>
        /// Returning false refuses the pick and a bubble tooltip names the reason. Both beam
        /// branches mirror each other: the first beam is stored without a pair check, and the
        /// second is stored only if the pair has a T-intersection, in which case Intersections is
        /// replaced too.
        /// </summary>
        public override bool OnSubmitSelection(int id, ModelObject selection)
        {
            switch (id)
            {
                // End beam
                case TJointCreatePmp.SelectEndBeamId:
                    Component endSelected = (Component)selection;
                    // A component without this attribute is not accepted as a beam.
                    if (endSelected.GetAttributeByName("KlAluBeam") == null)
                    {
                        Pmp.SelectEndBeam.ShowBubbleTooltip(Strings.InvalidSelection, Strings.ComponentNotProfileMessage, Addin.ErrorBitmapFile);
                        return false;
                    }
                    AluBeam endBeam = new(endSelected, Addin.BeamDb);
                    if (CrossBeam is null)
                    {
                        EndBeam = endBeam;
                        return true;
                    }
                    // For example, if the cross beam is set and the new end beam yields no
                    // T-intersection, the pick is refused and the old EndBeam and Intersections
                    // stay as they were.
                    var newIntersections = endBeam.TIntersectionsWith(CrossBeam);
                    if (!newIntersections.Any())
                    {
                        Pmp.SelectEndBeam.ShowBubbleTooltip(Strings.InvalidSelection, Strings.ProfilesNoAxisIntersectionMessage, Addin.ErrorBitmapFile);
                        return false;
                    }
                    // Copied into an array so it can be indexed and cycled by position.
                    Intersections = [.. newIntersections];
                    EndBeam = endBeam;
                    return true;

                // Cross beam
                case TJointCreatePmp.SelectCrossBeamId:
                    Component crossSelected = (Component)selection;
                    if (crossSelected.GetAttributeByName("KlAluBeam") == null)
                    {
                        Pmp.SelectCrossBeam.ShowBubbleTooltip(Strings.InvalidSelection, Strings.ComponentNotProfileMessage, Addin.ErrorBitmapFile);
                        return false;
                    }
                    AluBeam crossBeam = new(crossSelected, Addin.BeamDb);
                    if (EndBeam is null)
                    {
                        CrossBeam = crossBeam;
                        return true;
                    }
                    // Reuses the variable declared in the end beam case, since all switch cases
                    // share one scope.
                    newIntersections = EndBeam.TIntersectionsWith(crossBeam);
                    if (!newIntersections.Any())
                    {
                        Pmp.SelectCrossBeam.ShowBubbleTooltip(Strings.InvalidSelection, Strings.ProfilesNoAxisIntersectionMessage, Addin.ErrorBitmapFile);
                        return false;
                    }
                    Intersections = [.. newIntersections];
                    CrossBeam = crossBeam;
                    return true;

                // Parts
                case TJointCreatePmp.SelectPartsId:
                    // NewPart makes the list-change callback that follows this add skip once.
                    Parts.Add((IComponent)selection);
                    NewPart = true;
                    return true;

                // Cut features
                case TJointCreatePmp.SelectFeaturesId:
                    Feature featureSelected = (Feature)selection;
                    // Only extruded cuts are accepted as cut features.
                    if (featureSelected.GetObjectType() != ObjectType.EXTRUDE_CUT)
                    {
                        Pmp.SelectFeatures.ShowBubbleTooltip(Strings.InvalidSelection, Strings.FeatureNoExtrudedCutMessage, Addin.ErrorBitmapFile);
                        return false;
                    }
                    var cut = (IExtrudeCut) featureSelected;
                    try
                    {
                        // AddCut may refuse the cut with a CutDraftException; its user message is
                        // then shown and the feature is not recorded in Features.
                        Cuts.AddCut(cut);
                    }
                    catch (CutDraftException cde)
                    {
                        Pmp.SelectFeatures.ShowBubbleTooltip(Strings.InvalidSelection, cde.GetUserMessage(), Addin.ErrorBitmapFile);
                        return false;
                    }
                    // Recorded only after Cuts accepted it, so Features and Cuts hold the same
                    // cuts.
                    Features[featureSelected.GetPersistRef()] = (IFeature)featureSelected;
                    NewFeature = true;
                    return true;
                // Any other box accepts every pick without checks.
                default:
                    return true;
            }
        }

        /// <summary>
        /// Brings the handler state in line with a selection box after items were added or removed,
        /// then updates the OK button for beam and part boxes.
        /// </summary>
        public override void OnSelectionboxListChanged(int id, int count)
        {
            var modelDoc = (ModelDoc) Model;
            switch (id)
            {
                case TJointCreatePmp.SelectEndBeamId:
                    // A beam change makes the cuts of the old intersection useless, so feature
                    // selections are cleared from the model and the map is emptied.
                    modelDoc.ClearSelections(TJointCreatePmp.SelectFeaturesMark);
                    Features.Clear();
                    // An empty box means the beam was removed: the pair data, cuts and preview are
                    // dropped and the feature group is hidden.
                    if (count == 0)
                    {
                        EndBeam = null;
                        Intersections = null;
                        Cuts = null;
                        ClearPreview();
                        Pmp.SelectFeaturesGroup.SetVisible(false);
                    }
                    else
                    {
                        // Moves the user on to the cross beam box.
                        Pmp.SetFocus(TJointCreatePmp.SelectCrossBeamId);
                        CurrentIntersection = 0;
                        // With only one beam chosen Intersections is null, so no Cuts is built and
                        // the feature group stays hidden.
                        if (Intersections != null)
                            Cuts = new(Intersections[CurrentIntersection]);
                        UpdatePreview();
                        Pmp.SelectFeaturesGroup.SetVisible(Intersections != null);
                    }
                    CheckOkay();
                    return;

                case TJointCreatePmp.SelectCrossBeamId:
                    modelDoc.ClearSelections(TJointCreatePmp.SelectFeaturesMark);
                    Features.Clear();
                    if (count == 0)
                    {
                        CrossBeam = null;
                        Intersections = null;
                        Cuts = null;
                        ClearPreview();
                        Pmp.SelectFeaturesGroup.SetVisible(false);
                    }
                    else
                    {
                        // Moves the user on to the parts box.
                        Pmp.SetFocus(TJointCreatePmp.SelectPartsId);
                        CurrentIntersection = 0;
                        if (Intersections != null)
                            Cuts = new(Intersections[CurrentIntersection]);
                        UpdatePreview();
                        Pmp.SelectFeaturesGroup.SetVisible(Intersections != null);
                    }
                    CheckOkay();
                    return;

                case TJointCreatePmp.SelectPartsId:
                    // An empty box clears Parts; any other change except the skipped one rebuilds
                    // Parts from the box contents, which picks up removals.
                    if (count == 0)
                        Parts.Clear();
                    else if (NewPart) // Discard an indirect second connection from changing the focus
                        NewPart = false;
                    else
                        Parts = Pmp.SelectParts.GetSelectedObjects().Select(o => (IComponent) o).ToHashSet();
                    CheckOkay();
                    return;

                case TJointCreatePmp.SelectFeaturesId:
                    // An empty feature box removes every recorded cut from Cuts before the map is
                    // emptied.
                    if (count == 0)
                    {
                        // Every selected cut is dropped from both the map and the drafts.
                        foreach (var removed in Features.Values)
                            Cuts.RemoveCut((IExtrudeCut) removed);
                        Features.Clear();
                        return;
                    }
                    // Discard an indirect second connection from changing the focus
                    if (NewFeature)
                    {
                        NewFeature = false;
                        return;
                    }
                    // Persist references still in the box; any recorded feature whose reference is
                    // missing was deselected.
                    var keep = Pmp.SelectFeatures.GetSelectedObjects().Select(o => o.GetPersistRef()).ToHashSet();
                    // Iterates a copy of the keys because entries are removed inside the loop.
                    foreach (var key in Features.Keys.ToArray())
                    {
                        if (!keep.Contains(key))
                        {
                            var cut = (IExtrudeCut) Features[key];
                            Features.Remove(key);
                            Cuts.RemoveCut(cut);
                        }
                    }
                    return;
            }
        }

        /// <summary>
        /// Only the name textbox is handled; every edit re-runs the OK check.
        /// </summary>
        public override void OnTextboxChanged(int id, string text)
        {
            if (id == TJointCreatePmp.NameTextId)
            {
                Name = text;
                CheckOkay();
            }
        }

        /// <summary>
        /// Cycles through the intersections; with three of them the index goes 0, 1, 2, 0. Cuts and
        /// feature selections belong to the old intersection, so both are reset. Ignored while no
        /// intersections exist.
        /// </summary>
        public override void OnButtonPress(int id)
        {
            if (id == TJointCreatePmp.CycleButtonId && Intersections != null)
            {
                CurrentIntersection = (CurrentIntersection + 1) % Intersections.Length;
                ((ModelDoc)Model).ClearSelections(TJointCreatePmp.SelectFeaturesMark);
                Cuts = new TJointBlindCutDrafts(Intersections[CurrentIntersection]);
                Features.Clear();
                UpdatePreview();
            }
        }

        /// <summary>
        /// Only the share checkbox is handled.
        /// </summary>
        public override void OnCheckboxCheck(int id, bool check)
        {
            if (id == TJointCreatePmp.ShareJointToggleId)
                ShareNewJoint = check;
        }

        /// <summary>
        /// Hides and forgets both axis previews; a preview that is already null is skipped.
        /// </summary>
        private void ClearPreview()
        {
            if (EndAxisPreview != null)
            {
                EndAxisPreview.Hide();
                EndAxisPreview = null;
            }
            if (CrossAxisPreview != null)
            {
                CrossAxisPreview.Hide();
                CrossAxisPreview = null;
            }
        }

        /// <summary>
        /// Rebuilds the preview of both axes for the current intersection; it returns with no
        /// previews when there are no intersections or no preview binding.
        /// </summary>
        private void UpdatePreview()
        {
            ClearPreview();
            if (Intersections == null)
                return;
            if (PreviewBinding == null)
                return;
            AxisPreview pv = new(Addin);
            EndAxisPreview = pv.CreatePreview(Intersections[CurrentIntersection].EndAxis());
            CrossAxisPreview = pv.CreatePreview(Intersections[CurrentIntersection].CrossAxis());
            EndAxisPreview.Display(PreviewBinding);
            CrossAxisPreview.Display(PreviewBinding);
        }

        /// <summary>
        /// Enables OK only with a non-blank name, existing intersections and at least one part; for
        /// example a name of spaces keeps it disabled. Cut features are optional.
        /// </summary>
        private void CheckOkay()
        {
            var namePresent = !string.IsNullOrWhiteSpace(Name);
            var intersectionsPresent = Intersections != null;
            var partsPresent = Parts.Count != 0;
            var okay = namePresent && intersectionsPresent && partsPresent;
            Pmp.SetButtonState(BuiltInButton.Ok, okay);
        }
    }

    /// <summary>
    /// Lays out the creation page; the handler compares callback ids with these constants, and the
    /// marks let it clear the selections of a single box.
    /// </summary>
    internal class TJointCreatePmp : Pmp
    {
        internal const int SelectEndBeamGroupId = 100;
        internal const int SelectEndBeamId = 101;

        internal const int SelectCrossBeamGroupId = 500;
        internal const int SelectCrossBeamId = 501;

        internal const int SelectPartsGroupId = 200;
        internal const int SelectPartsId = 201;

        internal const int SettingsGroupid = 300;
        internal const int NameLabelId = 303;
        internal const int NameTextId = 301;
        internal const int CycleButtonId = 302;
        internal const int ShareJointToggleId = 304;

        internal const int SelectFeaturesGroupId = 400;
        internal const int SelectFeaturesId = 401;

        /// <summary>
        /// Each mark is a separate bit, so clearing SelectFeaturesMark leaves beam and part
        /// selections untouched.
        /// </summary>
        internal const int SelectEndBeamMark = 1 << 0;
        internal const int SelectCrossBeamMark = 1 << 1;
        internal const int SelectPartsMark = 1 << 2;
        internal const int SelectFeaturesMark = 1 << 3;

        private readonly Addin Addin;

        internal Group SelectEndBeamGroup { get; private set; }

        internal Selectionbox SelectEndBeam { get; private set; }

        internal Group SelectCrossBeamGroup { get; private set; }

        internal Selectionbox SelectCrossBeam { get; private set; }

        internal Group SelectPartsGroup { get; private set; }

        internal Selectionbox SelectParts { get; private set; }

        internal Group SettingsGroup { get; private set; }

        internal Label NameLabel { get; private set; }

        internal Textbox NameText { get; private set; }

        internal Button CycleButton { get; private set; }

        internal Checkbox ShareJointToggle { get; private set; }

        internal Group SelectFeaturesGroup { get; private set; }

        internal Selectionbox SelectFeatures { get; private set; }

        internal TJointCreatePmp(Addin addin) : base(Strings.CreateJoint, true, false, addin.SldWorks)
        {
            Addin = addin ?? throw new ArgumentNullException(nameof(addin));
        }
        public override void Build()
        {
            // One filter set is shared by the end beam, cross beam and parts boxes.
            ISet<SelectionBoxType> beamFilter = new HashSet<SelectionBoxType>() { SelectionBoxType.FLAT_FACES };

            SelectEndBeamGroup = AddGroup(Strings.SelectEndBeam, TJointCreatePmp.SelectEndBeamGroupId);
            // One ControlParams instance is reused for every control; Id and layout fields are
            // changed before each add, so a setting carries over until it is reset, e.g.
            // ALIGN_TEXT_VERTICAL set for the label also applies to the textbox, the checkbox and
            // the feature box.
            ControlParams cp = new() { Id = TJointCreatePmp.SelectEndBeamId };
            SelectEndBeam = SelectEndBeamGroup.AddSelectionbox(cp, Strings.SelectEndBeamHint, TJointCreatePmp.SelectEndBeamMark, true);
            SelectEndBeam.SetColor(SelectionColor.GREEN);
            SelectEndBeam.SetFilter(beamFilter);
            SelectEndBeam.SetIcon(ControlIcon.BEAM);

            SelectCrossBeamGroup = AddGroup(Strings.SelectCrossBeam, TJointCreatePmp.SelectCrossBeamGroupId);
            cp.Id = TJointCreatePmp.SelectCrossBeamId;
            SelectCrossBeam = SelectCrossBeamGroup.AddSelectionbox(cp, Strings.SelectCrossBeamHint, TJointCreatePmp.SelectCrossBeamMark, true);
            SelectCrossBeam.SetColor(SelectionColor.RED);
            SelectCrossBeam.SetFilter(beamFilter);
            SelectCrossBeam.SetIcon(ControlIcon.BEAM);

            SelectPartsGroup = AddGroup(Strings.SelectParts, TJointCreatePmp.SelectPartsGroupId);
            cp.Id = TJointCreatePmp.SelectPartsId;
            SelectParts = SelectPartsGroup.AddSelectionbox(cp, Strings.SelectJointPartsHint, TJointCreatePmp.SelectPartsMark, false);
            SelectParts.SetColor(SelectionColor.BLUE);
            SelectParts.SetFilter(beamFilter);
            SelectParts.SetIcon(ControlIcon.BEAM);

            SettingsGroup = AddGroup(Strings.Parameters, TJointCreatePmp.SettingsGroupid);
            cp.Id = TJointCreatePmp.CycleButtonId;
            cp.LeftAlign = LeftAlign.ALIGN_TEXT_HORIZONTAL;
            CycleButton = SettingsGroup.AddButton(cp, Strings.CycleAxes, Strings.CycleAxesHint);
            cp.Id = TJointCreatePmp.NameLabelId;
            cp.LeftAlign = LeftAlign.ALIGN_TEXT_VERTICAL;
            NameLabel = SettingsGroup.AddLabel(cp);
            NameLabel.SetText(Strings.ConnectionName);
            cp.Id = TJointCreatePmp.NameTextId;
            cp.SmallGapAbove = true;
            // SmallGapAbove is set only for the textbox and reset to false for the controls after
            // it.
            NameText = SettingsGroup.AddTextbox(cp, Strings.JointNameHint, false, false);
            cp.Id = TJointCreatePmp.ShareJointToggleId;
            cp.SmallGapAbove = false;
            ShareJointToggle = SettingsGroup.AddCheckbox(cp, Strings.ShareNewConnection, Strings.ShareNewConnectionHint);

            // Created here but hidden by the handler at activation until a beam pair with
            // intersections exists.
            SelectFeaturesGroup = AddGroup(Strings.SelectExtrudedCuts, TJointCreatePmp.SelectFeaturesGroupId);
            cp.Id = TJointCreatePmp.SelectFeaturesId;
            cp.SmallGapAbove = false;
            SelectFeatures = SelectFeaturesGroup.AddSelectionbox(cp, Strings.SelectExtrudedCutsHint, TJointCreatePmp.SelectFeaturesMark, false);
            SelectFeatures.SetColor(SelectionColor.YELLOW);
            // The feature box gets its own filter of extruded cuts only, matching the type check
            // in the handler.
            SelectFeatures.SetFilter(new HashSet<SelectionBoxType>() { SelectionBoxType.CUT_EXTRUDE });
            SelectFeatures.SetIcon(ControlIcon.CUT_EXTRUDE);
        }

        /// <summary>
        /// Each call creates a new handler bound to this page and add-in.
        /// </summary>
        public override Handler GetHandler() => new TJointCreatePmpHandler(this, Addin);
    }
}
