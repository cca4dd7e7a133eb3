/*
 * Drives a three-tab property page that inserts beams along sketch lines, changes the rotation and
 * offsets of existing beams, or removes beams together with their connections. BeforeShow binds
 * the active assembly and unit settings. AfterActivation recreates the per-session collections and
 * restores either the pinned state or fresh BeamPmpData. The UI callbacks write into data and
 * redraw preview bodies, and Execute dispatches on currentTab. Selections live in selectedLines
 * (insert), changeBeams (change) and deleteBeams (remove), and the newSelection flag tells
 * OnSelectionboxListChanged whether a list change came from an accepted OnSubmitSelection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Alu;
using Zenledex.Core;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Sw;
using Zenledex.Core.Sw.Pmps;


namespace Zenledex.AluFrame
{
	internal class BeamPmpHandler : Handler
	{
		readonly BeamPmp pmp;
		readonly Addin addin;

		AluAssembly assembly;
		/// <summary>
		/// Keyed by the line's persist reference, so selecting the same line again overwrites its
		/// entry instead of adding a second one; createPreviews uses the same keys.
		/// </summary>
		Dictionary<string, ISketchLine> selectedLines;
		Dictionary<string, PreviewBody> createPreviews;
		/// <summary>
		/// Set when OnSubmitSelection accepts an item and consumed by the next
		/// OnSelectionboxListChanged, which then skips its resync against the box contents.
		/// </summary>
		bool newSelection;
		/// <summary>
		/// Null while no beam is chosen; every preview builder returns early in that case.
		/// </summary>
		BeamPreview previewSrc;
		BeamPmpData data;
		/// <summary>
		/// Written by Execute and read by AfterClose to decide whether data and assembly survive
		/// for the next activation.
		/// </summary>
		bool pinned;
		HashSet<AluBeam> deleteBeams;
		/// <summary>
		/// Survives a pinned close, so AfterActivation can reopen on the same tab.
		/// </summary>
		int currentTab;
		/// <summary>
		/// Maps each beam to its position before the change; previews are always derived from these
		/// stored positions, so repeated edits do not stack up.
		/// </summary>
		Dictionary<AluBeam, Position> changeBeams;
		Dictionary<AluBeam, PreviewBody> changePreviews;
		/// <summary>
		/// Component the preview bodies are displayed on; while it is null, no previews are
		/// created.
		/// </summary>
		IComponent previewBinding;


		internal BeamPmpHandler(BeamPmp pmp, Addin addin)
			: base()
		{
			// Both dependencies are required, and a null value fails here rather than in a later
			// callback.
			this.pmp = pmp ?? throw new ArgumentNullException("pmp");
			this.addin = addin ?? throw new ArgumentNullException("addin");
		}

		public override void BeforeShow()
		{
			IAssemblyModel swAssy = (IAssemblyModel)addin.SldWorks.GetActiveModel();
			assembly = new AluAssembly(swAssy);

			// find out preferred unit system and set offset parameters accordingly
			Core.Enums.LengthUnit productUnitSystem = swAssy.GetLengthUnit();
			// These five length units count as imperial; any other unit is treated as metric.
			bool isImperialUnitSystem = productUnitSystem == Core.Enums.LengthUnit.Inch ||
				productUnitSystem == Core.Enums.LengthUnit.Decimal_Line ||
				productUnitSystem == Core.Enums.LengthUnit.Fractional_Inch ||
				productUnitSystem == Core.Enums.LengthUnit.Feet_And_Inches ||
				productUnitSystem == Core.Enums.LengthUnit.Decimal_Feet;

			// Spin increment for the front and back offset boxes: 0.127 for imperial units and 0.1
			// otherwise.
			double offsetIncrement = isImperialUnitSystem ? 0.127 : 0.1;

			pmp.FrontOffset.SetUnitSystem(isImperialUnitSystem, false);
			pmp.FrontOffset.SetIncrement(offsetIncrement);

			pmp.BackOffset.SetUnitSystem(isImperialUnitSystem, false);
			pmp.BackOffset.SetIncrement(offsetIncrement);
		}

		/// <summary>
		/// The collections are rebuilt on every activation because AfterClose sets them to null.
		/// </summary>
		public override void AfterActivation(bool wasPinned)
		{
			selectedLines = new Dictionary<string, ISketchLine>();
			createPreviews = new Dictionary<string, PreviewBody>();

			changePreviews = new Dictionary<AluBeam, PreviewBody>();
			deleteBeams = new HashSet<AluBeam>();
			changeBeams = new Dictionary<AluBeam, Position>();

			if (wasPinned)
			{
				// checking for tab changes will initialize the PMP in any case, but we
				// reset it manually in case the state of the selection groups doesn't change
				switch (currentTab)
				{
					case BeamPmp.InsertTabId:
						pmp.InsertTab.Activate();
						break;
					case BeamPmp.ChangeTabId:
						pmp.ChangeTab.Activate();
						break;
					case BeamPmp.RemoveTabId:
						pmp.RemoveTab.Activate();
						break;
				}
			}
			else
			{
				// A non-pinned open starts from fresh page data on the insert tab.
				data = new BeamPmpData(addin);
				currentTab = BeamPmp.InsertTabId;
			}

			// Group visibility is set first, and the controls are then filled from data, which may
			// hold values kept from a pinned run.
			SetTab(currentTab);

			pmp.BeamChooserGroup.Initialize(data.BeamChooser);

			pmp.GeoOffsetBoxX.SetCurrentSelection((int)data.HorizontalOffset);
			pmp.GeoOffsetBoxY.SetCurrentSelection((int)data.VerticalOffset);

			pmp.RotationAngle.SetValue(data.Rotation);

			pmp.FrontOffset.SetValue(data.FrontOffset);
			pmp.BackOffset.SetValue(data.BackOffset);

			// UpdateChosenBeam fills the slot and channel boxes and builds previewSrc from the
			// chosen beam.
			UpdateOffsetType();
			UpdateChosenBeam();

			// Looked up last, and no preview is created during activation.
			this.previewBinding = PreviewBody.FindPreviewBinding(assembly.AssemblyModel);
		}

		void ExecuteInsert()
		{
			// Without a chosen beam the command returns before touching the model.
			if (this.data.BeamChooser.ChosenBeam == null)
			{
				return;
			}

			// User control stays off during the batch; the finally block restores it, rebuilds and
			// unlocks the recent-documents list even if an insert throws.
			assembly.AssemblyModel.SetUserControl(false);

			addin.SldWorks.LockRecentDocumentsList(true);

			try
			{
				// Movements are ordered rotation first, then the optional offset. The preview code
				// uses the same order, and OnSelectionboxListChanged reads it back as offsets[0]
				// and offsets[1].
				IParallelMovement rotation = new SimpleRotation(data.Rotation);
				List<IParallelMovement> offsets = new List<IParallelMovement>() { rotation };

				IParallelMovement offset = data.GetOffset();

				if (offset != null)
				{
					offsets.Add(offset);
				}

				AluBeamInsertData insertData = new AluBeamInsertData(data.BeamChooser.ChosenBeam, addin.BeamDb, offsets);

				insertData.MakeVirtual = addin.Settings.InsertVirtualBeams;

				// Each selected line becomes a position source relative to the base coordinates
				// from the settings.
				List<IPositionSource> positionSource = selectedLines.Values
					.Select(l => new SketchLinePosition(l, addin.Settings.GetBaseCoords()))
					.Cast<IPositionSource>().ToList();

				// End offsets are applied to each beam after insertion.
				foreach (AluBeam beam in assembly.InsertBeams(positionSource, insertData))
				{
					beam.SetFront(data.FrontOffset);
					beam.SetBack(data.BackOffset);
				}
			}
			finally
			{
				assembly.AssemblyModel.SetUserControl(true);
				assembly.AssemblyModel.Rebuild(false);
				addin.SldWorks.LockRecentDocumentsList(false);
			}

			// remember for next insert
			data.BeamChooser.SaveUserInput();
		}

		void ExecuteChange()
		{
			assembly.AssemblyModel.SetUserControl(false);

			try
			{
				// the following steps are necessary because profiles will only move along with the
				// sketch line, if the left position stays the same, which we cannot know for sure

				// delete all connections in the assembly that are assigned to any of the selected beams
				HashSet<IConnection> connections = new HashSet<IConnection>();

				// A HashSet means a connection shared by two selected beams is deleted only once.
				foreach (AluBeam beam in changeBeams.Keys)
				{
					foreach (IConnection connection in beam.GetConnections(assembly, addin.JointDb))
					{
						if (connection != null)
							connections.Add(connection);
					}
				}

				assembly.DeleteConnections(connections, addin.JointDb);

				IParallelMovement rotation = new SimpleRotation(data.Rotation);
				List<IParallelMovement> offsets = new List<IParallelMovement>() { rotation };

				IParallelMovement offset = data.GetOffset();

				if (offset != null)
				{
					offsets.Add(offset);
				}

				// apply offset changes; profile will move according to new sketch line at next rebuild
				foreach (AluBeam beam in changeBeams.Keys)
				{
					// Replaces the beam's whole movement list with rotation plus optional offset,
					// in the same order used by ExecuteInsert.
					beam.SetParallelMovements(offsets);
					beam.SetFront(data.FrontOffset);
					beam.SetBack(data.BackOffset);
				}
			}
			finally
			{
				// some connections will be deleted by sql triggers, this will cause OnDemand components
				// to finish deleting that couldn't delete earlier, because Rebuild had been disabled
				assembly.AssemblyModel.SetUserControl(true);
				assembly.AssemblyModel.Rebuild(false);
			}
			// remember for next change
			data.BeamChooser.SaveUserInput();
		}

		/// <summary>
		/// Connections are gathered and deleted first, while the beams still exist to be queried
		/// for them; the beams are deleted afterwards.
		/// </summary>
		void ExecuteDelete()
		{
			assembly.AssemblyModel.SetUserControl(false);

			try
			{
				// gather connections to be deleted
				HashSet<IConnection> connections = new HashSet<IConnection>();

				foreach (AluBeam beam in deleteBeams)
				{
					foreach (IConnection connection in beam.GetConnections(assembly, addin.JointDb))
					{
						if (connection != null)
							connections.Add(connection);
					}
				}

				assembly.DeleteConnections(connections, addin.JointDb);

				// finally delete the beams
				foreach (AluBeam beam in deleteBeams)
				{
					beam.Delete();
				}
			}
			finally
			{
				assembly.AssemblyModel.SetUserControl(true);
				assembly.AssemblyModel.Rebuild(false);
			}
		}

		/// <summary>
		/// An unrecognised tab id does nothing; the pinned state is stored for AfterClose either
		/// way.
		/// </summary>
		public override void Execute(bool isPinned)
		{
			switch (currentTab)
			{
				case BeamPmp.InsertTabId:
					ExecuteInsert();
					break;

				case BeamPmp.RemoveTabId:
					ExecuteDelete();
					break;

				case BeamPmp.ChangeTabId:
					ExecuteChange();
					break;
			}

			pinned = isPinned;
		}

		/// <summary>
		/// Returns false and leaves currentTab unchanged for an unknown id. The change tab hides
		/// the beam chooser because its beam type is taken from the first selected beam.
		/// </summary>
		bool SetTab(int id)
		{
			switch (id)
			{
				case BeamPmp.InsertTabId:
					pmp.BeamChooserGroup.SetVisible(true);
					pmp.OffsetGroup.SetVisible(true);

					pmp.SelectBeamsGroup.SetVisible(false);
					pmp.SelectLinesGroup.SetVisible(true);

					pmp.SettingsGroup.SetVisible(true);

					pmp.SetFocus(BeamPmp.SelectLinesId);

					currentTab = id;

					return true;

				case BeamPmp.RemoveTabId:
					pmp.BeamChooserGroup.SetVisible(false);
					pmp.OffsetGroup.SetVisible(false);

					pmp.SelectBeamsGroup.SetVisible(true);
					pmp.SelectLinesGroup.SetVisible(false);

					pmp.SettingsGroup.SetVisible(false);

					pmp.SetFocus(BeamPmp.SelectBeamsId);

					currentTab = id;

					return true;

				case BeamPmp.ChangeTabId: // currently shares most of the controls with the delete tab

					pmp.BeamChooserGroup.SetVisible(false);
					pmp.OffsetGroup.SetVisible(true);

					pmp.SelectBeamsGroup.SetVisible(true);
					pmp.SelectLinesGroup.SetVisible(false);

					pmp.SettingsGroup.SetVisible(true);

					pmp.SetFocus(BeamPmp.SelectBeamsId);

					currentTab = id;

					return true;
			}

			return false;
		}

		public override bool OnTabClicked(int id)
		{
			// Clicking the active tab keeps the current selection.
			if (id == currentTab)
			{
				// do nothing
				return true;
			}

			((Core.Sw.ModelDoc)assembly.AssemblyModel).ClearSelections();
			// Every selection map and preview is dropped, so nothing selected on one tab carries
			// over to another.
			selectedLines.Clear();
			HidePreviews();
			deleteBeams.Clear();
			changeBeams.Clear();

			return SetTab(id);
		}

		public override void AfterClose()
		{
			// The chooser group is destroyed on every close, and AfterActivation reinitialises it.
			pmp.BeamChooserGroup.Destroy();

			selectedLines = null;
			previewSrc = null;
			deleteBeams = null;
			changeBeams = null;

			createPreviews = null;
			changePreviews = null;

			// A pinned close keeps data and assembly for the wasPinned path of AfterActivation,
			// then resets the flag so a later normal close releases them.
			if (pinned)
			{
				pinned = false;
				return;
			}

			data = null;
			assembly = null;
		}

		public override void BeforeClose(bool willExecute)
		{
			// Previews are hidden whether or not the page will execute.
			HidePreviews();
			previewBinding = null;
		}

		public override void OnComboboxSelectionChanged(int id, int item)
		{
			// The chooser group handles the event first. If it does, data rereads the chosen beam,
			// the slot and channel lists and previewSrc are rebuilt, and previews are redrawn.
			if (pmp.BeamChooserGroup.OnSelectionChanged(id, item))
			{
				data.UpdateChosenBeam();
				UpdateChosenBeam();
				UpdatePreviews();

				return;
			}

			// update data and previews depending on selection change
			// chosen beam does not have to be updated since user
			// cannot change pmp state before PMP has been executed
			switch (id)
			{
				case BeamPmp.GeoOffsetBoxXId:
					// The item index is cast directly to the enum, so the box order must match the
					// enum order.
					data.HorizontalOffset = (HorizontalOffset)item;
					UpdatePreviews();
					break;

				case BeamPmp.GeoOffsetBoxYId:
					data.VerticalOffset = (VerticalOffset)item;
					UpdatePreviews();
					break;

				case BeamPmp.SlotBoxId:
					// Slots and channels are stored by their item text, not by their index.
					data.SelectedSlot = pmp.SlotOffsetBox.GetSelectedItem();
					UpdatePreviews();
					break;

				case BeamPmp.ChannelBoxId:
					data.SelectedChannel = pmp.ChannelOffsetBox.GetSelectedItem();
					UpdatePreviews();
					break;
			}
		}

		public override void OnNumberboxChanged(int id, double value)
		{
			switch (id)
			{
				// Each numeric change is stored in data and redrawn at once on the active tab.
				case BeamPmp.RotationAngleId:
					data.Rotation = value;
					UpdatePreviews();
					break;

				case BeamPmp.FrontOffsetId:
					data.FrontOffset = value;
					UpdatePreviews();
					break;

				case BeamPmp.BackOffsetId:
					data.BackOffset = value;
					UpdatePreviews();
					break;
			}
		}

		public override void OnOptionCheck(int id)
		{
			switch (id)
			{
				// Each option sets the offset type, switches which offset controls are visible and
				// redraws.
				case BeamPmp.GeoOffsetOptionId:

					data.OffsetType = OffsetType.Section;
					UpdateOffsetType();
					UpdatePreviews();
					break;

				case BeamPmp.SlotOffsetOptionId:

					data.OffsetType = OffsetType.Slot;
					UpdateOffsetType();
					UpdatePreviews();
					break;

				case BeamPmp.ChannelOffsetOptionId:

					data.OffsetType = OffsetType.Channel;
					UpdateOffsetType();
					UpdatePreviews();
					break;
			}
		}

		public override bool OnSubmitSelection(int id, ModelObject selection)
		{
			// Returning false rejects the selection; each rejection also shows a tooltip
			// explaining why.
			bool valid = true;

			switch (id)
			{
				case BeamPmp.SelectLinesId:

					SketchLine line = selection as SketchLine;

					// Non-line segments and construction lines cannot carry a beam.
					if (line == null)
					{
						valid = false;
						pmp.SelectLines.ShowBubbleTooltip(Strings.InvalidSelection, Strings.SketchSegmentNotLineMessage, addin.ErrorBitmapFile);
					}
					else if (line.IsAuxiliaryGeo())
					{
						valid = false;
						pmp.SelectLines.ShowBubbleTooltip(Strings.InvalidSelection, Strings.ProfilesNoConstructionGeoMessage, addin.ErrorBitmapFile);
					}
					else
					{
						string persistRef = ((ModelObject)line).GetPersistRef();
						selectedLines[persistRef] = line;
						// The preview is added incrementally, and newSelection tells the following
						// list-changed event not to resync.
						AddCreatePreview(persistRef);
						newSelection = true;
					}
					break;

				case BeamPmp.SelectBeamsId:

					Component comp = selection as Component;

					// Components without the named attribute are rejected as non-beams.
					if (comp.GetAttributeByName("KlAluBeam") == null)
					{
						valid = false;

						pmp.SelectBeams.ShowBubbleTooltip(Strings.InvalidSelection, Strings.SelectedComponentNotBeamMessage, addin.ErrorBitmapFile);
					}
					else
					{
						AluBeam beam = new AluBeam(comp, addin.BeamDb);

						// On the remove tab the beam is only remembered until Execute.
						if (currentTab == BeamPmp.RemoveTabId)
						{
							// just remember the selection and wait for confirmation
							deleteBeams.Add(beam);
							newSelection = true;
						}
						else
						{
							// for now we can only change profiles that have been inserted from defined sketch lines
							// this needs to be refactored so that we can refer back to the profile sketch no matter
							// where the beam position has been derived from before
							SketchLinePosition sketchLinePos = beam.GetPositionSource(assembly) as SketchLinePosition;

							// Only beams positioned from a sketch line can be changed.
							if (sketchLinePos == null)
							{
								valid = false;
								pmp.SelectBeams.ShowBubbleTooltip(Strings.InvalidSelection, Strings.ProfileCustomPlacementMessage, addin.ErrorBitmapFile);
							}
							else
							{
								try
								{
									Position oldPos = sketchLinePos.GetPosition(assembly);
									AluBeamId beamId = beam.GetTemplate().Id;

									// memorize base position and use it for all new positions
									if (changeBeams.Count == 0)
									{
										changeBeams[beam] = oldPos;
										newSelection = true;

										// pre-select beam, user can start applying changes
										data.BeamChooser.SetBeam(beamId);
										data.UpdateChosenBeam();
									}
									else if (beamId.Equals(data.BeamChooser.ChosenBeam))
									{
										changeBeams[beam] = oldPos;
										newSelection = true;
										AddChangePreview(beam);
									}
									else
									{
										valid = false;
										pmp.SelectBeams.ShowBubbleTooltip(Strings.InvalidSelection, Strings.DifferentProfilesChangeMessage, addin.ErrorBitmapFile);
									}
								}
								catch (AssemblyNotFoundException)
								{
									valid = false;
									pmp.SelectBeams.ShowBubbleTooltip(Strings.InvalidSelection, Strings.ProfileSketchLineMissingMessage, addin.ErrorBitmapFile);
								}
							}
						}
					}
					break;
			}

			return valid;
		}

		public override void OnSelectionboxListChanged(int id, int count)
		{
			switch (id)
			{
				case BeamPmp.SelectLinesId:

					// An empty box clears the lines and previews and returns the cursor to
					// sketch-entity picking.
					if (count == 0)
					{
						selectedLines.Clear();
						HidePreviews();
						pmp.SetCursorState(CursorState.SketchEntity);
					}
					else
					{
						// This change came from an accepted submit that has already been handled,
						// so only the flag is consumed.
						if (newSelection)
						{
							newSelection = false;
						}
						else
						{
							// Any other change is treated as a removal: each stored line whose
							// reference is no longer in the box is dropped with its preview.
							HashSet<string> persistRefs = pmp.SelectLines.GetSelectedObjects()
								.Select(o => o.GetPersistRef())
								.ToHashSet();

							// Keys are copied to an array because removing entries while
							// enumerating the dictionary would throw.
							foreach (string persistRef in selectedLines.Keys.ToArray())
							{
								if (!persistRefs.Contains(persistRef))
								{
									selectedLines.Remove(persistRef);
									RemoveCreatePreview(persistRef);
								}
							}
						}

						pmp.SetCursorState(CursorState.Pointer);
					}
					break;

				case BeamPmp.SelectBeamsId:

					if (count == 0)
					{
						deleteBeams.Clear();
						changeBeams.Clear();
						HidePreviews();
						pmp.SetCursorState(CursorState.SketchEntity);
					}
					else
					{
						if (newSelection)
						{
							newSelection = false;

							// populate data object and display data from intial beam during change
							// do not update data if change tab is active but more than one beam is
							// selected, it will otherwise be overridden when the selection changes
							if (currentTab == BeamPmp.ChangeTabId && count == 1)
							{
								AluBeam beam = changeBeams.First().Key;
								List<IParallelMovement> offsets = beam.GetParallelMovements();

								if (offsets.Count >= 1)
								{
									if (offsets[0] is SimpleRotation rotation)
									{
										data.Rotation = rotation.Angle;
										pmp.RotationAngle.SetValue(rotation.Angle);
									}
								}

								if (offsets.Count >= 2)
								{
									// For example, a beam stored as [rotation, slot] sets
									// data.Rotation, switches the offset type to Slot and records
									// that slot's index.
									switch (offsets[1])
									{
										case AluChannelData channel:

											data.OffsetType = OffsetType.Channel;
											data.SelectedChannel = channel.Index;
											break;

										case AluSlotData slot:

											data.OffsetType = OffsetType.Slot;
											data.SelectedSlot = slot.Index;
											break;

										case AluSectionOffset offset:

											data.OffsetType = OffsetType.Section;
											data.HorizontalOffset = offset.Horizontal;
											pmp.GeoOffsetBoxX.SetCurrentSelection((int)data.HorizontalOffset);
											data.VerticalOffset = offset.Vertical;
											pmp.GeoOffsetBoxY.SetCurrentSelection((int)data.VerticalOffset);
											break;
									}

									UpdateOffsetType();
								}

								// Rebuilds the slot and channel lists with the new selections and
								// previewSrc before the preview is drawn.
								UpdateChosenBeam();
								AddChangePreview(beam);
							}
						}
						else
						{
							if (currentTab == BeamPmp.RemoveTabId)
							{
								// renew entire set, it may have changed due to new selection (not just clearing it)
								deleteBeams = pmp.SelectBeams.GetSelectedObjects()
									.Select(o => (IComponent)o)
									.Select(c => new AluBeam(c, addin.BeamDb))
									.ToHashSet();
							}
							else
							{
								// Matching uses AluBeam's Equals and GetHashCode, because new
								// AluBeam instances are built from the box contents; here only
								// deselected beams are removed.
								HashSet<AluBeam> selected = pmp.SelectBeams.GetSelectedObjects()
									.Select(o => new AluBeam((IComponent)o, addin.BeamDb))
									.ToHashSet(); ;

								// remove beams that have been deselected
								foreach (AluBeam beam in changeBeams.Keys.Where(b => !selected.Contains(b)).ToArray())
								{
									changeBeams.Remove(beam);
									RemoveChangePreview(beam);
								}
							}
						}

						pmp.SetCursorState(CursorState.Pointer);
					}
					break;
			}
		}

		void UpdateOffsetType()
		{
			// Exactly one option is checked, and only its controls are visible.
			switch (data.OffsetType)
			{
				case OffsetType.Section:
					pmp.GeoOffsetOption.SetChecked(true);
					pmp.GeoOffsetBoxX.SetVisible(true);
					pmp.GeoOffsetBoxY.SetVisible(true);

					pmp.SlotOffsetOption.SetChecked(false);
					pmp.SlotOffsetBox.SetVisible(false);

					pmp.ChannelOffsetOption.SetChecked(false);
					pmp.ChannelOffsetBox.SetVisible(false);
					break;

				case OffsetType.Slot:
					pmp.GeoOffsetOption.SetChecked(false);
					pmp.GeoOffsetBoxX.SetVisible(false);
					pmp.GeoOffsetBoxY.SetVisible(false);

					pmp.SlotOffsetOption.SetChecked(true);
					pmp.SlotOffsetBox.SetVisible(true);

					pmp.ChannelOffsetOption.SetChecked(false);
					pmp.ChannelOffsetBox.SetVisible(false);
					break;

				case OffsetType.Channel:
					pmp.GeoOffsetOption.SetChecked(false);
					pmp.GeoOffsetBoxX.SetVisible(false);
					pmp.GeoOffsetBoxY.SetVisible(false);

					pmp.SlotOffsetOption.SetChecked(false);
					pmp.SlotOffsetBox.SetVisible(false);

					pmp.ChannelOffsetOption.SetChecked(true);
					pmp.ChannelOffsetBox.SetVisible(true);
					break;
			}
		}

		// called after BeamChooser has either changed or changed its selection
		// this is more efficient than getting the beam data again at each preview update, but I don't know
		// if this is intuitive, i.e. why does beam offset data depend on selected beam amongst many things?
		void UpdateChosenBeam()
		{
			// Without a chosen beam, previewSrc is cleared, which disables all previews.
			if (data.BeamChooser.ChosenBeam == null)
			{
				previewSrc = null;
				return;
			}

			if (data.Slots.Count != 0)
			{
				// Ids are sorted as strings, so {"2","10","1"} becomes "1","10","2"; IndexOf gives
				// -1 when the stored slot is not among them.
				string[] slotIds = data.Slots.Keys.OrderBy(k => k).ToArray();
				var index = Array.IndexOf(slotIds, data.SelectedSlot);

				pmp.SlotOffsetBox.SetItems(slotIds);
				pmp.SlotOffsetBox.SetCurrentSelection(index);
			}

			if (data.Channels.Count != 0)
			{
				string[] channelIds = data.Channels.Keys.OrderBy(k => k).ToArray();
				var index = Array.IndexOf(channelIds, data.SelectedChannel);

				pmp.ChannelOffsetBox.SetItems(channelIds);
				pmp.ChannelOffsetBox.SetCurrentSelection(index);
			}

			// The preview source is built from the section of the currently chosen beam.
			previewSrc = new BeamPreview(data.Section, addin);
		}

		/// <summary>
		/// Hides and forgets both kinds of preview.
		/// </summary>
		void HidePreviews()
		{
			foreach (PreviewBody preview in createPreviews.Values)
			{
				preview.Hide();
			}

			createPreviews.Clear();

			foreach (PreviewBody changePreview in changePreviews.Values)
			{
				changePreview.Hide();
			}

			changePreviews.Clear();
		}

		void RemoveCreatePreview(string reference)
		{
			// An unknown reference is ignored.
			if (createPreviews.TryGetValue(reference, out PreviewBody preview))
			{
				preview.Hide();
				createPreviews.Remove(reference);
			}
		}

		void RemoveChangePreview(AluBeam beam)
		{
			// A beam without a preview is ignored.
			if (changePreviews.TryGetValue(beam, out PreviewBody preview))
			{
				preview.Hide();
				changePreviews.Remove(beam);
			}
		}

		void UpdatePreviews()
		{
			// The remove tab has no previews.
			switch (currentTab)
			{
				case BeamPmp.InsertTabId:

					UpdateCreatePreviews();

					break;

				case BeamPmp.ChangeTabId:

					UpdateChangePreviews();

					break;
			}
		}

		void UpdateCreatePreviews()
		{
			// Rebuilds every insert preview from scratch.
			HidePreviews();

			if (previewSrc == null || this.previewBinding == null)
			{
				return;
			}

			IParallelMovement offset = data.GetOffset();

			// This array fixes the order for both the positions and the Zip below, which pairs
			// each preview with its line; Zip stops at the shorter sequence.
			string[] persistRefs = selectedLines.Keys.ToArray();

			Position[] pos = persistRefs
					.Select(r => selectedLines[r])
					.Select(l => new SketchLinePosition(l, addin.Settings.GetBaseCoords()))
					.Select(l => l.GetPosition(null))
					.Select(p => p.Move(new SimpleRotation(data.Rotation)))
					.Select(p => offset != null ? p.Move(offset) : p)
					.ToArray();

			previewSrc.FrontOffset = data.FrontOffset;
			previewSrc.BackOffset = data.BackOffset;

			List<PreviewBody> previews = previewSrc.CreatePreviews(pos);

			createPreviews = persistRefs.Zip(previews, (r, p) => (r, p)).ToDictionary(e => e.r, e => e.p);

			foreach (PreviewBody preview in createPreviews.Values)
			{
				preview.Display(this.previewBinding);
			}
		}

		void UpdateChangePreviews()
		{
			// Each preview starts from the beam's stored original position, so only the current
			// settings apply.
			HidePreviews();

			if (previewSrc == null || this.previewBinding == null)
			{
				return;
			}

			// changed offsets
			IParallelMovement offset = data.GetOffset();

			// new rotation
			IParallelMovement rotation = new SimpleRotation(data.Rotation);

			previewSrc.FrontOffset = data.FrontOffset;
			previewSrc.BackOffset = data.BackOffset;

			foreach (KeyValuePair<AluBeam, Position> pair in changeBeams)
			{
				Position newPos = pair.Value.Move(rotation).Move(offset);
				PreviewBody preview = previewSrc.CreatePreview(newPos);

				preview.Display(this.previewBinding);

				changePreviews[pair.Key] = preview;
			}
		}

		/// <summary>
		/// Adds a single insert preview using the same transform as ExecuteInsert.
		/// </summary>
		void AddCreatePreview(string reference)
		{
			if (previewSrc == null || this.previewBinding == null)
			{
				return;
			}

			// Requires that the reference is already in selectedLines; OnSubmitSelection stores it
			// before calling here.
			Position pos = new SketchLinePosition(selectedLines[reference], addin.Settings.GetBaseCoords()).GetPosition(null);

			List<IParallelMovement> offsets = new List<IParallelMovement>() { (new SimpleRotation(data.Rotation)) };

			IParallelMovement offset = data.GetOffset();

			if (offset != null)
			{
				offsets.Add(offset);
			}

			pos = pos.Move(offsets);

			previewSrc.FrontOffset = data.FrontOffset;
			previewSrc.BackOffset = data.BackOffset;

			PreviewBody preview = previewSrc.CreatePreview(pos);

			preview.Display(this.previewBinding);

			createPreviews[reference] = preview;
		}

		/// <summary>
		/// Adds a single change preview using the beam's stored original position.
		/// </summary>
		void AddChangePreview(AluBeam beam)
		{
			if (previewSrc == null || this.previewBinding == null)
			{
				return;
			}

			IParallelMovement rotation = new SimpleRotation(data.Rotation);

			List<IParallelMovement> offsets = new List<IParallelMovement>() { rotation };

			IParallelMovement offset = data.GetOffset();

			if (offset != null)
			{
				offsets.Add(offset);
			}

			// Throws if the beam is not in changeBeams, so callers add it before calling here.
			Position pos = changeBeams[beam].Move(offsets);

			previewSrc.FrontOffset = data.FrontOffset;
			previewSrc.BackOffset = data.BackOffset;

			PreviewBody preview = previewSrc.CreatePreview(pos);

			preview.Display(this.previewBinding);

			changePreviews[beam] = preview;
		}
	}
}
