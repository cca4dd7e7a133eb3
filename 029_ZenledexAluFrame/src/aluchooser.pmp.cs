/*
 * Builds a property-manager group of four stacked comboboxes (manufacturer, slot size, grid size,
 * profile name) and keeps them in step with an AluBeamChooser. The constructor only creates the
 * controls. Initialize binds the chooser and fills the boxes. After that, each selection change is
 * written into the chooser and the boxes below it are reloaded from it, in cascade.
 * OnSelectionChanged and Reload throw until Initialize has run, and again after Destroy.
 */
using Zenledex.Core.Sw.Pmps;
using System;

namespace Zenledex.AluFrame
{
    internal class AluBeamChooserPmpGroup
    {
        // Note that subsequent item IDs must be allocated as described in the xml
        // documentation, otherwise serialized PMPs will become invalid!

        internal int GroupId { get; } = 9100000;
        /// <summary>
        /// These defaults apply only when no group ID is passed. Otherwise the constructor replaces
        /// all five with consecutive values, as in the example below.
        /// </summary>
        internal int ManufacturerId { get; } = 9100001;
        internal int SlotSizeId { get; } = 9100002;
        internal int GridSizeId { get; } = 9100003;
        internal int NameId { get; } = 9100004;

        private readonly Group pmpGroup;
        private readonly Combobox manufacturerBox;
        private readonly Combobox slotSizeBox;
        private readonly Combobox gridSizeBox;
        private readonly Combobox nameBox;
        /// <summary>
        /// This stays null until Initialize runs. Destroy resets it to null, which makes
        /// OnSelectionChanged and Reload throw again.
        /// </summary>
        private AluBeamChooser? chooser = null;

        internal AluBeamChooserPmpGroup(Pmp pmp, int? groupId) : this(pmp, null, groupId) { }

        internal AluBeamChooserPmpGroup(Pmp pmp, string? title) : this(pmp, title, null) { }

        internal AluBeamChooserPmpGroup(Pmp pmp, string? title, int? groupId)
        {
            _ = pmp ?? throw new ArgumentNullException(nameof(pmp));
            // A custom ID shifts the whole block, so IDs never overlap with another group. For
            // example, groupId 500 gives manufacturer 501, slot 502, grid 503 and name 504.
            if (groupId.HasValue)
            {
                GroupId = groupId.Value;
                ManufacturerId = GroupId + 1;
                SlotSizeId = GroupId + 2;
                GridSizeId = GroupId + 3;
                NameId = GroupId + 4;
            }
            pmpGroup = pmp.AddGroup(title ?? Strings.ChooseProfile, GroupId);
            var controlParams = new ControlParams() { Id = ManufacturerId };
            manufacturerBox = pmpGroup.AddCombobox(controlParams, Strings.ManufacturerHint);
            // One ControlParams instance is reused for all four boxes. SmallGapAbove is switched
            // on after the manufacturer box, so only the three lower boxes get the gap.
            controlParams.Id = SlotSizeId;
            controlParams.SmallGapAbove = true;
            slotSizeBox = pmpGroup.AddCombobox(controlParams, Strings.SlotSizeHint);
            controlParams.Id = GridSizeId;
            gridSizeBox = pmpGroup.AddCombobox(controlParams, Strings.GridSizeHint);
            controlParams.Id = NameId;
            nameBox = pmpGroup.AddCombobox(controlParams, Strings.ProfileHint);
        }

        internal void Initialize(AluBeamChooser chooser)
        {
            this.chooser = chooser ?? throw new ArgumentNullException(nameof(chooser));
            // With no manufacturers, all four boxes are emptied. The chooser is still stored, so
            // later selection calls do not throw.
            if (chooser.Manufacturers.Count == 0)
            {
                manufacturerBox.Clear();
                slotSizeBox.Clear();
                gridSizeBox.Clear();
                nameBox.Clear();
            }
            else
            {
                manufacturerBox.SetItems(chooser.Manufacturers);
                manufacturerBox.SetCurrentSelection(chooser.ChosenManufacturer);
                LoadSlotSizes();
            }
        }

        internal void Destroy()
        {
            chooser = null;
        }

        internal bool GetExpanded()
        {
            return pmpGroup.GetExpanded();
        }

        internal void SetExpanded(bool expanded)
        {
            pmpGroup.SetExpanded(expanded);
        }

        internal bool GetVisible()
        {
            return pmpGroup.GetVisible();
        }

        internal void SetVisible(bool visible)
        {
            pmpGroup.SetVisible(visible);
        }

        /// <summary>
        /// This is the top of the cascade: slot sizes, then grid sizes, then names. Each level's
        /// items and selection are read from the chooser only after the level above has been set.
        /// The `!` relies on callers having checked that the chooser is set.
        /// </summary>
        private void LoadSlotSizes()
        {
            slotSizeBox.SetItems(chooser!.SlotSizes);
            slotSizeBox.SetCurrentSelection(chooser!.ChosenSlotSize);
            LoadGridSizes();
        }

        private void LoadGridSizes()
        {
            gridSizeBox.SetItems(chooser!.GridSizes);
            gridSizeBox.SetCurrentSelection(chooser!.ChosenGridSize);
            LoadNames();
        }

        private void LoadNames()
        {
            nameBox.SetItems(chooser!.Names);
            nameBox.SetCurrentSelection(chooser!.ChosenName);
        }

        /// <summary>
        /// The result is false for any ID outside this group, which lets a caller offer the same
        /// event to other groups. Assigning the chooser property before reloading means the lower
        /// boxes are read after the chooser has seen the new choice.
        /// </summary>
        internal bool OnSelectionChanged(int id, int item)
        {
            if (chooser == null)
            {
                throw new InvalidOperationException("The group was not initialized.");
            }
            bool selectionChanged = false;
            if (id == ManufacturerId)
            {
                chooser.ChosenManufacturer = item;
                LoadSlotSizes();
                selectionChanged = true;
            }
            else if (id == SlotSizeId)
            {
                chooser.ChosenSlotSize = item;
                LoadGridSizes();
                selectionChanged = true;
            }
            else if (id == GridSizeId)
            {
                chooser.ChosenGridSize = item;
                LoadNames();
                selectionChanged = true;
            }
            else if (id == NameId)
            {
                chooser.ChosenName = item;
                selectionChanged = true;
            }
            return selectionChanged;
        }

        /// <summary>
        /// Only the selection is restored on the manufacturer box; its item list is not re-set.
        /// Everything below it is fully reloaded from the chooser.
        /// </summary>
        internal void Reload()
        {
            if (chooser == null)
            {
                throw new InvalidOperationException("The group was not initialized.");
            }
            manufacturerBox.SetCurrentSelection(chooser.ChosenManufacturer);
            LoadSlotSizes();
        }
    }
}
