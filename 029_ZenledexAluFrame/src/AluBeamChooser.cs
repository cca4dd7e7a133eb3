/*
 * Keeps a four-level beam selection of manufacturer, slot size, grid size and name, where each
 * level's list comes from the beam database filtered by the levels above it. Choosing an index at
 * any level reloads every level below it in order and then rebuilds ChosenBeam, so the lists and
 * indices stay consistent with each other. With a context key, each reload first tries the choice
 * stored for that context and falls back to the first entry. SaveUserInput writes the current
 * choice back, and SetBeam walks the levels top-down to select a given beam by value.
 */
using System;
using System.Collections.Generic;
using Zenledex.Alu;

namespace Zenledex.AluFrame
{
    internal class AluBeamChooser
    {
        /// <summary>
        /// Null until the first load completes, and it stays null when the database returns no
        /// manufacturers.
        /// </summary>
        internal AluBeamId ChosenBeam { get; private set; }
        internal List<string> Manufacturers { get; }
        internal List<string> SlotSizes { get; private set; }
        internal List<string> GridSizes { get; private set; }
        internal List<string> Names { get; private set; }

        private readonly Addin addin;
        private readonly string contextKey;
        private int chosenManufacturer;
        private int chosenSlotSize;
        private int chosenGridSize;
        private int chosenName;

        /// <summary>
        /// Setting a manufacturer discards the lower choices, because LoadSlotSizes cascades
        /// through grid sizes and names to a new ChosenBeam. Setting the same index again still
        /// reloads everything.
        /// </summary>
        internal int ChosenManufacturer
        {
            get
            {
                return chosenManufacturer;
            }
            set
            {
                if (value < 0 || value >= Manufacturers.Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }

                chosenManufacturer = value;
                LoadSlotSizes();
            }
        }

        internal int ChosenSlotSize
        {
            get
            {
                return chosenSlotSize;
            }
            set
            {
                if (value < 0 || value >= SlotSizes.Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }

                chosenSlotSize = value;
                LoadGridSizes();
            }
        }

        internal int ChosenGridSize
        {
            get
            {
                return chosenGridSize;
            }
            set
            {
                if (value < 0 || value >= GridSizes.Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }

                chosenGridSize = value;
                LoadNames();
            }
        }

        /// <summary>
        /// This is the lowest level, so setting it only rebuilds ChosenBeam; no list depends on the
        /// name.
        /// </summary>
        internal int ChosenName
        {
            get
            {
                return chosenName;
            }
            set
            {
                if (value < 0 || value >= Names.Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }

                chosenName = value;
                LoadBeam();
            }
        }

        internal AluBeamChooser(Addin addin)
            : this(addin, null)
        {

        }

        /// <summary>
        /// Without a context key every level starts at index 0 and nothing stored is read. With
        /// one, the stored choices are restored level by level.
        /// </summary>
        internal AluBeamChooser(Addin addin, string contextKey)
        {
            this.addin = addin ?? throw new ArgumentNullException(nameof(addin));
            this.contextKey = contextKey;

            Manufacturers = addin.BeamDb.GetManufacturers();
            // With an empty manufacturer list nothing else is loaded, so SlotSizes, GridSizes,
            // Names and ChosenBeam stay null.
            if (Manufacturers.Count != 0)
            {
                if (contextKey is null)
                {
                    chosenManufacturer = 0;
                }
                else
                {
                    string userInput = addin.AluDatabase.LoadUserInput(contextKey, "Manufacturer", string.Empty);
                    int index = Manufacturers.IndexOf(userInput);
                    // IndexOf returns -1 for a stored value that is no longer in the list, for
                    // example a removed manufacturer, so the first entry is used instead.
                    chosenManufacturer = index < 0 ? 0 : index;
                }

                LoadSlotSizes();
            }
        }

        private void LoadSlotSizes()
        {
            string manufacturerName = Manufacturers[chosenManufacturer];
            SlotSizes = addin.BeamDb.GetSlotSizes(manufacturerName);

            if (contextKey is null)
            {
                chosenSlotSize = 0;
            }
            else
            {
                // The third argument is the same parent qualifier that SaveUserInput writes with,
                // so the stored slot size is read for this manufacturer only.
                var defaultValue = manufacturerName;
                var userInput = addin.AluDatabase.LoadUserInput(contextKey, "SlotSize", defaultValue);
                int index = SlotSizes.IndexOf(userInput);
                chosenSlotSize = index < 0 ? 0 : index;
            }

            LoadGridSizes();
        }

