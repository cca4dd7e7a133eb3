/*
 * Identifies a part by Guid and file name, with two box corner points.
 */
using System;
using Section = Zenledex.Sections.Section;

namespace Zenledex.Alu
{
    public class ZPartData
    {
        public Guid Uid;
        public String File;
        public Zenledex.Core.Numerics.Point BoxCorner1;
        public Zenledex.Core.Numerics.Point BoxCorner2;
    }
}
