using System;
using System.Collections.Generic;

namespace Zenledex.Alu
{
    public enum JointType
    {
        // Names are stored by ToString; with aliases of one value, ToString gives the name the
        // runtime's binary search over the sorted values meets first, hence this order.
        TJoint = 0,
        T = 0,
        TConnection = 0,
        Foot,
        FootConnection = Foot
    }

    /// <summary>
    /// Read-only view of a stored joint, exposed through methods rather than fields.
    /// </summary>
    public interface IJointData
    {
        String Name();
        JointType Type();
        Dictionary<string, BlindCutData> BlindCuts();
        Dictionary<string, JointPartData> Parts();
        Guid Uid();
    }
}