        private void LoadGridSizes()
        {
            string manufacturer = Manufacturers[chosenManufacturer];
            string slotSize = SlotSizes[chosenSlotSize];
            GridSizes = addin.BeamDb.GetGridSizes(manufacturer, slotSize);

            if (contextKey is null)
            {
                chosenGridSize = 0;
            }
            else
            {
                // The qualifier joins the parent choices; for example, manufacturer "A" and slot
                // "8" give "A_8", which matches ctxSlot in SaveUserInput.
                var defaultValue = $"{manufacturer}_{slotSize}";
                string userInput = addin.AluDatabase.LoadUserInput(contextKey, "GridSize", defaultValue);
                int index = GridSizes.IndexOf(userInput);
                chosenGridSize = index < 0 ? 0 : index;
            }

            LoadNames();
        }

        private void LoadNames()
        {
            string manufacturer = Manufacturers[chosenManufacturer];
            string slotSize = SlotSizes[chosenSlotSize];
            string gridSize = GridSizes[chosenGridSize];
            Names = addin.BeamDb.GetNames(manufacturer, slotSize, gridSize);

            if (contextKey is null)
            {
                chosenName = 0;
            }
            else
            {
                string defaultValue = $"{manufacturer}_{slotSize}_{gridSize}";
                string userInput = addin.AluDatabase.LoadUserInput(contextKey, "Name", defaultValue);
                int index = Names.IndexOf(userInput);
                chosenName = index < 0 ? 0 : index;
            }

            LoadBeam();
        }

        /// <summary>
        /// Reads all four current indices, so it must run only after every list below a changed
        /// level has been reloaded.
        /// </summary>
        private void LoadBeam()
        {
            ChosenBeam = new AluBeamId(
                Manufacturers[chosenManufacturer],
                SlotSizes[chosenSlotSize],
                GridSizes[chosenGridSize],
                Names[chosenName]);
        }

        /// <summary>
        /// Only usable with a context key. Each level is stored under its own key, qualified by the
        /// choices above it exactly as the Load methods read them back.
        /// </summary>
        public void SaveUserInput()
        {
            if (contextKey is null)
            {
                throw new InvalidOperationException("No context key was provided.");
            }
            string manufacturer = Manufacturers[chosenManufacturer];
            string slot = SlotSizes[chosenSlotSize];
            string grid = GridSizes[chosenGridSize];
            string name = Names[chosenName];

            string ctxMan = manufacturer;
            string ctxSlot = $"{manufacturer}_{slot}";
            string ctxGrid = $"{manufacturer}_{slot}_{grid}";

            addin.AluDatabase.SaveUserInput(contextKey, "Manufacturer", string.Empty, manufacturer);
            addin.AluDatabase.SaveUserInput(contextKey, "SlotSize", ctxMan, slot);
            addin.AluDatabase.SaveUserInput(contextKey, "GridSize", ctxSlot, grid);
            addin.AluDatabase.SaveUserInput(contextKey, "Name", ctxGrid, name);
        }

        /// <summary>
        /// Each level must be set before the next index is looked up, because each setter reloads
        /// the list below it; looking up all four indices first would search stale lists.
        /// </summary>
        public void SetBeam(AluBeamId beamId)
        {
            if (beamId is null)
            {
                throw new ArgumentNullException(nameof(beamId));
            }
            // Captured before any setter runs, because the setters replace ChosenBeam as they
            // cascade.
            AluBeamId original = ChosenBeam;
            // A beam not in the current lists leaves the previous beam in place.
            void KeepOriginal()
            {
                if (original != null)
                {
                    SetBeam(original);
                }
            }

            int manIndex = Manufacturers.IndexOf(beamId.Manufacturer);
            // When there was no previous beam, nothing is restored, and any levels already set in
            // this call stay set.
            if (manIndex == -1)
            {
                KeepOriginal();
                return;
            }
            ChosenManufacturer = manIndex;

            int slotIndex = SlotSizes.IndexOf(beamId.SlotSize);
            if (slotIndex == -1)
            {
                KeepOriginal();
                return;
            }
            ChosenSlotSize = slotIndex;

            int gridIndex = GridSizes.IndexOf(beamId.GridSize);
            if (gridIndex == -1)
            {
                KeepOriginal();
                return;
            }
            ChosenGridSize = gridIndex;

            int nameIndex = Names.IndexOf(beamId.Name);
            if (nameIndex == -1)
            {
                KeepOriginal();
                return;
            }
            ChosenName = nameIndex;
        }
    }
}
