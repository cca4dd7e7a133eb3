using System;
using System.Collections.Generic;

namespace Zenledex.Alu
{
    public enum JointType
    {
        TConnection,
        Foot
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
