/*
 * Turns a selected beam end, a set of assembly parts and optional extruded cuts into a stored end
 * cap. AfterActivation sets up the per-session state and restores the last beam end. The
 * selection, option, button and text callbacks keep the channel situations, part set, feature map
 * and cut drafts in step with the widgets, and refresh an axis preview. Execute builds a draft
 * from that state, adds it to the local joint database, deletes the source parts and cuts, and can
 * upload the new joint to a shared remote database. BeforeClose and AfterClose then drop the
 * preview and the state.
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
using System.Windows.Forms;

using Feature = Zenledex.Core.Sw.Feature;

namespace Zenledex.AluFrame
{
    /// <summary>Property manager page handler for end cap creation.</summary>
    internal class FootCreatePmpHandler : Handler
    {
        /// <summary>
        /// The page whose widgets this handler reads and updates; its ID constants pick the branch
        /// in each callback.
        /// </summary>
        private readonly FootCreatePmp Pmp;
        /// <summary>
        /// Supplies the SOLIDWORKS session, the joint, beam and user-input databases, the settings
        /// and the message display used below.
        /// </summary>
        private readonly Addin Addin;

        /// <summary>The active assembly.</summary>
        private IAssemblyModel? Model;

        /// <summary>The name of the end cap.</summary>
        private string? Name;

        /// <summary>The parts of the assembly.</summary>
        private HashSet<IComponent>? Parts;

        /// <summary>The channel situations of the user-selected beam.</summary>
        private FootSituation[]? Situations;

        /// <summary>The index of the current situation.</summary>
        private int CurrentChannel;

        /// <summary>The preview body of the current situation.</summary>
        private PreviewBody? ChannelPreview;

        /// <summary>The top-level component to bind the preview body to.</summary>
        private IComponent? PreviewBinding;

        /// <summary>Which end of the beam the end cap is on.</summary>
        private BeamEnd BeamEnd;

        /// <summary>Set during selection box event if the set of selected components has changed.</summary>
        private bool NewPart;

        /// <summary>Set during selection box event if the set of selected features has changed.</summary>
        private bool NewFeature;

        /// <summary>The blind cut drafts.</summary>
        private FootBlindCutDrafts? Cuts;

        /// <summary>The user-selected features by ID.</summary>
        private Dictionary<string, IFeature> Features = null!;

        /// <summary>Whether to share the newly added joint.</summary>
        private bool ShareNewJoint;

        /// <summary>
        /// Initializes a new instance of the <see cref="FootCreatePmpHandler"/> class.
        /// </summary>
        /// <param name="pmp">The property manager page.</param>
        /// <param name="addin">The underlying SOLIDWORKS add-in handler.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="pmp"/> or <paramref name="addin"/> is <see langword="null"/>.</exception>
        internal FootCreatePmpHandler(FootCreatePmp pmp, Addin addin)
        {
            Pmp = pmp ?? throw new ArgumentNullException(nameof(pmp));
            Addin = addin ?? throw new ArgumentNullException(nameof(addin));
        }

        /// <summary>
        /// Relies on the OK button having been enabled by CheckOkay, so Name, Parts and Situations
        /// are set, and Cuts was built when the beam was selected; the null-forgiving accesses
        /// below depend on this.
        /// </summary>
        public override void Execute(bool isPinned)
        {
            // Stored under the same keys AfterActivation reads, so the next session opens on the
            // same end.
            Addin.AluDatabase.SaveUserInput("CreateFootPmp", "BeamEnd", string.Empty, BeamEnd.ToString());

            // Declared outside the try so the finally block can dispose whatever connection
            // GetRemoteForSharing handed out, even if a later step throws.
            RemoteJointDb? remoteDb = null;
            try
            {
                // Sync remote joint database
                RemoteJointDbStatus remoteStatus = RemoteJointDbStatus.Okay;
                // Turns the latest remote status into a message. For any status other than Okay it
                // shows an exclamation box and returns true; unlisted values fall back to the
                // generic text followed by the status name.
                bool errorOccurred()
                {
                    string? message = remoteStatus switch
                    {
                        RemoteJointDbStatus.Okay => null,
                        RemoteJointDbStatus.Unreachable => Strings.RemoteJointDbUnreachable,
                        RemoteJointDbStatus.WriteAccessDenied => Strings.RemoteJointDbShareWriteAccessDenied,
                        RemoteJointDbStatus.Locked => Strings.RemoteJointDbLocked,
                        RemoteJointDbStatus.FutureVersion => Strings.RemoteJointDbFutureVersion,
                        RemoteJointDbStatus.Broken => Strings.RemoteJointDbBroken,
                        RemoteJointDbStatus.IoError => Strings.RemoteJointDbIoError,
                        _ => string.Format("{0} ({1})", Strings.RemoteJointDbUnknownError, remoteStatus.ToString()),
                    };
                    if (message != null) Addin.ShowMessage(message, MessageBoxIcon.Exclamation, MessageBoxButtons.OK);
                    return message != null;
                }
                // When sharing is off, remoteStatus stays Okay and no remote connection is opened,
                // so the upload branch below is skipped.
                if (ShareNewJoint)
                {
                    // Sync runs only if getting the remote succeeded. A failing status from either
                    // step does not stop local creation; it is reported only after the local joint
                    // exists.
                    remoteStatus = Addin.GetRemoteForSharing(out remoteDb);
                    if (remoteStatus == RemoteJointDbStatus.Okay)
                        remoteStatus = Addin.SyncRemoteSilent(remoteDb);
                }

                // Create end cap
                FootDraft draft = new(Situations![CurrentChannel], Parts!.ToList(), Cuts!, Name!);
                AddJointGuis gui = new(Addin.SldWorks.GetWindowHandle());
                Guid? guid = Addin.JointDb.AddFoot(draft, Situations[CurrentChannel], gui);
                // Deletion and upload happen only when AddFoot returned an ID; without one the
                // model is left as it was.
                if (guid.HasValue)
                {
                    // Delete cube
                    HashSet<INamedObject> objects = Parts!.Cast<INamedObject>().ToHashSet();
                    // The deletion set holds the selected parts plus every cut feature in the
                    // drafts, and their children and absorbed features are removed with them.
                    foreach (IExtrudeCut cut in Cuts!.CutFeatures()) objects.Add(cut);
                    Model!.DeleteObjects(objects, includeChildren: true, includeAbsorbed: true);

                    // Upload to remote joint database
                    if (ShareNewJoint && !errorOccurred())
                    {
                        // Reached only when sharing is on and errorOccurred found no failed fetch
                        // or sync. The stored joint data and its beam ID are read back from the
                        // local database by the new ID, so the remote receives the same record.
                        ZJointData data = Addin.JointDb.ZGetJointByUid(guid.Value);
                        AluBeamId id = Addin.JointDb.ZGetFootBeamId(guid.Value);
                        remoteStatus = remoteDb!.AddJoint(data, out List<(Guid, string)> history, out List<string> unknownChecksums);
                        if (!errorOccurred())
                        {
                            // The beam ID is uploaded only after the joint itself was accepted,
                            // and the returned history is written locally only after both uploads
                            // succeed; each failure shows its message and ends the chain.
                            remoteStatus = remoteDb.AddFootBeamId(guid.Value, id);
                            if (!errorOccurred())
                                Addin.JointDb.AddHistoryEntries(history);
                        }
                    }
                }
            }
            finally
            {
                // Runs on every exit path; remoteDb stays null when sharing is off.
                remoteDb?.Dispose();
            }
        }

        public override void AfterActivation(bool wasPinned)
        {
            Model = (IAssemblyModel)Addin.SldWorks.GetActiveModel()!;

            // Configure front/back end of beam
            if (!Enum.TryParse(Addin.AluDatabase.LoadUserInput("CreateFootPmp", "BeamEnd", string.Empty), out BeamEnd))
                BeamEnd = BeamEnd.Front;
            // A missing or unparsable stored value falls back to Front. Enum.TryParse also accepts
            // numeric strings, so a stored number that is neither Front nor Back reaches the
            // default branch.
            switch (BeamEnd)
            {
                case BeamEnd.Front: Pmp.BeamFrontOption.SetChecked(true); break;
                case BeamEnd.Back: Pmp.BeamBackOption.SetChecked(true); break;
                default: throw new Exception("Invalid enum value.");
            }

            // New empty collections for this session; Situations and Cuts, nulled in AfterClose,
            // stay null until a beam is selected.
            Name = string.Empty;
            Parts = new();
            Features = new();
            // PreviewBinding is nullable, and UpdatePreview shows nothing while it is null.
            PreviewBinding = PreviewBody.FindPreviewBinding(Model);
            // The cut group stays hidden until the beam box holds a beam, because cut drafts need
            // a situation to be checked against.
            Pmp.SelectFeaturesGroup.SetExpanded(false);
            Pmp.SelectFeaturesGroup.SetVisible(false);

            // Configure joint sharing
            bool ghostMode = Addin.Settings.EnableJointSharing;
            // Sharing starts checked only when both settings are on. With sharing disabled the
            // toggle is hidden and ShareNewJoint stays false; with sharing enabled but not
            // always-share, the toggle is shown unchecked.
            ShareNewJoint = ghostMode && Addin.Settings.AlwaysShareNewJoints;
            Pmp.ShareJointToggle.SetChecked(ShareNewJoint);
            Pmp.ShareJointToggle.SetVisible(ghostMode);
        }

        /// <summary>
        /// The preview is hidden whether or not the page is about to execute.
        /// </summary>
        public override void BeforeClose(bool willExecute)
        {
            // Hide preview
            ClearPreview();
            PreviewBinding = null;
        }

        /// <summary>
        /// Drops the session state. BeamEnd, CurrentChannel and ShareNewJoint are kept, but
        /// AfterActivation and the next beam selection set them again.
        /// </summary>
        public override void AfterClose()
        {
            Name = null;
            Parts = null;
            Situations = null;
            Cuts = null;
            Features = null!;
            Model = null;
        }

        public override void OnButtonPress(int id)
        {
            // Ignored until a beam is selected. The index wraps with modulo, so with three
            // situations it runs 0, 1, 2, 0.
            if (id == FootCreatePmp.CycleButtonId && Situations != null)
            {
                // Cycle to next situation
                CurrentChannel = (CurrentChannel + 1) % Situations.Length;
                // Cut drafts are rebuilt against the new situation before the preview follows it.
                ReloadCutFeatures();
                UpdatePreview();
            }
        }

        public override void OnCheckboxCheck(int id, bool check)
        {
            if (id == FootCreatePmp.ShareJointToggleId)
            {
                // Only Execute reads this, so no other state or validation is touched.
                ShareNewJoint = check;
            }
        }

        public override void OnTextboxChanged(int id, string text)
        {
            if (id == FootCreatePmp.NameTextId)
            {
                // Name changed
                Name = text;
                // Every edit re-evaluates OK, so clearing the name disables it.
                CheckOkay();
            }
        }

        /// <summary>
        /// Rebuilds Cuts from scratch for the current situation and re-adds each kept feature, so
        /// Cuts and Features end up holding the same cuts.
        /// </summary>
        private void ReloadCutFeatures()
        {
            // With no beam there is no situation to build drafts for, so Cuts is left unchanged.
            if (Situations == null) return;

            // Reload cut drafts
            Cuts = new(Situations[CurrentChannel]);
            // Iterates a copy so entries can be removed from Features inside the loop.
            foreach (KeyValuePair<string, IFeature> entry in Features!.ToArray())
            {
                // A cut that no longer fits the new situation is left out of the cut drafts.
                try
                {
                    Cuts.AddCut((IExtrudeCut)entry.Value);
                }
                catch (CutDraftException e)
                {
                    Features.Remove(entry.Key);
                    Pmp.SelectFeatures.ShowBubbleTooltip(Strings.InvalidSelection,
                        e.GetUserMessage(), Addin.ErrorBitmapFile);
                }
            }
        }

        /// <summary>Recomputes the situations of the selected beam for the current beam end.</summary>
        private void ReloadSituations()
        {
            // A non-null Situations stands for a selected beam. The beam box allows a single
            // object, so First takes that beam.
            if (Situations == null) return;
            Component component = (Component)Pmp.SelectBeam.GetSelectedObjects().First();
            Situations = new AluBeam(component, Addin.BeamDb).FootSituations(BeamEnd).ToArray();
            // The new array may be shorter than the old one, so the index restarts at 0.
            CurrentChannel = 0;
        }

        /// <summary>
        /// Both branches run the same steps in this order, because the cuts are checked against the
        /// recomputed situation and the preview reads it.
        /// </summary>
        public override void OnOptionCheck(int id)
        {
            switch (id)
            {
                case FootCreatePmp.BeamFrontOptionId:
                    // Situations are recomputed for the new end, then cuts and preview are
                    // refreshed.
                    BeamEnd = BeamEnd.Front;
                    ReloadSituations();
                    ReloadCutFeatures();
                    UpdatePreview();
                    break;
                case FootCreatePmp.BeamBackOptionId:
                    BeamEnd = BeamEnd.Back;
                    ReloadSituations();
                    ReloadCutFeatures();
                    UpdatePreview();
                    break;
            }
        }

        /// <summary>
        /// Returns false, after an error tooltip, for each invalid candidate and true otherwise;
        /// IDs with no case always get true.
        /// </summary>
        public override bool OnSubmitSelection(int id, Core.Sw.ModelObject? selection)
        {
            switch (id)
            {
                case FootCreatePmp.SelectBeamId:
                    {
                        Component component = (Component)selection!;

                        // Check that component is beam
                        if (component.GetAttributeByName("KlAluBeam") == null)
                        {
                            Pmp.SelectBeam.ShowBubbleTooltip(Strings.InvalidSelection,
                                Strings.ComponentNotProfileMessage, Addin.ErrorBitmapFile);
                            return false;
                        }

                        // Computed for the currently chosen end; an empty result refuses the beam.
                        IEnumerable<FootSituation> situations = new AluBeam(component, Addin.BeamDb).FootSituations(BeamEnd);

                        // Check that beam has a channel
                        if (!situations.Any())
                        {
                            Pmp.SelectBeam.ShowBubbleTooltip(Strings.InvalidSelection,
                                Strings.ProfileNoChannelsMessage, Addin.ErrorBitmapFile);
                            return false;
                        }

                        // Add channel
                        Situations = situations.ToArray();
                        // The beam box's list-changed handler reads these situations to build the
                        // preview and the first cut drafts.
                        return true;
                    }
                case FootCreatePmp.SelectPartsId:
                    {
                        // Add part
                        Component component = (Component)selection!;
                        // Parts is a set, so re-adding an equal component has no effect. NewPart
                        // tells the list-changed handler that Parts is already current.
                        Parts!.Add(component);
                        NewPart = true;
                        return true;
                    }
                case FootCreatePmp.SelectFeaturesId:
                    {
                        // Check selected feature type
                        Feature feature = (Feature)selection!;
                        // Only extruded cuts pass this check.
                        if (feature.GetObjectType() != ObjectType.FtExtrudedCut)
                        {
                            Pmp.SelectFeatures.ShowBubbleTooltip(Strings.InvalidSelection,
                                Strings.FeatureNoExtrudedCutMessage, Addin.ErrorBitmapFile);
                            return false;
                        }
                        IExtrudeCut cut = (IExtrudeCut)feature;

                        // Add blind cut
                        try
                        {
                            // AddCut runs first, so a cut it rejects is never recorded in
                            // Features. Keying by persist reference makes a repeated pick
                            // overwrite its entry.
                            Cuts!.AddCut(cut);
                            Features[feature.GetPersistRef()] = feature;
                            NewFeature = true;
                            return true;
                        }
                        catch (CutDraftException e)
                        {
                            Pmp.SelectFeatures.ShowBubbleTooltip(Strings.InvalidSelection,
                                e.GetUserMessage(), Addin.ErrorBitmapFile);
                            return false;
                        }
                    }
                // Other boxes accept any selection.
                default: return true;
            }
        }

        public override void OnSelectionboxListChanged(int id, int count)
        {
            // Model is set in AfterActivation; the ModelDoc view is used only for ClearSelections.
            ModelDoc docModel = (ModelDoc)Model!;
            switch (id)
            {
                // Any change to the beam box discards the selected cuts, both in the model by
                // their mark and in Features, since they were checked against the old situation.
                case FootCreatePmp.SelectBeamId:
                    {
                        // Clear selections
                        docModel.ClearSelections(FootCreatePmp.SelectFeaturesMark);
                        Features.Clear();

                        if (count == 0)
                        {
                            // With no beam, the situations and drafts are dropped and the preview
                            // and cut group are hidden.
                            Situations = null;
                            Cuts = null;
                            ClearPreview();
                            Pmp.SelectFeaturesGroup.SetVisible(false);
                        }
                        else
                        {
                            // With a beam, focus moves to the parts box, the first situation is
                            // previewed and an empty Cuts is built for it from the Situations
                            // stored in OnSubmitSelection.
                            Pmp.SetFocus(FootCreatePmp.SelectPartsId);
                            CurrentChannel = 0;
                            UpdatePreview();
                            Cuts = new(Situations![CurrentChannel]);
                            Pmp.SelectFeaturesGroup.SetVisible(true);
                        }
                        // A beam change affects OK either way.
                        CheckOkay();
                        return;
                    }
                case FootCreatePmp.SelectPartsId:
                    {
                        // Handles an emptied box, an addition already applied in
                        // OnSubmitSelection, or a removal by the manager. A removal rebuilds Parts
                        // from the box, so removing one of three parts leaves a set of two.
                        if (count == 0)
                        {
                            Parts!.Clear();
                        }
                        else if (NewPart)
                        {
                            // Changed by select handler
                            NewPart = false;
                        }
                        else
                        {
                            // Changed by manager
                            Parts = Pmp.SelectParts.GetSelectedObjects().Select(o => (IComponent)o).ToHashSet();
                        }
                        CheckOkay();
                        return;
                    }
                // CheckOkay is not called here, since cuts do not count toward OK.
                case FootCreatePmp.SelectFeaturesId:
                    {
                        if (count == 0)
                        {
                            // Features is cleared and the cut drafts are rebuilt empty.
                            Features.Clear();
                            ReloadCutFeatures();
                        }
                        else if (NewFeature)
                        {
                            // Changed by select handler
                            NewFeature = false;
                        }
                        else
                        {
                            // Changed by manager
                            HashSet<string> ids = Pmp.SelectFeatures.GetSelectedObjects().Select(o => o.GetPersistRef()).ToHashSet();
                            // Manager changes can only remove entries here. Keys missing from the
                            // box are dropped from both Features and Cuts, iterating a copy of the
                            // keys while removing.
                            foreach (string persist in Features.Keys.ToArray())
                            {
                                if (!ids.Contains(persist))
                                {
                                    IExtrudeCut cut = (IExtrudeCut)Features[persist];
                                    Features.Remove(persist);
                                    // Cuts is non-null here because the cut group becomes visible
                                    // only after the beam selection built it.
                                    Cuts!.RemoveCut(cut);
                                }
                            }
                        }
                        return;
                    }
            }
        }

        /// <summary>Hides the preview body.</summary>
        private void ClearPreview()
        {
            // Setting the field to null afterwards makes a second call do nothing.
            if (ChannelPreview != null)
            {
                ChannelPreview.Hide();
                ChannelPreview = null;
            }
        }

        /// <summary>Updates the preview body.</summary>
        private void UpdatePreview()
        {
            ClearPreview();
            // The old preview is always removed first; no new one is made without a beam or a
            // binding.
            if (Situations == null || PreviewBinding == null) return;

            AxisPreview previewer = new(Addin);
            // Built from the current situation's axis and the chosen end, then attached to the
            // top-level component.
            ChannelPreview = previewer.CreatePreview(Situations[CurrentChannel].Axis, BeamEnd);
            ChannelPreview.Display(PreviewBinding);
        }

        /// <summary>Updates the enabled/disabled state of some controls based on whether the draft has been completed.</summary>
        private void CheckOkay()
        {
            // OK needs a non-empty name, a selected beam and at least one part; cuts and sharing
            // do not count. For example, a name and a beam with an empty parts box keep OK
            // disabled.
            bool okname = !string.IsNullOrEmpty(Name);
            bool okbeam = Situations != null;
            bool okparts = Parts!.Count > 0;
            bool okay = okname && okbeam && okparts;
            Pmp.SetButtonState(BuiltInButton.Ok, okay);
        }
    }
}
