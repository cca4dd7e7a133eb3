/*
 * Wraps a component in the model so it can become a joint part: its model becomes a PartDraft, and
 * its placement is expressed relative to the joint.
 */
using Zenledex.Core;
using Zenledex.Core.Enums;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;

namespace Zenledex.Alu
{
    public class JointPartDraft
    {
        private readonly IComponent component;
        private readonly Matrix jointTransform;

        internal JointPartDraft(IComponent component, Matrix jointTransform)
        {
            this.component = component;
            this.jointTransform = jointTransform;
        }

        public PartDraft Part()
        {
            return new PartDraft(component.GetModel());
        }

        public Matrix Transform()
        {
            Matrix partTransform = component.GetTransform();

            // Combines the component's transform with the inverse of the joint transform, which
            // gives the component's placement relative to the joint.
            Matrix jointPartTransform = partTransform.Multiply(jointTransform.Invert());

            return jointPartTransform;
        }
    }
}
