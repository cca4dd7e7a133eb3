/*
 * Holds a template record made of an id, a two-part section size, slot and channel parameter
 * lists, and string properties. The constructor checks its arguments and builds one combined axis
 * list from the slots and channels. Equality, hashing and ToString depend only on Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.Alu
{
    public class AluTemplateData : IEquatable<AluTemplateData>
    {
        public AluBeamId Id { get; }
        public (double a, double b) SectionSize { get; }
        public IReadOnlyList<AluAxisData> AxisParams { get; }
        public IReadOnlyList<AluChannelData> ChannelParams { get; }
        public IReadOnlyList<AluSlotData> SlotParams { get; }
        public IReadOnlyDictionary<string, string> Properties { get; }

        public AluTemplateData(
            AluBeamId id,
            (double a, double b) sectionSize,
            List<AluChannelData> channelParams,
            List<AluSlotData> slotParams,
            Dictionary<string, string> properties)
        {
            Id = id ?? throw new ArgumentNullException(nameof(id));
            SectionSize = sectionSize;
            ChannelParams = channelParams ?? throw new ArgumentNullException(nameof(channelParams));
            SlotParams = slotParams ?? throw new ArgumentNullException(nameof(slotParams));
            Properties = properties ?? throw new ArgumentNullException(nameof(properties));
            // Built once into a new list, slots first, so 2 slots and 3 channels give 5 axes with
            // the slots at indices 0–1. Later changes to the caller's lists show in SlotParams and
            // ChannelParams, which keep those lists, but not here.
            AxisParams = Enumerable.Cast<AluAxisData>(slotParams).Concat(channelParams).ToList();

            // Both dimensions must be at least 1e-06; 1e-06 itself passes, while zero or a
            // negative value throws.
            if (sectionSize.a < 1e-06 ||
                sectionSize.b < 1e-06)
            {
                throw new ArgumentOutOfRangeException(nameof(sectionSize));
            }

            if (channelParams.Any(p => p == null) ||
                slotParams.Any(p => p == null))
            {
                throw new ArgumentException(InternalStrings.CollectionElementNull);
            }
        }

        /// <summary>
        /// Templates with equal Ids are equal even when their sizes, parameters or properties
        /// differ.
        /// </summary>
        public bool Equals(AluTemplateData other)
        {
            return other != null && Id.Equals(other.Id);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as AluTemplateData);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
        public override string ToString()
        {
            return Id.ToString();
        }
    }
}
