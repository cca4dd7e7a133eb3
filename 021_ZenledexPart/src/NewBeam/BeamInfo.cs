/*
 * Holds a beam's identity, position and offset together; the constructor rejects null for any of
 * the three, so each property is non-null afterwards.
 */
using System;
using Zenledex.Core.Common.Steel;

namespace Zenledex.Part.NewBeam
{
    public class BeamInfo
    {
        public BeamId Id { get; }

        public BeamPosition Position { get; }

        public BeamOffset Offset { get; }

        public BeamInfo(BeamId id, BeamPosition position, BeamOffset offset)
        {
            Id = id ?? throw new ArgumentNullException(nameof(id));
            Position = position ?? throw new ArgumentNullException(nameof(position));
            Offset = offset ?? throw new ArgumentNullException(nameof(offset));
        }
    }
}
