/*
 * Pairs a non-null part with the matrix that places it within a joint.
 */
using System;
using Zenledex.Core.Numerics;

namespace Zenledex.Alu
{
    public class JointPartData
    {
        public PartData Part { get; }
        public Matrix Transform { get; }

        public JointPartData(PartData part, Matrix transform)
        {
            Part = part ?? throw new ArgumentNullException(nameof(part));
            Transform = transform;
        }
    }
}
