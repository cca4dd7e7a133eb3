/*
 * A plain mutable record of a joint's id, name and type, without parts or cuts.
 */
using System;

namespace Zenledex.Alu
{
    public class JointStub
    {
        public Guid Uid;
        public string Name;
        public JointType Type;
    }
}
