/*
 * One blind cut as plain fields: a Guid, a depth, a sketch face given by a root point and a
 * normal, and a section.
 */
using System;
using Section = Zenledex.Sections.Section;

namespace Zenledex.Alu
{
    public class ZBlindCutData
    {
        public Guid Uid;
        public double Depth;
        public Zenledex.Core.Numerics.Point SketchFaceRoot;
        public Zenledex.Core.Numerics.Vector SketchFaceNormal;
        public Zenledex.Sections.Section Section;
    }
}
