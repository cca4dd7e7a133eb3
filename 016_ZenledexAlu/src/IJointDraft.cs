/*
 * A joint before it is stored: like IJointData, but with JointPartDraft parts and no Uid.
 */
using System;
using System.Collections.Generic;

namespace Zenledex.Alu
{
    public interface IJointDraft
    {
        String Name();
        JointType Type();
        Dictionary<string, BlindCutData> BlindCuts();
        Dictionary<string, JointPartDraft> Parts();
    }
}
