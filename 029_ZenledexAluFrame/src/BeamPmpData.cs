using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Alu;
using Zenledex.Sections;

namespace Zenledex.AluFrame
{
    /// <summary>
    /// Contains the AluBeam that is chosen by the user and the offset settings.
    /// </summary>
    internal class BeamPmpData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BeamPmpData">BeamPmpData</see> class.
        /// </summary>
        /// <param name="addin">The <see cref="Addin">Addin</see>.</param>
        /// <exception cref="ArgumentNullException"><paramref name="addin"/> is null.</exception>
        internal BeamPmpData(Addin addin)
        {
            if (addin == null)
            {
                throw new ArgumentNullException(nameof(addin));
            }

            this.addin = addin;
            // The chooser is created once and never replaced. Callers must call UpdateChosenBeam
            // after it picks a new beam so that the derived data follows.
            this.BeamChooser = new AluBeamChooser(this.addin, "AluBeamPmp");
            // Running the update here sets Slots, Channels, Section and the selections from the
            // start. When no beam is chosen yet, they all stay null.
            this.UpdateChosenBeam();
        }

        /// <summary>
        /// Gets the section of the chosen beam.
        /// </summary>
        internal Section Section { get; private set; }

        /// <summary>
        /// Gets or sets the chosen slot for data dependet positioning.
        /// </summary>
        /// <exception cref="InvalidOperationException">The beam has no slots.</exception>
        /// <exception cref="ArgumentException"><paramref name="value"/> is not an existing slot.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
        internal string SelectedSlot
        {
            get
            {
                return this.selectedSlot;
            }

            set
            {
                // Slots is null when no beam is chosen. This check therefore rejects any selection
                // until a beam with at least one slot is set.
                if (this.Slots == null || this.Slots.Count == 0)
                {
                    throw new InvalidOperationException("The chosen beam has no slots.");
                }

                if (!this.Slots.ContainsKey(value))
                {
                    throw new ArgumentException("This slot index does not exist.");
                }
                else
                {
                    this.selectedSlot = value ?? throw new ArgumentNullException(nameof(value));
                }
            }
        }

        /// <summary>
        /// Gets or sets the chosen channel for data dependet positioning.
        /// </summary>
        /// <exception cref="InvalidOperationException">The beam has no channels.</exception>
        /// <exception cref="ArgumentException"><paramref name="value"/> is not an existing channel.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
        internal string SelectedChannel
        {
            get
            {
                return this.selectedChannel;
            }

            set
            {
                // Channels is null when no beam is chosen, so channel selection also needs a beam
                // that has channels.
                if (this.Channels == null || this.Channels.Count == 0)
                {
                    throw new InvalidOperationException("The chosen beam has no channels.");
                }

                if (!this.Channels.ContainsKey(value))
                {
                    throw new ArgumentException("This channel index does not exist.");
                }
                else
                {
                    this.selectedChannel = value ?? throw new ArgumentNullException(nameof(value));
                }
            }
        }

