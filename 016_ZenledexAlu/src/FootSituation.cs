/*
 * Places a foot joint on one channel of a beam, at one end of that beam, with a coordinate matrix.
 * The component, beam id and channel index are read through the channel each time they are
 * requested.
 */
using Zenledex.Core.Enums;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;

namespace Zenledex.Alu
{
    public class FootSituation
    {
        private readonly Channel channel;

        public Matrix Coords { get; }
        public BeamEnd BeamEnd { get; }
        public IComponent BeamComponent => channel.Beam.Component;
        public Axis Axis => channel;

        internal FootSituation(Channel channel, BeamEnd beamEnd, Matrix coords)
        {
            this.channel = channel;
            this.BeamEnd = beamEnd;
            this.Coords = coords;
        }

        public AluBeamId BeamId() => channel.Beam.GetTemplate().Id;

        public string ChannelIndex() => channel.GetIndex();
    }

}
