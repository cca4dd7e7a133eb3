using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;

namespace Zenledex.Part.NewBeam
{
    /// <summary>
    /// A beam built by <see cref="MfConstruction"/>: a part carrying a KlBeam attribute.
    /// </summary>
    public class Beam
    {
        private readonly BamfPart.Part part;

        public Component Component => part.Component;

        public BeamAttribute Attribute { get; }

        /// <summary>
        /// The profile, the placement (component transform and "SystemAchse" length) and the offset of the beam.
        /// </summary>
        public BeamInfo Info => new BeamInfo(Attribute.BeamId,
            new BeamPosition(Component.Transform.GetCoordinateSystem(), Component.GetFeatureByName("SystemAchse").GetParameter("D").GetSystemValue()),
            Attribute.BeamOffset ?? new BeamOffset());

        public Beam(Component component)
        {
            part = new BamfPart.Part(component);
            Attribute = new BeamAttribute(component);
        }

        public void SetTransform(Matrix transform) => part.SetTransform(transform);

        public void SetSketchDimension(string sketchName, string dimensionName, double value) => part.SetSketchDimension(sketchName, dimensionName, value);

        public static bool CheckIsBeam(Component component) => component.GetFeatureByName(BeamAttribute.AttributeName) is not null;
    }
}