        /// <summary>
        /// Gets or sets the chosen offset type.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="value"/> is an undefinded offset type.</exception>
        internal OffsetType OffsetType
        {
            get
            {
                return this.offsetType;
            }

            set
            {
                // IsDefined accepts only values that equal a named member. Integers cast to the
                // enum are rejected, and so are combinations of members.
                if (!Enum.IsDefined(typeof(OffsetType), value))
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }
                else
                {
                    this.offsetType = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the chosen horizontal offset.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="value"/> is an undefinded offset value.</exception>
        internal HorizontalOffset HorizontalOffset
        {
            get
            {
                return this.horizontalOffset;
            }

            set
            {
                if (!Enum.IsDefined(typeof(HorizontalOffset), value))
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }
                else
                {
                    this.horizontalOffset = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the chosen vertical offset.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="value"/> is an undefinded offset value.</exception>
        internal VerticalOffset VerticalOffset
        {
            get
            {
                return this.verticalOffset;
            }

            set
            {
                if (!Enum.IsDefined(typeof(VerticalOffset), value))
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }
                else
                {
                    this.verticalOffset = value;
                }
            }
        }

        /// <summary>
        /// Gets the dictionary of slots of the currently chosen beam.
        /// </summary>
        internal Dictionary<string, AluSlotData> Slots { get; private set; }

        /// <summary>
        /// Gets the dictionary of channels of the currently chosen beam.
        /// </summary>
        internal Dictionary<string, AluChannelData> Channels { get; private set; }

        /// <summary>
        /// Gets the <see cref="AluBeamChooser">AluBeamChooser</see> with which a beam can be picked.
        /// </summary>
        internal AluBeamChooser BeamChooser { get; }

        /// <summary>
        /// Gets or sets the rotation.
        /// </summary>
        internal double Rotation { get; set; }

        /// <summary>
        /// Gets or sets the front end cut offset.
        /// </summary>
        internal double FrontOffset { get; set; }

        /// <summary>
        /// Gets or sets the back end cut offset.
        /// </summary>
        internal double BackOffset { get; set; }

        /// <summary>
        /// Updates the slots, channels and section based on <see cref="AluBeamChooser.ChosenBeam">AluBeamChooser.ChosenBeam</see>.
        /// </summary>
        internal void UpdateChosenBeam()
        {
            // With no beam, every derived value is cleared together. The null Section then makes
            // GetOffset return null instead of working with stale data.
            if (this.BeamChooser.ChosenBeam is null)
            {
                this.Slots = null;
                this.Channels = null;
                this.selectedSlot = null;
                this.selectedChannel = null;
                this.Section = null;

                return;
            }

            var templateData = this.addin.BeamDb.GetTemplateData(this.BeamChooser.ChosenBeam);
            // ToDictionary throws on two entries with the same Index. Each slot must have a unique
            // index so it can be looked up by its key.
            this.Slots = templateData.SlotParams.ToDictionary(s => s.Index);
            this.Channels = templateData.ChannelParams.ToDictionary(c => c.Index);
            // The default slot is the first key in the default string order, not in numeric order.
            // For keys "2" and "10", "10" comes first. FirstOrDefault gives null when the beam has
            // no slots, and GetOffset then returns null for the slot offset type.
            this.selectedSlot = this.Slots.Keys.OrderBy(k => k).FirstOrDefault();
            // This follows the same rule as the slot: the first key in string order, or null when
            // there are no channels.
            this.selectedChannel = this.Channels.Keys.OrderBy(k => k).FirstOrDefault();
            // The section size is kept only for building the section offset in GetOffset.
            this.sectionSize = templateData.SectionSize;

            // This throws when the beam has no UID, but by then Slots, Channels, the selections
            // and the section size already describe the new beam while Section still belongs to
            // the previous one.
            Guid uid = this.addin.BeamDb.GetUid(this.BeamChooser.ChosenBeam) ?? throw new InvalidOperationException("The chosen beam has no UID.");
            this.Section = this.addin.SectionDb.GetSection(uid);
        }

        /// <summary>
        /// Gets the chosen offset.
        /// </summary>
        /// <returns>Returns an <see cref="IParallelMovement">IParallelMovement</see> based on the offset settings
        /// or null if the chosen beam has no section.</returns>
        /// <exception cref="InvalidOperationException">The offset is invalid.</exception>
        internal IParallelMovement GetOffset()
        {
            // The null Section means no beam is chosen or the update did not finish. No offset can
            // be built then, whatever the offset type is.
            if (this.Section is null)
            {
                return null;
            }

            switch (this.offsetType)
            {
                case OffsetType.Section:
                    // The section offset is computed from the beam and both alignment choices,
                    // together with the width and height read from the template data.
                    return new AluSectionOffset(
                        this.BeamChooser.ChosenBeam,
                        this.horizontalOffset,
                        this.verticalOffset,
                        this.sectionSize);
                case OffsetType.Slot:
                    // The selected slot is null only when the chosen beam has no slots.
                    if (this.selectedSlot is null)
                    {
                        return null;
                    }

                    // The slot data itself serves as the movement. The key is always one taken
                    // from Slots, either by the update or through the checked setter.
                    return this.Slots[this.selectedSlot];
                case OffsetType.Channel:
                    if (this.selectedChannel is null)
                    {
                        return null;
                    }

                    // The channel data is returned directly as the movement, in the same way as a
                    // slot.
                    return this.Channels[this.selectedChannel];
                default:
                    // The OffsetType setter only lets named members through. This branch handles
                    // any member that has no case above.
                    throw new InvalidOperationException("The offset setting is invalid.");
            }
        }

        private readonly Addin addin;
        private HorizontalOffset horizontalOffset;
        private VerticalOffset verticalOffset;
        private OffsetType offsetType;
        private string selectedSlot;
        private string selectedChannel;
        private (double width, double height) sectionSize;
    }
}
