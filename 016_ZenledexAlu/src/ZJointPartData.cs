/*
 * Pairs one ZPartData with a Matrix transform.
 */
using Section = Zenledex.Sections.Section;

namespace Zenledex.Alu
{
    public class ZJointPartData
    {
        public ZPartData Part;
        public Zenledex.Core.Numerics.Matrix Transform;
    }
}
